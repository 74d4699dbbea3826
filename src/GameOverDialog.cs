/*
 * Shows the end-of-level dialog. ShowLevelSuccess and ShowLevelFailed pick the matching
 * background, play a sound clip loaded in Awake and arrange the Home, Restart and Next buttons. A
 * time-up failure first animates a banner and only opens the dialog when iTween calls
 * timeoncomplete; other failures open it at once and freeze scaled time. OnEnable and OnDisable
 * pass through to BaseDialog and keep isEnabled in step with the object's active state.
 */
using UnityEngine;

public class GameOverDialog : BaseDialog {

	public DialogButton HomeButton,RestartButton, NextButton;
	public TextMesh objectiveCashText,headshotCashText,otherBonusCashText,objectiveTotalMissionCashText;
	public GameObject timeupObject;
	public GameObject SuccessBg;
	public GameObject FailedBg;
	private bool isEnabled = false;
	
	
	AudioClip sound_clip_success;
	AudioClip sound_clip_failed;

	void OnEnable() {
		base.OnEnable ();
		AnimateButtons();
		isEnabled=true;
	}

	void OnDisable() {
		base.OnDisable ();
		isEnabled=false;
	}

	void Awake () {
		// Loaded when the dialog is first activated, before the Show methods play them. Both clips
		// must sit under a Resources/Sounds folder, or Load returns null and no sound plays.
		sound_clip_success = (AudioClip)Resources.Load("Sounds/Complete",typeof(AudioClip));
		sound_clip_failed = (AudioClip)Resources.Load("Sounds/Fail",typeof(AudioClip));
	}
	
	/// <summary>
	/// Hides each assigned button; Enable below shows them. Unassigned buttons are skipped.
	/// </summary>
	public void Disable () {
		if(HomeButton) {
			HomeButton.SetActive(false);
		}
		if(RestartButton) {
			RestartButton.SetActive(false);
		}
		if(NextButton) {
			NextButton.SetActive(false);
		}
	}
	
	public void Enable () {
		if(HomeButton) {
			HomeButton.SetActive(true);
		}
		if(RestartButton) {
			RestartButton.SetActive(true);
		}
		if(NextButton) {
			NextButton.SetActive(true);
		}
	}

	public void SetActive(bool isActive) {
		transform.gameObject.SetActive (isActive);
	}
	
	public void ShowLevelSuccess () 
	{	
		FailedBg.SetActive(false);
		SuccessBg.SetActive(true);
		
		transform.gameObject.SetActive(true);
		GetComponent<AudioSource>().clip = sound_clip_success;
		GetComponent<AudioSource>().Play();
		NextButton.gameObject.SetActive(true);
		RestartButton.ResetButton();
		FailedBg.SetActive(false);
		SuccessBg.SetActive(true);

		// On the last kill-zone mission or beyond there is no next level, so Next is hidden and
		// Restart takes its place.
		if(GameConstants.SELECTED_MISSION_TYPE==GameConstants.MISSION_TYPE.KILL_ZONE && (GameConstants.LEVEL_NO >= GameConstants.TOTAL_KILLZONE_MISSIONS)) {
			NextButton.gameObject.SetActive(false);
			RestartButton.transform.position = NextButton.transform.position;
			RestartButton.gameObject.SetActive(true);
		}

	}
	
	public void ShowLevelFailed(int state) {

		FailedBg.SetActive(true);
		SuccessBg.SetActive(false);

		// State 1 is time-up. The banner punches, then shrinks to zero after 2 s, and the shrink's
		// end opens the dialog through timeoncomplete. The sound plays once the dialog is active.
		if(state==1) {
			
				timeupObject.SetActive(true);
				Vector3 oldscale = timeupObject.transform.localScale;
				timeupObject.transform.eulerAngles =Vector3.zero;
				iTween.PunchScale(timeupObject,iTween.Hash("x",oldscale.x,"y",oldscale.y,"z",1,"time",1.0f));
				iTween.ScaleTo(timeupObject,iTween.Hash("x",0,"y",0,"z",1,"time",0.6f,"delay",2,"easetype",iTween.EaseType.easeInBack,"oncomplete","timeoncomplete","oncompletetarget",gameObject));
				
		} else {
			
				SetActive(true);	
				GetComponent<AudioSource>().clip = sound_clip_failed;
				GetComponent<AudioSource>().Play();
				// Stops scaled time, so frame-time-driven play and WaitForSeconds halt until
				// timeScale is set again.
				Time.timeScale=0;
			
		}

		// A failure never offers Next, so Restart moves to Next's position.
		NextButton.gameObject.SetActive(false);
		RestartButton.transform.position = NextButton.transform.position;
		RestartButton.gameObject.SetActive(true);
	
	}
	/// <summary>
	/// Called by name from the iTween oncomplete in ShowLevelFailed, so renaming it breaks the
	/// time-up path. Unlike the other failure path, it leaves the time scale untouched.
	/// </summary>
	public void timeoncomplete(){
	
		transform.gameObject.SetActive(true);
		GetComponent<AudioSource>().clip = sound_clip_failed;
		GetComponent<AudioSource>().Play();
	
	}

	void AnimateButtons () {

	}
	

}
