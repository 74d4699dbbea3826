/*
 * Logs the name of any collider entering this trigger; exiting does nothing.
 */
using UnityEngine;

public class DetectFiring : MonoBehaviour {

    void OnTriggerEnter(Collider other)
    {
        Debug.Log("Detect Firing :" + other.name);
    }

    void OnTriggerExit(Collider other)
    {

    }
}
