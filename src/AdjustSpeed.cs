/*
 * Starts this object's spline movement after a fixed 2.2-second delay. Awake caches the splineMove
 * component and launches a coroutine that enables it, sets onStart and calls StartMove.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AdjustSpeed : MonoBehaviour {

    SWS.splineMove spline_move;
	// Use this for initialization
	void Awake () {
        spline_move = GetComponent<SWS.splineMove>();
        StartCoroutine(Wait());
	}

    IEnumerator Wait()
    {
        yield return new WaitForSeconds(2.2f);
        spline_move.enabled = true;
        spline_move.onStart = true;
        spline_move.StartMove();
    }
	
	void Start () {
		
	}

	// Update is called once per frame
	void Update () {
		
	}
}
