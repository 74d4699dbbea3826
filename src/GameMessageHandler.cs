/*
 * Drives the in-level briefing dialog. Start shows the first message of the current level's first
 * group with a stretch-open animation. Each tap on the dialog button moves through that group's
 * messages, and the tap past the last one hides the dialog and, after a delay, starts, ends or
 * resumes play. Other code calls ShowNextMessage to move to the next group, which pauses play and
 * reopens the dialog. Messages are looked up through the shared GameConstants.LEVEL_NO together
 * with levelSubIndex and messageIndex, and the panel scale captured in Start is reused whenever
 * the dialog reopens.
 */
using UnityEngine;
using System.Collections;

public class GameMessageHandler : MonoBehaviour {
	
	public Transform Dialog;
	public TextMesh Dialog_Text;
	
	/// <summary>
	/// Index of the current message group within the level; it starts at 0 and only grows, through
	/// ShowNextMessage.
	/// </summary>
	public int levelSubIndex=0;
	/// <summary>
	/// Position within the current group; reset to 0 when a new group begins and advanced by each
	/// dialog tap.
	/// </summary>
	public int messageIndex=0;
	
	/// <summary>
	/// When false, the dialog is hidden in Awake, Start only enables the level areas, and
	/// HideMessage and ShowNextMessageEnumerator do nothing.
	/// </summary>
	public bool isEnabled=true;
	public Camera levelDisplayCamera;
	
	GameAnimationHandler gameAnimationHandler; 
	
	/// <summary>
	/// Full-size scale of the dialog panel, captured in Start before the panel is flattened; later
	/// reopen animations grow back to it, so Start must run before ShowNextMessageEnumerator.
	/// </summary>
	Vector3 oldScale;
	
	/// <summary>
	/// Messages are indexed as [LEVEL_NO - 1][group][message]. Level 7 has four groups and the
	/// others one; every lookup first checks Length &gt; LEVEL_NO - 1, so a level beyond the table
	/// shows no text.
	/// </summary>
	public string[][][] dialogDescriptionArray=new string[][][]{
		
		new string[][] //Level 1
		{
			new string[] {
				"Jerricho base was one of our important military base\ncaptured by the terrorist forces.",
				"We are seeing enemy activities here and we are deploying you there\n to start the whole operation.",
				"Eliminate every possible threat."},
		},
		
		new string[][] //Level 2
		{
			new string[] {
				"Stay Alert & look for possible targets."
				},
		},
		
		new string[][] //Level 3
		{
			new string[] {
				"Hold tight, aim and kill some enemies down and capture your \nposition on that ground."},
		},
		
		new string[][] //Level 4
		{
			new string[] {
				"Good work soldier. Now eliminate enemies from the ground\nas we are suspecting heavy enemy movement.",
			},
		},
		
		new string[][] //Level 5
		{
			new string[] {
				"Be careful. Look for surprise attacks from high grounds.",
			},

		},
		
		new string[][] //Level 6
		{
			new string[] {
				"         You are doing great.\n\nEnemies are on high alert and trying to take you down.\nHit them hard before they target you.",
			},
			
		},
		
		new string[][] //Level 7
		{
			new string[] {
				"Now you have secured this military base. It is a good start.\nWe have confirmation of a ship attack coming from the\n north straight to you. Clear the ship deck.",
				"Best of Luck."},
				
			new string[] {
				"Alert.... ! \nBe carefull... You have got Incoming."},
			
			new string[] {
				"We are sending you a chopper right now, you have to get on it\nand infiltrate the ship with air support."},

			new string[] {
				"Woohoo.. \nYou have Successfully secured the Jherico base and its assets."},

		},
		
		new string[][] //Level 8
		{
			new string[] {
				"Soldier, You did great work out there.",
				"We are sending you to secure a cargo ship, carrying\na secret military assets.",
				"The cargo was hijacked from the pacific and enemy took full\ncontrol of the ship..",
				"Secure the ship and all its assets..\n\nGood Luck."},

		}
	};

	
	/// <summary>
	/// Screen fade object, created on first use by FadeAndLoadLevel and destroyed when its fade
	/// coroutine ends.
	/// </summary>
	[HideInInspector]
	public GameObject LevelLoadFadeobj;
	
