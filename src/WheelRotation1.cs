using UnityEngine;

public class WheelRotation1 : MonoBehaviour {

	float rotationSpeed;

	// Use this for initialization
	void Start () {
		// Spin rate follows the parent's path speed; speed 2 gives rotationSpeed 60.
		rotationSpeed = transform.parent.gameObject.GetComponent<SWS.splineMove> ().speed * 30;
	}

	// Update is called once per frame
	void Update () {
		RotateWheel ();
	}

	void RotateWheel () {
		transform.Rotate (rotationSpeed * Time.deltaTime, 0, 0);
	}
}
