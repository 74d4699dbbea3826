/*
 * Spline-path callbacks for a moving object. Arrival in level 5 disables WheelRotation1 on its
 * first four children, and SlowBoatSpeed sets the spline speed to 5.
 */
using UnityEngine;

public class Movement_Spline : MonoBehaviour {

	void Start ()
	{
	}

	void Update ()
	{
	}

	public void ReachedAtDestination()
    {
		int currentLevel = PlayerPrefs.GetInt ("LevelNo");

		if (currentLevel == 5) 
		{
			for (int i = 0; i < 4; i++)
				this.transform.GetChild (i).gameObject.GetComponent<WheelRotation1> ().enabled = false;
		} 
	}

	public void SlowBoatSpeed()
    {
		this.GetComponent<SWS.splineMove> ().ChangeSpeed (5);
	}
}
