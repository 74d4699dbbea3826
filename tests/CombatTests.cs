/*
 * Tests that drive the game frame by frame through the engine loop, asserting on combat, kill
 * counts, mission failure and success, area spawning, enemy fire, timers, achievements and the
 * weapon arsenal. Most tests call Begin, which loads a level scene through Open and plays the
 * intro and briefing until the mission has started. Shoot then aims the FPS camera at a collider,
 * raycasts and hands the hit to GamePlay, as a real shot would. Static game state that tests
 * change is put back in Dispose, and the engine itself is reset by the GameTest constructor.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Status = Weapon.WeaponPrimarySecondaryStatus;

/// <summary>
/// xUnit makes a fresh instance for each test and calls Dispose after it, so the static reset below
/// runs once per test.
/// </summary>
public class CombatTests : GameTest, IDisposable
{
    /// <summary>Puts back the static state these tests change.</summary>
    public void Dispose()
    {
        // The chained assignment zeroes all three values, so a later test never starts with the
        // level or weapon indexes left by an earlier one.
        GameConstants.LEVEL_NO = GameConstants.PW = GameConstants.SW = 0;
        GameConstants.isPrimarySecondaryWeaponMechanismEnabled = false;
        // Only ABodyKillFailsWhileHeadshotsInARowAreOpen sets this entry; clearing it keeps the
        // headshot-in-a-row rule from failing body kills in the other tests.
        RegionSelectionScript.headshotRowKill[0] = 0;
        Achievements.Reset();
    }

    /// <summary>
    /// The level's root is child LEVEL_NO - 1 of the Game object, and areas are children of that
    /// root in order. It relies on Open having set LEVEL_NO to 1 or more first.
    /// </summary>
    static Area Area(int index) => Scenes.Game.transform.GetChild(GameConstants.LEVEL_NO - 1).GetChild(index).GetComponent<Area>();

    /// <summary>
    /// Passing true includes inactive soldiers, so a soldier that is hidden or not yet shown is
    /// still counted.
    /// </summary>
    static EnemySoldier[] Soldiers(int area = 0) => Area(area).Enemies.GetComponentsInChildren<EnemySoldier>(true);

    static int Pref(string key) => PlayerPrefs.GetInt(key);

    static string KillText => Scenes.GamePlay.kill_text.GetComponent<TextMesh>().text;

    /// <summary>
    /// Counts the active BulletTrailCaster objects under the soldier's first weapon. The tests read
    /// the total so far, so one burst of five shows as 5 and a second as 10.
    /// </summary>
    static int Tracers(EnemySoldier s) => s.GetComponent<EnemyFireManager>().WeaponObj[0].GetComponentsInChildren<BulletTrailCaster>().Length;

    /// <summary>
    /// Checks done before every frame and fails once unscaled time passes the limit. Unscaled time
    /// keeps slow motion at a 0.05 time scale from stretching the deadline. For example, with
    /// maxSeconds 2 at unscaled time 10, frames run until done is true or time reaches 12.
    /// </summary>
    static void RunUntil(Func<bool> done, float maxSeconds)
    {
        for (float end = Time.unscaledTime + maxSeconds; !done(); Engine.Frame())
            Assert.True(Time.unscaledTime < end, "not reached in " + maxSeconds + " s");
    }

    /// <summary>
    /// Writes the level both to the saved pref and to the static constant, then loads scene 1,
    /// which only takes effect at the end of the next frame.
    /// </summary>
    static void Open(int level)
    {
        PlayerPrefs.SetInt("LevelNo", level);
        GameConstants.LEVEL_NO = level;
        GameConstants.SELECTED_MISSION_TYPE = GameConstants.MISSION_TYPE.KILLZONE;
        Load(1);
    }

    /// <summary>The level scene up to the mission's start as the run plays it: the intro's trigger, the briefing clicked through.</summary>
    static void Begin(int level, Action setup = null)
    {
        Open(level);
        setup?.Invoke();
        Engine.Run(3.1f);
        // Stands in for the player's team walking into the intro trigger; the delays before and
        // after give the intro and briefing time to appear.
        Scenes.ShowFps.gameObject.SendMessage("OnTriggerEnter", Scenes.ThirdPersonNTeam.transform.Find("SwatLead").GetComponent<Collider>());
        Engine.Run(2.1f);
        // Clicks through one briefing page per frame until the dialog closes, failing if it takes
        // five pages or more.
        for (int page = 0; Scenes.Messages.Dialog.gameObject.activeSelf; page++, Engine.Frame())
        {
            Assert.True(page < 5, "the briefing to close");
            Scenes.Messages.DialogClickEventListener(null);
        }
        Engine.Run(1.6f);
        Assert.True(GameConstants.isGameStarted);
    }

    /// <summary>The weapon's part, as the run's host does it: aim the FPS camera, cast the ray, hand the hit to GamePlay.</summary>
    static void Shoot(Component target, bool head = false)
    {
        BoxCollider box = (head ? target.transform.Find("Head") : target.transform).GetComponent<BoxCollider>();
        Transform camera = Camera.main.transform;
        // Turning the parent towards the box centre and clearing the camera's own rotation makes
        // the camera's forward ray, taken from the viewport centre, pass through that centre.
        camera.parent.rotation = Quaternion.LookRotation(box.transform.TransformPoint(box.center) - camera.position);
        camera.localRotation = Quaternion.identity;
        Assert.True(Physics.Raycast(Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0)), out RaycastHit hit));
        Assert.Same(box, hit.collider);
        // After ObjectHit, the two static fire events are raised as the weapon would raise them.
        // The null-conditional calls allow for no listeners, and the trailing frame lets the game
        // react.
        Scenes.GamePlay.ObjectHit(Scenes.Weapon, hit, Scenes.GamePlay.BulletPrefab, Scenes.ScopeSprite);
        DetectPlayerFiring.OnPlayerFiredEvent?.Invoke(hit.collider.gameObject);
        DetectFireAndRun.OnPlayerFiredEvent?.Invoke();
        Engine.Frame();
    }

    static void AssertFailedDialog()
    {
        // Checks both the mission status and that the game-over screen shows its failed
        // background.
        Assert.Equal(GameConstants.MISSION_STATUS_ENUM.Failed, GameConstants.MISSION_STATUS);
        Assert.True(Scenes.GameOver.gameObject.activeSelf && Scenes.GameOver.FailedBg.activeSelf);
    }

    [Fact]
    public void HitsDamageAndAlertKillsCountAndHeadshotsDoubleAndPay()
    {
        Begin(1);
        EnemySoldier[] e = Soldiers();
        // With 50 damage, one body hit wounds and a second kills, as the asserts on e[0] show; any
        // hit alerts every soldier in the area.
        Scenes.Weapon.damage = 50;
        Shoot(e[0]);
        Assert.Equal(50, e[0].health);
        Assert.All(e, s => Assert.True(s.isAlerted));
        Assert.Equal("0/3", KillText);

        Shoot(e[1], head: true);
        Assert.True(e[1].isDestroyed && e[1].deathReason == EnemySoldier.EnemyDeathReason.Headshot);
        // A headshot pays 15 cash, which is both shown by the GUI and saved in the CashReward
        // pref.
        Assert.Equal(15, Scenes.GUI.headshotCashValue);
        Assert.Equal(15, Pref("CashReward"));
        Assert.Equal("1/3", KillText);

        Shoot(e[0]);
        Assert.True(e[0].isDestroyed && e[0].deathReason == EnemySoldier.EnemyDeathReason.NormalShot);
        Assert.Equal("2/3", KillText);
        Assert.Equal(2, Scenes.GamePlay.totalKillCount);
        // No slow-motion bullet is made, since two of three kills do not end the level; the
        // final-kill test below is where it appears.
        Assert.Null(GameObject.Find("Bullet(Clone)"));
    }

    [Fact]
    public void ABarrelExplodesAndABlastKillsTheAreaTowardTheGoals()
    {
        Begin(5);
        Transform area = Area(0).transform;
        GameObject barrel = area.Find("Barrel1").gameObject, blast = area.Find("Barrel2").gameObject;
        // Retagging the second barrel makes its explosion count as a blast that kills soldiers.
        blast.tag = "BlastEnemy";
        EnemySoldier[] e = Soldiers();
        Scenes.Weapon.damage = 50;
        Shoot(barrel.transform);
        Assert.False(barrel.activeSelf);
        Shoot(e[2], head: true);
        Shoot(e[0]);
        Shoot(e[1]);
        Shoot(blast.transform);
        // By now e[0] and e[1] each took one 50-damage body hit and e[2] died of a headshot, so
        // the blast only has wounded soldiers left to finish.
        Assert.False(blast.activeSelf);
        // The blast kills the two wounded soldiers; the body already down does not count again.
        Assert.True(e[0].isDestroyed && e[1].isDestroyed && !e[3].isDestroyed);
        Assert.Equal(4, Scenes.GamePlay.totalKillCount);
    }

    [Fact]
    public void ShootingACivilianFailsTheLevel()
    {
        Begin(1);
        GameObject civilian = null;
        // Engine.Build creates the civilian as a scene object; it needs an Animator for the Dead
        // flag and a collider for the raycast.
        Engine.Build(() => civilian = Scenes.Obj("Civilian_1", null, new Vector3(3, 0, 20), typeof(Animator), typeof(BoxCollider)));
        Shoot(civilian.transform);
        GameObject fail = Scenes.LevelManager.dialog_LevelFail;
        Assert.True(fail.activeSelf);
        Assert.Contains("INNOCENT HOSTAGE", fail.transform.GetChild(1).GetChild(0).GetComponent<UnityEngine.UI.Text>().text);
        // The fail dialog freezes the game by setting the time scale to zero.
        Assert.Equal(0, Time.timeScale);
        Assert.True(civilian.GetComponent<Animator>().GetBool("Dead"));
    }

    [Fact]
    public void ABodyKillFailsWhileHeadshotsInARowAreOpen()
    {
        // Set before Begin, so the level starts with two headshots in a row required.
        RegionSelectionScript.headshotRowKill[0] = 2;
        Begin(1);
        EnemySoldier[] e = Soldiers();
        Shoot(e[0], head: true);
        Assert.Equal(GameConstants.MISSION_STATUS_ENUM.Running, GameConstants.MISSION_STATUS);
        Shoot(e[1]);
        // The failed dialog opens after a delay, so about 2 s of play are run before checking it.
        Engine.Run(2.1f);
        AssertFailedDialog();
    }

    [Fact]
    public void TheFinalKillPlaysTheSlowMotionBulletAndCompletesTheLevel()
    {
        Begin(1);
        EnemySoldier[] e = Soldiers();
        Shoot(e[0], head: true);
        Shoot(e[1]);
        EnemySoldier spawned = null;
        // Waits until the area spawns a soldier that was not among the first three, so the final
        // kill is made while another enemy is alive.
        RunUntil(() => (spawned = Soldiers().FirstOrDefault(s => !e.Contains(s))) != null, 10);

        Shoot(e[2], head: true);
        GameObject bullet = GameObject.Find("Bullet(Clone)");
        Assert.NotNull(bullet);
        // The final kill changes the outcome at once but plays in slow motion: time scale 0.05,
        // status Successfull, and the spawned soldier's animation frozen. The target stays alive
        // until the bullet arrives.
        Assert.Equal((0.05f, GameConstants.MISSION_STATUS_ENUM.Successfull, 0f), (Time.timeScale, GameConstants.MISSION_STATUS, spawned.animator.speed));
        Assert.False(e[2].isDestroyed);
        Assert.False(Scenes.Weapon.enabled || Scenes.GUI.Controllers.activeSelf || Scenes.ScopeSprite.activeSelf);

        // Tells the bullet its opening animation is done. After that its collider is on and it
        // moves closer to the target over the next half second.
        bullet.SendMessage("OnAnimationCompleteEvent", 1);
        float before = Vector3.Distance(bullet.transform.position, e[2].transform.position);
        Engine.Run(0.5f);
        Assert.True(bullet.GetComponent<BoxCollider>().enabled);
        Assert.True(Vector3.Distance(bullet.transform.position, e[2].transform.position) < before);

        Assert.Null(GameObject.Find("HeadshotText(Clone)"));
        // The hit is made by sending the trigger with the target's head collider, rather than
        // waiting for the slowed bullet to reach it.
        bullet.SendMessage("OnTriggerEnter", e[2].transform.Find("Head").GetComponent<Collider>());
        Engine.Frame();
        Assert.True(e[2].isDestroyed && e[2].deathReason == EnemySoldier.EnemyDeathReason.Headshot);
        Assert.True(GameObject.Find("HeadshotText(Clone)") && GameObject.Find("!FleshSlowImpact(Clone)"));
        // Both waits use unscaled time, so the normal time scale returns within 2 s and the bullet
        // is gone within 5 s. After that, play resumes and the level-complete dialog follows.
        RunUntil(() => Time.timeScale == 1, 2);
        RunUntil(() => bullet == null, 5);
        Assert.True(spawned.animator.speed == 1 && spawned.isAlerted && Scenes.Weapon.enabled);
        RunUntil(() => Scenes.LevelManager.dialog_LevelComplete.activeSelf && Scenes.GameOver.gameObject.activeSelf, 5);
        Assert.True(Scenes.GameOver.SuccessBg.activeSelf);
    }

    // Level 8's briefing boards the chopper on the way.
    [Fact]
    public void OnTheShipLevelsTheFinalKillStopsTheShipForTheSlowMotionBullet()
    {
        foreach (int level in new[] { 8, 9 })
        {
            // Each pass reloads the scene through Begin, so the second level starts from a fresh
            // load.
            Begin(level);
            Assert.Equal(level == 8 ? "ChopperPlayerPosition" : "FPS Player Main", Scenes.Player.transform.parent.name);
            Transform ship = GameObject.FindGameObjectWithTag("Ship").transform;
            foreach (ExplodableObject barrel in Area(0).GetComponentsInChildren<ExplodableObject>())
                Shoot(barrel);
            Vector3 sailing = ship.position;
            foreach (EnemySoldier soldier in Soldiers())
                Shoot(soldier);
            // The ship moves while the soldiers are being shot; after the final kill its position
            // must stay the same for a whole second.
            Assert.NotEqual(sailing, ship.position);
            Assert.True(GameObject.Find("Bullet(Clone)") && Time.timeScale == 0.05f);
            Vector3 stopped = ship.position;
            Engine.Run(1);
            Assert.Equal(stopped, ship.position);
        }
    }

    [Fact]
    public void AnAreaSpawnsOnItsTimerRemovesTheDeadAndOpensTheNextArea()
    {
        Begin(5);
        Area area = Area(0);
        EnemySoldier[] e = Soldiers();
        Assert.Equal(6, e.Length);
        Assert.All(e, s => Assert.Same(area, s.GetArea()));
        Shoot(e[0], head: true);
        // After about 5 s the dead soldier is destroyed, which is why the Unity-style null check
        // on e[0] holds.
        Engine.Run(5.1f);
        Assert.True(e[0] == null);
        EnemySoldier spawned = null;
        RunUntil(() => (spawned = Soldiers().FirstOrDefault(s => !e.Contains(s))) != null, 5);
        Assert.Same(area, spawned.GetArea());
        // The spawn replaces the removed body, bringing the area back to six soldiers.
        Assert.Equal(6, Soldiers().Length);

        Shoot(e[1], head: true);
        foreach (EnemySoldier s in e.Skip(2))
            Shoot(s);
        Engine.Frame();
        // Killing every soldier stops this area. On the same frame the next area is active and on
        // alert, and one more frame passes before its soldiers read that alert.
        Assert.True(area.isStopped());
        Assert.True(Area(1).gameObject.activeSelf && Area(1).areaIsOnAlert);
        Engine.Frame();
        Assert.All(Soldiers(1), s => Assert.True(s.isAlerted));
    }

    [Fact]
    public void SpawningStopsAtTheAreaCapAndAtTheKillBudget()
    {
        foreach (bool budget in new[] { false, true })
        {
            Begin(1, () =>
            {
                Area a = Area(0);
                // One-second spawn delays let spawning run its course well within the 4 s that
                // follow.
                a.EnemySoldierCreationStartTimeDelay = a.MinEnemyCreationTimeDelay = a.MaxEnemyCreationTimeDelay = 1;
                // Both passes end at four soldiers: the first is held by a cap of 4, the second by
                // a kill budget of 1 even though the cap is 6.
                a.MaxSoldierPerArea = budget ? 6 : 4;
                a.totalEnemyKillLimit = 1;
                if (budget)
                    a.enemyLimitType = global::Area.EnemyLimit.LimitToTotalKillTarget;
            });
            Engine.Run(4);
            Assert.Equal(4, Soldiers().Length);
        }

        // With no placed soldiers, the death of the one soldier a budget of 1 spawns opens the next area.
        Begin(5, () =>
        {
            Area a = Area(0);
            (a.enemyLimitType, a.totalEnemyKillLimit, a.EnemySoldierCreationStartTimeDelay) = (global::Area.EnemyLimit.LimitToTotalKillTarget, 1, 1);
            // The placed soldiers are deactivated in setup, so the first active one found is the
            // one the area spawns.
            Array.ForEach(Soldiers(), s => s.gameObject.SetActive(false));
        });
        EnemySoldier spawned = null;
        RunUntil(() => (spawned = Soldiers().FirstOrDefault(s => s.gameObject.activeSelf)) != null, 3);
        Shoot(spawned);
        Engine.Frame();
        Assert.True(Area(1).gameObject.activeSelf);
    }

    [Fact]
    public void AnAreaHidesShowsAlertsAndStopsItsSoldiers()
    {
        Begin(1);
        Area area = Area(0);
        EnemySoldier[] e = Soldiers();
        area.HideEnemies();
        Assert.All(e, s => Assert.False(s.gameObject.activeSelf));
        area.ShowEnemies();
        Assert.All(e, s => Assert.True(s.gameObject.activeSelf));
        area.Alert();
        Assert.All(e, s => Assert.True(s.isAlerted));
        Scenes.Levels.StopAreas();
        // StopAreas leaves an area running while the mission is still running; it only stops areas
        // once the status is Failed.
        Assert.False(area.isStopped());
        GameConstants.MISSION_STATUS = GameConstants.MISSION_STATUS_ENUM.Failed;
        Scenes.Levels.StopAreas();
        Assert.True(area.isStopped());
        Engine.Run(7);
        // Seven seconds is longer than the roughly six an alerted rifleman waits before firing, so
        // stopped soldiers are shown never to fire.
        Assert.All(e, s => Assert.Equal(0, Tracers(s)));
    }

    [Fact]
    public void EscapesReachThePlayerAndTheThirdFailsTheMission()
    {
        EnemySoldier[] e = null;
        Begin(1, () =>
        {
            e = Soldiers();
            foreach (EnemySoldier s in e)
                s.walkSpeed = s == e[1] ? 100 : 50;
        });
        RunUntil(() => e[1] == null, 2);
        // One escape still leaves the mission running; failure comes only after the slower
        // soldiers get away too.
        Assert.Equal(GameConstants.MISSION_STATUS_ENUM.Running, GameConstants.MISSION_STATUS);
        RunUntil(() => GameConstants.MISSION_STATUS == GameConstants.MISSION_STATUS_ENUM.Failed, 2);
        Engine.Run(1.1f);
        AssertFailedDialog();
    }

    [Fact]
    public void AlertedRiflemenFireBurstsOfTracersAndPauseResumeAndStop()
    {
        Begin(1);
        EnemySoldier[] e = Soldiers();
        FPSPlayer player = Scenes.Player.GetComponent<FPSPlayer>();
        // High hit points keep the player alive, and 10 damage only wounds e[0], so every soldier
        // keeps firing.
        player.hitPoints = 1000;
        Scenes.Weapon.damage = 10;
        Shoot(e[0]);
        Engine.Run(5.8f);
        Assert.All(e, s => Assert.Equal(0, Tracers(s)));
        Engine.Run(1);
        // The first burst of five tracers from each rifleman comes between 5.8 s and 6.8 s after
        // the alert. Each hit takes 5, so hit points stay a multiple of 5.
        Assert.All(e, s => Assert.Equal(5, Tracers(s)));
        Assert.True(player.hitPoints < 1000 && player.hitPoints % 5 == 0);
        Assert.Contains(e[0].GetComponent<EnemyFireManager>().WeaponObj[0].GetComponentsInChildren<BulletTrailMove>(), t => t.transform.position.z < 30);

        Engine.Run(1.3f);
        Assert.All(e, s => Assert.Equal(5, Tracers(s)));
        e[0].Pause();
        Engine.Run(1.5f);
        // While paused, e[0] stays at its first burst as e[1] fires its second; Resume lets e[0]
        // fire again, and Stop ends its firing while e[1] goes on.
        Assert.Equal((5, 10), (Tracers(e[0]), Tracers(e[1])));
        e[0].Resume();
        Engine.Run(1.2f);
        Assert.Equal(10, Tracers(e[0]));
        e[0].Stop();
        Engine.Run(2);
        Assert.Equal((10, 15), (Tracers(e[0]), Tracers(e[1])));
    }

    [Fact]
    public void ASniperAimsItsLaserAndEachShotTakesFive()
    {
        // The setup turns every soldier into a sniper before the mission starts.
        Begin(1, () => Array.ForEach(Soldiers(), s => s.soldierType = EnemySoldier.SoldierType.Sniper));
        EnemySoldier[] e = Soldiers();
        FPSPlayer player = Scenes.Player.GetComponent<FPSPlayer>();
        Scenes.Weapon.damage = 10;
        Shoot(e[0]);
        Transform laser = e[0].GetComponent<EnemyFireManager>().LaserObject;
        Assert.True(laser.gameObject.activeSelf);
        Engine.Run(5.9f);
        Assert.Equal(100, player.hitPoints);
        // Just before the first shot, the laser points at the camera to within a dot product of
        // 0.999.
        Assert.True(Vector3.Dot(laser.forward, (Camera.main.transform.position - laser.position).normalized) > 0.999f);
        Engine.Run(0.3f);
        // Player hit points drop by 15 a round, from 100 to 85 and then 70. No sniper is counted
        // as firing and none leaves tracers.
        Assert.Equal(85, player.hitPoints);
        Assert.Equal(0, Area(0).firingSoldiersCount);
        Engine.Run(3);
        Assert.Equal(70, player.hitPoints);
        Assert.All(e, s => Assert.Equal(0, Tracers(s)));
    }

    [Fact]
    public void WithoutInfiniteBulletsASoldierStopsAfterItsClips()
    {
        // With finite ammo and a clip of 2, each soldier stops at 10 tracers; the five extra
        // seconds show no more are fired.
        Begin(1, () => Array.ForEach(Soldiers(), s => { var f = s.GetComponent<EnemyFireManager>(); f.infiniteBullets = false; f.clipSize = 2; }));
        EnemySoldier[] e = Soldiers();
        Scenes.Player.GetComponent<FPSPlayer>().hitPoints = 1000;
        Scenes.Weapon.damage = 10;
        Shoot(e[0]);
        Engine.Run(9.5f);
        Assert.All(e, s => Assert.Equal(10, Tracers(s)));
        Engine.Run(5);
        Assert.All(e, s => Assert.Equal(10, Tracers(s)));
    }

    [Fact]
    public void TimersTickTakePausesOutAndOnlyUnscaledOnesRunAtTimeScaleZero()
    {
        Open(1);
        Timer timer = GameObject.FindGameObjectWithTag("Timer").GetComponent<Timer>();
        UnscaledTimer unscaled = GameObject.FindGameObjectWithTag("UnscaledTimer").GetComponent<UnscaledTimer>();
        timer.SetTimeDuration(2);
        timer.StartTimer();
        unscaled.StartTimer();
        Engine.Run(1);
        timer.pause();
        Engine.Run(3);
        Assert.False(timer.Toggle());
        timer.resume();
        Engine.Run(0.5f);
        timer.pause();
        Engine.Run(1);
        timer.resume();
        // Only running time counts: 1 s and then 0.5 s make 1.5 s, with both pauses left out.
        Assert.Equal(1.5f, timer.GetElapsedSeconds(), 1);
        Engine.Run(0.55f);
        // At about 2.05 s the 2 s duration is passed. Toggle reports it once and returns false on
        // the next call.
        Assert.True(timer.Toggle());
        Assert.False(timer.Toggle());

        // At time scale zero the scaled timer holds still while the unscaled timer gains the full
        // real second.
        Time.timeScale = 0;
        float scaled = timer.GetElapsedSeconds(), real = unscaled.GetElapsedSeconds();
        Engine.Run(1);
        Assert.Equal(scaled, timer.GetElapsedSeconds());
        Assert.Equal(real + 1, unscaled.GetElapsedSeconds(), 1);
    }

    [Fact]
    public void KillsHeadshotsReloadsUnlocksAndTimeCountAchievements()
    {
        Begin(1);
        EnemySoldier[] e = Soldiers();
        Shoot(e[0]);
        // One body kill pays one gold bar and adds one to both the total and sniper kill counts.
        Assert.Equal((1, 1, 1), (GameConstants.GOLD_BAR_REWARD_COUNT, Pref("total_kills"), Pref("sniper_kill")));
        Shoot(e[1], head: true);
        // A headshot adds to the headshot count but leaves total_kills at 1.
        Assert.Equal((1, 1), (Pref("total_headshots"), Pref("total_kills")));
        Achievements.WeaponReloadCount();
        Achievements.UnlockWeapon(4, WeaponBehavior.WeaponTypeEnum.RifleSniper);
        Assert.Equal((2, 1, 1), (GameConstants.GOLD_BAR_REWARD_COUNT, Pref("reload_count"), Pref("riflecount")));
        Shoot(e[2]);
        // The third kill, a body kill, pays no new gold.
        Assert.Equal(2, GameConstants.GOLD_BAR_REWARD_COUNT);
        Achievements.SetTime(59);
        Assert.Equal(0, Pref("achievement_time_1"));
        // The first time achievement needs at least 60: 59 leaves its pref at 0.
        Achievements.SetTime(60);
        Assert.Equal(1, Pref("achievement_time_1"));
    }

    [Fact]
    public void AchievementMilestonesPayTheirGold()
    {
        Open(1);
        Achievements.Reset();
        (string key, int value, Action earn, int gold)[] milestones =
        {
            ("total_kills", 4999, Achievements.SetNormalKills, 15),
            ("sniper_kill", 99, Achievements.SetNormalKills, 5),
            ("total_headshots", 99, Achievements.SetHeadshots, 10),
            ("reload_count", 499, Achievements.WeaponReloadCount, 5),
            ("riflecount", 1, () => Achievements.UnlockWeapon(1, WeaponBehavior.WeaponTypeEnum.AssaultRifle), 5),
        };
        // Each count is set one step short of its milestone, so the next call crosses it. Gold is
        // cleared first so that only that milestone's reward is read.
        foreach (var m in milestones)
        {
            PlayerPrefs.SetInt(m.key, m.value);
            GameConstants.GOLD_BAR_REWARD_COUNT = 0;
            m.earn();
            Assert.Equal(m.gold, GameConstants.GOLD_BAR_REWARD_COUNT);
        }
        Assert.Equal(4, Pref("riflecount"));

        // Gold is cleared on every pass, so the assert checks only that the last call, at i = 5,
        // pays 2.
        for (int i = 2; i <= 5; i++)
        {
            GameConstants.GOLD_BAR_REWARD_COUNT = 0;
            Achievements.SetHeadshots();
        }
        Assert.Equal(2, GameConstants.GOLD_BAR_REWARD_COUNT);
    }

    /// <summary>
    /// Builds a weapons manager with three groups, snipers (Primary, None), rifles (Secondary) and
    /// shotguns (None). Indexes are given 1-based in creation order, so w[0] is 1 and primary, w[1]
    /// 2, w[2] 3 and secondary, and w[3] 4. The frame after the build lets the manager gather them.
    /// </summary>
    static WeaponsManagementArrayScript Arsenal(out Weapon[] weapons)
    {
        WeaponsManagementArrayScript arsenal = null;
        var made = new System.Collections.Generic.List<Weapon>();
        Engine.Build(() =>
        {
            arsenal = Scenes.Obj("WeaponsManagement", null, typeof(WeaponsManagementArrayScript)).GetComponent<WeaponsManagementArrayScript>();
            arsenal.isPrimarySecondaryWeaponMechanismEnabled = true;
            Transform Group(string name, params Status[] statuses)
            {
                Transform group = Scenes.Obj(name, arsenal.transform).transform;
                foreach (Status status in statuses)
                {
                    Weapon w = Scenes.Obj(name + made.Count, group, typeof(Weapon)).GetComponent<Weapon>();
                    w.WeaponIndex = made.Count + 1;
                    w.WeaponStatus = status;
                    w.DefaultDamage = 40;
                    made.Add(w);
                }
                return group;
            }
            arsenal.SniperWeaponObject = Group("Snipers", Status.Primary, Status.None);
            arsenal.RifleWeaponObject = Group("Rifles", Status.Secondary);
            arsenal.ShotgunWeaponObject = Group("Shotguns", Status.None);
        });
        Engine.Frame();
        weapons = made.ToArray();
        return arsenal;
    }

    [Fact]
    public void TheArsenalGathersWeaponsAndSwapsPrimaryAndSecondary()
    {
        WeaponsManagementArrayScript arsenal = Arsenal(out Weapon[] w);
        Assert.Equal(w, arsenal.GetAllWeaponList().Cast<Weapon>());
        Assert.All(w, x => Assert.False(x.gameObject.activeSelf));
        Assert.True(GameConstants.isPrimarySecondaryWeaponMechanismEnabled);
        // The manager hides every weapon and copies its primary and secondary indexes, 1 and 3,
        // into the static PW and SW.
        Assert.Equal((w[0], w[2], 1, 3), (arsenal.primaryWeapon, arsenal.secondaryWeapon, GameConstants.PW, GameConstants.SW));

        arsenal.SetPrimaryWeapon(w[2]);
        // Making the secondary the primary swaps the two, so w[0] becomes the secondary.
        Assert.Equal((w[2], w[0], 3, 1), (arsenal.primaryWeapon, arsenal.secondaryWeapon, GameConstants.PW, GameConstants.SW));
        Assert.Equal((Status.Primary, Status.Secondary), (w[2].WeaponStatus, w[0].WeaponStatus));
        arsenal.SetSecondaryWeapon(w[1]);
        // A new secondary drops the old one, w[0], to None.
        Assert.Equal((w[1], Status.None, 2), (arsenal.secondaryWeapon, w[0].WeaponStatus, GameConstants.SW));
        arsenal.SetSecondaryWeapon(w[2]);
        // Making the current primary the secondary swaps the pair, leaving w[1] as the primary.
        Assert.Equal((w[1], w[2], 2, 3), (arsenal.primaryWeapon, arsenal.secondaryWeapon, GameConstants.PW, GameConstants.SW));

        w[3].gameObject.SetActive(true);
        arsenal.HideWeapons();
        Assert.False(w[3].gameObject.activeSelf);
        arsenal.SetSelectedWeapon(w[1]);
        arsenal.ShowSpecs();
        // ShowSpecs writes the selected weapon's specs to the log, which GameTest gathers into
        // Log.
        Assert.Contains("Default Damage: 40", Log.ToString());
    }
}
