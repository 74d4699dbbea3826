/*
 * Runs one mission in the gameplay scene. It tallies kills reported through the static
 * OnPlayerFiredEvent and checks each frame for fail states (empty weapon on level 14, player
 * death, the wrong mix of headshots and normal kills, time up). It also checks for completion,
 * which happens when GamePlay.totalKillCount reaches zero. A fail or time-up freezes time, swaps
 * the music and opens a dialog filled by SetGamePlayStats. Completion instead passes through two
 * coroutines before it shows the complete dialog, unlocks a level and counts plays toward a rating
 * prompt. AnyDialogOpened and isLevelFail keep an end state from being raised again, and the
 * dialog buttons clear them before loading another scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MyGameLevelManager : MonoBehaviour {//Game Manager Script

	public GameObject joystick;
	/// <summary>
	/// Its GamePlay component holds totalKillCount, the number of enemies left, which drives
	/// completion and several fail checks; hitPoints drives the death check.
	/// </summary>
	public FPSPlayer fps;
	public ShowFPSControls showFPSControls;
	/// <summary>
	/// One-based level number read from LevelNo in Start; every per-level array and child lookup
	/// uses currentLevel - 1. Being static, it keeps its value across scene loads until Start reads
	/// it again.
	/// </summary>
	public static int currentLevel;
	/// <summary>
	/// Static and public, so other scripts see it too. It is set whenever an end, pause or rating
	/// dialog opens, it gates every end check in Update, and OnEnable clears it.
	/// </summary>
	public static bool AnyDialogOpened = false;
	public AudioSource audio;
	public AudioSource gamePlay;
	public AudioSource levelComplete;
	public AudioSource levelFail;
	public AudioSource humanDeath;
	public GameObject dialog_LetUsKnow;
	public GameObject dialog_Pause;
	public GameObject dialog_LevelComplete;
	public GameObject dialog_LevelFail;
	public GameObject dialog_TimesUp;
	public static Area area;

	/// <summary>
	/// Found by the HUDCamera tag in Start and hidden when the fail or time-up dialog opens.
	/// </summary>
	private GameObject hudCamera;

	private int headshots = 0;
	/// <summary>
	/// Cash per headshot, set to 15 in Start. It is used both for the saved CashReward and for the
	/// cash figure in the stats dialog.
	/// </summary>
	private int headshotReward;
	private int normalKills = 0;
	/// <summary>
	/// Counts every enemy hit, whatever the death reason, and feeds the headshot-only fail check.
	/// </summary>
	private int enemiesKilled = 0;
	private bool playerIsDead = false;
	private bool IsSoundPlayed = false;
	/// <summary>
	/// Set after the first pass through the unlock step in WaitAtLevelComplete, so a later
	/// completion in the same run skips it.
	/// </summary>
	private bool UnlockNextLevels = false;
	private bool isLevelFail = false;

	/// <summary>
	/// Set once WaitForLevelComplete has started. The level-14 and arrival fail checks read it so
	/// that a level that is already finishing is not failed.
	/// </summary>
	private bool coroutineCalled = false;
	/// <summary>
	/// Public and static, so code outside this class can also set it. Update consumes it once to
	/// start WaitAtLevelComplete.
	/// </summary>
	public static bool isLevelComplete = false;

	// Objectives to complete missions 
	private string[] objectives = {
		"Take 2 headshots and 1 normal shot",
		"Take 5 normal shots",
		"Take 3 headshots and 3 normal shots",
		"Take 7 normal shots",
		"Take 2 headshots 4 normal shots and 2 blasts",
		"Take 4 headshots and 1 normal shot",
		"Take 4 headshots 2 normal shot and 1 blast",
		"Take 4 normal shots",
		"Take 4 normal shots and 1 blast",
		"Take 4 headshots and 5 normal shots",
		"Take 5 headshots",
		"Take 6 headshots",
		"Take 2 headshots 5 normal shots and 1 blast",
		"Take 6 normal shots and 1 blast, you have only 5 bullets to complete this mission",
		"Take 4 headshots and 6 normal shots"
		
	};

	// Called at the start of level
	//******************************************************************************************************
	void OnEnable()
	{
        // The static flags outlive the previous run, so they are cleared here before this run's
        // checks begin.
        coroutineCalled = false;
        isLevelFail = false;
        isLevelComplete = false;
        playerIsDead = false;
        AnyDialogOpened = false;
        IsSoundPlayed = false;
        UnlockNextLevels = false;
        // OnDisable removes this handler again, so a disabled or destroyed manager stops receiving
        // hits.
        OnPlayerFiredEvent += PlayerIsFiring;
	}
    //******************************************************************************************************
	void OnDisable()
	{
        OnPlayerFiredEvent -= PlayerIsFiring;
        GameConstants.isAlerted = false;
	}
    //******************************************************************************************************
	// Use this for initialization
	void Start () 
	{
        GoogleAnalyticsV4.getInstance().LogScreen("GamePlay");
        MoPubAds.hideBanner();

		enemiesKilled = 0;
		headshots = 0;
		normalKills = 0;		
		// For example, three headshots add 45 to CashReward and show 45 in the stats dialog.
		headshotReward = 15;
		
		playerIsDead = false;

        // LevelNo must be at least 1, since every per-level lookup below indexes with currentLevel
        // - 1.
        currentLevel = PlayerPrefs.GetInt("LevelNo");
		hudCamera = GameObject.FindGameObjectWithTag ("HUDCamera");

        if (PlayerPrefs.GetInt(MoPubAds._RemoveAdPrefs) != 1)
        {
            // Unless ads are removed, the last child of each end dialog is turned on; otherwise
            // those children stay as the scene set them.
            dialog_TimesUp.transform.GetChild(dialog_TimesUp.transform.childCount - 1).gameObject.SetActive(true);
            dialog_LevelFail.transform.GetChild(dialog_LevelFail.transform.childCount - 1).gameObject.SetActive(true);
            dialog_LevelComplete.transform.GetChild(dialog_LevelComplete.transform.childCount - 1).gameObject.SetActive(true);
        }

        // Level 14 allows six bullets with one reserve in the backup weapon; running out while
        // kills remain fails the mission in Update.
        if (currentLevel == 14)
        {
            fps.weaponObj.GetComponent<PlayerWeapons>().weaponOrder[fps.weaponObj.GetComponent<PlayerWeapons>().backupWeapon].GetComponent<WeaponBehavior>().infiniteBullets = false;
            fps.weaponObj.GetComponent<PlayerWeapons>().weaponOrder[fps.weaponObj.GetComponent<PlayerWeapons>().backupWeapon].GetComponent<WeaponBehavior>().bulletsLeft = 6;
            fps.weaponObj.GetComponent<PlayerWeapons>().weaponOrder[fps.weaponObj.GetComponent<PlayerWeapons>().backupWeapon].GetComponent<WeaponBehavior>().ammo = 1;
        }
	}

    //******************************************************************************************************
    //********************************************Levels Related********************************************
    //******************************************************************************************************
    public void ActivateLevel()
    {
        Debug.Log("Activating Level");

        // Level objects are children of this transform in level order, so level 3 turns on child
        // 2.
        transform.GetChild(currentLevel -1).gameObject.SetActive(true);
    }
    // Used this function for GamePlay Script
    public static System.Action<GameObject> OnPlayerFiredEvent;
    //******************************************************************************************************
	void Update()
	{
        
        Debug.Log("Remaining Enemies are :" + fps.GetComponent<GamePlay>().totalKillCount);
        // On level 14 the mission fails when the backup weapon has no bullets left while enemies
        // remain. coroutineCalled excludes the case where the last bullet already cleared the
        // level, and isLevelFail keeps the check from firing twice.
        if (currentLevel == 14 && fps.weaponObj.GetComponent<PlayerWeapons>().weaponOrder[fps.weaponObj.GetComponent<PlayerWeapons>().backupWeapon].GetComponent<WeaponBehavior>().bulletsLeft == 0 && fps.GetComponent<GamePlay>().totalKillCount > 0 && !coroutineCalled && !AnyDialogOpened && !isLevelFail)
        {
            Time.timeScale = 0;
            isLevelFail = true;
            ShowLevelFailDialog("MISSION FAIL!! BULLETS FINISHED");
        }
        // playerIsDead makes the death dialog open once per run.
        if (fps.hitPoints <= 0 && !playerIsDead && !AnyDialogOpened)
        {
            playerIsDead = true;
                ShowLevelFailDialog("MISSION FAIL!! YOU HAVE BEEN KILLED");
        }

        // On levels with a normal-kill quota, normalKills may not exceed normalRifleKill minus
        // headshotKill. For example, with 3 and 2 one normal kill is allowed, and the second gives
        // 2 > 1 and fails the mission.
        if (RegionSelectionScript.normalRifleKill[currentLevel -1] != 0 && normalKills > (RegionSelectionScript.normalRifleKill[currentLevel -1] - RegionSelectionScript.headshotKill[currentLevel-1]) && !AnyDialogOpened && !isLevelFail)
        {
            isLevelFail = true;
            ShowLevelFailDialog("YOU FAILED THE MISSION, BECAUSE YOU DIDN'T TAKE THE REQUIRED HEADSHOTS");
        }
        // Headshot-only levels (normalRifleKill 0) fail once enemiesKilled reaches headshotKill
        // with fewer headshots than that. For example, with headshotKill 5, five kills that
        // include only four headshots fail.
        if (RegionSelectionScript.normalRifleKill[currentLevel - 1] == 0 && enemiesKilled == RegionSelectionScript.headshotKill[currentLevel-1] && headshots < RegionSelectionScript.headshotKill[currentLevel - 1] && !AnyDialogOpened && !isLevelFail)
        {
            isLevelFail = true;
            ShowLevelFailDialog("YOU FAILED THE MISSION, BECAUSE YOU DIDN'T TAKE THE REQUIRED HEADSHOTS");
        }

        // Mirrors ShowLevelFailDialog, but opens dialog_TimesUp and sets isLevelFail and
        // AnyDialogOpened itself, so this block runs once.
        if (GetComponent<LevelTimeManager>().isTimeUp && !AnyDialogOpened && !isLevelFail)
        {
            Time.timeScale = 0;
            gamePlay.Stop();
            levelFail.Play();
            isLevelFail = true;
            AnyDialogOpened = true;
            HideHudCamera();
            GetComponent<LevelTimeManager>().isTimeUp = false;
            SetGamePlayStats(dialog_TimesUp);
            dialog_TimesUp.SetActive(true);
            if (PlayerPrefs.GetInt(MoPubAds._RemoveAdPrefs) != 1)
            {
                Debug.Log("Time Up Wala Ad");
                MoPubAds.showAd(MoPubAds._interstitialOnGpEndId);
            }
        }

        // Once no enemies remain, the timer stops and the 7 s fallback coroutine starts once. The
        // complete dialog waits until isLevelComplete turns true, either from that coroutine or
        // from outside code.
        if (fps.GetComponent<GamePlay>().totalKillCount <= 0 && !AnyDialogOpened)
        {
            GetComponent<LevelTimeManager>().StopTimer();

            if (!coroutineCalled)
            {
                coroutineCalled = true;
                StartCoroutine(WaitForLevelComplete(7f));
            }
        
            if (isLevelComplete)
            {
                AnyDialogOpened = true;
                isLevelComplete = false;
                ShowFPSControls.playerIsFiring = false;
                showFPSControls.StopSwatTeamFiring();
                StartCoroutine(WaitAtLevelComplete());
                // Raising the count to 100 keeps this completion block from running again.
                fps.GetComponent<GamePlay>().totalKillCount = 100;
            }
        }
    }

    //******************************************************************************************************
    private IEnumerator WaitForLevelComplete(float time)
    {
        // WaitForSeconds counts scaled time, so this delay stretches while timeScale is below 1
        // and stalls at 0.
        yield return new WaitForSeconds(time);
        // If isLevelComplete was already set elsewhere during the wait, nothing changes here.
        if (!isLevelComplete)
        {
            isLevelComplete = true;
            Debug.Log("Last Bullet was not Slow Motion Bullet");
        } 
    }
    //******************************************************************************************************
    private void ShowLevelFailDialog(string message)
    {
        // Callers set isLevelFail or playerIsDead themselves. This method sets only
        // AnyDialogOpened, after it stops the timer and freezes time.
        GetComponent<LevelTimeManager>().StopTimer();
        Time.timeScale = 0;
        gamePlay.Stop();
        levelFail.Play();
        HideHudCamera();
        // The fail message sits at child 0 of child 1 of the fail dialog, the same layout
        // PlayerIsFiring writes to.
        dialog_LevelFail.transform.GetChild(1).gameObject.transform.GetChild(0).GetComponent<Text>().text = message;
        SetGamePlayStats(dialog_LevelFail);
        AnyDialogOpened = true;
        dialog_LevelFail.SetActive(true);
        if (PlayerPrefs.GetInt(MoPubAds._RemoveAdPrefs) != 1)
        {
            Debug.Log("Level Fail Wala Ad");
            MoPubAds.showAd(MoPubAds._interstitialOnGpEndId);
        }
    }
    //******************************************************************************************************
    private void SetGamePlayStats(GameObject obj)
    {
        // Every end dialog holds its stats group at child 2, whose first three children get the
        // objective, the headshot count and the headshot cash. For example, four headshots show 4
        // and 60.
        GameObject desc = obj.transform.GetChild(2).gameObject;
        desc.transform.GetChild(0).gameObject.GetComponent<Text>().text = objectives[currentLevel - 1];
        desc.transform.GetChild(1).gameObject.GetComponent<Text>().text = headshots.ToString();
        desc.transform.GetChild(2).gameObject.GetComponent<Text>().text = (headshots * headshotReward).ToString();
    }
    //******************************************************************************************************
    private IEnumerator WaitAtLevelComplete()
    {
        yield return new WaitForSeconds(3);
        if (currentLevel == GameConstants.TOTAL_KILLZONE_MISSIONS)
        {
            // On the final mission the Next button is hidden, since no later level exists to load.
            dialog_LevelComplete.transform.FindChild("Next").gameObject.SetActive(false);
        }
        gamePlay.Stop();
        levelComplete.Play();
        SetGamePlayStats(dialog_LevelComplete);
        dialog_LevelComplete.gameObject.SetActive(true);
        if (PlayerPrefs.GetInt(MoPubAds._RemoveAdPrefs) != 1)
        {
            Debug.Log("Level Complete Wala Ad");
            MoPubAds.showAd(MoPubAds._interstitialOnGpEndId);
        }
        // A level is unlocked only when all of these hold: no unlock yet in this run, the level is
        // not the recorded LastLevelPlayed, and currentLevel is at or past UnlockedLevels. For
        // example, finishing level 4 with UnlockedLevels 4 raises it to 5, while replaying level 2
        // changes nothing.
        if (!UnlockNextLevels && PlayerPrefs.GetInt("LastLevelPlayed") != currentLevel && currentLevel >= PlayerPrefs.GetInt("UnlockedLevels"))
        {
            Debug.Log("Last is :" + PlayerPrefs.GetInt("LastLevelPlayed"));
            Debug.Log("Current  is :" + PlayerPrefs.GetInt("LevelNo") + "    " + currentLevel);

            // UnlockedLevels never rises past TOTAL_KILLZONE_MISSIONS.
            if (PlayerPrefs.GetInt("UnlockedLevels") < GameConstants.TOTAL_KILLZONE_MISSIONS)
            {
                PlayerPrefs.SetInt("UnlockedLevels", PlayerPrefs.GetInt("UnlockedLevels") + 1);
                PlayerPrefs.SetInt("LastLevelPlayed", currentLevel);
                PlayerPrefs.Save();
            }
        }
        UnlockNextLevels = true;

        // The play count only advances while Rated is -1, a value DismissButtonClicked sets and
        // LikeItButtonClicked replaces with 1. The rating dialog opens when the count is exactly
        // 3.
        if (PlayerPrefs.GetInt("Rated") == -1)
        {
            PlayerPrefs.SetInt("GamePlayCount", PlayerPrefs.GetInt("GamePlayCount") + 1);
            if (PlayerPrefs.GetInt("GamePlayCount") == 3)
            {
                gamePlay.Stop();
                AnyDialogOpened = true;
                dialog_LetUsKnow.SetActive(true);
            }
        }
        PlayerPrefs.Save();
    }
    //******************************************************************************************************
    public void PlayerIsFiring(GameObject go)
    {
        // Hits are told apart by object name: a name containing Civilian_ fails the mission at
        // once, and one containing Enemy counts a kill.
        if (go.name.Contains("Civilian_"))
        {
            Debug.Log("Player fired civilian named : " + go.name);
            // With its collider off, the civilian can no longer be hit.
            go.GetComponent<BoxCollider>().enabled = false;
            go.GetComponent<Animator>().SetBool("Dead", true);
            Time.timeScale = 0;
            AnyDialogOpened = true;
            gamePlay.Stop();
            levelFail.Play();
            // Fills and opens the fail dialog inline with a fixed message; AnyDialogOpened then
            // blocks the other end checks in Update.
            dialog_LevelFail.transform.GetChild(1).gameObject.transform.GetChild(0).GetComponent<Text>().text = "YOU FAILED THE MISSION, BECAUSE YOU HAVE KILLED AN INNOCENT HOSTAGE";
            SetGamePlayStats(dialog_LevelFail);
            dialog_LevelFail.SetActive(true);
        }
        if (go.name.Contains("Enemy"))
        {
            EnemySoldier enemy = go.GetComponent<EnemySoldier>();
            // deathReason must already be set on the EnemySoldier when the event fires, since it
            // picks which tally grows.
            if (enemy.deathReason == EnemySoldier.EnemyDeathReason.Headshot)
            {
                headshots++;
                // Headshot cash is saved right away, so it is kept even if the level later fails.
                PlayerPrefs.SetInt("CashReward", PlayerPrefs.GetInt("CashReward") + headshotReward);
                PlayerPrefs.Save();
            }
            if (enemy.deathReason == EnemySoldier.EnemyDeathReason.NormalShot)
            {
                normalKills++;
            }
            enemiesKilled++;
        }
    }
    //******************************************************************************************************
    public void StopSplineMovingObjectWhenReachedAtDestination()
    {
        // Levels 8, 9 and 13 fail on arrival only while enemies remain; coroutineCalled keeps a
        // completed level from failing after its count is set to 100.
        if (currentLevel == 8 || currentLevel == 9)
        {
            // A ship arriving fails the level only while enemies remain and completion has not
            // started.
            if (fps.GetComponent<GamePlay>().totalKillCount > 0 && !coroutineCalled)
            {
                if (currentLevel == 8)
                {
                    ShowLevelFailDialog("MISSION FAIL!! TERRORIST SHIP CARRYING HOSTAGES ARRIVED AT DESTINATION SAFELY!");
                }
                if (currentLevel == 9)
                {
                    ShowLevelFailDialog("MISSION FAIL!! TERRORIST SHIP CARRYING DRUGS ARRIVED AT DESTINATION SAFELY!");
                }
            }
        }
        if (currentLevel == 13 && fps.GetComponent<GamePlay>().totalKillCount > 0 && !coroutineCalled)
        {
            ShowLevelFailDialog("MISSION FAIL!! TRUCK CARRYING DRUGS ARRIVED AT DESTINATION SAFELY!");
        }
    }
    //******************************************************************************************************
    public void LoadNextLevel()
	{
        // From the final mission, LevelNo goes back to 1 while currentLevel keeps its value for
        // the lines after the branch.
        if (currentLevel >= GameConstants.TOTAL_KILLZONE_MISSIONS)
        {
            PlayerPrefs.SetInt("LevelNo", 1);
        }
        else
        {
            // Otherwise the current level object is hidden, the finished level is recorded as
            // LastLevelPlayed, and LevelNo advances. For example, finishing level 6 sets LevelNo
            // to 7.
            transform.GetChild(currentLevel -1).gameObject.SetActive(false);
            PlayerPrefs.SetInt("LastLevelPlayed", currentLevel);
            currentLevel++;
            PlayerPrefs.SetInt("LevelNo", currentLevel);
        }
            GameConstants.LEVEL_NO = currentLevel;
            // A LoadLevel other than -1 is what PanelsManager.Start checks to skip its first
            // panel.
            PlayerPrefs.SetInt("LoadLevel", currentLevel);
            PlayerPrefs.Save();
            SceneManager.LoadScene(0);
	}
    //**************************************************************************************************
    public void LoadCurrentLevel()
	{
		// Reloads scene 1 without touching PlayerPrefs, so LevelNo still selects the same level.
		GameConstants.LEVEL_NO = currentLevel;
		SceneManager.LoadScene (1);
	}
    //**************************************************************************************************
	private void HideHudCamera()
	{
		hudCamera.SetActive (false);
	}
    //**************************************************************************************************
	private void ShowHudCamera()
	{
		hudCamera.SetActive (true);
	}
    //**************************************************************************************************
    public void ShowObjectiveButtonClicked()
    {
        audio.Play();
        // Time stays frozen until OkButtonClicked sets timeScale back to 1.
        Time.timeScale = 0;
        // The objective panel is child 5 of the joystick object. Its text comes from
        // RegionSelectionScript.missionObjectives, not from the objectives array used in the end
        // dialogs.
        GameObject objectives = joystick.transform.GetChild(5).gameObject;
        objectives.GetComponent<Image>().enabled = true;
        objectives.transform.GetChild(0).gameObject.GetComponent<Text>().enabled = true;
        objectives.transform.GetChild(0).gameObject.GetComponent<Text>().text = RegionSelectionScript.missionObjectives[currentLevel - 1];
        objectives.transform.GetChild(1).gameObject.GetComponent<Image>().enabled = true;
        objectives.transform.GetChild(1).gameObject.GetComponent<Button>().enabled = true;
    }
    //**************************************************************************************************
    public void OkButtonClicked()
    {
        audio.Play();
        Time.timeScale = 1;
        GameObject objectives = joystick.transform.GetChild(5).gameObject;
        objectives.GetComponent<Image>().enabled = false;
        objectives.transform.GetChild(0).gameObject.GetComponent<Text>().enabled = false;
        objectives.transform.GetChild(1).gameObject.GetComponent<Image>().enabled = false;
        objectives.transform.GetChild(1).gameObject.GetComponent<Button>().enabled = false;
    }
    //**************************************************************************************************
    //********************************************Dialogs Related*****************************************
    //**************************************************************************************************
    public void LikeItButtonClicked()
    {
        audio.Play();
        gamePlay.Play();
        AnyDialogOpened = false;
        dialog_LetUsKnow.SetActive(false);
        // Rated 1 stops the play counter in WaitAtLevelComplete from advancing again.
        PlayerPrefs.SetInt("Rated", 1);
        PlayerPrefs.Save();
        AGameUtils.rateUsLink();
    }
    //**************************************************************************************************
    public void DismissButtonClicked()
    {
        audio.Play();
        gamePlay.Play();
        // Resets the counter and keeps Rated at -1, so the prompt returns after three more counted
        // completions.
        PlayerPrefs.SetInt("GamePlayCount", 0);
        PlayerPrefs.SetInt("Rated", -1);
        PlayerPrefs.Save();
        AnyDialogOpened = false;
        dialog_LetUsKnow.SetActive(false);
    }
    //**************************************************************************************************
    public void PauseButtonClicked()
    {
        audio.Play();
        Time.timeScale = 0;
        AnyDialogOpened = true;
        // Shows the saved CashReward, which already includes headshots from this run.
        dialog_Pause.transform.GetChild(1).gameObject.transform.GetChild(0).GetComponent<Text>().text = PlayerPrefs.GetInt("CashReward").ToString();
        dialog_Pause.SetActive(true);
    }
    //**************************************************************************************************
    public void NextButtonClicked()
    {
        audio.Play();
        AnyDialogOpened = false;
        normalKills = -1;
        dialog_LevelComplete.SetActive(false);
        LoadNextLevel();
    }
    //**************************************************************************************************
    public void ResumeButtonClicked()
    {
        audio.Play();
        Time.timeScale = 1;
        AnyDialogOpened = false;
        dialog_Pause.SetActive(false);
    }
    //**************************************************************************************************
    public void RestartButtonClicked(string dialog)
    {
        audio.Play();
        // The argument names the dialog the button sits in. Only Dialog_Pause shows an ad first,
        // and any name, even an unknown one, still reloads the level.
        if (dialog.Equals("Dialog_LevelComplete"))
        {
            AnyDialogOpened = false;
            dialog_LevelComplete.SetActive(false);
        }
        if (dialog.Equals("Dialog_Pause"))
        {
            if (PlayerPrefs.GetInt(MoPubAds._RemoveAdPrefs) != 1)
            {
                Debug.Log("Pause Restart Wala Ad");
                MoPubAds.showAd(MoPubAds._interstitialOnGpEndId);
            }
            AnyDialogOpened = false;
            dialog_Pause.SetActive(false);
        }
        if (dialog.Equals("Dialog_LevelFail"))
        {
            AnyDialogOpened = false;
            dialog_LevelFail.SetActive(false);
        }
        if (dialog.Equals("Dialog_TimesUp"))
        {
            AnyDialogOpened = false;
            dialog_TimesUp.SetActive(false);
        }
        LoadCurrentLevel();
    }
    //**************************************************************************************************
    public void MainMenuButtonClicked(string dialog)
    {
        audio.Play();
        // The argument names the dialog that holds the button, matched the same way as in
        // RestartButtonClicked.
        if (dialog.Equals("Dialog_LevelComplete"))
        {
            AnyDialogOpened = false;
            dialog_LevelComplete.SetActive(false);
        }
        if (dialog.Equals("Dialog_Pause"))
        {
            if (PlayerPrefs.GetInt(MoPubAds._RemoveAdPrefs) != 1)
            {
                Debug.Log("Pause MainMenu Wala Ad");
                MoPubAds.showAd(MoPubAds._interstitialOnGpEndId);
            }
            AnyDialogOpened = false;
            dialog_Pause.SetActive(false);
        }
        if (dialog.Equals("Dialog_LevelFail"))
        {
            AnyDialogOpened = false;
            dialog_LevelFail.SetActive(false);
        }
        if (dialog.Equals("Dialog_TimesUp"))
        {
            AnyDialogOpened = false;
            dialog_TimesUp.SetActive(false);
        }
        // LEVEL_NO 0 and LoadLevel -1 make the menu open on its first panel.
        GameConstants.LEVEL_NO = 0;
        PlayerPrefs.SetInt("LoadLevel", -1);
        PlayerPrefs.Save();
        SceneManager.LoadScene(0);
    }
    //**************************************************************************************************
}