	void Awake() {
		if(!isEnabled) {
			Dialog.gameObject.SetActive(false);
		}
	}
	
	// Use this for initialization
	void Start () {
		// A disabled handler skips the briefing, so the level areas are enabled at once instead of
		// after the first dialog is dismissed.
		if(!isEnabled) {
			GameObject.Find("Game").GetComponent<GameLevelManager>().EnableAreas();
			return;
		}
		gameAnimationHandler=transform.GetComponent<GameAnimationHandler>();
		
		// Taps on the panel (child 0 of Dialog) advance the messages through
		// DialogClickEventListener.
		Dialog.GetChild(0).GetComponent<DialogButton>().TouchDown_Click_Event += DialogClickEventListener;		
		if(dialogDescriptionArray.Length>GameConstants.LEVEL_NO-1)
				Dialog_Text.text=dialogDescriptionArray[GameConstants.LEVEL_NO-1][levelSubIndex][messageIndex];

		levelDisplayCamera=GameObject.Find("LevelDisplayCamera").GetComponent<Camera>();
		levelDisplayCamera.gameObject.SetActive(true);
		
		// The text stays hidden while the panel grows and appears after 1 s, just before the x
		// growth ends at 1.1 s (0.6 s delay plus 0.5 s).
		Dialog_Text.gameObject.SetActive(false);	
		StartCoroutine(SetDialogTextActive(true,1.0f));
		
		oldScale=Dialog.GetChild(0).localScale;		
		// The panel starts as a thin strip: y grows from 0 over the first 0.5 s, then x grows from
		// 0.05 after a 0.6 s delay.
		Dialog.GetChild(0).localScale = new Vector3(0.05f, 0, oldScale.z);
		iTween.ScaleTo(Dialog.GetChild(0).gameObject, iTween.Hash("x", oldScale.x, "time", 0.5f,"delay",0.6f, "easetype", iTween.EaseType.linear));
		iTween.ScaleTo(Dialog.GetChild(0).gameObject, iTween.Hash("y", oldScale.y, "time", 0.5f, "easetype", iTween.EaseType.linear));
		
		// Animation 0 goes with the first group, matching the levelSubIndex values passed later.
		if(gameAnimationHandler)
			gameAnimationHandler.PlayRelevantAnimation(0);
		
	}
	
	IEnumerator SetDialogTextActive (bool isActive,float time) {
		yield return new WaitForSeconds(time);
		Dialog_Text.gameObject.SetActive(isActive);
	}
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Advances to the next message group and returns true if one exists, starting its delayed
	/// display. Support-zone missions get no further groups. The animation for the new index plays
	/// even when that group is out of range. Example: on level 7 after group 3, the call makes
	/// levelSubIndex 4, which is not below the group count of 4, so it returns false.
	/// </summary>
	public bool ShowNextMessage() {
		
		if(GameConstants.SELECTED_MISSION_TYPE==GameConstants.MISSION_TYPE.SUPPORT_ZONE)
			return false;
		
		messageIndex=0;
		
		levelSubIndex++;

		if(gameAnimationHandler)
			gameAnimationHandler.PlayRelevantAnimation(levelSubIndex);
		
		if(dialogDescriptionArray.Length>GameConstants.LEVEL_NO-1) {
			if(levelSubIndex<dialogDescriptionArray[GameConstants.LEVEL_NO-1].Length)	{	
				StartCoroutine(ShowNextMessageEnumerator());
				return true;
			}					
		}
		
		return false;
	}
	
