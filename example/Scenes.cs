/*
 * Builds the Menu and GamePlay scenes in code, with objects, tags, components, child order and
 * inspector fields. Register maps index 0 to BuildMenu and index 1 to BuildGamePlay. Each builder
 * stores the objects that Program reads in the static fields, so those fields point at the most
 * recently built scene. Small helpers such as Obj, Img, Txt, Btn, Mesh, Button3D, Path and Dialog
 * make the recurring shapes. Area and Soldier fill the levels using the soldier template and
 * tracer made earlier in BuildGamePlay, and scripts find many children by index, so creation order
 * matters throughout.
 */
using System;
using System.Linq;
using SWS;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// The two scenes as their scene files lay them out: objects, names, tags, components, child order
/// and the inspector values the scripts read. Tests build them through Engine the same way.
/// </summary>
public static class Scenes
{
    // Menu scene
    public static PanelsManager Panels;
    /// <summary>
    /// The menu's three panels. Only MainPanel starts active.
    /// </summary>
    public static GameObject MainPanel, LevelPanel, GunPanel;
    public static LevelSelection LevelSelect;
    public static GunSelection Guns;
    public static SetSelectedGunsType GunsType;
    public static SwapGuns Swap;
    public static IAPHandler Store;

    // GamePlay scene
    public static GameObject Game, FPSMain, Player, HudCamera, BulletPrefab, ScopeSprite, Crosshair, ThirdPersonNTeam;
    /// <summary>
    /// Swat1, Swat2 and Swat3, in that order, matching swat1..swat3 in the intro scripts.
    /// </summary>
    public static GameObject[] Swats;
    public static MyGameLevelManager LevelManager;
    public static GameLevelManager Levels;
    public static GamePlay GamePlay;
    public static GamePlayGUI GUI;
    public static GameMessageHandler Messages;
    public static BeginScreen Begin;
    public static GameOverDialog GameOver;
    public static ShowFPSControls ShowFps;
    public static HideFPSControls HideFps;
    public static WeaponBehavior Weapon;

    /// <summary>
    /// Enemy templates set in BuildGamePlay. Soldier reads tracer, so tracer must exist before any
    /// soldier is built.
    /// </summary>
    static GameObject soldierPrefab, tracer;

    /// <summary>
    /// Must be called before loading either scene index.
    /// </summary>
    public static void Register()
    {
        Engine.RegisterScene(0, "Menu", BuildMenu);
        Engine.RegisterScene(1, "GamePlay", BuildGamePlay);
    }

    static Vector3 V(float x, float y, float z) => new Vector3(x, y, z);

    /// <summary>A new object under parent (at a local position) with the given components.</summary>
    public static GameObject Obj(string name, Transform parent, Vector3 at, params Type[] components)
    {
        // new GameObject adds the listed components. SetParent with worldPositionStays false,
        // followed by setting localPosition, makes at relative to the parent. With a null parent,
        // at is a world position.
        GameObject go = new GameObject(name, components);
        if (parent != null)
            go.transform.SetParent(parent, false);
        go.transform.localPosition = at;
        return go;
    }

    public static GameObject Obj(string name, Transform parent, params Type[] components) => Obj(name, parent, Vector3.zero, components);

    /// <summary>
    /// Returns its argument so tagging can wrap a creation call.
    /// </summary>
    static GameObject Tagged(GameObject go, string tag)
    {
        go.tag = tag;
        return go;
    }

