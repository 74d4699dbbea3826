using UnityEngine;

public class IndicateTarget : MonoBehaviour {

    public GameObject target;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        // Turns to face the target every frame, so target must be assigned.
        transform.LookAt(target.transform);
	}
}
