/*
 * Switches the scene from the third-person view to first-person controls when something enters
 * this object's trigger, then drives the three-member SWAT team's firing. OnTriggerEnter hides the
 * joystick and fades out. ViewFpsControls, two seconds later, enables the FPS player, places each
 * member and gun at its level's firing spot and fades back in. Update watches each member's
 * IsReachedAtDestination flag. When all three are set, it re-arms the trigger. While
 * playerIsFiring is true, swat2 and swat3 being set starts the firing animations and muzzle
 * flashes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using UnityEngine.UI;

public class ShowFPSControls : MonoBehaviour {

	public GameObject game;

	public GameObject swat1, swat2, swat3;

	public GameObject swat1Gun, swat2Gun, swat3Gun;

	public GameObject swatGunPos;

	public GameObject teamFiringSpots;

	public GameObject thirdPersonNTeam;

	public GameObject joystick, hudCamera, FPSPlayerMain;

	/// <summary>
	/// Static, so every instance and the muzzle loop read the same value; Start resets it to false.
	/// </summary>
	public static bool playerIsFiring;

	// Use this for initialization
	void Start () {
		playerIsFiring = false;
	}
	
	// Update is called once per frame
	void Update () {

		if (swat1.GetComponent<IsReachedAtDestination> ().reached && 
			swat2.GetComponent<IsReachedAtDestination> ().reached && 
			swat3.GetComponent<IsReachedAtDestination> ().reached) {
			GetComponent<BoxCollider> ().enabled = true;
			// Clearing only swat1's flag stops this block from repeating every frame, and leaves
			// swat2 and swat3 set for the firing check below.
			swat1.GetComponent<IsReachedAtDestination> ().reached = false;
		}

		if (playerIsFiring && swat2.GetComponent<IsReachedAtDestination> ().reached && 
			swat3.GetComponent<IsReachedAtDestination> ().reached) {
			// Clearing both flags makes this block run once per arrival, so each gun gets one
			// muzzle loop rather than a new one every frame.
			swat2.GetComponent<IsReachedAtDestination> ().reached = false;
			swat3.GetComponent<IsReachedAtDestination> ().reached = false;
			swat1.GetComponent<Animator> ().SetBool ("StartFiring", true);
			StartCoroutine (WaitAndInitMuzzle (swat1Gun));
			swat2.GetComponent<Animator> ().SetBool ("StartFiring", true);
			StartCoroutine (WaitAndInitMuzzle (swat2Gun));
			swat3.GetComponent<Animator> ().SetBool ("StartFiring", true);
			StartCoroutine(WaitAndInitMuzzle(swat3Gun));
		}
	}

	void OnTriggerEnter(Collider other){
		Debug.Log ("Trigger me aa rha h");
		// The first entry hides the joystick, so a later one during the 2 s wait starts nothing.
		if (!joystick.GetComponent<Image>().enabled)
			return;
		joystick.GetComponent<Image>().enabled = false;
		joystick.transform.GetChild (0).gameObject.GetComponent<Image>().enabled = false;
		joystick.transform.GetChild (0).gameObject.GetComponent<Joystick>().enabled = false;
		// Starts a fade with direction 1, which BeginFade(-1) in ViewFpsControls reverses after
		// the switch.
		GetComponent <Fading> ().BeginFade (1);
		StartCoroutine (ViewFpsControls ());
	}

	IEnumerator ViewFpsControls(){
		yield return new WaitForSeconds (2f);
		FPSPlayerMain.SetActive (true);
		// Disabling the collider keeps the trigger from firing again until Update re-enables it.
		GetComponent <BoxCollider> ().enabled = false;
		game.GetComponent<MyGameLevelManager> ().ActivateLevel ();
		ReachedAtDestination (swat1);
		ReachedAtDestination (swat2);
		ReachedAtDestination (swat3);
		GetComponent <Fading> ().BeginFade (-1);
		thirdPersonNTeam.transform.FindChild ("SwatLead").gameObject.SetActive (false);
		thirdPersonNTeam.transform.FindChild ("Main Camera").gameObject.SetActive (false);
		HideFPSControls.crossHair.SetActive (true);
		hudCamera.SetActive (true);
		gameObject.transform.GetChild(0).gameObject.SetActive (false);
	}

	public void ReachedAtDestination(GameObject swat){
		// Each level uses three consecutive children of teamFiringSpots: LevelNo 2 gives 2*3-1-2 =
		// 3, so Swat1, Swat2 and Swat3 go to children 3, 4 and 5. A name matching none of the
		// three moves nothing.
		int index = (PlayerPrefs.GetInt ("LevelNo") * 3) - 1 - 2; 
		if (swat.name.Equals ("Swat1")) {
			swat1Gun.transform.localPosition = swatGunPos.transform.localPosition;
			swat1Gun.transform.localRotation = swatGunPos.transform.localRotation;
			swat.transform.localPosition = teamFiringSpots.transform.GetChild (index).transform.localPosition;
			swat.transform.localRotation = teamFiringSpots.transform.GetChild (index).transform.localRotation;
		}
		index = index + 1;
		if (swat.name.Equals ("Swat2")) {
			swat2Gun.transform.localPosition = swatGunPos.transform.localPosition;
			swat2Gun.transform.localRotation = swatGunPos.transform.localRotation;
			swat.transform.localPosition = teamFiringSpots.transform.GetChild (index).transform.localPosition;
			swat.transform.localRotation = teamFiringSpots.transform.GetChild (index).transform.localRotation;
		}
		index = index + 1;
		if (swat.name.Equals ("Swat3")) {
			swat3Gun.transform.localPosition = swatGunPos.transform.localPosition;
			swat3Gun.transform.localRotation = swatGunPos.transform.localRotation;
			swat.transform.localPosition = teamFiringSpots.transform.GetChild (index).transform.localPosition;
			swat.transform.localRotation = teamFiringSpots.transform.GetChild (index).transform.localRotation;
		}
	}

	/// <summary>
	/// After a 1.5 s delay, shows the gun's first child for 1.5 s, then restarts itself while
	/// playerIsFiring holds, giving one flash every 3 s. Once the flag is false, the current cycle
	/// ends and no new one starts.
	/// </summary>
	IEnumerator WaitAndInitMuzzle(GameObject gun){
		yield return new WaitForSeconds (1.5f);
		gun.transform.GetChild (0).gameObject.SetActive (true);
		yield return new WaitForSeconds (1.5f);
		gun.transform.GetChild (0).gameObject.SetActive (false);
		if (playerIsFiring) {
			StartCoroutine (WaitAndInitMuzzle (gun));
		}
	}

	public void StopSwatTeamFiring(){
		StopCoroutine (WaitAndInitMuzzle (swat1Gun));
		StopCoroutine (WaitAndInitMuzzle (swat2Gun));
		StopCoroutine (WaitAndInitMuzzle (swat3Gun));
		swat1.GetComponent<Animator> ().SetBool ("StartFiring", false);
		swat2.GetComponent<Animator> ().SetBool ("StartFiring", false);
		swat3.GetComponent<Animator> ().SetBool ("StartFiring", false);
	}
}
