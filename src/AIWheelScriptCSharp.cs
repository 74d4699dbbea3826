using UnityEngine;

// AI Car setup(c#)
// I used this script as a part of the AI Car Setup.
// This is the script for the tire.

public class AIWheelScriptCSharp : MonoBehaviour
{
    /// <summary>
    /// Must be assigned. Its rpm drives the roll: 120 rpm turns the mesh 120 / 60 * 360 = 720
    /// degrees a second.
    /// </summary>
    public WheelCollider myWheelCollider; // WheelCollider connected to the tyre.

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        //To let the wheels rotate and turn according to steering and speed.

        transform.Rotate((myWheelCollider.rpm / 60 * 360) * Time.deltaTime, 0, 0);

        // Yaw comes from the collider's steerAngle, and x is kept so the roll applied above
        // survives.
        float y = myWheelCollider.steerAngle - transform.localEulerAngles.z;
        transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, y, transform.localEulerAngles.z);

        RaycastHit hit;

        //raycast used to find the wheel position over bumps.
        if (Physics.Raycast(myWheelCollider.transform.position, -myWheelCollider.transform.up, out hit, myWheelCollider.radius + myWheelCollider.suspensionDistance))
        {

            Vector3 pos = hit.point + myWheelCollider.transform.up * (myWheelCollider.radius);
            transform.position = pos;
        }
    }
}
