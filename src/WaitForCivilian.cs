/*
 * Reacts when an object whose name contains "CivilianEnemy_" enters this object's trigger, with
 * the behaviour chosen by the stored LevelNo. OnTriggerEnter hides the civilian and raises flags,
 * and Update consumes them on its next run. Level 3 ends the run with the game-over dialog, level
 * 8 resumes spline movement at once, and level 6 resumes it two seconds after either of two named
 * civilians arrives.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SWS;
using UnityEngine.UI;

public class WaitForCivilian : MonoBehaviour {

	splineMove car_movement;
	bool isCivilianReached;

	public AudioSource levelFail, traffic;
	public GameObject dialog_GameOver;
	public Button pause_Button;

	bool firstCivilianReached, secondsCivilianReached;
	bool startedCoRoutine;
	int civilianToPick;

	// Use this for initialization
	void Start () {
		isCivilianReached = false;
		startedCoRoutine = false;
		firstCivilianReached = secondsCivilianReached = false;
		car_movement = GetComponent<splineMove> ();
		if (PlayerPrefs.GetInt ("LevelNo") == 6) {
			civilianToPick = 0;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (isCivilianReached) {
			if (PlayerPrefs.GetInt ("LevelNo") == 3) {
				isCivilianReached = false;
				// Setting timeScale to 0 pauses the game behind the dialog. isCivilianReached is
				// cleared first, so the fail sound and dialog do not repeat.
				Time.timeScale = 0;
				MyGameLevelManager.AnyDialogOpened = true;
				levelFail.Play ();
				traffic.Stop ();
				dialog_GameOver.SetActive (true);
				pause_Button.GetComponent<Button> ().interactable = false;
			}

			if (PlayerPrefs.GetInt ("LevelNo") == 8) {
				car_movement.StartMove ();
				isCivilianReached = false;
			}

			if (PlayerPrefs.GetInt ("LevelNo") == 6) {
				if (firstCivilianReached || secondsCivilianReached) {
					isCivilianReached = false;
					// startedCoRoutine holds while a restart waits, so each arrival starts one delayed
					// restart.
					if (!startedCoRoutine) {
						StartCoroutine (WaitForCivilians ());
					}
					// Both flags are cleared, so the next arrival must set one again before
					// another restart.
					firstCivilianReached = secondsCivilianReached = false;
				}
			}
		}
	}

	void OnTriggerEnter(Collider other){
		if (other.name.Contains ("CivilianEnemy_")) {
			Debug.Log ("CivilianEnemy Reached and Entered");
			if (PlayerPrefs.GetInt ("LevelNo") == 3 || PlayerPrefs.GetInt ("LevelNo") == 8) {
				other.gameObject.SetActive (false);
				isCivilianReached = true;
			}
			if (PlayerPrefs.GetInt ("LevelNo") == 6) {
				if (other.name.Equals ("CivilianEnemy_Male01")) {
					firstCivilianReached = true;
					other.gameObject.SetActive (false);
				}
				if (other.name.Equals ("CivilianEnemy_BeardCap")) {
					secondsCivilianReached = true;
					other.gameObject.SetActive (false);
				}
				if (firstCivilianReached || secondsCivilianReached) {
					isCivilianReached = true;
				}
			}
		}
	}

	IEnumerator WaitForCivilians(){
		startedCoRoutine = true;
		// WaitForSeconds uses scaled time, so this wait stretches or halts with Time.timeScale.
		yield return new WaitForSeconds (2f);
		car_movement.StartMove ();
		isCivilianReached = false;
		startedCoRoutine = false;
	}
}
