/*
 * Drives the gameplay scene through whole level flows and checks what the player sees: the intro
 * walk, the briefing pages, the mission and level clocks, wins, failures and the dialog buttons.
 * Level writes the prefs the menu would leave and loads scene 1. ToFirstPerson and Brief then step
 * through the intro and the briefing, so that Shoot, Win and Kill act on a running mission. Scene
 * objects are reached through the statically imported Scenes members and LevelManager, and the
 * waits passed to Run and RunUntil decide when each assertion is taken. Tests that change shared
 * static tables or mission types put the defaults back in finally blocks, so later tests start
 * from the same values.
 */
using System;
using SWS;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Scenes;
using static UnityEngine.Engine;
using GC = GameConstants;
using R = RegionSelectionScript;

public class LevelFlowTests : GameTest
{
    static int Pref(string key) => PlayerPrefs.GetInt(key);
    static bool On(GameObject go) => go.activeSelf;
    static bool Briefing => On(Messages.Dialog.gameObject);
    static bool Open => MyGameLevelManager.AnyDialogOpened;
    static string SceneName => SceneManager.GetActiveScene().name;
    static MyGameLevelManager M => LevelManager;
    /// <summary>
    /// Dialog layout these readers rely on: child 1 holds the message Text and child 2 holds one
    /// Text per statistic. Index 0 of those statistics is the mission objective, as Failed and the
    /// times-up test check.
    /// </summary>
    static string Msg(GameObject dialog) => dialog.transform.GetChild(1).GetChild(0).GetComponent<Text>().text;
    static string Stat(GameObject dialog, int i) => dialog.transform.GetChild(2).GetChild(i).GetComponent<Text>().text;
    static bool Firing(int swat) => Swats[swat].GetComponent<Animator>().GetBool("StartFiring");
    static GameObject Muzzle(int swat) => Swats[swat].transform.GetChild(0).GetChild(0).gameObject;
    /// <summary>
    /// Level containers are Game's children indexed by LEVEL_NO - 1, and area picks a sub-area
    /// inside one. For example, level 7 area 1 is child 6, then child 1. Passing true includes
    /// inactive soldiers, so soldiers of areas not yet opened are returned too.
    /// </summary>
    static EnemySoldier[] Enemies(int area = 0) => Game.transform.GetChild(GC.LEVEL_NO - 1).GetChild(area).GetComponentsInChildren<EnemySoldier>(true);
    /// <summary>
    /// Fails the test if anything logged so far contains "Exception", so errors swallowed by scene
    /// scripts still fail it.
    /// </summary>
    void Clean() => Assert.DoesNotContain("Exception", Log.ToString());

    /// <summary>Level n as the menu loads it; build adds objects.</summary>
    static void Level(int n, Action build = null)
    {
        PlayerPrefs.SetInt("LevelNo", n);
        // Math.Max keeps a higher saved unlock, so loading level 1 with 5 already unlocked leaves
        // 5, which the last test depends on.
        PlayerPrefs.SetInt("UnlockedLevels", Math.Max(n, Pref("UnlockedLevels")));
        PlayerPrefs.SetInt("Rated", -1);
        // Set before Load so that scene scripts reading LEVEL_NO at start-up see the new level.
        GC.LEVEL_NO = n;
        Load(1);
        if (build != null)
            Build(build);
        // One frame lets start-up code run before the caller inspects the scene.
        Frame();
    }

    /// <summary>
    /// Checks done before each frame, so an already true condition costs no frame. Unscaled time
    /// keeps the limit advancing while timeScale is 0, for example during pauses and the briefing;
    /// past max seconds the assertion fails.
    /// </summary>
    static void RunUntil(Func<bool> done, float max)
    {
        for (float end = Time.unscaledTime + max; !done(); Frame())
            Assert.True(Time.unscaledTime < end);
    }

