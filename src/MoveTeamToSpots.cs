/*
 * Moves this lead object and a blast object to the spots for the current level, and gives each of
 * three team members that level's spline path. The first time the joystick reports a positive
 * axis, it starts all three moving with their move animation. Spots and paths are children picked
 * by the saved one-based LevelNo minus one.
 */
using UnityEngine;

using UnityStandardAssets.CrossPlatformInput;
using UnityEngine.UI;


using SWS;

public class MoveTeamToSpots : MonoBehaviour {

	public GameObject swat1;
	public GameObject swat2;
	public GameObject swat3;

	public GameObject teamPaths;

	public GameObject leadSpots;

	public GameObject holyBlast;
	public GameObject holyBlastSpots;

	bool isPlayerMoving;
	int currentLevel = 0;

	void Awake()
    {
		currentLevel = PlayerPrefs.GetInt ("LevelNo") - 1;
			this.transform.localPosition = leadSpots.transform.GetChild (currentLevel).gameObject.transform.localPosition;
			this.transform.localRotation = leadSpots.transform.GetChild (currentLevel).gameObject.transform.localRotation;
			holyBlast.transform.localPosition = holyBlastSpots.transform.GetChild (currentLevel).gameObject.transform.localPosition;

		// Each level owns three consecutive children of teamPaths. For example, level 2
		// (currentLevel 1) gives pathIndex 5, so swat3, swat2 and swat1 get children 5, 4 and 3.
		int pathIndex = (currentLevel + 1) * 3 - 1;

		swat3.GetComponent<splineMove> ().pathContainer = teamPaths.transform.GetChild (pathIndex).gameObject.GetComponent<PathManager> ();
		pathIndex--;
		swat2.GetComponent<splineMove> ().pathContainer = teamPaths.transform.GetChild (pathIndex).gameObject.GetComponent<PathManager> ();
		pathIndex--;
		swat1.GetComponent<splineMove> ().pathContainer = teamPaths.transform.GetChild (pathIndex).gameObject.GetComponent<PathManager> ();
	}

	void Start ()
	{
		isPlayerMoving = false;
	}

	void Update ()
	{

		// Only positive axis values start the team, so pushing left or down alone does nothing.
		if (CrossPlatformInputManager.GetAxis (Joystick.horizontalAxisName) > 0 ||
		    CrossPlatformInputManager.GetAxis (Joystick.verticalAxisName) > 0)
		{
			// isPlayerMoving is only cleared in Start, so this block runs once per run.
			if(!isPlayerMoving)
			{
				isPlayerMoving = !isPlayerMoving;
				swat1.GetComponent<Animator> ().SetBool ("MoveSwat", true);
				swat1.GetComponent<splineMove> ().enabled = true;
				swat1.GetComponent<splineMove> ().onStart = true;
				swat2.GetComponent<Animator> ().SetBool ("MoveSwat", true);
				swat2.GetComponent<splineMove> ().enabled = true;
				swat2.GetComponent<splineMove> ().onStart = true;
				swat3.GetComponent<Animator> ().SetBool ("MoveSwat", true);
				swat3.GetComponent<splineMove> ().enabled = true;
				swat3.GetComponent<splineMove> ().onStart = true;
			}
		}
	}
}
