using UnityEngine;
using SWS;

public class StopTruckAtDrugsBlast : MonoBehaviour {

	bool stopped = false;

	// Use this for initialization
	void Start () {
		stopped = false;
	}
	
	// Update is called once per frame
	void Update () {
		// Stops the path once child 5 goes inactive; the flag keeps this to once.
		if (!stopped && !transform.GetChild (5).gameObject.activeInHierarchy) {
			gameObject.GetComponent <splineMove> ().Stop ();
			stopped = true;
		}
	}
}
