// Stand-in for the Simple Waypoint System package's splineMove (outside package): only the members the game calls.
using UnityEngine;

namespace SWS
{
    /// <summary>
    /// Moves its object along the waypoints of pathContainer at speed units a second (scaled time),
    /// facing the next waypoint, and stops on the last one. Straight lines join the waypoints.
    /// </summary>
    public class splineMove : MonoBehaviour
    {
        public PathManager pathContainer;
        public bool onStart;
        public float speed = 5f;

        Transform[] points;
        int next;
        bool moving, paused;
        float pauseLeft;

        void Start()
        {
            if (onStart)
                StartMove();
        }

        /// <summary>Puts the object on the first waypoint and starts the path from there.</summary>
        public void StartMove()
        {
            Stop();
            if (pathContainer == null)
                return;
            points = pathContainer.GetWaypoints();
            if (points.Length == 0)
                return;
            transform.position = points[0].position;
            next = 1;
            moving = next < points.Length;
        }

        public void Stop()
        {
            moving = false;
            paused = false;
        }

        /// <summary>Holds the object where it is for the given seconds, or until Resume when 0.</summary>
        public void Pause(float seconds = 0f)
        {
            paused = true;
            pauseLeft = seconds;
        }

        public void Resume()
        {
            paused = false;
        }

        public void ChangeSpeed(float value)
        {
            speed = value;
        }

        /// <summary>Stops, takes the new path and starts it.</summary>
        public void SetPath(PathManager newPath)
        {
            Stop();
            pathContainer = newPath;
            StartMove();
        }

        void Update()
        {
            if (!moving)
                return;
            if (paused)
            {
                if (pauseLeft <= 0f || (pauseLeft -= Time.deltaTime) > 0f)
                    return;
                paused = false;
            }
            float step = speed * Time.deltaTime;
            while (step > 0f && moving)
            {
                Vector3 target = points[next].position;
                float distance = Vector3.Distance(transform.position, target);
                if (distance > 0f)
                    transform.LookAt(target);
                if (step < distance)
                {
                    transform.position = Vector3.MoveTowards(transform.position, target, step);
                    return;
                }
                transform.position = target;
                step -= distance;
                next++;
                moving = next < points.Length;
            }
        }
    }
}
