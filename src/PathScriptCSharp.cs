using UnityEngine;
using System.Linq;

/* Path Script(c#)
 This is a visual aid script, it shows the places the path are going threw.
 You can see it in editor when the car is not runnung.
*/

public class PathScriptCSharp : MonoBehaviour {

    Transform[] path;
    public Color rayColor = Color.white;

    void OnDrawGizmos()
    {
        Gizmos.color = rayColor;

        //Putting all the waypoints in an array.
        path = GetComponentsInChildren<Transform>();

        // GetComponentsInChildren returns this transform first, then the children in hierarchy
        // order. So the drawn path starts at the parent object.
        for (int i = 0; i < path.Length; i++)
        {
            Vector3 currentNode = path[i].position;

            if(i > 0)
            {
                Vector3 previousNode = path[i - 1].position;

                //drawing a line from the previous node to the current one.
                Gizmos.DrawLine(previousNode, currentNode);
            }

            // Every node, the parent included, gets a sphere of radius 0.5.
            Gizmos.DrawSphere(currentNode, 0.5f);
        }
    }
}