    /// <summary>
    /// Returns its argument, so the object can be deactivated inside an assignment.
    /// </summary>
    static GameObject Inactive(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// Numbers from 1, so Sprites("Level", 3) gives sprites named Level1, Level2 and Level3.
    /// </summary>
    static Sprite[] Sprites(string prefix, int count) =>
        Enumerable.Range(1, count).Select(i => new Sprite { name = prefix + i }).ToArray();

    static Image Img(string name, Transform parent, bool enabled = true)
    {
        // Adds the Image; enabled false leaves the object active but the image not drawn.
        Image image = Obj(name, parent, typeof(Image)).GetComponent<Image>();
        image.enabled = enabled;
        return image;
    }

    static Text Txt(string name, Transform parent, string text = "")
    {
        Text t = Obj(name, parent, typeof(Text)).GetComponent<Text>();
        t.text = text;
        return t;
    }

    /// <summary>A UI button (its OnClick target is named in the builders; the host calls it).</summary>
    static Button Btn(string name, Transform parent) => Obj(name, parent, typeof(Image), typeof(Button)).GetComponent<Button>();

    /// <summary>
    /// Adds the buttons as children in the order of names, which fixes their child indices.
    /// </summary>
    static void Buttons(Transform parent, params string[] names)
    {
        foreach (string name in names)
            Btn(name, parent);
    }

    static TextMesh Mesh(string name, Transform parent, Vector3 at, string text = "")
    {
        // Adds a MeshRenderer alongside the TextMesh so the text has a renderer.
        TextMesh t = Obj(name, parent, at, typeof(MeshRenderer), typeof(TextMesh)).GetComponent<TextMesh>();
        t.text = text;
        return t;
    }

    /// <summary>A sprite button in front of the HUD camera, hit-tested through its box.</summary>
    static DialogButton Button3D(string name, Transform parent, Vector3 at, float width = 1.5f, float height = 1f)
    {
        // Gives the box a 0.2 depth and the given width and height, so rays from the HUD camera
        // can hit it. Its sprite carries the button's name.
        GameObject go = Obj(name, parent, at, typeof(SpriteRenderer), typeof(BoxCollider), typeof(DialogButton));
        go.GetComponent<BoxCollider>().size = V(width, height, 0.2f);
        go.GetComponent<SpriteRenderer>().sprite = new Sprite { name = name };
        return go.GetComponent<DialogButton>();
    }

    /// <summary>A path (SWS.PathManager) through the given waypoints.</summary>
    static PathManager Path(string name, Transform parent, params Vector3[] waypoints)
    {
        // Adds the waypoints as children Waypoint1, Waypoint2, … in order, each at its local
        // position under the path.
        PathManager path = Obj(name, parent, typeof(PathManager)).GetComponent<PathManager>();
        for (int i = 0; i < waypoints.Length; i++)
            Obj("Waypoint" + (i + 1), path.transform, waypoints[i]);
        return path;
    }

    static AudioSource Sound(string name, Transform parent) => Obj(name, parent, typeof(AudioSource)).GetComponent<AudioSource>();

    // ---------------------------------------------------------------- Menu
    // UI buttons are named after their OnClick targets (PanelsManager.Play, LevelSelection.RightButtonClicked, ...).

    public static void BuildMenu()
    {
        // Root object holding InitializePlayerPrefs, created before the canvas.
        Obj("InitializePlayerPrefs", null, typeof(InitializePlayerPrefs));
        GameObject canvas = Obj("Canvas", null, typeof(AudioSource), typeof(PanelsManager));
        Transform c = canvas.transform;
        Panels = canvas.GetComponent<PanelsManager>();
        // The canvas's AudioSource is handed to the level and gun panels too, so every menu click
        // plays through one source.
        Panels.audio = canvas.GetComponent<AudioSource>();

        MainPanel = Obj("MainPanel", c, typeof(AudioSource));
        Buttons(MainPanel.transform, "Play", "MoreApps");
        // The RemoveAds button starts inactive. Panels.removeAd and Store._removeAds both refer to
        // it, and Program reports its activeSelf.
        Button removeAds = Btn("RemoveAds", MainPanel.transform);
        Inactive(removeAds.gameObject);

        LevelPanel = Inactive(Obj("LevelPanel", c, typeof(AudioSource), typeof(LevelSelection)));
        LevelSelect = LevelPanel.GetComponent<LevelSelection>();
        LevelSelect.audio = Panels.audio;
        // The level number text starts at "1".
        LevelSelect.levelNoText = Txt("LevelNo", LevelPanel.transform, "1");
        LevelSelect.missionText = Txt("Mission", LevelPanel.transform);
        LevelSelect.levelView = Img("LevelView", LevelPanel.transform);
        // Thirty sprites: indices 0..14 are Level1..Level15 and indices 15..29 are
        // LevelLocked1..LevelLocked15.
        LevelSelect.images = Sprites("Level", 15).Concat(Sprites("LevelLocked", 15)).ToArray();
        Buttons(LevelPanel.transform, "Left", "Right", "Back", "Next");

        // GunSelection reads child 0 (name), 4 (lock), 5..8 (stat bars with a fill) and "Next".
        GunPanel = Inactive(Obj("GunPanel", c, typeof(AudioSource), typeof(GunSelection), typeof(SetSelectedGunsType), typeof(SwapGuns)));
        Transform g = GunPanel.transform;
        Guns = GunPanel.GetComponent<GunSelection>();
        GunsType = GunPanel.GetComponent<SetSelectedGunsType>();
        Swap = GunPanel.GetComponent<SwapGuns>();
        Guns.audio = GunsType.audio = Panels.audio;
        // Creation order gives SniperName child 0, SniperImage 1, Left 2, Right 3, Lock 4, and
        // then the four stats at 5..8.
        Txt("SniperName", g, "L96");
        Guns.sniperImage = Img("SniperImage", g);
        Guns.images = Sprites("Sniper", 5);
        Buttons(g, "Left", "Right");
        Img("Lock", g).gameObject.SetActive(false);
        foreach (string stat in new[] { "Damage", "Range", "Stability", "Zoom" })
            Img("Fill", Obj(stat, g, typeof(Image)).transform).fillAmount = 0.25f;
        Buttons(g, "Next", "Back");
        Button unlockGuns = Btn("UnlockGuns", g);
        GunsType.GunName = Img("GunName", g).gameObject;
        // Eight sprites: SniperName1..SniperName4 first, then RifleName1..RifleName4.
        GunsType.sprites = Sprites("SniperName", 4).Concat(Sprites("RifleName", 4)).ToArray();
        Transform guns = Obj("Guns", g).transform;
        // Sniper1..Sniper4 and Rifle1..Rifle4 all sit under one Guns object.
        GunsType.Snipers = Enumerable.Range(1, 4).Select(i => Obj("Sniper" + i, guns)).ToArray();
        GunsType.Rifles = Enumerable.Range(1, 4).Select(i => Obj("Rifle" + i, guns)).ToArray();
        Swap.sniper = new Sprite { name = "SniperIcon" };
        Swap.rifle = new Sprite { name = "RifleIcon" };
        Swap.swap_button = Btn("Swap", g);
        // The swap button starts out showing the rifle icon.
        Swap.swap_button.GetComponent<Image>().sprite = Swap.rifle;

        // Lists the panels in the order the menu steps through them: main, level, gun.
        Panels.panels = new[] { MainPanel, LevelPanel, GunPanel };
        Panels.loadingScreen = Inactive(Obj("LoadingScreen", c, typeof(Image)));
        Panels.dialog_Exit = Inactive(Obj("Dialog_Exit", c, typeof(Image)));
        Buttons(Panels.dialog_Exit.transform, "Yes", "No");
        Panels.dialog_Locked = Inactive(Obj("Dialog_Locked", c, typeof(Image)));
        Btn("Okay", Panels.dialog_Locked.transform);
        Panels.removeAd = removeAds.gameObject;

        // A root object separate from the canvas. The same RemoveAds and UnlockGuns buttons are
        // wired into it.
        Store = Obj("IAPHandler", null, typeof(IAPHandler)).GetComponent<IAPHandler>();
        Store._removeAds = new[] { removeAds };
        Store._unlockGuns = unlockGuns;
    }

    // ---------------------------------------------------------------- GamePlay

    public static void BuildGamePlay()
    {
        // Timer and UnscaledTimer are root objects found by their tags.
        Tagged(Obj("Timer", null, typeof(Timer)), "Timer");
        Tagged(Obj("UnscaledTimer", null, typeof(UnscaledTimer)), "UnscaledTimer");
        Transform sounds = Obj("Sounds", null).transform;
        // The order of this array matters, because entries are later picked by index. Entry 0 is
        // ButtonSound, used by the GUI and the level manager, and entries 1..4 are the game,
        // complete, fail and death sounds.
        AudioSource[] audio = new[] { "ButtonSound", "GamePlayMusic", "LevelCompleteSound", "LevelFailSound", "HumanDeathSound",
            "missioncompeltesound", "missionfailedsound", "missionfailedsound2", "bulletslowmotion", "bulletslowmotionmovement",
            "bullethitsound", "bulletfleshhitsound" }.Select(n => Sound(n, sounds)).ToArray();

        // The HUD: a camera far above the world with its sprites, texts and buttons 10 units ahead.
        HudCamera = Tagged(Obj("HUD Camera", null, V(0, 500, 0), typeof(Camera)), "HUDCamera");
        Transform hud = HudCamera.transform;
        GameObject controllers = Obj("Controllers", hud, V(0, 0, 10));
        DialogButton pause = Button3D("PauseButton", controllers.transform, V(7, 4.5f, 0));
        DialogButton moveLeft = Button3D("MoveLeftButton", controllers.transform, V(-7, -4, 0));
        DialogButton moveRight = Button3D("MoveRightButton", controllers.transform, V(-5, -4, 0));
        Mesh("Kill_Text", hud, V(6, 4, 10));
        TextMesh clock = Mesh("GamePlayTime", hud, V(0, 4.5f, 10));
        GameObject healthBar = Obj("HealthBar", hud, V(-6, 4.5f, 10), typeof(SpriteRenderer));
        ScopeSprite = Obj("ScopeSprite", hud, V(0, 0, 12), typeof(SpriteRenderer));
        GameObject scopeZoom = Obj("ScopeZoomHandler", hud, V(6, -3, 10), typeof(SpriteRenderer));
        GameObject dialog = Obj("Dialog", hud, V(0, 0, 10));
        // DialogButton is created first, so it is the dialog's child 0. Its text sits 0.2 in front
        // of it.
        Button3D("DialogButton", dialog.transform, Vector3.zero, 6, 3);
        TextMesh dialogText = Mesh("Dialog_Text", dialog.transform, V(0, 0, -0.2f));
        Begin = Obj("BeginScreen", hud, V(0, 0, 20), typeof(BeginScreen)).GetComponent<BeginScreen>();
        Begin.objective = Mesh("Objective", Begin.transform, V(0, 2, 0));
        Begin.Controls = Obj("Controls", Begin.transform);
        Begin.StartMissionButton = Button3D("StartMissionButton", Begin.Controls.transform, V(0, -2, 0));
        Begin.TextObjects = Obj("TextObjects", Begin.transform);
        // TutorialButton1..TutorialButton3 sit at local y 1, 2 and 3 on the HUD's left edge.
        GameObject[] tutorial = Enumerable.Range(1, 3).Select(i => Button3D("TutorialButton" + i, hud, V(-7, i, 10)).gameObject).ToArray();

        // At z 8 the dialog is closer to the HUD camera than the elements at 10. It stays inactive
        // until a result is shown.
        GameOver = Obj("GameOverDialog", hud, V(0, 0, 8), typeof(AudioSource), typeof(GameOverDialog)).GetComponent<GameOverDialog>();
        Transform over = GameOver.transform, totals = Obj("Totals", over, V(0, 3, 0)).transform;
        GameOver.total_cash = Mesh("TotalCash", totals, V(-2, 0, 0));
        GameOver.total_gold = Mesh("TotalGold", totals, V(2, 0, 0));
        GameOver.objectiveCashText = Mesh("ObjectiveCash", over, V(0, 1.5f, 0));
        GameOver.headshotCashText = Mesh("HeadshotCash", over, V(0, 0.5f, 0));
        GameOver.otherBonusCashText = Mesh("OtherBonusCash", over, V(0, -0.5f, 0));
        GameOver.objectiveTotalMissionCashText = Mesh("TotalMissionCash", over, V(0, -1.5f, 0));
        GameOver.HomeButton = Button3D("HomeButton", over, V(-3, -3, 0));
        GameOver.RestartButton = Button3D("RestartButton", over, V(0, -3, 0));
        GameOver.NextButton = Button3D("NextButton", over, V(3, -3, 0));
        GameOver.SuccessBg = Obj("SuccessBg", over, typeof(SpriteRenderer));
        GameOver.FailedBg = Obj("FailedBg", over, typeof(SpriteRenderer));
        Inactive(GameOver.gameObject);
        // The time-up banner is a root object at the HUD's height, not a HUD child, and starts
        // inactive.
        GameOver.timeupObject = Inactive(Obj("TimeUpBanner", null, V(0, 500, 9), typeof(SpriteRenderer)));

        // The first-person player: the root the intro hides and shows, the player and its cameras.
        FPSMain = Obj("FPS Player Main", null);
        // Player carries GamePlay, GamePlayGUI and GameMessageHandler along with the movement
        // scripts. The GamePlay, GUI and Messages fields below all point at components on this one
        // object.
        Player = Tagged(Obj("Player", FPSMain.transform, V(0, 1.5f, 0), typeof(FPSPlayer), typeof(InputControl), typeof(FPSRigidBodyWalker),
            typeof(Ironsights), typeof(WorldRecenter), typeof(Rigidbody), typeof(GamePlay), typeof(GamePlayGUI), typeof(GameMessageHandler),
            typeof(GameAnimationHandler), typeof(ItweenMoveTest), typeof(BoxCollider)), "Player");
        Player.GetComponent<BoxCollider>().size = V(1, 2, 1);
        // Gravity is off so the player stays at y 1.5.
        Player.GetComponent<Rigidbody>().useGravity = false;
        // The chain is Player, then FPS Camera, then Main Camera, then Weapons, then Sniper.
        // Program.Shoot turns this FPS Camera object to aim.
        GameObject fpsCamera = Tagged(Obj("FPS Camera", Player.transform, typeof(SmoothMouseLook)), "FPSCamera");
        fpsCamera.GetComponent<SmoothMouseLook>().constraint = new[] { new SmoothMouseLook.Constraint { minX = -90, maxX = 90, minY = -40, maxY = 40 } };
        // Only this camera carries the MainCamera tag, so Camera.main finds it and not the
        // third-person camera of the same name.
        GameObject mainCamera = Tagged(Obj("Main Camera", fpsCamera.transform, typeof(Camera), typeof(CameraKick), typeof(Animation)), "MainCamera");
        mainCamera.GetComponent<CameraKick>().playerObj = Player;
        GameObject weapons = Obj("Weapons", mainCamera.transform, typeof(PlayerWeapons), typeof(WeaponEffects));
        Weapon = Obj("Sniper", weapons.transform, V(0.3f, -0.3f, 0.5f), typeof(WeaponBehavior)).GetComponent<WeaponBehavior>();
        Obj("Mesh", Weapon.transform, typeof(MeshRenderer));
        Weapon.damage = 100;
        Weapon.bulletsLeft = 10;
        Weapon.ammo = 30;
        Weapon.infiniteBullets = true;
        Weapon.ScopeZoomHandlerObject = scopeZoom;
        weapons.GetComponent<PlayerWeapons>().weaponOrder = new[] { Weapon.gameObject };
        // Two points either side of the player. The enemy tracer uses them as targets for its
        // trails.
        Transform trailTargets = Obj("BulletTrailTargets", Player.transform).transform;
        Obj("Target1", trailTargets, V(-0.5f, 0, 0));
        Obj("Target2", trailTargets, V(0.5f, 0, 0));
        FPSPlayer fps = Player.GetComponent<FPSPlayer>();
        fps.weaponObj = weapons;
        Player.GetComponent<FPSRigidBodyWalker>().mainObj = FPSMain;

        // The bullet template is a root object left inactive. The game spawns copies of it, which
        // Unity names "Bullet(Clone)".
        BulletPrefab = Obj("Bullet", null, V(0.3f, 1.3f, 0.8f), typeof(Rigidbody), typeof(BoxCollider), typeof(Animation), typeof(Bullet));
        Transform b = BulletPrefab.transform;
        Obj("BulletMesh", b, typeof(MeshRenderer));
        Obj("BulletCamera", b, V(0, 0.1f, 0.3f), typeof(Camera));
        Bullet bullet = BulletPrefab.GetComponent<Bullet>();
        bullet.bulletTailObject = Inactive(Obj("Trail", b));
        bullet.MuzzleFlash = Obj("MuzzleFlash", b, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
        // The flash plays at 0.05, the same value as the slow-motion time scale Program waits for.
        bullet.muzzleFlashPlaybackSpeed = 0.05f;
        bullet.camStopDistance = 2;
        // A trigger box, so a hit on the head reaches the bullet as OnTriggerEnter.
        BulletPrefab.GetComponent<BoxCollider>().isTrigger = true;
        BulletPrefab.GetComponent<BoxCollider>().size = V(0.05f, 0.05f, 0.2f);
        BulletPrefab.GetComponent<Rigidbody>().useGravity = false;
        Inactive(BulletPrefab);

        GamePlay = Player.GetComponent<GamePlay>();
        GamePlay.beginScreen = Begin;
        GamePlay.TutorialButtons = tutorial;
        GamePlay.BulletPrefab = BulletPrefab;
        GUI = Player.GetComponent<GamePlayGUI>();
        GUI.GamePlayTimeText = clock;
        GUI.pauseButton = pause;
        GUI.MoveLeftButton = moveLeft;
        GUI.MoveRightButton = moveRight;
        GUI.Controllers = controllers;
        GUI.HealthBar = healthBar.transform;
        GUI.buttonSoundObject = audio[0];
        GUI.gameoverDialog = GameOver;
        Messages = Player.GetComponent<GameMessageHandler>();
        Messages.Dialog = dialog.transform;
        Messages.Dialog_Text = dialogText;
        // Levels with no briefing written (9 to 15) have the handler off and start at once.
        Messages.isEnabled = PlayerPrefs.GetInt("LevelNo", 1) <= Messages.dialogDescriptionArray.Length;

        // The HEADSHOT! text starts inactive under a holder at HUD height.
        GameObject headshotText = Obj("HeadshotTextObject", null, V(0, 500, 10));
        GUI.text_headshot = Mesh("HeadshotText", headshotText.transform, Vector3.zero, "HEADSHOT!");
        Inactive(GUI.text_headshot.gameObject);
        // Particle object kept far below the world, at y -100.
        Obj("!FleshSlowImpact", null, V(0, -100, 0), typeof(ParticleSystem));
        // The chopper that levels 7 and 8 board: the player is parented to its seat, and it flies PlayerHeliWaypoints1.
        Chopper chopper = Obj("Chopper", null, V(0, 30, -10), typeof(AudioSource), typeof(splineMove), typeof(Chopper)).GetComponent<Chopper>();
        chopper.MainRotor = Obj("MainRotor", chopper.transform, V(0, 2, 0)).transform;
        chopper.RearRotor = Obj("RearRotor", chopper.transform, V(0, 1, -6)).transform;
        chopper.GetComponent<splineMove>().enabled = false;
        Obj("ChopperPlayerPosition", chopper.transform);
        Path("PlayerHeliWaypoints1", null, V(0, 30, -10), V(0, 30, 30));
        // The crosshair is named with the clone suffix and placed at HUD height.
        Crosshair = Obj("Crosshair(Clone)", null, V(0, 500, 10), typeof(SpriteRenderer));
        Obj("LevelDisplayCamera", Obj("LevelDisplay", null, V(0, 60, -20)).transform, typeof(Camera));

        // Enemy templates: the soldier an area spawns and the rifle tracer it fires.
        GameObject trail = Inactive(Obj("EnemyBulletTrail", null, typeof(MeshRenderer), typeof(BulletTrailMove)));
        tracer = Obj("EnemyBulletTrailTracer", null, typeof(BulletTrailCaster));
        tracer.GetComponent<BulletTrailCaster>().bullletTrail_prefab = trail;
        tracer.GetComponent<BulletTrailCaster>().EnemyBulletTrailTargetObject = trailTargets;
        tracer.GetComponent<BulletTrailCaster>().speed = 200;
        // The soldier template is built after tracer, because Soldier reads it. It is deactivated
        // once built.
        soldierPrefab = Inactive(Soldier("EnemySoldierPrefab", null, V(25, 0, 55)));

        // The game manager; its children are the 15 levels, each with its areas in order.
        Game = Tagged(Obj("Game", null, typeof(GameLevelManager), typeof(MyGameLevelManager), typeof(LevelTimeManager)), "GameManager");
        Levels = Game.GetComponent<GameLevelManager>();
        LevelManager = Game.GetComponent<MyGameLevelManager>();
        // Builds Level1..Level15 from index 0. Area 1 takes the larger of that level's rifle and
        // headshot kill counts as its soldier count, plus that level's explosives. Area 2 always
        // has 2 soldiers and no barrels.
        for (int l = 0; l < 15; l++)
        {
            Transform level = Obj("Level" + (l + 1), Game.transform).transform;
            int kills = Math.Max(RegionSelectionScript.normalRifleKill[l], RegionSelectionScript.headshotKill[l]);
            Area(level, 0, kills, RegionSelectionScript.explodes[l]);
            Area(level, 1, 2, 0);
            // The boarding groups (level 7 group 2, level 8 group 0) and the moving ship of levels 8 and 9.
            if (l == 6 || l == 7)
            {
                AnimationObject boarding = Obj("ChopperArrives", level, typeof(Animation), typeof(AnimationObject)).GetComponent<AnimationObject>();
                // Level 7 (l 6) plays group 2 and level 8 (l 7) plays group 0.
                boarding.animIndex = l == 6 ? 2 : 0;
                // Both lists share one empty array.
                boarding.ActiveRuntimeObjects = boarding.DeactiveRuntimeObjects = new GameObject[0];
            }
            if (l == 7 || l == 8)
            {
                splineMove ship = Tagged(Obj("Ship", level, typeof(splineMove)), "Ship").GetComponent<splineMove>();
                ship.pathContainer = Path("ShipWaypoints", level, V(-30, 0, 80), V(30, 0, 80));
                ship.onStart = true;
            }
            // Every level starts inactive; the intro later turns Level1 on.
            Inactive(level.gameObject);
        }
        LevelTimeManager clockManager = Game.GetComponent<LevelTimeManager>();
        // Gives each of the 15 levels 180 seconds. The manager itself starts disabled.
        clockManager.TimeForLevels = Enumerable.Repeat(180, 15).ToArray();
        clockManager.enabled = false;

        // The third-person intro: squad, their paths and spots per level (3 per level), trigger and UI.
        Transform teamPaths = Obj("TeamPaths", null).transform, firingSpots = Obj("TeamFiringSpots", null).transform;
        Transform leadSpots = Obj("LeadSpots", null).transform, blastSpots = Obj("HolyBlastSpots", null).transform;
        // Makes 45 paths and firing spots, three per level for 15 levels, plus one lead spot and
        // one blast spot per level. For p = 4, p % 3 is 1, so TeamPath5 runs from (0, 0, -15) to
        // (0, 0, -5) and FiringSpot5 sits at (-2, 0, -1).
        for (int p = 0; p < 45; p++)
        {
            Path("TeamPath" + (p + 1), teamPaths, V(p % 3 * 2 - 2, 0, -15), V(p % 3 * 2 - 2, 0, -5));
            Obj("FiringSpot" + (p + 1), firingSpots, V(p % 3 * 2 - 4, 0, -1));
            // True for p = 0, 3, …, 42, which gives LeadSpot1..LeadSpot15 and
            // HolyBlastSpot1..HolyBlastSpot15.
            if (p % 3 == 0)
            {
                Obj("LeadSpot" + (p / 3 + 1), leadSpots, V(0, 0, -16));
                Obj("HolyBlastSpot" + (p / 3 + 1), blastSpots, V(6, 0, 35));
            }
        }
        // Swat i stands at x = i·2 − 4, so -2, 0 and 2, at z -30.
        Swats = Enumerable.Range(1, 3).Select(i => Obj("Swat" + i, null, V(i * 2 - 4, 0, -30), typeof(Animator), typeof(splineMove), typeof(IsReachedAtDestination))).ToArray();
        // Each squad member gets a Gun with an inactive Muzzle particle child.
        GameObject[] swatGuns = Swats.Select(s => Obj("Gun", s.transform, V(0.2f, 1.2f, 0.4f))).ToArray();
        foreach (GameObject gun in swatGuns)
            Inactive(Obj("Muzzle", gun.transform, typeof(ParticleSystem)));
        // The squad's spline movers start disabled; Program checks that the joystick enables them.
        foreach (GameObject swat in Swats)
            swat.GetComponent<splineMove>().enabled = false;
        ThirdPersonNTeam = Obj("ThirdPersonNTeam", null, typeof(MoveTeamToSpots), typeof(UnityStandardAssets.Cameras.FreeLookCam));
        // Program sends this lead collider into the trigger zone.
        Obj("SwatLead", ThirdPersonNTeam.transform, typeof(Animator), typeof(BoxCollider));
        Obj("Main Camera", ThirdPersonNTeam.transform, V(0, 3, -6), typeof(Camera));
        MoveTeamToSpots team = ThirdPersonNTeam.GetComponent<MoveTeamToSpots>();
        team.swat1 = Swats[0];
        team.swat2 = Swats[1];
        team.swat3 = Swats[2];
        team.teamPaths = teamPaths.gameObject;
        team.leadSpots = leadSpots.gameObject;
        team.holyBlast = Obj("HolyBlast", null, typeof(ParticleSystem));
        team.holyBlastSpots = blastSpots.gameObject;

        // HideFPSControls reads children 0 (joystick, knob), 1, 2, 3 (with a text) and 4 (button).
        HideFps = Obj("ThirdPersonUI", null, typeof(HideFPSControls)).GetComponent<HideFPSControls>();
        Transform ui = HideFps.transform;
        GameObject joystick = Img("Joystick", ui, false).gameObject;
        Obj("Knob", joystick.transform, typeof(Image), typeof(Joystick)).GetComponent<Image>().enabled = false;
        foreach (string arrow in new[] { "Up", "Down", "Left", "Right" })
            Img("Arrow" + arrow, joystick.transform, false);
        Image objectives = Img("Objectives", joystick.transform, false);
        Txt("ObjectiveText", objectives.transform).enabled = false;
        Button ok = Btn("OK", objectives.transform);
        // Disables both the OK button and its image in one assignment.
        ok.enabled = ok.GetComponent<Image>().enabled = false;
        Img("LoadingImage", ui);
        Img("Vignette", ui, false);
        Txt("Text", Img("HintPanel", ui, false).transform, "Move the joystick to take your team to position").enabled = false;
        Button showObjective = Btn("ObjectiveButton", ui);
        showObjective.enabled = showObjective.GetComponent<Image>().enabled = false;
        HideFps.game = Game;
        HideFps.hudCamera = HudCamera;
        HideFps.FPSMainObject = FPSMain;

        // An 8 by 3 by 4 trigger at (0, 1, -5). Its collider stays disabled until the squad
        // arrives, and Program waits on that.
        ShowFps = Obj("ShowFPSControls", null, V(0, 1, -5), typeof(BoxCollider), typeof(Fading), typeof(ShowFPSControls)).GetComponent<ShowFPSControls>();
        BoxCollider trigger = ShowFps.GetComponent<BoxCollider>();
        trigger.isTrigger = true;
        trigger.enabled = false;
        trigger.size = V(8, 3, 4);
        Obj("DestinationMarker", ShowFps.transform, V(0, 2, 0), typeof(SpriteRenderer));
        ShowFps.game = Game;
        ShowFps.swat1 = Swats[0];
        ShowFps.swat2 = Swats[1];
        ShowFps.swat3 = Swats[2];
        ShowFps.swat1Gun = swatGuns[0];
        ShowFps.swat2Gun = swatGuns[1];
        ShowFps.swat3Gun = swatGuns[2];
        ShowFps.swatGunPos = Obj("SwatGunPos", null, V(0.2f, 1.2f, 0.4f));
        ShowFps.teamFiringSpots = firingSpots.gameObject;
        ShowFps.thirdPersonNTeam = ThirdPersonNTeam;
        ShowFps.joystick = joystick;
        ShowFps.hudCamera = HudCamera;
        ShowFps.FPSPlayerMain = FPSMain;

        // The level buttons and result dialogs (each: title, message/text, stats, buttons, ad panel last).
        Transform canvas = Obj("GamePlayCanvas", null).transform;
        MyGameLevelManager m = LevelManager;
        clockManager.timer = Txt("LevelTimer", canvas);
        PauseHandler pauseHandler = Obj("PauseHandler", canvas, typeof(PauseHandler)).GetComponent<PauseHandler>();
        pauseHandler.pause_Button = Btn("PauseButton", canvas);
        // Pausing acts on the level timer text only.
        pauseHandler.ui_Elements = new[] { clockManager.timer.gameObject };
        m.dialog_LetUsKnow = Dialog("Dialog_LetUsKnow", canvas, "LikeIt", "Dismiss");
        m.dialog_Pause = Dialog("Dialog_Pause", canvas, "Resume", "Restart", "MainMenu");
        m.dialog_LevelComplete = Dialog("Dialog_LevelComplete", canvas, "Next", "Restart", "MainMenu");
        m.dialog_LevelFail = Dialog("Dialog_LevelFail", canvas, "Restart", "MainMenu");
        m.dialog_TimesUp = Dialog("Dialog_TimesUp", canvas, "Restart", "MainMenu");
        m.joystick = joystick;
        m.fps = fps;
        m.showFPSControls = ShowFps;
        // Same ButtonSound as the GUI, then the music, complete, fail and death sounds from
        // indices 1..4.
        m.audio = audio[0];
        m.gamePlay = audio[1];
        m.levelComplete = audio[2];
        m.levelFail = audio[3];
        m.humanDeath = audio[4];
    }

    /// <summary>
    /// Children in order: Title (0), Message with Text (1), Stats with Objective, Headshots and
    /// Cash (2), the buttons, then an inactive AdPanel. Substring(7) drops the "Dialog_" prefix, so
    /// "Dialog_LevelComplete" gets the title "LevelComplete". The dialog is returned inactive.
    /// </summary>
    static GameObject Dialog(string name, Transform parent, params string[] buttons)
    {
        GameObject d = Obj(name, parent, typeof(Image));
        Txt("Title", d.transform, name.Substring(7));
        Txt("Text", Img("Message", d.transform).transform);
        Transform stats = Obj("Stats", d.transform).transform;
        foreach (string stat in new[] { "Objective", "Headshots", "Cash" })
            Txt(stat, stats);
        Buttons(d.transform, buttons);
        Obj("AdPanel", d.transform, typeof(Image)).SetActive(false);
        return Inactive(d);
    }

    /// <summary>An area: Spots (creation, walking, firing, hiding, runout) and Enemies with its soldiers.</summary>
    static void Area(Transform level, int index, int soldiers, int explosives)
    {
        GameObject a = Obj("Area" + (index + 1), level, typeof(Area));
        Area area = a.GetComponent<Area>();
        // Area 1 sits at z 40 and area 2 at z 55.
        float z = 40 + index * 15;
        area.areaIndex = index;
        area.Spots = Obj("Spots", a.transform).transform;
        string[] kinds = { "Creation", "Walking", "Firing", "Hiding", "Runout" };
        // Positions follow kinds in order: creation, walking, firing, hiding, runout. Runout is
        // 120 units past the area.
        Vector3[] spots = { V(0, 0, z + 5), V(0, 0, z + 20), V(0, 0, z + 2), V(10, 0, z + 5), V(0, 0, z + 120) };
        for (int i = 0; i < 5; i++)
            Obj("Spot1", Obj(kinds[i] + "Spots", area.Spots).transform, spots[i]);
        area.Enemies = Obj("Enemies", a.transform).transform;
        for (int i = 0; i < soldiers; i++)
            Soldier("Enemy_" + (i + 1), area.Enemies, V((i - (soldiers - 1) / 2f) * 5, 0, z));
        for (int i = 0; i < explosives; i++)
            Tagged(Obj("Barrel" + (i + 1), a.transform, V(-12 + i * 24, 0.5f, z), typeof(BoxCollider), typeof(ExplodableObject)), "Explode");
        area.prefab_soldier = soldierPrefab.transform;
        // The spawn cap and the kill limit both equal the number of soldiers placed.
        area.MaxSoldierPerArea = soldiers;
        area.totalEnemyKillLimit = soldiers;
        area.EnemySoldierCreationStartTimeDelay = 10;
        area.MinEnemyCreationTimeDelay = 8;
        area.MaxEnemyCreationTimeDelay = 12;
        area.detachEnemyFromParent = false;
        Inactive(a);
    }

    /// <summary>An enemy: body box, a head box tagged Head, its laser sight and weapon.</summary>
    static GameObject Soldier(string name, Transform parent, Vector3 at)
    {
        // The body box is centred at y 0.85 with height 1.6, spanning about 0.05 to 1.65. The head
        // box at y 1.8 with size 0.3 spans 1.65 to 1.95, so it sits directly on top.
        GameObject s = Tagged(Obj(name, parent, at, typeof(Animator), typeof(EnemySoldier), typeof(EnemyFireManager), typeof(BoxCollider)), "EnemySoldier");
        s.GetComponent<BoxCollider>().center = V(0, 0.85f, 0);
        s.GetComponent<BoxCollider>().size = V(0.6f, 1.6f, 0.4f);
        Tagged(Obj("Head", s.transform, V(0, 1.8f, 0), typeof(BoxCollider)), "Head").GetComponent<BoxCollider>().size = V(0.3f, 0.3f, 0.3f);
        EnemyFireManager fire = s.GetComponent<EnemyFireManager>();
        // The laser and weapon share one point at the right shoulder. Every soldier shares the
        // single tracer template.
        fire.LaserObject = Obj("Laser", s.transform, V(0.2f, 1.3f, 0.3f), typeof(LaserScopeCSharp)).transform;
        fire.WeaponObj = new[] { Obj("Weapon", s.transform, V(0.2f, 1.3f, 0.3f)).transform };
        fire.enemyBulletTrailTracer = tracer.transform;
        fire.firingDelay = 2;
        // The muzzle flash mesh and light are children of the soldier's first weapon.
        fire.muzzleFlash = Obj("MuzzleFlash", fire.WeaponObj[0], typeof(MeshRenderer));
        fire.muzzleLight = Obj("MuzzleLight", fire.WeaponObj[0], typeof(Light));
        return s;
    }
}
