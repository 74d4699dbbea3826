using UnityEngine;

public class ApplyBrakesAndBackLights : MonoBehaviour {

    void OnTriggerEnter(Collider other)
    {

        // Only an object named exactly Sedan_1A brakes; a cloned car gets a "(Clone)" suffix and
        // is ignored.
        if(other.gameObject.name=="Sedan_1A")
        {
            Debug.Log("Enter : " + other.gameObject.name);
            other.GetComponent<SWS.splineMove>().ChangeSpeed(12); // get lower speed to apply brakes
            GameObject.Find("PointLightLeft").gameObject.GetComponent<Light>().intensity = 8.0f;  // get higher intensity of LightLeft
            GameObject.Find("PointLightRight").gameObject.GetComponent<Light>().intensity = 8.0f; // get higher intensity of LightRight
        }

    }

    /// <summary>
    /// Exit restores speed 20 and light intensity 2, undoing the entry values of 12 and 8.
    /// </summary>
    void OnTriggerExit(Collider other)
    {

        if (other.gameObject.name == "Sedan_1A")
        {
            Debug.Log("Exit : " + other.gameObject.name);
            other.GetComponent<SWS.splineMove>().ChangeSpeed(20);// get normal speed for going
            GameObject.Find("PointLightLeft").gameObject.GetComponent<Light>().intensity = 2.0f; // get normal intensity of LightLeft
            GameObject.Find("PointLightRight").gameObject.GetComponent<Light>().intensity = 2.0f; // get normal intensity of LightRight

        }
    }
    
}
