using UnityEngine;

public class IsReachedAtDestination : MonoBehaviour
{

    Transform lastWayPoint;
    public bool reached;
	// Use this for initialization
	void Start () {
        reached = false;
        // get last position from spline_mve package and keep it in  this variable
        lastWayPoint = GetComponent<SWS.splineMove>().pathContainer.waypoints[GetComponent<SWS.splineMove>().pathContainer.waypoints.Length - 1];
		
	}
	
	// Update is called once per frame
	void Update () {

        // Being within 1 unit of the last waypoint counts as arrival; reached makes the animator
        // change happen once.
        if (Vector3.Distance(lastWayPoint.position, this.transform.position) <= 1f && !reached)
        {
            GetComponent<Animator>().SetBool("MoveSwat", false);
            reached = true;
        }
        
	}
}