	/// <summary>
	/// Hides the dialog and the level display camera without touching the pause flag or the
	/// controls.
	/// </summary>
	public void HideMessage() {
		
		if(!isEnabled)
			return;
		
		Dialog.gameObject.SetActive(false);
		if(levelDisplayCamera)
			levelDisplayCamera.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Reopens the dialog for the current group. The message is read before the waits, so it
	/// reflects the indices at the time of the call. Play is flagged paused 0.4 s in, and controls
	/// are hidden 1 s after that.
	/// </summary>
	IEnumerator ShowNextMessageEnumerator() {
		
		if(!isEnabled)
			yield break;

		string msg="";
		if(dialogDescriptionArray.Length>GameConstants.LEVEL_NO-1)
			msg=dialogDescriptionArray[GameConstants.LEVEL_NO-1][levelSubIndex][messageIndex];
		
		yield return new WaitForSeconds(0.4f);		
		
		transform.GetComponent<FPSPlayer>().wasZoomed=false;
		transform.GetComponent<FPSPlayer>().zoomed=false;
		
		GameConstants.isGamePaused=true;
		yield return new WaitForSeconds(1.0f);		
		transform.GetComponent<GamePlayGUI>().SetControlsActive(false);
		
		Dialog.gameObject.SetActive(true);
		
		if(levelDisplayCamera)
			levelDisplayCamera.gameObject.SetActive(false);
		
		// Same open animation as in Start, reusing the oldScale captured there.
		Dialog.GetChild(0).localScale = new Vector3(0.05f, 0, oldScale.z);
		iTween.ScaleTo(Dialog.GetChild(0).gameObject, iTween.Hash("x", oldScale.x, "time", 0.5f,"delay",0.6f, "easetype", iTween.EaseType.linear));
		iTween.ScaleTo(Dialog.GetChild(0).gameObject, iTween.Hash("y", oldScale.y, "time", 0.5f, "easetype", iTween.EaseType.linear));
		
		StartCoroutine(SetDialogTextActive(true,1.0f));

		Dialog_Text.text=msg;
		
	}
	
	/// <summary>
	/// Each tap moves messageIndex on. Past the group's last message the dialog closes and, 1.5 s
	/// later, DismissDialogEvent decides what follows; otherwise the next message is shown.
	/// Example: level 1's group has three messages, so taps one and two show messages 2 and 3, and
	/// the third tap makes messageIndex 3, above the last index 2, and closes the dialog.
	/// </summary>
	public void DialogClickEventListener(GameObject sender) {	
		
		messageIndex++;
			
		if(dialogDescriptionArray.Length>GameConstants.LEVEL_NO-1) {
				
			if(messageIndex>dialogDescriptionArray[GameConstants.LEVEL_NO-1][levelSubIndex].Length-1) {

				Dialog.gameObject.SetActive(false);	
				if(levelDisplayCamera)
					levelDisplayCamera.gameObject.SetActive(false);
				
				StartCoroutine(DismissDialogEvent(1.5f));

				// With no mission result yet, the areas are enabled for play; any other mission
				// status stops them.
				if(GameConstants.MISSION_STATUS==GameConstants.MISSION_STATUS_ENUM.NONE)
					GameObject.Find("Game").GetComponent<GameLevelManager>().EnableAreas();
				else
					GameObject.Find("Game").GetComponent<GameLevelManager>().StopAreas();
				
				// When StopRelevantAnimation reports true for this group, the screen fades in from
				// black over 1 s. For level 7 group 2 and level 8 group 0, the player is also made
				// kinematic without gravity, parented to the chopper's player position, given a
				// wider look range, and the chopper is sent along the PlayerHeliWaypoints1 path.
				if(gameAnimationHandler)
				if(gameAnimationHandler.StopRelevantAnimation(levelSubIndex, 2)) {
					FadeAndLoadLevel (Color.black,1.0f,true);
					
					if(GameConstants.LEVEL_NO == 7 && levelSubIndex == 2) {
						
						transform.GetComponent<FPSPlayer>().enableUseGravity=false;
						transform.GetComponent<FPSPlayer>().GetComponent<Rigidbody>().useGravity=false;
						transform.GetComponent<FPSPlayer>().GetComponent<Rigidbody>().isKinematic=true;
						
						// Parenting first and then copying the parent's position puts the player
						// on the chopper, so the player moves with it.
						transform.parent = GameObject.Find("ChopperPlayerPosition").transform;
						transform.position = transform.parent.position;
						
						transform.GetComponent<ItweenMoveTest>().enabled = false;
						GameObject.FindGameObjectWithTag("FPSCamera").GetComponent<SmoothMouseLook>().constraint[0].minX = -360;
						
						GameObject.FindGameObjectWithTag("FPSCamera").GetComponent<SmoothMouseLook>().constraint[0].minY = -100;
						
						SWS.splineMove splineMove=GameObject.Find("Chopper").GetComponent<SWS.splineMove>();
						splineMove.SetPath((GameObject.Find("PlayerHeliWaypoints1")).GetComponent<SWS.PathManager>());
						splineMove.enabled=true;
					}else if(GameConstants.LEVEL_NO == 8 && levelSubIndex == 0) {
						
						transform.GetComponent<FPSPlayer>().enableUseGravity=false;
						transform.GetComponent<FPSPlayer>().GetComponent<Rigidbody>().useGravity=false;
						transform.GetComponent<FPSPlayer>().GetComponent<Rigidbody>().isKinematic=true;
						
						transform.parent = GameObject.Find("ChopperPlayerPosition").transform;
						transform.position = transform.parent.position;
						
						transform.GetComponent<ItweenMoveTest>().enabled = false;
						GameObject.FindGameObjectWithTag("FPSCamera").GetComponent<SmoothMouseLook>().constraint[0].minX = -360;
						
						GameObject.FindGameObjectWithTag("FPSCamera").GetComponent<SmoothMouseLook>().constraint[0].minY = -100;
						
						SWS.splineMove splineMove=GameObject.Find("Chopper").GetComponent<SWS.splineMove>();
						splineMove.SetPath((GameObject.Find("PlayerHeliWaypoints1")).GetComponent<SWS.PathManager>());
						splineMove.enabled=true;
					}
				}
				
			}else if(messageIndex<dialogDescriptionArray[GameConstants.LEVEL_NO-1][levelSubIndex].Length) 
				Dialog_Text.text=dialogDescriptionArray[GameConstants.LEVEL_NO-1][levelSubIndex][messageIndex];
			
		}
	}
	
	/// <summary>
	/// Runs after the dialog has closed. Before the game has started, the close acts as the begin
	/// button. After a success or failure it hands off to the matching mission-end coroutine with a
	/// further 1 s. In any other case controls return and the pause flag clears. The controllers
	/// object is shown in every branch.
	/// </summary>
	IEnumerator DismissDialogEvent(float secs) {
		yield return new WaitForSeconds(secs);
		if(!GameConstants.isGameStarted) {
			transform.GetComponent<GamePlay>().BeginButtonClickEventListener(null);
		}else if(GameConstants.MISSION_STATUS==GameConstants.MISSION_STATUS_ENUM.Successfull) {
			StartCoroutine(transform.GetComponent<GamePlay>().MissionComplete(1.0f));
		}else if(GameConstants.MISSION_STATUS==GameConstants.MISSION_STATUS_ENUM.Failed) {
			StartCoroutine(transform.GetComponent<GamePlay>().MissionFailed(1.0f));
		}else {
			transform.GetComponent<GamePlayGUI>().SetControlsActive(true);
			GameConstants.isGamePaused=false;
		}
		transform.GetComponent<GamePlayGUI>().Controllers.gameObject.SetActive(true);

	}
	
	/// <summary>
	/// Starts play directly: clears the pause flag, enables the level areas, shows the controls and
	/// hides the level display camera.
	/// </summary>
	public void StartGame() {

		GameConstants.isGamePaused=false;
		GameObject.Find("Game").GetComponent<GameLevelManager>().EnableAreas();

		transform.GetComponent<GamePlayGUI>().Controllers.gameObject.SetActive(true);
		transform.GetComponent<GamePlayGUI>().SetControlsActive(true);
		
		if(levelDisplayCamera)
			levelDisplayCamera.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Builds a 1x1 texture of the given colour for a full-screen GUITexture, creating the fade
	/// object only if none exists, then runs the fade in or out over fadeLength seconds. Only the
	/// fade-in direction is used in this file.
	/// </summary>
	public void FadeAndLoadLevel (Color color,float fadeLength, bool fadeIn) {
		
		Texture2D fadeTex = new Texture2D(1, 1);
		fadeTex.SetPixel(0, 0, color);
		fadeTex.Apply();		
		
		if(!LevelLoadFadeobj) {
			
			LevelLoadFadeobj = new GameObject("AnimationFadeInOutObject");
			LevelLoadFadeobj.layer=14;
			LevelLoadFadeobj.AddComponent<GUITexture>();
			// GUITexture positions are in viewport space, so x and y of 0.5 centre it, and z
			// orders it among other GUI elements.
			LevelLoadFadeobj.transform.position=new Vector3(0.5f,0.5f,1000);
			LevelLoadFadeobj.GetComponent<GUITexture>().texture = fadeTex;
		
		}
		
		// The texture is kept across scene loads so the fade can continue through one.
		DontDestroyOnLoad(fadeTex);
		
		if(fadeIn) {
			StartCoroutine(DoFadeIn(fadeLength,true));
		} else {
			StartCoroutine(DoFadeout(fadeLength,true));
		}
	}
	
	IEnumerator DoFadeIn(float fadeLength, bool destroyTexture) {
			
			DontDestroyOnLoad(LevelLoadFadeobj);
			
			Color tempColor = LevelLoadFadeobj.GetComponent<GUITexture>().color;
			tempColor.a = 0.0f;
			LevelLoadFadeobj.GetComponent<GUITexture>().color = tempColor;
		
		    // Alpha runs from 1 down to 0: with fadeLength 1, InverseLerp(fadeLength, 0, time)
		    // gives 0.75 at time 0.25 and 0 once time reaches 1. Each frame adds Time.deltaTime
		    // and yields.
		    float time = 0.0f;
		    while (time < fadeLength) {
		    	
		    	time += Time.deltaTime;
		    	tempColor.a = Mathf.InverseLerp(fadeLength, 0.0f, time);
		    	LevelLoadFadeobj.GetComponent<GUITexture>().color = tempColor;
		    	yield return 0;
		    }
		    
			// When the fade ends, the object and, if asked, its texture are destroyed, so the next
			// FadeAndLoadLevel call builds a fresh object.
			Destroy(LevelLoadFadeobj);
		    if (destroyTexture) {
		        Destroy(LevelLoadFadeobj.GetComponent<GUITexture>().texture);
		    }
	}
	
    /// <summary>
    /// Fades the other way, working on a GUITexture on this object: alpha rises with InverseLerp(0,
    /// fadeLength, time), so with fadeLength 2 it is 0.5 at time 1. It holds for 1 s at the end
    /// before destroying the fade object.
    /// </summary>
    IEnumerator DoFadeout(float fadeLength, bool destroyTexture) {

        Color tempColor = GetComponent<GUITexture>().color;
        tempColor.a = 0.0f;
        GetComponent<GUITexture>().color = tempColor;
        float time = 0.0f;
        while (time < fadeLength) {
            time += Time.deltaTime;
			
			tempColor.r=145.0f;
			tempColor.g=120.0f;
			tempColor.b=100.0f;
            tempColor.a = Mathf.InverseLerp(0.0f, fadeLength, time);
            GetComponent<GUITexture>().color = tempColor;
            yield return 0;
        }
		
		yield return new WaitForSeconds(1.0f);
		
		Destroy(LevelLoadFadeobj);
        if (destroyTexture) {
            Destroy(GetComponent<GUITexture>().texture);
        }
    }	

}