    /// <summary>Joystick, squad in, lead into the trigger, fade.</summary>
    static void ToFirstPerson()
    {
        // The intro hides the view at about 3 s (see the first test), so the joystick only takes
        // effect after this wait.
        Run(3.1f);
        SetAxis("Horizontal", 1);
        // The squad walks right until the ShowFps trigger collider is enabled, which the first
        // test shows happens once the squad has stopped.
        RunUntil(() => ShowFps.GetComponent<BoxCollider>().enabled, 20);
        SetAxis("Horizontal", 0);
        // The lead's entry is sent by message rather than waiting on physics. The first test shows
        // the first-person view returning about 2.1 s later, inside the 3 s limit.
        ShowFps.gameObject.SendMessage("OnTriggerEnter", ThirdPersonNTeam.transform.Find("SwatLead").GetComponent<Collider>());
        RunUntil(() => On(FPSMain), 3);
        Frame();
    }

    /// <summary>A click on a HUD button through the HUD camera.</summary>
    static void Press(Component button)
    {
        // The button's world position is projected through the HUD camera, so the click goes
        // through the HUD's own input path rather than calling a handler; press and release each
        // get one frame.
        MousePosition = HudCamera.GetComponent<Camera>().WorldToScreenPoint(button.transform.position);
        SetMouseButton(0, true);
        Frame();
        SetMouseButton(0, false);
        Frame();
    }

    /// <summary>A click on the briefing.</summary>
    static void ClickDialog()
    {
        Press(Messages.Dialog.GetChild(0));
        // Half a second lets the next page, or the closing of the dialog, take effect before Brief
        // checks Briefing again.
        Run(0.5f);
    }

    static void Play(int n)
    {
        Level(n);
        Brief();
    }

    /// <summary>Intro, every briefing page, begin.</summary>
    static void Brief()
    {
        ToFirstPerson();
        while (Briefing)
            ClickDialog();
        // After the last page, play starts with a delay of about 1.1 s (checked in the second
        // test), hence the 2 s limit.
        RunUntil(() => GC.isGameStarted, 2);
        Frame();
    }

