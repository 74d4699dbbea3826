/*
 * Plays one full play-through and checks each step. It loads scene 0, presses menu buttons by
 * calling their OnClick targets, and pushes the joystick axis. It also sends trigger and animation
 * messages by hand and aims and fires three shots, stepping Engine frames between actions. Every
 * check goes through Expect, which throws StepFailed; Main catches that, prints the expected
 * outcome and returns 1, or returns 0 when Play finishes. The steps must run in this order,
 * because each one reads objects, GameConstants and PlayerPrefs values left by the steps before
 * it.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: does the engine's part for one play-through (first launch, menu to level 1, the squad
/// intro, the briefing, the shots, the kill-cam, the result, back to the menu) and prints what the
/// game shows at each step. Exits 1 when a step does not reach its result.
/// </summary>
public static class Program
{
    /// <summary>
    /// Carries the expected outcome as its message. Main prints it after "FAILED: expected". Only
    /// this type is caught, so any other exception escapes Main.
    /// </summary>
    class StepFailed : Exception
    {
        public StepFailed(string message) : base(message) { }
    }

    public static int Main()
    {
        // Must run before the first LoadScene so that scene indices 0 and 1 reach their builders.
        Scenes.Register();
        // Uses the PLAYERPREFS_FILE path when that variable is set, else playerprefs.txt in the
        // working directory. The FirstTimePlayed value read from this file decides whether the
        // menu step reports a first or a later launch.
        PlayerPrefs.FilePath = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? Path.Combine(Directory.GetCurrentDirectory(), "playerprefs.txt");
        // Discards Engine's log so the console holds only the Say lines and the final verdict.
        Engine.Log = TextWriter.Null;
        try
        {
            Play();
        }
        catch (StepFailed e)
        {
            Console.WriteLine("FAILED: expected " + e.Message);
            return 1;
        }
        Console.WriteLine("Play-through complete.");
        return 0;
    }

    /// <summary>
    /// Reports nothing on success. On failure it throws, so Play stops at the first step that
    /// misses its result.
    /// </summary>
    static void Expect(bool reached, string expected)
    {
        if (!reached)
            throw new StepFailed(expected);
    }

    /// <summary>
    /// Pads the time to width 6 with two decimals and left-aligns the step in 8 columns. For
    /// example, at 3.5 s a menu step prints "[  3.50s] menu     ...".
    /// </summary>
    static void Say(string step, string text) => Console.WriteLine($"[{Time.unscaledTime,6:0.00}s] {step,-8} {text}");

    /// <summary>
    /// Reads an int pref. PlayerPrefs.GetInt returns 0 for a key that was never saved, which is how
    /// a first launch shows up.
    /// </summary>
    static int Pref(string key) => PlayerPrefs.GetInt(key);

    /// <summary>Runs frames until done holds; returns the seconds it took.</summary>
    static float RunUntil(Func<bool> done, float maxSeconds, string expected)
    {
        // Measures in unscaled time so that the 0.05 slow-motion scale does not stretch the
        // limits. done is tested before each frame, so an already-true condition returns 0 without
        // stepping.
        float start = Time.unscaledTime;
        while (!done())
        {
            // Fails once maxSeconds of unscaled time have passed without done holding. The message
            // gets " within N s" appended.
            Expect(Time.unscaledTime - start < maxSeconds, expected + $" within {maxSeconds} s");
            Engine.Frame();
        }
        return Time.unscaledTime - start;
    }

    /// <summary>A button press: the button's OnClick target runs, then a frame.</summary>
    static void Click(Action onClick)
    {
        // Runs the handler first and then one frame, so anything it schedules gets an update
        // before the next check.
        onClick();
        Engine.Frame();
    }

    static string KillText() => Scenes.GamePlay.kill_text.GetComponent<TextMesh>().text;

    /// <summary>
    /// Each block below checks the state left by the block before it; moving or dropping one breaks
    /// the ones after.
    /// </summary>
    static void Play()
    {
        // Menu
        bool firstLaunch = Pref("FirstTimePlayed") == 0;
        // Two frames pass before the check, by which time FirstTimePlayed must already read 1.
        SceneManager.LoadScene(0);
        Engine.Frame();
        Engine.Frame();
        Expect(SceneManager.GetActiveScene().name == "Menu" && Pref("FirstTimePlayed") == 1, "the menu scene with the saved defaults");
        Say("menu", (firstLaunch ? "first launch, defaults saved: " : "later launch, saved values kept: ")
            + $"LevelNo {Pref("LevelNo")}, UnlockedLevels {Pref("UnlockedLevels")}, SelectedSniper {Pref("SelectedSniper")}, CashReward {Pref("CashReward")}");
        Say("menu", "main panel shown, RemoveAds button " + (Scenes.Store._removeAds[0].gameObject.activeSelf ? "shown" : "hidden"));

        Click(Scenes.Panels.Play);
        LevelSelection levels = Scenes.LevelSelect;
        // missionObjectives[0] is level 1's objective, so the panel has to open on level 1.
        Expect(Scenes.LevelPanel.activeSelf && levels.missionText.text == RegionSelectionScript.missionObjectives[0], "Play to open the level panel on level 1's objective");
        Say("menu", $"Play -> level panel: level {levels.levelNoText.text}, \"{levels.missionText.text}\", image {levels.levelView.sprite.name}");

        Click(Scenes.Panels.Next);
        Transform guns = Scenes.GunPanel.transform;
        Expect(Scenes.GunPanel.activeSelf && !Scenes.LevelPanel.activeSelf, "Next to open the gun panel");
        // Range(5, 4) yields children 5, 6, 7 and 8, the four stat objects. Each one's child 0 is
        // its Fill image.
        string stats = string.Join(" ", Enumerable.Range(5, 4).Select(i => guns.GetChild(i).GetChild(0).GetComponent<Image>().fillAmount.ToString("0.00")));
        Say("menu", $"Next -> gun panel: {guns.GetChild(0).GetComponent<Text>().text}, image {Scenes.Guns.sniperImage.sprite.name}, stat bars {stats}, SelectedSniper {Pref("SelectedSniper")}");

        // The second Next press, this time on the gun panel, leaves the menu for scene 1.
        Click(Scenes.Panels.Next);
        Expect(SceneManager.GetActiveScene().name == "GamePlay", "Next on the last panel to load scene 1");
        Say("menu", "Next -> loading screen shown, scene 1 loaded");

        // Third-person intro
        Engine.Frame();
        Say("level", $"GamePlay: level {GameConstants.LEVEL_NO}, objective \"{GameConstants.currentObjectiveText}\", Kill_Text {KillText()}");
        // The FPS root going inactive marks the end of the loading screen. The 4 s limit leaves
        // room for the 3 s wait.
        RunUntil(() => !Scenes.FPSMain.activeSelf, 4, "the loading screen to end after 3 s");
        Engine.Frame();
        // Child 0 of the third-person UI is the joystick image and child 1 is the loading image.
        Transform ui = Scenes.HideFps.transform;
        Expect(ui.GetChild(0).GetComponent<Image>().enabled && !ui.GetChild(1).GetComponent<Image>().enabled && !Scenes.HudCamera.activeSelf,
            "the joystick shown and the loading image, FPS player and HUD hidden");
        Say("intro", $"loading over: joystick shown, FPS player and HUD hidden, level clock {Scenes.Game.GetComponent<LevelTimeManager>().timer.text}");

        // A Horizontal axis of 1 counts as a joystick push. It is set back to 0 once the squad has
        // arrived.
        Engine.SetAxis("Horizontal", 1);
        Engine.Frame();
        Expect(Scenes.Swats.All(s => s.GetComponent<SWS.splineMove>().enabled && s.GetComponent<Animator>().GetBool("MoveSwat")), "the joystick to start the squad");
        Say("intro", "joystick pushed: Swat1..Swat3 walk their level-1 paths");
        // The trigger zone's collider is enabled only when the squad reaches its spots, so that is
        // the signal waited for.
        float walk = RunUntil(() => Scenes.ShowFps.GetComponent<BoxCollider>().enabled, 20, "the squad to reach its spots");
        Engine.SetAxis("Horizontal", 0);
        Say("intro", $"squad arrived after {walk:0.0} s (Swat1 at {Scenes.Swats[0].transform.position}), trigger zone enabled");

        Collider lead = Scenes.ThirdPersonNTeam.transform.Find("SwatLead").GetComponent<Collider>();
        // Sends OnTriggerEnter with the lead's collider, as physics would when the lead walks into
        // the zone.
        Scenes.ShowFps.gameObject.SendMessage("OnTriggerEnter", lead);
        // Lets a second of the fade run before its alpha is printed.
        Engine.Run(1f);
        Expect(!Scenes.ShowFps.joystick.GetComponent<Image>().enabled, "the joystick hidden on entering the trigger");
        Say("intro", $"lead entered the trigger: joystick hidden, screen fading out (alpha {Scenes.ShowFps.GetComponent<Fading>().alpha:0.00})");
        RunUntil(() => Scenes.FPSMain.activeSelf, 2, "the FPS player after the fade");
        Engine.Frame();
        Expect(Scenes.Game.transform.GetChild(0).gameObject.activeSelf && Scenes.HudCamera.activeSelf && Scenes.Crosshair.activeSelf
            && !Scenes.ThirdPersonNTeam.transform.Find("Main Camera").gameObject.activeSelf, "the FPS view with Level1 active");
        Say("intro", $"FPS player on, Level1 active, crosshair and HUD on, third-person camera off, squad at firing spot {Scenes.Swats[0].transform.localPosition}");

        // Briefing: the pages are clicked through the dialog's button, seen by the HUD camera.
        Camera hudCamera = Scenes.HudCamera.GetComponent<Camera>();
        // Child 0 of the dialog is DialogButton, the 6 by 3 box that is hit-tested.
        Transform dialogButton = Scenes.Messages.Dialog.GetChild(0);
        // Each pass puts the mouse over the button's screen point as seen by the HUD camera,
        // presses for one frame, releases for one frame, then waits half a second. The counter
        // stops an endless briefing after 3 pages.
        for (int page = 1; Scenes.Messages.Dialog.gameObject.activeSelf; page++)
        {
            Expect(page <= 3, "the briefing to close after its 3 pages");
            Say("briefing", $"page {page}: \"{Scenes.Messages.Dialog_Text.text.Replace("\n", " ")}\"");
            Engine.MousePosition = hudCamera.WorldToScreenPoint(dialogButton.position);
            Engine.SetMouseButton(0, true);
            Engine.Frame();
            Engine.SetMouseButton(0, false);
            Engine.Frame();
            Engine.Run(0.5f);
        }
        // Game's child 0 is Level1, and Level1's child 0 is its Area1.
        Transform area = Scenes.Game.transform.GetChild(0).GetChild(0);
        Expect(area.gameObject.activeSelf && GameConstants.MISSION_STATUS != GameConstants.MISSION_STATUS_ENUM.NONE, "the areas enabled after the last page");
        Say("briefing", $"closed: {area.parent.name}/{area.name} enabled, mission status {GameConstants.MISSION_STATUS}");
        RunUntil(() => GameConstants.isGameStarted, 2, "the mission to begin 1.5 s after the briefing");
        Engine.Frame();
        Say("mission", $"begun: BeginScreen objective \"{Scenes.Begin.objective.text}\", clock {Scenes.GUI.GamePlayTimeText.text}, Kill_Text {KillText()}");

        // The shots: 2 headshots and 1 normal shot, the last one a headshot.
        EnemySoldier[] enemies = area.GetComponentsInChildren<EnemySoldier>();
        Expect(enemies.Length == 3, "3 soldiers in level 1's first area");
        Engine.Run(1f);
        // Leaves a second between shots. Only the third shot, a headshot, ends the mission.
        Shoot(enemies[0], true);
        Engine.Run(1f);
        Shoot(enemies[1], false);
        Engine.Run(1f);
        // Keeps the head box the final shot aimed at, because the slow-motion bullet is later made
        // to hit it.
        BoxCollider lastHead = Shoot(enemies[2], true);
        GameObject bullet = GameObject.Find("Bullet(Clone)");
        // Compares the float exactly with 0.05f.
        Expect(bullet != null && Time.timeScale == 0.05f, "the final kill to launch the slow-motion bullet at time scale 0.05");
        Say("kill-cam", $"final kill: slow-motion bullet launched, time scale {Time.timeScale}, other enemies paused, clock stopped");

        // Kill-cam: the launch animation ends, the bullet flies and enters the target's head.
        Engine.Frame();
        // Sends the launch animation's completion event by hand, with argument 1.
        bullet.SendMessage("OnAnimationCompleteEvent", 1);
        Engine.Run(0.5f);
        Expect(bullet.GetComponent<BoxCollider>().enabled, "the bullet's collider enabled after its launch animation");
        Say("kill-cam", $"launch animation over: bullet flying at {enemies[2].name}");
        // Delivers the bullet's hit on the head box as a trigger entry.
        bullet.SendMessage("OnTriggerEnter", lastHead);
        float hitTime = Time.unscaledTime;
        Engine.Frame();
        Expect(enemies[2].isDestroyed && GameObject.Find("HeadshotText(Clone)") != null, $"{enemies[2].name} killed by the bullet, with the headshot text");
        Say("kill-cam", $"bullet hit {enemies[2].name}'s head: dead ({enemies[2].deathReason}), \"{GUI_Headshot()}\" shown, blood spawned");
        // Times are measured from the hit in unscaled time, so the slow-motion stretch shows in
        // the printed seconds.
        RunUntil(() => Time.timeScale == 1f, 5, "the time scale back to 1");
        Say("kill-cam", $"time scale back to 1 after {Time.unscaledTime - hitTime:0.00} s");
        RunUntil(() => bullet == null, 10, "the bullet gone");
        Say("kill-cam", $"bullet and its camera gone after {Time.unscaledTime - hitTime:0.00} s (4 s of game time)");

        // Result
        GameObject complete = Scenes.LevelManager.dialog_LevelComplete;
        RunUntil(() => complete.activeSelf && Scenes.GameOver.gameObject.activeSelf, 15, "the level-complete dialog");
        Transform shown = complete.transform.GetChild(2);
        // Child 2 of the dialog is Stats, whose children are Objective, Headshots and Cash. "2"
        // matches the two headshots fired.
        Expect(shown.GetChild(0).GetComponent<Text>().text == RegionSelectionScript.missionObjectives[0] && shown.GetChild(1).GetComponent<Text>().text == "2"
            && Pref("UnlockedLevels") >= 2, "the level-complete stats (objective, 2 headshots) and level 2 unlocked");
        GameOverDialog over = Scenes.GameOver;
        Say("result", $"GameOverDialog: success, headshot cash {over.headshotCashText.text}, mission total {over.objectiveTotalMissionCashText.text}, saved totals cash {over.total_cash.text} gold {over.total_gold.text}");
        Say("result", $"Dialog_LevelComplete: \"{shown.GetChild(0).GetComponent<Text>().text}\", headshots {shown.GetChild(1).GetComponent<Text>().text}, cash {shown.GetChild(2).GetComponent<Text>().text}");
        Say("result", $"saved: UnlockedLevels {Pref("UnlockedLevels")}, LastLevelPlayed {Pref("LastLevelPlayed")}, CashReward {Pref("CashReward")}, completed_killzone_missions {Pref("completed_killzone_missions")}");

        // Names the dialog the button sits on, as its OnClick does.
        Scenes.LevelManager.MainMenuButtonClicked("Dialog_LevelComplete");
        Engine.Frame();
        Engine.Frame();
        // Back in the menu, LoadLevel must read -1 and the main panel must be showing.
        Expect(SceneManager.GetActiveScene().name == "Menu" && Scenes.MainPanel.activeSelf && Pref("LoadLevel") == -1, "Main Menu to open the menu's main panel");
        Say("menu", $"Main Menu -> menu scene, main panel shown, LoadLevel {Pref("LoadLevel")}, UnlockedLevels {Pref("UnlockedLevels")}");
    }

    static string GUI_Headshot() => Scenes.GUI.text_headshot.text;

    /// <summary>
    /// The weapon's part: aims the FPS camera at the head or body box, casts the ray through the
    /// screen centre and hands the hit to the game as the kit would. Returns the box aimed at.
    /// </summary>
    static BoxCollider Shoot(EnemySoldier target, bool head)
    {
        // A headshot aims at the child box named Head, a body shot at the soldier's own box.
        BoxCollider box = head ? target.transform.Find("Head").GetComponent<BoxCollider>() : target.GetComponent<BoxCollider>();
        Transform camera = Camera.main.transform;
        // Turns the camera's parent toward the box centre in world space. Zeroing the camera's
        // local rotation then makes the camera look exactly along that line.
        camera.parent.rotation = Quaternion.LookRotation(box.transform.TransformPoint(box.center) - camera.position);
        camera.localRotation = Quaternion.identity;
        // Casts the ray through the viewport centre, where the crosshair sits.
        Ray ray = Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));
        // The ray must hit this very box; striking another collider first fails the step.
        Expect(Physics.Raycast(ray, out RaycastHit hit) && hit.collider == box, $"the ray to hit {target.name}'s {(head ? "head" : "body")}");
        GamePlay gamePlay = Scenes.GamePlay;
        // Hands the hit to GamePlay with the player's weapon, bullet prefab and scope sprite, in
        // the way firing would.
        gamePlay.ObjectHit(Scenes.Player.GetComponent<FPSPlayer>().WeaponBehaviorComponent, hit, gamePlay.BulletPrefab, Scenes.ScopeSprite);
        // Raises both fired events that enemy scripts listen to. The ?. skips them when there are
        // no listeners.
        DetectPlayerFiring.OnPlayerFiredEvent?.Invoke(hit.collider.gameObject);
        DetectFireAndRun.OnPlayerFiredEvent?.Invoke();
        Engine.Frame();
        // After the final kill the mission is already Successfull and the target waits for the
        // kill-cam bullet, so the death check is skipped.
        if (GameConstants.MISSION_STATUS != GameConstants.MISSION_STATUS_ENUM.Successfull)
            Expect(target.isDestroyed, $"{target.name} killed by the shot");
        Say("shot", $"{(head ? "headshot" : "body shot")} on {target.name} at {hit.distance:0.0} m: {(target.isDestroyed ? "dead" : "kill-cam")} ({target.deathReason}), "
            + $"Kill_Text {KillText()}, headshot cash {Scenes.GUI.headshotCashValue}, CashReward {Pref("CashReward")}");
        return box;
    }
}
