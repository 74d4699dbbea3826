/*
 * Runs one mission's gameplay. Start loads the level's kill, headshot, escape and explosion
 * targets from RegionSelectionScript tables indexed by LEVEL_NO-1. The begin button, or an
 * immediate start when the message handler is disabled, then enables the controls and starts the
 * timer that drives the on-screen clock. ObjectHit receives each raycast hit, climbs from the hit
 * collider to the enemy soldier, applies damage and lowers the matching objective counters. When
 * their sum reaches zero it launches the bullet cinematic, whose events end the mission through
 * MissionComplete. Escape and destroy callbacks from enemies lead to MissionFailed, and both end
 * coroutines share GameConstants.MISSION_STATUS with the clock.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GamePlay : MonoBehaviour {
	/* 
	 * Controls the game play
	 * Method used to hit the monster based on the hit location is written here
	 * Game success and game failure logic here
	 */
	private GamePlayGUI PlayerGUIComponent;
	[HideInInspector]
	public GameObject BulletPrefab;

	private WeaponBehavior WeaponBehaviourComponent;

	private GameLevelManager GameLevelManagerComponent;
	
	/// <summary>
	/// Remaining counts for the level's objectives; ObjectHit lowers them and sums them into
	/// totalKillCount, and the success sequence starts when that sum drops to zero or below.
	/// </summary>
	private int normalRifleKills,normalSniperKills;
	private int headshotKill;
	private int explodes;
	private int headshotsKillInRow;
	private int minutesTokill;
	private int secondsTokill;
	private int soldiersEscaped;
	/// <summary>
	/// Fixed denominator of the kill counter label, taken in Start from the first objective group
	/// that is above zero.
	/// </summary>
	private int totalKillsToMake;
	/// <summary>
	/// Lowered by PlayerEscapeCallback; EnemyOnDestroyCallback compares it with the level table
	/// value to tell whether any soldier has escaped yet.
	/// </summary>
	private int totalEscapeCount; //No. of enemy soldiers allowed to escape
	
	private int currentCash;
	[HideInInspector]
	public GameObject Controllers;
	/// <summary>
	/// Public, but Awake replaces it with the scene object named Kill_Text, whose TextMesh shows
	/// the kill counter.
	/// </summary>
	public GameObject kill_text;
	
	[HideInInspector]
	public AudioSource BulletSound, BulletMoveSound, MissionSuccessSoundObj,MissionFailedSoundObj;
	
	[HideInInspector]
	public AudioSource MissionFailedSoundObj2;

	private GameObject prefab_unscaledTimer;


	//---------        script specific variables          ------------
	public int totalKillCount;
	/// <summary>
	/// Must be assigned before Start, which subscribes to its StartMissionButton.
	/// </summary>
	public BeginScreen beginScreen;
	/// <summary>
	/// Copied from GameConstants in Start; when true, Update skips the clock and the begin handler
	/// shows a tutorial button instead of loading the KillZone time.
	/// </summary>
	private bool isTutorialEnabled;
	public GameObject[] TutorialButtons;
	private UnscaledTimer missionOverTimer;
		
	void OnApplicationPause(bool pauseStatus){
		if (Application.platform == RuntimePlatform.Android)
			return;
		if (Application.platform == RuntimePlatform.WindowsEditor) {
		}
	}
	
	void OnApplicationQuit(){

	}

	
	
	/// <summary>
	/// Scene lookups are made in Awake so that kill_text, Controllers and the GUI component exist
	/// before Start uses them; if no object is named Kill_Text, the .gameObject access throws here.
	/// </summary>
	void Awake(){

		kill_text = GameObject.Find ("Kill_Text").gameObject;
		
		Controllers = GameObject.Find ("Controllers");
		PlayerGUIComponent = transform.GetComponent<GamePlayGUI>();
		
		
	}
	
	void Start()
	{
		// Resets achievement tracking and marks the game as not started, so Update does nothing
		// until BeginButtonClickEventListener runs from the button or from the automatic start
		// below.
		Achievements.Reset();
		isTutorialEnabled = GameConstants.IS_TUTORIAL_ENABLED;
		GameConstants.isGameStarted = false;
		beginScreen.StartMissionButton.TouchDown_Click_Event += BeginButtonClickEvent;
		// The tagged UnscaledTimer object is the template that CreateUnscaledTimer clones, so it
		// must be found before that call.
		prefab_unscaledTimer = GameObject.FindGameObjectWithTag("UnscaledTimer");
		missionOverTimer = CreateUnscaledTimer(4.0f);


		GameLevelManagerComponent = GameObject.Find("Game").GetComponent<GameLevelManager>();

		// Every per-level table is indexed by LEVEL_NO-1, so LEVEL_NO must be at least 1 and must
		// not exceed the length of each array.
		normalRifleKills = RegionSelectionScript.normalRifleKill[GameConstants.LEVEL_NO-1];
		normalSniperKills = RegionSelectionScript.normalSniperKill [GameConstants.LEVEL_NO - 1];
		Debug.Log ("Level No in GamePlay is :" + GameConstants.LEVEL_NO);
		headshotKill = RegionSelectionScript.headshotKill[GameConstants.LEVEL_NO-1];
		headshotsKillInRow = RegionSelectionScript.headshotRowKill[GameConstants.LEVEL_NO-1];
		minutesTokill = RegionSelectionScript.minutesToKill[GameConstants.LEVEL_NO-1];
		secondsTokill = RegionSelectionScript.secondsToKill[GameConstants.LEVEL_NO-1];
		totalEscapeCount = RegionSelectionScript.escapeCount[GameConstants.LEVEL_NO-1];
		explodes = RegionSelectionScript.explodes[GameConstants.LEVEL_NO-1];
		totalKillCount = headshotKill + normalRifleKills + explodes;
		
		MissionSuccessSoundObj = GameObject.Find("missioncompeltesound").GetComponent<AudioSource>();
		MissionFailedSoundObj = GameObject.Find("missionfailedsound").GetComponent<AudioSource>();
		MissionFailedSoundObj2 = GameObject.Find("missionfailedsound2").GetComponent<AudioSource>();

		// Support missions replace the level's objectives with a fixed rifle-kill count, no
		// headshot goals, a 1:30 clock and no allowed escapes. They also hide the weapon and turn
		// off mouse look until the begin handler restores both.
		if(GameConstants.SELECTED_MISSION_TYPE == GameConstants.MISSION_TYPE.SUPPORT_ZONE)
		{
			normalRifleKills = RegionSelectionScript.Support_normal_kill;
			headshotKill = 0;
			headshotsKillInRow = 0;
			mm = 1;
			ss = 30;
			totalEscapeCount = 0;
			transform.GetComponent<FPSPlayer>().WeaponBehaviorComponent.SetRendererActive(false);
			Camera.main.transform.parent.GetComponent<SmoothMouseLook>().enabled = false;
			
		}
		
		soldiersEscaped = 0;

		// Picks the counter denominator from the first non-empty objective group; for example, 3
		// rifle and 2 sniper kills give 5, and the label starts at 0/5.
		if(normalRifleKills > 0 || normalSniperKills > 0)
		{
			totalKillsToMake = normalRifleKills + normalSniperKills;
		}
		else if(headshotKill > 0)
		{
			totalKillsToMake = headshotKill;
		}
		else
		{
			totalKillsToMake = headshotsKillInRow;
		}
		TextMesh killTextMesh = kill_text.GetComponent<TextMesh>();
		killTextMesh.text = (totalKillsToMake-normalRifleKills-normalSniperKills) + "/" + totalKillsToMake;

		BulletSound = GameObject.Find("bulletslowmotion").GetComponent<AudioSource>();
		BulletMoveSound = GameObject.Find("bulletslowmotionmovement").GetComponent<AudioSource>();
		PlayerGUIComponent.GamePlayTimeText.gameObject.SetActive(true);
	
		// Tutorial buttons start hidden; the begin handler either shows the first one or destroys
		// all three, so the array needs at least three entries.
		TutorialButtons[0].SetActive(false);
		TutorialButtons[1].SetActive(false);
		TutorialButtons[2].SetActive(false);
		// Controls stay off until the begin handler turns them on.
		Controllers.gameObject.SetActive(false);
		
		
		// When a GameMessageHandler is present but not enabled, the begin screen is skipped and
		// the mission starts at once.
		if(transform.GetComponent<GameMessageHandler>() && !transform.GetComponent<GameMessageHandler>().isEnabled)
		{
			transform.GetComponent<GameMessageHandler>().StartGame();
			BeginButtonClickEvent(null);
		}

	}
	
	/// <summary>
	/// Starts play: it restores the support-zone view, creates and starts a Timer whose elapsed
	/// time CalculateTime reads, hides the begin screen, enables the controls and sets
	/// isGameStarted so Update begins running.
	/// </summary>
	public void BeginButtonClickEventListener(GameObject sender)
	{
		if(GameConstants.SELECTED_MISSION_TYPE == GameConstants.MISSION_TYPE.SUPPORT_ZONE)
		{
			var levelDisplayCamera = GameObject.Find("LevelDisplayCamera");
			if(levelDisplayCamera)
			{
				levelDisplayCamera.transform.parent.gameObject.SetActive(false);
			}
			GameLevelManagerComponent.EnableAreas();
			transform.GetComponent<FPSPlayer>().WeaponBehaviorComponent.SetRendererActive(true);
			Camera.main.transform.parent.GetComponent<SmoothMouseLook>().enabled = true;
		}

		PlayerGUIComponent.buttonSoundObject.Play();
		// The time scale is set back to 1 because the scaled Timer and the WaitForSeconds delays
		// in the end coroutines do not advance while it is zero.
		Time.timeScale = 1.0f;
		gameTimer = CreateTimer(3.0f);
		gameTimer.StartTimer();
		beginScreen.gameObject.SetActive(false);
		Controllers.SetActive(true);
		GameConstants.isGameStarted = true;
		// In tutorial mode only tutorial tag 7 changes the HUD, and the clock values are left
		// untouched because Update never runs the clock.
		if(isTutorialEnabled)
		{
			if(GameConstants.TUTORIAL_TAG == 7)
			{
				PlayerGUIComponent.GamePlayTimeText.gameObject.SetActive(false);
				PlayerGUIComponent.SetControlsActive(false);
				TutorialButtons[0].SetActive(true);
			}
		}
		else
		{
			Destroy(TutorialButtons[0]);
			Destroy(TutorialButtons[1]);
			Destroy(TutorialButtons[2]);


			// KillZone missions take their clock from the level tables, while support missions
			// keep the 1:30 set in Start.
			if(GameConstants.SELECTED_MISSION_TYPE == GameConstants.MISSION_TYPE.KILLZONE)
			{
				ss = RegionSelectionScript.GameTimeSeconds[GameConstants.LEVEL_NO-1];
				mm = RegionSelectionScript.GameTimeMinutes[GameConstants.LEVEL_NO-1];
			}

		}
	}

	/// <summary>
	/// Handler attached to the begin button's TouchDown_Click_Event; the sender is ignored.
	/// </summary>
	public void BeginButtonClickEvent(GameObject sender)
	{
		BeginButtonClickEventListener(null);
	}

	/// <summary>
	/// Runs the mission clock each frame, but only after the game has started, while it is not over
	/// and while the pause button is showing.
	/// </summary>
	void Update () {

		if(!GameConstants.isGameStarted)
			return;

		if(!GameConstants.isGameOver && PlayerGUIComponent.pauseButton.gameObject.activeSelf)
		{
			PlayerGUIComponent.MoveRightButton.gameObject.SetActive(true);
			PlayerGUIComponent.MoveLeftButton.gameObject.SetActive(true);
			if(isTutorialEnabled == false)
			{
				CalculateTime();
				// The label shows mm and the remaining seconds without padding; for example, mm=1,
				// ss=30 and 10 s elapsed read 1:20.
				PlayerGUIComponent.GamePlayTimeText.text = "" + mm + ":" + (ss-seconds);

				// Time runs out when mm plus the remaining seconds reaches zero; after the borrow
				// in CalculateTime, mm=0 and ss=90 end at 90 s elapsed. isGameOver is set first so
				// this block runs only once.
				if(mm + (ss-seconds) <= 0)
				{
					Controllers.SetActive (false);
					GameConstants.isGameOver = true;
					StartCoroutine (MissionFailed(0.5f));
					// The game-over dialog reuses its headshot cash label to show the final clock
					// and sets the other two cash labels to 0.
					PlayerGUIComponent.gameoverDialog.headshotCashText.text = PlayerGUIComponent.GamePlayTimeText.text;
					PlayerGUIComponent.gameoverDialog.objectiveCashText.text = "0";
					PlayerGUIComponent.gameoverDialog.otherBonusCashText.text = "0";
					
				}
			}
		}
		
		
	}
	
	/// <summary>
	/// Clock state: ss and mm are set per mission type, seconds holds the Timer's elapsed value,
	/// and CalculateTime moves 60 into ss from mm as needed.
	/// </summary>
	private int ss, mm, seconds;
	private Timer gameTimer;

	public void CalculateTime()
	{
		// Returns early unless the mission is Running, so the clock freezes once success or
		// failure changes MISSION_STATUS.
		if(GameConstants.MISSION_STATUS != GameConstants.MISSION_STATUS_ENUM.Running)
			return;
		seconds = gameTimer.GetElapsedTime();

		// Borrows a minute when the seconds part reaches zero or below, e.g. mm=1, ss=30: at 30 s
		// elapsed ss becomes 90 and mm 0, so the clock reads 0:60 and then counts down to 0:0 at
		// 90 s.
		if(ss-seconds <= 0)
		{
			// With mm at zero no borrow is possible, so ss-seconds is allowed to reach zero and
			// Update ends the mission.
			if(mm != 0)
			{
				ss += 60;
				mm--;
			}
			else
			{
				return;
			}
		}
		
	}
	
	//-------    this method gets called from FPSPlayer.cs file as callback method     ---
	public void ObjectHit(WeaponBehavior weaponBehaviour_, RaycastHit hit, GameObject BulletPrefab, GameObject scopeSprite)
	{
		// Stores the weapon for the bullet callbacks, which forward to it. It then handles
		// exploding props, blast enemies and civilians before looking for an enemy soldier above
		// the hit collider.
		ShowFPSControls.playerIsFiring = true;
		WeaponBehaviourComponent = weaponBehaviour_;
		
		Transform hitTransform = hit.collider.transform;
		Debug.Log("Hit: " + ( hitTransform.name + "     " + hit.collider.name + "   " +  hitTransform.tag));
		
		// An Explode-tagged prop always explodes, but it counts toward the objective only while
		// explodes is above zero.
		if(hit.collider.tag == "Explode")
		{
			hit.collider.GetComponent<ExplodableObject>().Explode();
			
			if(explodes > 0)
			{
				explodes--;
			}
			totalKillCount = normalRifleKills + normalSniperKills + headshotKill + headshotsKillInRow + explodes;
		}
		// A BlastEnemy hit damages each enemy in the current level's group that the weapon damage
		// can kill, and takes one rifle kill per such enemy. The group is found by child order
		// (GameManager child LevelNo-1, its first child, then that child's second child), so the
		// hierarchy must keep that layout and each enemy in it needs an EnemySoldier.
		if(hit.collider.tag == "BlastEnemy")
		{
			GameObject gameManager;
			if(explodes>0)
			{
				hit.collider.GetComponent<ExplodableObject>().Explode();
				explodes--;
			}
			gameManager = GameObject.FindGameObjectWithTag("GameManager");
			Transform parentLevel = gameManager.transform.GetChild(PlayerPrefs.GetInt("LevelNo")-1).gameObject.transform;
			Transform parentArea = parentLevel.transform.GetChild(0).gameObject.transform;
			Transform parentEnemies = parentArea.transform.GetChild(1).gameObject.transform;
			int totalChild = parentEnemies.gameObject.transform.childCount;
			for(int i=0;i<totalChild;i++)
			{
					GameObject eachenemy = parentEnemies.transform.GetChild(i).gameObject;
					EnemySoldier es = eachenemy.gameObject.GetComponent<EnemySoldier>();
					if(es.CanDie(weaponBehaviour_.damage))
					{
						es.Pause();
						es.Hit(weaponBehaviour_.damage);
						if(normalRifleKills>0)	
						{
							normalRifleKills--;
						}
						
					}
				}
			totalKillCount = normalRifleKills + normalSniperKills + headshotKill + headshotsKillInRow + explodes;
		}
		
		// Any hit object whose name contains Civilian_ is reported to MyGameLevelManager.
		if(hitTransform.name.Contains("Civilian_"))
		{
			MyGameLevelManager.OnPlayerFiredEvent(hitTransform.gameObject);
		}
		
		// Climbs from the hit collider through its parents until it finds one tagged EnemySoldier,
		// so hits on child colliders such as the head count for the soldier. The break stops the
		// climb after the first match, and a miss on every level ends at the root.
		while(hitTransform != null)
		{
		
				if(hitTransform.tag == "EnemySoldier")
				{
					bool isHeadShot = false;
					
					EnemySoldier ES = hitTransform.GetComponent<EnemySoldier>();
					float damage = weaponBehaviour_.damage;
					
					// A headshot requires the hit collider itself to be tagged Head. It doubles
					// the damage (for example, 40 becomes 80), and CanDie is checked against the
					// doubled value.
					isHeadShot = hit.collider.tag == "Head";
					
					if(isHeadShot == true)
					{
						damage *= 2.0f;
					}
					
					if(ES.CanDie(damage))
					{

						if(isHeadShot == true)
						{
								ES.deathReason = EnemySoldier.EnemyDeathReason.Headshot;
							
							// Headshot cash is added to the GUI's running total, taken from the
							// level table in KillZone or from the growing support price in support
							// missions.
							if(GameConstants.SELECTED_MISSION_TYPE == GameConstants.MISSION_TYPE.KILLZONE)
							{
								PlayerGUIComponent.headshotCashValue += RegionSelectionScript.headshotPrice[GameConstants.LEVEL_NO-1];	
							}
							else if(GameConstants.SELECTED_MISSION_TYPE == GameConstants.MISSION_TYPE.SUPPORT_ZONE)
							{
								PlayerGUIComponent.headshotCashValue += (int) RegionSelectionScript.Support_headshotPrice;
							}

							GameConstants.TOTAL_HEADSHOTS++; //Achievement
						}
						
						
						if(normalRifleKills > 0)
						{
							--normalRifleKills;
							TextMesh killTextMesh = kill_text.GetComponent<TextMesh>();
							killTextMesh.text = (totalKillsToMake - normalRifleKills - normalSniperKills) + "/" + totalKillsToMake;
						}

						if(normalSniperKills > 0)
						{
							normalSniperKills--;
							TextMesh killTextMesh = kill_text.GetComponent<TextMesh>();
							killTextMesh.text = (totalKillsToMake - normalRifleKills - normalSniperKills) + "/" + totalKillsToMake;
						}
						
						// A headshot counts toward the headshot objective only while that counter
						// is above zero.
						if(headshotKill > 0 && isHeadShot)
						{
							ES.deathReason = EnemySoldier.EnemyDeathReason.Headshot;
							GameConstants.wasHeadShot = true;
							headshotKill--;
						}
						
						// In a headshots-in-a-row objective, a lethal non-headshot fails the
						// mission after 2 s; each headshot advances the label as completed over
						// total.
						if(headshotsKillInRow > 0)
						{
							if(isHeadShot)
							{
								ES.deathReason = EnemySoldier.EnemyDeathReason.Headshot;
								GameConstants.wasHeadShot = true;
								headshotsKillInRow--;
								TextMesh killTextMesh = kill_text.GetComponent<TextMesh>();
								killTextMesh.text = (totalKillsToMake - headshotsKillInRow) + "/" + totalKillsToMake;
							}
							else
							{
								StartCoroutine(MissionFailed(2.0f));	
							}
						}
						
						//Achievement........
						MyGameLevelManager.OnPlayerFiredEvent(hitTransform.gameObject);
						
						
						// The sum is recomputed from all counters; zero or below means this kill
						// plays the finishing bullet cinematic instead of a normal hit.
						totalKillCount = normalRifleKills + normalSniperKills + headshotKill + headshotsKillInRow + explodes;
					
					
						//to check if all the enemies are destroyed or not
						if(totalKillCount <= 0)
						{
							// On levels 8 and 9, as read from PlayerPrefs, the spline movement of
							// the object tagged Ship is stopped.
							if (PlayerPrefs.GetInt ("LevelNo") == 8 || PlayerPrefs.GetInt ("LevelNo") == 9) {
								GameObject.FindGameObjectWithTag ("Ship").gameObject.GetComponent<SWS.splineMove> ().Stop ();
							}

							Debug.Log("All enemies have been killed :" + totalKillCount);
							
							// The final shot plays the slow-motion sounds, hides the scope and
							// health bar, and resets the weapon's zoom state; zoom damping is
							// switched back on after 4 s.
							BulletSound.Play();
							BulletMoveSound.PlayDelayed(2.5f);
							scopeSprite.SetActive(false);
							PlayerGUIComponent.HealthBar.gameObject.SetActive(false);
							transform.GetComponent<Ironsights>().SetWeaponZoomDampingEnable(false);
							WeaponBehaviourComponent.DisableWeaponIdleSway();
							WeaponBehaviourComponent.SetRendererActive(true);
							WeaponBehaviourComponent.enabled = false;
							WeaponBehaviourComponent.GetInputComponent().zoomHold = false;
							WeaponBehaviourComponent.GetFPSPlayerComponent().wasZoomed = false;
							weaponBehaviour_.ScopeZoomHandlerObject.gameObject.SetActive(false);
							StartCoroutine(SetIronSightWeaponZoomDampingActive(4.0f, true));
							

							// A copy of the passed-in bullet prefab takes its position, rotation
							// and world scale. Its events are wired to this class, to the weapon
							// through the forwarding handlers, and to the target soldier.
							GameObject bulletObject = Instantiate(BulletPrefab, BulletPrefab.transform.position, BulletPrefab.transform.rotation);
							bulletObject.SetActive(true);
							bulletObject.transform.localScale = BulletPrefab.transform.lossyScale;

							Bullet bullet = bulletObject.GetComponent<Bullet>();
							bullet.SetControllers(Controllers.gameObject);
							bullet.OnBulletDestroy_Event += OnBulletDestroy_Event;
							bullet.AnimationCompleteEvent += OnBulletAnimationCompleteEvent;
							bullet.OnBulletCollision_Event += OnBulletCollisionEvent;
							
							// The target's animator speed is set to zero, freezing its animation,
							// and the bullet receives the raycast hit as its target.
							ES.animator.speed = 0;
							bullet.setTargetObject(hit);
							bullet.showCamera();
							bullet.OnBulletCollision_Event += ES.OnBulletCollisionEvent; //Bullet will define this callback
							
							// Player input is cut off: controllers and crosshair are turned off
							// and any player spline movement is paused.
							Controllers.SetActive(false);
							transform.GetComponent<FPSPlayer>().crosshairEnabled = false;
							
							if(transform.GetComponent<SWS.splineMove>())
							{
								transform.GetComponent<SWS.splineMove>().Pause(0.0f);	
							}
							// Every other soldier is paused, and then the target itself; the
							// isDestroyed check only writes to the log.
							GameObject[] enemies = GameObject.FindGameObjectsWithTag("EnemySoldier");
							for(int i = 0; i < enemies.Length; i++)
							{
								if(enemies[i].transform != hitTransform)
								{
									enemies[i].GetComponent<EnemySoldier>().Pause();
								}

								if(enemies[i].GetComponent<EnemySoldier>().isDestroyed == true)
								{
									Debug.Log("Enemy Destroyed");
								}
								else
								{
									Debug.Log("Enemy not Destroyed");
								}
									
							}
								
							hitTransform.GetComponent<EnemySoldier>().Pause();

							// Success is set here so the clock stops; MissionComplete runs later,
							// from OnBulletCollisionEvent.
							GameConstants.MISSION_STATUS = GameConstants.MISSION_STATUS_ENUM.Successfull;
						}
						else
						{
							// A lethal hit that does not end the mission only applies damage. On a
							// headshot it also spawns a floating label cloned from the GUI
							// template, tweens its scale, rotation, height and alpha, and destroys
							// it after 3 s.
							if(!isHeadShot){
								hitTransform.GetComponent<EnemySoldier>().Hit(damage);
							}
							else{
								hitTransform.GetComponent<EnemySoldier>().Hit(damage);
								GameObject headshotText = GameObject.Instantiate(PlayerGUIComponent.text_headshot.gameObject);
								headshotText.transform.parent = PlayerGUIComponent.text_headshot.transform.parent;
								headshotText.transform.localScale = PlayerGUIComponent.text_headshot.transform.localScale * 3.0f;
								headshotText.transform.localPosition = Vector3.zero;
								headshotText.SetActive(true);
								Destroy(headshotText,3.0f);
								
								iTween.ScaleTo(headshotText,iTween.Hash("scale",PlayerGUIComponent.text_headshot.transform.localScale*0.8f, "time", .2f, "easetype", iTween.EaseType.easeInExpo));
								iTween.PunchRotation(headshotText,iTween.Hash("z", 10, "time", 1, "easetype", iTween.EaseType.easeInExpo));
								iTween.MoveTo(headshotText, iTween.Hash("y", 8.0f, "islocal", true, "delay", 0.3f, "time", 2.0f));
								iTween.FadeTo(headshotText,iTween.Hash("amount",0,"delay",2.0f,"time",1.0f));

							}
							
						}
					}
					else
					{
						// A hit that cannot kill damages the soldier and alerts every soldier in
						// the scene that is not yet destroyed.
						hitTransform.GetComponent<EnemySoldier>().Hit(damage);
						
						GameObject[] enemies = GameObject.FindGameObjectsWithTag("EnemySoldier");
						Debug.Log("Total enemies are (GamePlay) : " + enemies.Length);
						for(int i = 0; i < enemies.Length; i++)
						{
							if(enemies[i] != null)
							{
								if(enemies[i].GetComponent<EnemySoldier>())
								{
									if(enemies[i].GetComponent<EnemySoldier>().isDestroyed == false)
									{
										enemies[i].GetComponent<EnemySoldier>().Alert();
									}
									Debug.Log("Enemy " + (i+1) +" Ko alert kr diya h");
								}
							}
						}
							
					}
					
					// Impact effects are played only in this soldier branch, so hits on other
					// objects show none here.
					WeaponBehaviourComponent.GetWeaponEffectsComponent().ImpactEffects(hit, hitTransform);
					
					hitTransform = hitTransform.parent;
					
					break;
				}
		
			hitTransform = hitTransform.parent;
		}
	}
	
	/// <summary>
	/// Waits in scaled time, so the change takes longer if the time scale is lowered.
	/// </summary>
	IEnumerator SetIronSightWeaponZoomDampingActive(float time, bool isActive)
	{
		yield return new WaitForSeconds(time);
		transform.GetComponent<Ironsights>().SetWeaponZoomDampingEnable(isActive);
	}
	
	/// <summary>
	/// Returns true when no tagged soldier is both alive and not marked for immediate destruction;
	/// with no soldiers at all it returns true.
	/// </summary>
	public bool CheckSpecialCase()
	{
		bool success = true;
		GameObject[] enemies = GameObject.FindGameObjectsWithTag("EnemySoldier");
		for (int i = 0; i < enemies.Length; i++)
		{
			if(enemies[i] != null)
			{
				if (enemies[i].GetComponent<EnemySoldier>().isDestroyed == false && enemies[i].GetComponent<EnemySoldier>().isDestroyEmmediately == false)
				{
					success = false;
				}
			}
		}
		return success;
	}
	
	public void EnemyOnDestroyCallback()
	{
		// Fails the mission after 1 s when at least one soldier has escaped and no more than one
		// object tagged EnemySoldier remains.
		if(totalEscapeCount < RegionSelectionScript.escapeCount[GameConstants.LEVEL_NO-1] && GameObject.FindGameObjectsWithTag("EnemySoldier").Length <= 1)
		{
			StartCoroutine(MissionFailed(1.0f));
		}
	}
	
	//--------         halt the gameplay and fail the mission when the player was not able to kill the enemy,         ----------
	//--------  and the enemy is close to the player and the enemy is shooting at the player.         ---------
	public void PlayerEscapeCallback()
	{
		// Each escape lowers the remaining allowance; with 2 allowed, the second escape fails the
		// mission, and a support mission, which starts at 0, fails on its first escape. If
		// allowance remains, the mission still fails when no soldier is left alive to kill.
		totalEscapeCount--;
		Debug.Log("Escape: " + totalEscapeCount);
		if(totalEscapeCount <= 0)
		{
			GameConstants.isGameOver = true;
			StartCoroutine(MissionFailed(1.0f));
			Debug.Log(" Mission Failed 1");
		}
		else
		{
			bool flag = false;
			GameObject[] enemies = GameObject.FindGameObjectsWithTag("EnemySoldier");
			for(int i = 0; i < enemies.Length; i++)
			{
				if(enemies[i] != null)
				{
					EnemySoldier enemy = enemies[i].GetComponent<EnemySoldier>();
					if(enemy.isDestroyed == false && enemy.isDestroyEmmediately == false)
					{
						flag = true;
					}
				}
			}
			if(flag == false)
			{
				GameConstants.isGameOver = true;
				StartCoroutine(MissionFailed(1.0f));
				Debug.Log(" Mission Failed 2");
			}
		}
	}
	
	
	//Success Condition
	public IEnumerator MissionComplete(float time)
	{
		// Success bookkeeping runs before the wait. KillZone stores the clamped level number as
		// the completed count and sets 3 gold bars when that value is 10.
		GameConstants.MISSION_STATUS = GameConstants.MISSION_STATUS_ENUM.Successfull;
		transform.GetComponent<GameMessageHandler>().HideMessage();
		if(GameConstants.SELECTED_MISSION_TYPE == GameConstants.MISSION_TYPE.KILLZONE)
		{
			GameConstants.LEVEL_NO = Mathf.Clamp(GameConstants.LEVEL_NO,0,GameConstants.TOTAL_KILLZONE_MISSIONS);
			PlayerPrefs.SetInt("completed_killzone_missions",GameConstants.LEVEL_NO);
			PlayerPrefs.Save();

			if(PlayerPrefs.GetInt("completed_killzone_missions") == 10)
			{
				Debug.Log("*** Achievement ***  complete_10_missions   Unlocked");
				GameConstants.GOLD_BAR_REWARD_COUNT = 3;
			}
		}
		else if(GameConstants.SELECTED_MISSION_TYPE == GameConstants.MISSION_TYPE.SUPPORT_ZONE)
		{
			// Support completions update three values: a streak counter, reset in MissionFailed,
			// that sets one gold bar at exactly 3; a total that drives difficulty; and an area
			// index.
			PlayerPrefs.SetInt("3_support_mission_in_a_row",PlayerPrefs.GetInt("3_support_mission_in_a_row",0) + 1);
			if(PlayerPrefs.GetInt("3_support_mission_in_a_row",0) == 3)
			{
				GameConstants.GOLD_BAR_REWARD_COUNT = 1;
				Debug.Log("*** Achievement ***\tcomplete_3_supportMissions_without_killed     -Unlocked");
			}
			PlayerPrefs.SetInt("completed_support_missions",PlayerPrefs.GetInt("completed_support_missions",0) + 1);
			
			// Every 3rd support completion raises required damage by 3 to 5 (the int Random.Range
			// excludes its upper bound), and every 4th adds a kill and 2 to the success price; the
			// 12th does both.
			if(PlayerPrefs.GetInt("completed_support_missions",0) % 3 == 0)
			{
				RegionSelectionScript.Support_DamageRequired += Random.Range(3,6);
			}
			if(PlayerPrefs.GetInt("completed_support_missions",0) % 4 == 0)
			{
				RegionSelectionScript.Support_normal_kill += 1;
				RegionSelectionScript.Support_missionSuccessPrice += 2.0f;
			}

			// Enemy health grows by 2 to 4 only while its value is a multiple of 5; for example,
			// 10 becomes 12 to 14 and then stays until it lands on a multiple of 5 again.
			if(RegionSelectionScript.Support_enemyHealth % 5 == 0)
			{
				RegionSelectionScript.Support_enemyHealth += Random.Range(2,5);
			}

			RegionSelectionScript.Support_headshotPrice += 2.0f;
			
			// All support tuning values are written to PlayerPrefs and saved in one Save call.
			PlayerPrefs.SetInt("Support_normal_kill",RegionSelectionScript.Support_normal_kill);
			PlayerPrefs.SetFloat("Support_DamageRequired",RegionSelectionScript.Support_DamageRequired);
			PlayerPrefs.SetFloat("Support_missionSuccessPrice",RegionSelectionScript.Support_missionSuccessPrice);
			PlayerPrefs.SetFloat("Support_missionFailurePrice",RegionSelectionScript.Support_missionFailurePrice);
			PlayerPrefs.SetFloat("Support_headshotPrice",RegionSelectionScript.Support_headshotPrice);
			PlayerPrefs.SetFloat("Support_enemyHealth",RegionSelectionScript.Support_enemyHealth);
			
			PlayerPrefs.SetInt("Support_area_index",PlayerPrefs.GetInt("Support_area_index",0) + 1);
			PlayerPrefs.Save();
		}
		// Controls are disabled and the score is calculated at once; the success dialog and sound
		// wait for the given delay.
		PlayerGUIComponent.SetControlsActive(false);
		PlayerGUIComponent.CalculateScoreOnMissionComplete();
		GameLevelManagerComponent.StopAreas();
		yield return new WaitForSeconds(time);
		PlayerGUIComponent.MissionComplete();
		MissionSuccessSoundObj.Play();
	}
	
	//Failure Condition
	public IEnumerator MissionFailed(float time)
	{
		// Failure resets the support streak and the gold-bar reward and sets MISSION_STATUS so the
		// clock freezes. It then schedules both failure sounds, stops the areas and pauses living
		// soldiers before showing the dialog after the delay.
		PlayerPrefs.SetInt("3_support_mission_in_a_row",0);
		GameConstants.GOLD_BAR_REWARD_COUNT = 0;
		GameConstants.MISSION_STATUS = GameConstants.MISSION_STATUS_ENUM.Failed;
		MissionFailedSoundObj.PlayDelayed(2.0f);
		MissionFailedSoundObj2.PlayDelayed(2.5f);
		GameLevelManagerComponent.StopAreas();
		GameObject[] enemies = GameObject.FindGameObjectsWithTag("EnemySoldier");
		for(int i=0;i<enemies.Length;i++)
		{
			if(enemies[i].GetComponent<EnemySoldier>().isDestroyed == false)
			{
				enemies[i].GetComponent<EnemySoldier>().Pause();
			}
		}
		PlayerGUIComponent.SetControlsActive(false);
		
		PlayerGUIComponent.CalculateScoreOnMissionFailed();
		yield return new WaitForSeconds(time);
		PlayerGUIComponent.MissionFailed();
	}


	private Timer CreateTimer(float delay_)
	{
		
		// Clones the scene's Timer-tagged object and untags the clone, so later lookups by that
		// tag find the template rather than an earlier clone.
		GameObject obj = GameObject.FindGameObjectWithTag("Timer");
		GameObject newObj = GameObject.Instantiate(obj, Vector3.zero, Quaternion.identity);
		newObj.tag = "Untagged";
		Timer timerComponent = (Timer) newObj.GetComponent("Timer");
		timerComponent.SetTimeDuration(delay_);
		return timerComponent;
	}
	

	private UnscaledTimer CreateUnscaledTimer(float delay_)
	{
		// Clones the UnscaledTimer template found in Start and parents the copy under this object.
		GameObject newObj = GameObject.Instantiate(prefab_unscaledTimer, Vector3.zero, Quaternion.identity);
		newObj.transform.parent = transform;
		UnscaledTimer timerComponent = (UnscaledTimer) newObj.GetComponent("UnscaledTimer");
		timerComponent.SetTimeDuration(delay_);
		return timerComponent;
	}

	
	//Methodss assoiated with Bullet Shot Object
	public void OnBulletCollisionEvent()
	{

		// Called when the final bullet hits; if GameMessageHandler has no further message to show,
		// the mission completes after 3 s.
		if(transform.GetComponent<GameMessageHandler>().ShowNextMessage() == false)
		{
			StartCoroutine(MissionComplete(3.0f));
		}
	}
	
	public void OnBulletAnimationCompleteEvent()
	{
		// Forwards to the weapon stored by the last ObjectHit, so ObjectHit must have run before
		// the bullet raises this event.
		WeaponBehaviourComponent.OnBulletAnimationCompleteEvent();
	}
	
	public void OnBulletDestroy_Event()
	{
		// After the bullet is destroyed, the weapon is notified and every soldier that is not
		// destroyed is resumed and alerted.
		WeaponBehaviourComponent.OnBulletDestroy_Event();
		GameObject[] enemies = GameObject.FindGameObjectsWithTag("EnemySoldier");
		for(int i = 0; i < enemies.Length; i++)
		{
			if(enemies[i].GetComponent<EnemySoldier>().isDestroyed == false)
			{
				enemies[i].GetComponent<EnemySoldier>().Resume();
				enemies[i].GetComponent<EnemySoldier>().Alert();
			}
		}
	}
	
}