    /// <summary>The weapon's part, as in the example.</summary>
    static BoxCollider Shoot(EnemySoldier target, bool head)
    {
        // The headshot target is the soldier's "Head" child collider; otherwise it is the
        // soldier's own box.
        BoxCollider box = head ? target.transform.Find("Head").GetComponent<BoxCollider>() : target.GetComponent<BoxCollider>();
        Transform camera = Camera.main.transform;
        // The camera's parent is turned toward the box centre in world space, and the camera's
        // local rotation is zeroed, so the view centre points exactly there.
        camera.parent.rotation = Quaternion.LookRotation(box.transform.TransformPoint(box.center) - camera.position);
        camera.localRotation = Quaternion.identity;
        // The centre ray must hit this very box. A wall or another soldier in the way fails the
        // test instead of hitting the wrong target.
        Assert.True(Physics.Raycast(Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0)), out RaycastHit hit) && hit.collider == box);
        Scenes.GamePlay.ObjectHit(Scenes.Weapon, hit, BulletPrefab, ScopeSprite);
        Frame();
        // Win passes the returned box to the kill-cam bullet as the collider it reaches.
        return box;
    }

    /// <summary>The level's shots (headshots last), then the kill-cam.</summary>
    static void Win()
    {
        EnemySoldier[] enemies = Enemies();
        // The level's counts come from the static tables indexed by LEVEL_NO - 1; heads says how
        // many of the all shots must be headshots.
        int all = R.normalRifleKill[GC.LEVEL_NO - 1], heads = R.headshotKill[GC.LEVEL_NO - 1];
        BoxCollider last = null;
        for (int i = 0; i < all; i++)
        {
            Run(1f);
            // Only the last heads shots aim at the head. With all = 3 and heads = 2, shot 0 hits
            // the body and shots 1 and 2 hit the head. The one-second waits space the shots apart.
            last = Shoot(enemies[i], i >= all - heads);
        }
        GameObject bullet = GameObject.Find("Bullet(Clone)");
        // The kill-cam bullet is told its animation finished, then half a second later it is made
        // to enter the last shot's collider, which ends the kill-cam.
        bullet.SendMessage("OnAnimationCompleteEvent", 1);
        Run(0.5f);
        bullet.SendMessage("OnTriggerEnter", last);
    }

    [Fact]
    public void IntroHidesTheViewWalksTheSquadInAndSwitchesToTheFirstPersonLevel()
    {
        Level(1);
        Run(2.9f);
        // The view is still shown at 2.9 s and hidden by 3.1 s, which fixes the intro switch at
        // about 3 s.
        Assert.True(On(FPSMain) && On(HudCamera));
        Run(0.2f);
        Transform ui = HideFps.transform;
        Assert.False(On(FPSMain) || On(HudCamera) || On(Crosshair) || ui.GetChild(1).GetComponent<Image>().enabled);
        Assert.True(ui.GetChild(0).GetComponent<Image>().enabled && ui.GetChild(4).GetComponent<Button>().enabled && Game.GetComponent<LevelTimeManager>().enabled);

        SetAxis("Horizontal", 1);
        Frame();
        // One frame of joystick input sets MoveSwat and enables the spline mover on every squad
        // member.
        Assert.All(Swats, s => Assert.True(s.GetComponent<Animator>().GetBool("MoveSwat") && s.GetComponent<splineMove>().enabled));
        BoxCollider trigger = ShowFps.GetComponent<BoxCollider>();
        RunUntil(() => trigger.enabled, 20);
        Assert.All(Swats, s => Assert.False(s.GetComponent<Animator>().GetBool("MoveSwat")));

        Collider lead = ThirdPersonNTeam.transform.Find("SwatLead").GetComponent<Collider>();
        ShowFps.gameObject.SendMessage("OnTriggerEnter", lead);
        Frame();
        // The first entry of the lead hides the joystick on the next frame.
        Assert.False(ShowFps.joystick.GetComponent<Image>().enabled);
        Run(1f);
        ShowFps.gameObject.SendMessage("OnTriggerEnter", lead);
        Run(0.9f);
        // The view is still hidden about 2 s after the first entry and back 0.2 s later, with the
        // trigger off and the third-person camera off.
        Assert.False(On(FPSMain));
        Run(0.2f);
        Assert.True(On(FPSMain) && On(HudCamera) && On(Crosshair) && On(Game.transform.GetChild(0).gameObject));
        Assert.False(trigger.enabled || On(ThirdPersonNTeam.transform.Find("Main Camera").gameObject));
        // The lead squad member is placed at a fixed local position in the first-person level.
        Assert.Equal(new Vector3(-4, 0, -1), Swats[0].transform.localPosition);

        // A shot sets the squad firing: muzzles 1.5 s on, 1.5 s off, on again.
        while (Briefing)
            ClickDialog();
        // Two seconds after the briefing closes, play has begun, so the shot counts.
        Run(2f);
        Shoot(Enemies()[0], false);
        Assert.True(Firing(0) && Firing(1) && Firing(2));
        Run(1.5f);
        // The muzzle objects blink in turn with the 1.5 s steps given in the comment above.
        Assert.True(On(Muzzle(0)) && On(Muzzle(2)));
        Run(1.5f);
        Assert.False(On(Muzzle(0)));
        Run(1.5f);
        Assert.True(On(Muzzle(1)));
        // Splitting the log on the phrase gives 2 parts only when it appears once, so the level
        // was activated exactly once through the whole switch.
        Assert.Equal(2, Log.ToString().Split("Activating Level").Length);
        Clean();
    }

    [Fact]
    public void BriefingBeginsTheMissionAndLaterGroupsPauseThePlayAndBoardTheChopper()
    {
        Level(7);
        ToFirstPerson();
        // Level 7's briefing lives at index 6; pages[group][page] gives each text.
        string[][] pages = Messages.dialogDescriptionArray[6];
        Assert.Equal(pages[0][0], Messages.Dialog_Text.text);
        ClickDialog();
        Assert.Equal(pages[0][1], Messages.Dialog_Text.text);
        // The mission stays at NONE while a briefing page is still up; closing the last page sets
        // Running, but isGameStarted follows only after about 1.1 s.
        Assert.Equal(GC.MISSION_STATUS_ENUM.NONE, GC.MISSION_STATUS);
        ClickDialog();
        Assert.False(Briefing || GC.isGameStarted);
        Assert.True(On(Game.transform.GetChild(6).GetChild(0).gameObject));
        Assert.True(GC.MISSION_STATUS == GC.MISSION_STATUS_ENUM.Running);
        Run(1.1f);
        // Once started, the Begin banner is gone, the controllers are shown and Begin carries
        // level 7's objective.
        Assert.True(GC.isGameStarted && !On(Scenes.Begin.gameObject) && On(GUI.Controllers));
        Assert.Equal(R.missionObjectives[6], Scenes.Begin.objective.text);

        // Area1's last soldier opens Area2 and group 1, which pauses the play.
        EnemySoldier[] area1 = Enemies();
        for (int i = 0; i < area1.Length; i++)
            Shoot(area1[i], i < 4);
        Run(0.5f);
        // The play pauses half a second after the last soldier of Area1 falls, the briefing opens
        // a second later with the pause button hidden, and group 1's text appears after a further
        // 1.2 s.
        Assert.True(GC.isGamePaused);
        Run(1f);
        Assert.True(Briefing && !On(GUI.pauseButton.gameObject));
        Run(1.2f);
        Assert.Equal(pages[1][0], Messages.Dialog_Text.text);
        ClickDialog();
        Assert.False(Briefing);
        Run(1.1f);
        // The pause is lifted about 1.1 s after the group 1 page closes.
        Assert.True(!GC.isGamePaused && On(GUI.pauseButton.gameObject));

        // Area2 goes on after group 1: its fallen soldiers bring group 2, whose close boards the chopper.
        foreach (EnemySoldier soldier in Enemies(1))
            Shoot(soldier, true);
        Run(2.7f);
        Assert.Equal(pages[2][0], Messages.Dialog_Text.text);
        ClickDialog();
        Transform player = Player.transform;
        // Closing group 2 moves the player under ChopperPlayerPosition, freezes its physics, lets
        // the look turn through -360 and starts the chopper on its waypoint path.
        Assert.Same(GameObject.Find("ChopperPlayerPosition").transform, player.parent);
        Assert.True(player.GetComponent<Rigidbody>().isKinematic);
        Assert.Equal(-360, GameObject.FindGameObjectWithTag("FPSCamera").GetComponent<SmoothMouseLook>().constraint[0].minX);
        splineMove flight = GameObject.Find("Chopper").GetComponent<splineMove>();
        Assert.True(flight.enabled && flight.pathContainer.name == "PlayerHeliWaypoints1");
        float z = player.position.z;
        Run(1f);
        // A gain of more than one unit in z within a second shows the player is being carried.
        Assert.True(player.position.z > z + 1);
        Clean();
    }

    [Fact]
    public void MissionClockBorrowsAMinuteStopsUnlessRunningAndRunsOutThenTheLevelClockTimesUp()
    {
        // Level 1's mission time becomes one minute; the finally block restores the default of 3.
        R.GameTimeMinutes[0] = 1;
        try
        {
            // The build action sets level 1's level clock to 90 s before the frame after the load.
            Level(1, () => Game.GetComponent<LevelTimeManager>().TimeForLevels[0] = 90);
            Text levelClock = Game.GetComponent<LevelTimeManager>().timer;
            Run(3.1f);
            // 1:29 at 3.1 s shows the level clock starts at about the 3 s intro switch, not at
            // load.
            Assert.Equal("1:29", levelClock.text);
            Brief();
            TextMesh clock = GUI.GamePlayTimeText;
            // One minute is shown as 0:60, with the minute moved into the seconds field, and it
            // counts down from there.
            Assert.Equal("0:60", clock.text);
            Run(10f);
            Assert.Equal("0:50", clock.text);
            GC.MISSION_STATUS = GC.MISSION_STATUS_ENUM.Successfull;
            // While the status is anything but Running, the mission clock holds.
            Run(5f);
            Assert.Equal("0:50", clock.text);
            GC.MISSION_STATUS = GC.MISSION_STATUS_ENUM.Running;
            Run(44.9f);
            Assert.Equal("0:1", clock.text);
            Run(0.2f);
            Assert.Equal("0:0", clock.text);
            // Reaching 0:0 ends the game as Failed and hides the controllers.
            Assert.True(GC.isGameOver && !On(GUI.Controllers) && GC.MISSION_STATUS == GC.MISSION_STATUS_ENUM.Failed);
            GameOverDialog over = GameOver;
            Run(2.6f);
            Assert.True(On(over.timeupObject) && !On(over.gameObject));
            RunUntil(() => On(over.gameObject), 1);
            // The time-up banner appears first and the dialog follows within about a second, by
            // which time the banner is scaled to (0, 0, 1).
            Assert.Equal(new Vector3(0, 0, 1), over.timeupObject.transform.localScale);
            Assert.True(On(over.FailedBg) && !On(over.SuccessBg) && !On(over.NextButton.gameObject));
            Assert.Equal("0:0", over.headshotCashText.text);

            // The level clock keeps running on its own and uses a two-digit format.
            RunUntil(() => levelClock.text == "00:00", 30);
            Frame();
            Assert.True(On(M.dialog_TimesUp) && M.levelFail.isPlaying && Time.timeScale == 0 && !On(HudCamera));
            Assert.Equal(R.missionObjectives[0], Stat(M.dialog_TimesUp, 0));
            // The level clock started at about 3 s, so its 90 s end near 93 s after load.
            Assert.InRange(Time.timeSinceLevelLoad, 92.9f, 93.1f);
        }
        finally
        {
            R.GameTimeMinutes[0] = 3;
        }
        Clean();
    }

    [Fact]
    public void AllKillsCompleteTheLevelWithStatsUnlockTheNextAndAskForARatingOnTheThirdWin()
    {
        // A saved count of 2 makes this the third win, which the pref check below reads as 3, with
        // the rating dialog shown.
        PlayerPrefs.SetInt("GamePlayCount", 2);
        Play(1);
        Win();
        GameObject complete = M.dialog_LevelComplete;
        RunUntil(() => Scenes.GamePlay.totalKillCount == 100, 10);
        // With the level complete, the squad stops firing.
        Assert.False(Firing(0) || Firing(1) || Firing(2));
        Assert.True(Game.GetComponent<LevelTimeManager>().IsLevelComplete);
        Run(2.9f);
        // The complete dialog appears between 2.9 s and 3.1 s after the count is reached.
        Assert.False(On(complete));
        Run(0.2f);
        Assert.True(On(complete) && M.levelComplete.isPlaying && On(M.dialog_LetUsKnow));
        Assert.Equal(new[] { R.missionObjectives[0], "2", "30" }, new[] { Stat(complete, 0), Stat(complete, 1), Stat(complete, 2) });
        // In order: one more level unlocked, level 1 saved as last played, the play count raised,
        // one completed mission and the total cash.
        Assert.Equal(new[] { 2, 1, 3, 1, 30 }, new[] { Pref("UnlockedLevels"), Pref("LastLevelPlayed"), Pref("GamePlayCount"), Pref("completed_killzone_missions"), Pref("totalcash") });
        GameOverDialog over = GameOver;
        Assert.True(On(over.gameObject) && On(over.SuccessBg) && !On(over.FailedBg) && On(over.NextButton.gameObject));
        Assert.Equal(new[] { "0", "30", "30", "30" }, new[] { over.objectiveCashText.text, over.headshotCashText.text, over.objectiveTotalMissionCashText.text, over.total_cash.text });
        Clean();
    }

    /// <summary>A kill as GamePlay.ObjectHit reports it.</summary>
    static void Kill(bool head)
    {
        // Every call reuses the first soldier, because only the reported death reason is counted,
        // not which soldier fell.
        EnemySoldier enemy = Enemies()[0];
        enemy.deathReason = head ? EnemySoldier.EnemyDeathReason.Headshot : EnemySoldier.EnemyDeathReason.NormalShot;
        MyGameLevelManager.OnPlayerFiredEvent(enemy.gameObject);
        Frame();
    }

    static void Failed(string message)
    {
        // A failure freezes time, hides the HUD camera and sets the shared flag that a dialog is
        // open.
        Assert.True(On(M.dialog_LevelFail) && Open && Time.timeScale == 0 && !On(HudCamera));
        Assert.Equal(message, Msg(M.dialog_LevelFail));
        Assert.Equal(R.missionObjectives[GC.LEVEL_NO - 1], Stat(M.dialog_LevelFail, 0));
    }

    [Fact]
    public void LevelFailsWhenThePlayerDiesTheBulletsRunOutOrAHeadshotQuotaIsMissed()
    {
        const string quota = "YOU FAILED THE MISSION, BECAUSE YOU DIDN'T TAKE THE REQUIRED HEADSHOTS";
        Level(1);
        // Damage of 100 kills the player, and the failure shows on the next frame.
        Player.GetComponent<FPSPlayer>().ApplyDamage(100);
        Frame();
        Failed("MISSION FAIL!! YOU HAVE BEEN KILLED");

        Level(14);
        // Level 14 starts with 6 finite bullets, so setting 0 ends it on the next frame.
        Assert.True(Scenes.Weapon.bulletsLeft == 6 && !Scenes.Weapon.infiniteBullets);
        Scenes.Weapon.bulletsLeft = 0;
        Frame();
        Failed("MISSION FAIL!! BULLETS FINISHED");

        // Once the kills are done, a ship's or truck's arrival and the last bullet no longer fail the level.
        foreach (int level in new[] { 8, 13, 14 })
        {
            Level(level);
            (Scenes.GamePlay.totalKillCount, Scenes.Weapon.bulletsLeft) = (0, 0);
            // After 7.1 s the arrival check is called directly.
            Run(7.1f);
            M.StopSplineMovingObjectWhenReachedAtDestination();
            Frame();
            Assert.False(On(M.dialog_LevelFail));
        }
        Level(13);
        // Without those settings, level 13's truck arrival fails the mission straight away.
        M.StopSplineMovingObjectWhenReachedAtDestination();
        Failed("MISSION FAIL!! TRUCK CARRYING DRUGS ARRIVED AT DESTINATION SAFELY!");

        // Level 1: 2 of 3 kills must be headshots, so the second normal kill fails.
        Level(1);
        Kill(false);
        Assert.False(On(M.dialog_LevelFail));
        Kill(false);
        Failed(quota);

        // Level 11: 5 headshots and no normal quota; a normal kill fails it at the fifth kill.
        Level(11);
        // The first kill is normal and the next three are headshots. The fifth, a headshot, makes
        // 4 headshots in 5 kills, which is below the 5 needed; the statistic at index 1 reads 4.
        for (int i = 0; i < 4; i++)
            Kill(i > 0);
        Assert.False(On(M.dialog_LevelFail));
        Kill(true);
        Failed(quota);
        Assert.Equal("4", Stat(M.dialog_LevelFail, 1));
        Clean();
    }

    [Fact]
    public void SupportMissionWinGrowsTheSupportValuesAndItsFailureShowsTheFailureCash()
    {
        // Support missions are selected for this test only; finally restores the killzone type and
        // the support values.
        GC.SELECTED_MISSION_TYPE = GC.MISSION_TYPE.SUPPORT_ZONE;
        try
        {
            PlayerPrefs.SetInt("completed_support_missions", 11);
            // A row count of 2 makes this win the third in a row, which the saved values below
            // show as 3.
            PlayerPrefs.SetInt("3_support_mission_in_a_row", 2);
            Play(1);
            // Support play shows a mission clock of 1:30 and a kill counter of 0/5.
            Assert.Equal("1:30", GUI.GamePlayTimeText.text);
            Assert.Equal("0/5", Scenes.GamePlay.kill_text.GetComponent<TextMesh>().text);
            Assert.True(Scenes.Weapon.GetComponentInChildren<MeshRenderer>().enabled && Player.GetComponentInChildren<SmoothMouseLook>().enabled);
            Shoot(Enemies()[0], true);
            GamePlay play = Scenes.GamePlay;
            // A message that is still open when the mission is won is hidden.
            Messages.Dialog.gameObject.SetActive(true); // a message still open at the win is hidden
            // MissionComplete is started directly with a 1 s delay instead of playing out the
            // kills, hence the 1.1 s wait.
            play.StartCoroutine(play.MissionComplete(1f));
            Run(1.1f);
            GameOverDialog over = GameOver;
            Assert.True(On(over.SuccessBg) && On(over.gameObject) && GC.GOLD_BAR_REWARD_COUNT == 1 && !Briefing);
            // The total 67 is the objective cash 52 plus the headshot cash 15.
            Assert.Equal(new[] { "52", "15", "67" }, new[] { over.objectiveCashText.text, over.headshotCashText.text, over.objectiveTotalMissionCashText.text });
            // Compared with the defaults put back in finally (5, 15 and 50), the win raised the
            // normal kills by 1 and both prices by 2. Damage and health are checked only as
            // ranges.
            Assert.Equal((6, 17f, 52f), (R.Support_normal_kill, R.Support_headshotPrice, R.Support_missionSuccessPrice));
            Assert.InRange(R.Support_DamageRequired, 13, 15);
            Assert.InRange(R.Support_enemyHealth, 102, 104);
            Assert.Equal(new[] { 12, 3, 1, 6 }, new[] { Pref("completed_support_missions"), Pref("3_support_mission_in_a_row"), Pref("Support_area_index"), Pref("Support_normal_kill") });

            play.StartCoroutine(play.MissionFailed(1f));
            Run(1.1f);
            Assert.True(On(over.FailedBg) && !On(over.NextButton.gameObject) && Time.timeScale == 0);
            // A failure shows 10 as objective cash and 25 as total, and resets the row count to 0.
            Assert.Equal(new[] { "10", "25" }, new[] { over.objectiveCashText.text, over.objectiveTotalMissionCashText.text });
            Assert.Equal(0, Pref("3_support_mission_in_a_row"));
        }
        finally
        {
            (R.Support_normal_kill, R.Support_enemyHealth, R.Support_headshotPrice, R.Support_DamageRequired, R.Support_missionSuccessPrice) = (5, 100, 15, 10, 50);
            GC.SELECTED_MISSION_TYPE = GC.MISSION_TYPE.KILLZONE;
        }
        Clean();
    }

    [Fact]
    public void LevelButtonsPauseResumeRestartLeaveGoOnShowTheObjectiveAndRate()
    {
        PlayerPrefs.SetInt("CashReward", 45);
        Level(1);
        PauseHandler handler = GameObject.Find("GamePlayCanvas/PauseHandler").GetComponent<PauseHandler>();
        (Button pause, GameObject hint) = (handler.pause_Button, handler.ui_Elements[0]);
        // The hint follows whether the pause button is interactable, one frame after each change.
        pause.interactable = false;
        Frame();
        Assert.False(On(hint));
        pause.interactable = true;
        Frame();
        Assert.True(On(hint));

        M.ShowObjectiveButtonClicked();
        Transform objective = ShowFps.joystick.transform.GetChild(5);
        // The objective panel sits under the joystick's child 5, and opening it stops time until
        // OK.
        Assert.True(Time.timeScale == 0 && objective.GetComponent<Image>().enabled && objective.GetChild(1).GetComponent<Button>().enabled);
        Assert.Equal(R.missionObjectives[0], objective.GetChild(0).GetComponent<Text>().text);
        M.OkButtonClicked();
        Assert.True(Time.timeScale == 1 && !objective.GetComponent<Image>().enabled);
        M.PauseButtonClicked();
        Assert.True(On(M.dialog_Pause) && Time.timeScale == 0 && Open);
        // The pause message shows the saved CashReward value.
        Assert.Equal("45", Msg(M.dialog_Pause));
        M.ResumeButtonClicked();
        Assert.True(!On(M.dialog_Pause) && Time.timeScale == 1 && !Open);
        M.dialog_LetUsKnow.SetActive(true);
        M.LikeItButtonClicked();
        // Like It saves Rated 1 and opens exactly one link.
        Assert.True(!On(M.dialog_LetUsKnow) && Pref("Rated") == 1 && OpenedUrls.Count == 1);
        M.DismissButtonClicked();
        // Dismiss sets Rated back to -1, clears the play count and keeps the gameplay music
        // playing.
        Assert.True(Pref("Rated") == -1 && Pref("GamePlayCount") == 0 && M.gamePlay.isPlaying);

        foreach (string name in new[] { "Dialog_Pause", "Dialog_LevelFail", "Dialog_TimesUp", "Dialog_LevelComplete" })
        {
            MyGameLevelManager old = M;
            GameObject dialog = GameObject.Find("GamePlayCanvas").transform.Find(name).gameObject;
            dialog.SetActive(true);
            old.RestartButtonClicked(name);
            // Restart hides the clicked dialog at once; one frame later a new level manager runs
            // in a reloaded GamePlay scene.
            Assert.False(On(dialog));
            Frame();
            Assert.True(M != old && SceneName == "GamePlay");
            Frame();
        }
        M.MainMenuButtonClicked("Dialog_Pause");
        Frame();
        // Going home clears LoadLevel and LEVEL_NO.
        Assert.True(SceneName == "Menu" && Pref("LoadLevel") == -1 && GC.LEVEL_NO == 0);

        Level(1);
        M.NextButtonClicked();
        Frame();
        Assert.Equal("Menu", SceneName);
        // Next saves level 2 as both LevelNo and LoadLevel. The menu test that returns from a
        // level shows the menu then opening the level panel on that level.
        Assert.Equal(new[] { 2, 1, 2, 2 }, new[] { Pref("LevelNo"), Pref("LastLevelPlayed"), Pref("LoadLevel"), GC.LEVEL_NO });
        Clean();
    }

    [Fact]
    public void TheGameOverDialogsButtonsRestartTheLevelAndGoHome()
    {
        // Level 11: the third soldier that walks out fails the mission, and only GamePlay sees it.
        Play(11);
        // Up to 120 s of play is allowed for the walking soldiers to end the mission.
        RunUntil(() => On(GameOver.gameObject), 120);
        // GamePlay's game-over dialog does not set the level manager's open-dialog flag, though
        // time is stopped.
        Assert.True(On(GameOver.FailedBg) && !Open && Time.timeScale == 0);
        MyGameLevelManager old = M;
        Press(GameOver.RestartButton);
        Assert.True(M != old && SceneName == "GamePlay" && GC.LEVEL_NO == 11);
        Frame();
        // The failure dialog is brought back straight away, so its Home button can be pressed.
        Scenes.GamePlay.StartCoroutine(Scenes.GamePlay.MissionFailed(0));
        Frame();
        Press(GameOver.HomeButton);
        Assert.True(SceneName == "Menu" && Pref("LoadLevel") == -1);
        Clean();
    }

    static int WinLevel1()
    {
        Play(1);
        Win();
        RunUntil(() => On(M.dialog_LevelComplete), 15);
        // The count is read once the complete dialog is shown, after the unlock has been saved.
        return Pref("UnlockedLevels");
    }

    [Fact]
    public void ANextLevelUnlocksOnlyOnceAndOnlyFromTheHighestUnlockedLevel()
    {
        Assert.Equal(2, WinLevel1());
        // A second win of level 1 unlocks nothing more, because level 1 is no longer the highest
        // unlocked.
        Assert.Equal(2, WinLevel1());
        PlayerPrefs.SetInt("LastLevelPlayed", -1);
        PlayerPrefs.SetInt("UnlockedLevels", 5);
        Assert.Equal(5, WinLevel1());
        // When level 1 is below the highest unlocked level, a win writes neither the unlock count
        // nor the last-played level.
        Assert.Equal(-1, Pref("LastLevelPlayed"));
        Clean();
    }
}
