/*
 * Stops a car's spline movement once its health, which is lowered elsewhere, reaches zero or
 * below.
 */
using UnityEngine;


public class CarHealth : MonoBehaviour {

    public int carHealth;
    SWS.splineMove movement;
    Rigidbody rigBody;
    public float expForce;
    public float expRadius;

	// Use this for initialization
	void Start () {
        rigBody = GetComponent<Rigidbody>();
        movement = GetComponent<SWS.splineMove>();
	}
	
	// Update is called once per frame
	void Update () {
        if (carHealth <= 0 && carHealth >-10)
        {
            movement.Pause(0);
            movement.enabled = false;
            // Setting -15 moves health outside the (-10, 0] window, so the stop runs only once.
            carHealth = -15;
        }
	}
}
