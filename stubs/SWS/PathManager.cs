// Stand-in for the Simple Waypoint System package's PathManager (outside package): only the members the game calls.
using UnityEngine;

namespace SWS
{
    /// <summary>A path: its waypoints in order. When none are set, the children are the waypoints.</summary>
    public class PathManager : MonoBehaviour
    {
        public Transform[] waypoints;

        void Awake()
        {
            GetWaypoints();
        }

        internal Transform[] GetWaypoints()
        {
            if (waypoints == null || waypoints.Length == 0)
            {
                waypoints = new Transform[transform.childCount];
                for (int i = 0; i < waypoints.Length; i++)
                    waypoints[i] = transform.GetChild(i);
            }
            return waypoints;
        }
    }
}
