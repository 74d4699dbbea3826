using UnityEngine;

// AI Car setup(c#)
// This is the script for the car's body: its speed from the rear wheels and the braking state
// that BreakingSectorCSharp sets.

public class AICarScriptCSharp : MonoBehaviour
{
    public WheelCollider wheelRL;
    public WheelCollider wheelRR;

    /// <summary>
    /// km/h: wheel circumference 2*PI*r metres times rpm times 60 minutes, over 1000 metres.
    /// </summary>
    public float currentSpeed;
    public bool isBraking;
    public bool inSector;

    void FixedUpdate()
    {
        float rpm = (wheelRL.rpm + wheelRR.rpm) / 2;
        currentSpeed = 2 * Mathf.PI * wheelRL.radius * rpm * 60 / 1000;
    }
}
