using UnityEngine;

// AI Car setup(c#)
// I used this script as a part of the AI Car Setup.
// This is the script for the breaking sector.

public class BreakingSectorCSharp : MonoBehaviour
{
    public float maxBrakeTorque; // Max Breaking Torque for the rear wheel of the AI car.
    public float minCarSpeed; // Min car speed to activate breaking sector.

    /// <summary>
    /// This runs every physics step while the car stays inside, so the brakes switch on and off as
    /// speed crosses minCarSpeed. The car's root needs an AICarScriptCSharp.
    /// </summary>
    void OnTriggerStay(Collider other)
    {
        //Secures that the other gameobject is tagged ai(the car needs a root tag named ai.
        if (other.tag == "ai")
        {
            //setting bool isBraking to true.
            float currentSpeed = other.transform.root.GetComponent<AICarScriptCSharp>().currentSpeed;
            other.transform.root.GetComponent<AICarScriptCSharp>().isBraking = true;
            // At or above minCarSpeed the rear wheels brake. Below it the torque is released, so
            // the car keeps rolling through the sector.
            if (currentSpeed >= minCarSpeed)
            {
                other.transform.root.GetComponent<AICarScriptCSharp>().inSector = true;
                other.transform.root.GetComponent<AICarScriptCSharp>().wheelRR.brakeTorque = maxBrakeTorque;
                other.transform.root.GetComponent<AICarScriptCSharp>().wheelRL.brakeTorque = maxBrakeTorque;
            }
            else
            {
                other.transform.root.GetComponent<AICarScriptCSharp>().wheelRR.brakeTorque = 0;
                other.transform.root.GetComponent<AICarScriptCSharp>().wheelRL.brakeTorque = 0;
                other.transform.root.GetComponent<AICarScriptCSharp>().inSector = false;
            }
        }
    }
    /// <summary>
    /// Only a collider tagged ai, whose root has AICarScriptCSharp, releases the brakes.
    /// </summary>
    void OnTriggerExit(Collider other)
    {
        if (other.tag != "ai")
            return;
        //setting back the values.
        other.transform.root.GetComponent<AICarScriptCSharp>().isBraking = false;
        other.transform.root.GetComponent<AICarScriptCSharp>().wheelRR.brakeTorque = 0;
        other.transform.root.GetComponent<AICarScriptCSharp>().wheelRL.brakeTorque = 0;
        other.transform.root.GetComponent<AICarScriptCSharp>().inSector = false;
    }
}
