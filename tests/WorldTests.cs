/*
 * Drives gameplay scripts through Engine: each test builds objects inside Engine.Build, advances
 * time with Engine.Frame or Engine.Run, feeds input or SendMessage calls, then asserts on
 * positions, animator bools, audio and dialog state. Make and Mover assemble components, and Level
 * writes the "LevelNo" preference before building, because several scripts behave differently per
 * level. Street also fills the fail sound, traffic sound, game-over dialog and pause button fields
 * that Failed reads, so Failed is only meaningful after Street. Some tests instead load a scene
 * with Load and use its objects.
 */
using System;
using System.Linq;
using System.Reflection;
using SWS;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets._2D;
using UnityStandardAssets.Cameras;
using UnityStandardAssets.Copy._2D;
using Xunit;
using static Animal.AnimalStateEnumerator;
using static Scenes;

public class WorldTests : GameTest
{
    /// <summary>
    /// Filled by Street and read by Failed; tests that never call Street leave them unset.
    /// </summary>
    AudioSource fail, traffic;
    GameObject dialog;
    Button pause;

    /// <summary>
    /// The lambda stores build's value in a local so it can be returned once Engine.Build has run
    /// it.
    /// </summary>
    static T Built<T>(Func<T> build)
    {
        T made = default;
        Engine.Build(() => made = build());
        return made;
    }

    /// <summary>
    /// The extra types in c come first and T last, and the T instance is returned.
    /// </summary>
    static T Make<T>(string name, Transform parent = null, params Type[] c) where T : Component =>
        Obj(name, parent, [.. c, typeof(T)]).GetComponent<T>();

    /// <summary>
    /// Called before building, since the level-dependent scripts in these tests react to the stored
    /// value.
    /// </summary>
    static void Level(int n) => PlayerPrefs.SetInt("LevelNo", n);

    /// <summary>
    /// Two-decimal rounding lets float results such as 18.85 be compared exactly.
    /// </summary>
    static float R(float v) => MathF.Round(v, 2);

    /// <summary>
    /// Needs an Animator on the component's object; reads a bool parameter such as "Dead" or "Run".
    /// </summary>
    static bool Anim(Component c, string name) => c.GetComponent<Animator>().GetBool(name);

    /// <summary>On a path from the origin 100 units along z, at 5 a second.</summary>
    static splineMove Mover(string name, bool onStart, params Type[] c)
    {
        // The mover carries the types in c plus splineMove.
        var m = Make<splineMove>(name, null, c);
        (m.pathContainer, m.onStart) = (Make<PathManager>("Path"), onStart);
        // Waypoint A sits at the origin and B at z 100, both children of the path container.
        Obj("A", m.pathContainer.transform);
        Obj("B", m.pathContainer.transform, new Vector3(0, 0, 100));
        return m;
    }

    /// <summary>
    /// Every condition must hold: time stopped, a dialog flagged open, the fail sound playing,
    /// traffic silenced, the game-over dialog shown and pause disabled.
    /// </summary>
    bool Failed() => Time.timeScale == 0 && MyGameLevelManager.AnyDialogOpened && fail.isPlaying && !traffic.isPlaying && dialog.activeSelf && !pause.interactable;

    /// <summary>The level's firing detector, civilians, scream and moving 10-health car with its UI.</summary>
    (BoxCollider, BoxCollider, CarHealth, AudioSource) Street(int level)
    {
        Level(level);
        return Built(() =>
        {
            Make<DetectPlayerFiring>("FiringDetector");
            var car = Mover("Car_Truck", true, typeof(CarHealth), typeof(IncreaseCarSpeed), typeof(DetectCarMissionFailure), typeof(WaitForCivilian)).GetComponent<CarHealth>();
            // At level 8 each shot removes 5, so two shots empty it.
            car.carHealth = 10;
            Make<HealthBarScript>("HealthBar", car.transform).fillBar = Obj("Fill", null);
            (fail, traffic, dialog, pause) = (Make<AudioSource>("LevelFail"), Make<AudioSource>("Traffic"), Obj("Dialog_GameOver", null), Make<Button>("Pause"));
            // Traffic starts playing and the dialog hidden, so Failed can observe both changing.
            traffic.Play();
            dialog.SetActive(false);
            // dynamic because the two scripts expose same-named fields without a shared type; both
            // receive the same four references.
            foreach (dynamic s in new MonoBehaviour[] { car.GetComponent<DetectCarMissionFailure>(), car.GetComponent<WaitForCivilian>() })
                (s.levelFail, s.traffic, s.dialog_GameOver, s.pause_Button) = (fail, traffic, dialog, pause);
            var scream = Make<AudioSource>("Scream", null, typeof(PlaySoundsAccordingToLevel));
            scream.GetComponent<PlaySoundsAccordingToLevel>().audio = scream;
            // Returns the plain civilian, the civilian enemy, the car and the scream source, in
            // that order.
            return (Make<BoxCollider>("Civilian_Woman", null, typeof(Animator)), Make<BoxCollider>("CivilianEnemy_Male01", null, typeof(Animator)), car, scream);
        });
    }

    [Fact]
    public void Level8ShotsKillCiviliansAndStopACarAndALostTargetFails()
    {
        var (civilian, enemy, car, scream) = Street(8);
        var bar = car.GetComponentInChildren<HealthBarScript>();
        Engine.Frame();
        // Expected to set the car's splineMove speed directly to 12.
        car.SendMessage("ChangeCarSpeed", 12);
        Assert.True(scream.isPlaying && car.GetComponent<splineMove>().speed == 12);

        // One shot each within the same frame; the car's first shot takes 10 to 5, shown as "50%".
        foreach (Component hit in new Component[] { civilian, enemy, car })
            DetectPlayerFiring.OnPlayerFiredEvent(hit.gameObject);
        Engine.Frame();
        Assert.True(Anim(civilian, "Dead") && !civilian.enabled && Anim(enemy, "Dead"));
        Assert.Equal((5, "50%"), (car.carHealth, bar.RemainingHealth));
        // The second shot brings health to 0, which should stop the mover and hide the bar.
        DetectPlayerFiring.OnPlayerFiredEvent(car.gameObject);
        Engine.Frame();
        Assert.False(car.GetComponent<splineMove>().enabled || bar.gameObject.activeSelf);

        // Losing the target after that is expected to end the level as a failure.
        car.SendMessage("CarTargetIsOutOfRange");
        Assert.True(Failed());
    }

    /// <summary>
    /// At level 4 the same shots, arrival and lost target change nothing: health stays 10, time
    /// keeps running, no scream, no dialog.
    /// </summary>
    [Fact]
    public void OtherLevelsLeaveCiviliansCarsAndSoundsAlone()
    {
        var (_, enemy, car, scream) = Street(4);
        Engine.Frame();
        DetectPlayerFiring.OnPlayerFiredEvent(enemy.gameObject);
        DetectPlayerFiring.OnPlayerFiredEvent(car.gameObject);
        car.SendMessage("OnTriggerEnter", enemy);
        car.SendMessage("CarTargetIsOutOfRange");
        Engine.Frame();
        Assert.True(enemy.gameObject.activeSelf && enemy.enabled && !Anim(enemy, "Dead"));
        Assert.Equal((10, 1f), (car.carHealth, Time.timeScale));
        Assert.False(scream.isPlaying || dialog.activeSelf);
    }

    /// <summary>A fresh street whose car a civilian enemy entered 5 units on.</summary>
    (Transform, GameObject) CivilianReachesCar(int level)
    {
        // Reset clears the previous street so this can be called several times in one test; Street
        // refills the fields Failed reads.
        Engine.Reset();
        var (_, enemy, car, _) = Street(level);
        // One second at speed 5 puts the car 5 units along z before the enemy reaches it.
        Engine.Run(1);
        car.SendMessage("OnTriggerEnter", enemy);
        return (car.transform, enemy.gameObject);
    }

    [Fact]
    public void ACivilianAtTheCarRestartsItOnLevels8And6OrFails3()
    {
        // Level 8 hides the enemy and returns the car to the start within one frame.
        var (car, enemy) = CivilianReachesCar(8);
        Engine.Frame();
        Assert.True(!enemy.activeSelf && car.position.z < 0.1f);

        (car, enemy) = CivilianReachesCar(6);
        // Level 6 hides the enemy and sends the car on past z 12, then back under z 3 a second
        // later.
        Engine.Run(1.5f);
        Assert.True(!enemy.activeSelf && car.position.z > 12);
        Engine.Run(1);
        Assert.True(car.position.z < 3);
        Engine.Run(2);
        // A second, differently named civilian enemy arrives; 2.1 s later the car is again near
        // the start.
        car.SendMessage("OnTriggerEnter", Make<BoxCollider>("CivilianEnemy_BeardCap"));
        Engine.Run(2.1f);
        Assert.True(car.position.z < 3);

        // At level 3 the same arrival fails the mission.
        CivilianReachesCar(3);
        Engine.Frame();
        Assert.True(Failed());
    }

    [Fact]
    public void FiringAlertsCiviliansAndALevel3KillHurriesThePartner()
    {
        Level(3);
        var (a, b) = Built(() =>
        {
            Make<DetectPlayerFiring>("FiringDetector");
            var a = Mover("CivilianEnemy_Male01", true, typeof(BoxCollider), typeof(Animator), typeof(DetectFireAndRun)).GetComponent<DetectFireAndRun>();
            var b = Mover("CivilianEnemy_BeardCap", true, typeof(Animator), typeof(DetectFireAndRun)).GetComponent<DetectFireAndRun>();
            (a.sibling, b.sibling, b.GetComponent<splineMove>().speed) = (b.gameObject, a.gameObject, 2);
            return (a, b);
        });
        Engine.Frame();
        // The static event alerts every DetectFireAndRun at once, setting "Run" on both.
        DetectFireAndRun.OnPlayerFiredEvent();
        Assert.True(Anim(a, "Run") && Anim(b, "Run"));
        DetectPlayerFiring.OnPlayerFiredEvent(a.gameObject);
        Engine.Frame();
        Assert.True(a.isDead && Anim(a, "Dead") && !a.GetComponent<BoxCollider>().enabled);
        // Killing one partner at level 3 raises the survivor's speed from 2 to 5.
        Assert.Equal(5, b.GetComponent<splineMove>().speed);
    }

    [Fact]
    public void ACivilianCyclesThroughItsStates()
    {
        var civilian = Built(() => Make<StateBehaviorCivilian>("Civilian_Man", null, typeof(Animator)));
        // Walk 1 s, Idle 2 s, Run 1 s gives a 4 s cycle.
        civilian.states = [new State { stateName = "Walk", time = 1 }, new State { stateName = "Idle", time = 2 }, new State { stateName = "Run", time = 1 }];
        (string, int) Now() => (string.Join("", new[] { "Walk", "Idle", "Run" }.Where(s => Anim(civilian, s))), civilian.currentStateIndex);
        // Now joins the names of the set animator bools, so a single active state reads as one
        // name.
        Engine.Frame();
        Assert.Equal(("Walk", 0), Now());
        Engine.Run(1.1f);
        Assert.Equal(("Idle", 1), Now());
        // At 4.1 s the cycle has passed Walk, Idle and Run (1 + 2 + 1 = 4 s) and wrapped to Walk,
        // index 0.
        Engine.Run(3);
        Assert.Equal(("Walk", 0), Now());
    }

    [Fact]
    public void BoatWheelsTruckAndSedanFollowTheirEvents()
    {
        Level(5);
        var (boat, truck, sedan, zone) = Built(() =>
        {
            var (boat, truck) = (Mover("Boat", true, typeof(Movement_Spline)), Mover("Truck", true, typeof(StopTruckAtDrugsBlast)));
            var sedan = Mover("Sedan_1A", false, typeof(BoxCollider), typeof(AdjustSpeed));
            // Five spinning wheels on the boat and five plain parts on the truck.
            for (int i = 0; i < 5; i++)
            {
                Make<WheelRotation1>("Wheel", boat.transform);
                Obj("Part", truck.transform);
            }
            Make<ExplodableObject>("Drugs", truck.transform);
            Make<Light>("PointLightLeft", sedan.transform);
            Make<Light>("PointLightRight", sedan.transform);
            (boat.speed, sedan.enabled, sedan.transform.position) = (2, false, new Vector3(50, 0, 0));
            return (boat, truck.transform, sedan, Make<ApplyBrakesAndBackLights>("BrakeZone"));
        });
        Transform wheel = boat.transform.GetChild(0);
        (float, float) Brakes() => (sedan.speed, sedan.GetComponentsInChildren<Light>().Sum(l => l.intensity));
        Engine.Run(0.5f);
        float spun = wheel.localEulerAngles.x, z = truck.position.z;
        // Half a second of driving turns the wheel to 30 degrees.
        Assert.Equal(30, R(spun));
        // After arriving and slowing, the wheel stops turning and the boat's speed becomes 5.
        boat.SendMessage("ReachedAtDestination");
        boat.SendMessage("SlowBoatSpeed");
        truck.GetComponentInChildren<ExplodableObject>().Explode();
        Engine.Run(1.6f);
        Assert.Equal((spun, 5f, 50f), (wheel.localEulerAngles.x, boat.speed, sedan.transform.position.x));
        // The drugs blast stops the truck, leaving it within 0.1 of where it was.
        Assert.InRange(truck.position.z, z, z + 0.1f);
        Engine.Run(0.5f);
        // About 2.1 s after the messages the sedan is enabled and moving up the path from x 0.
        Assert.True(sedan.enabled && sedan.transform.position.x == 0 && sedan.transform.position.z > 0);

        // Inside the zone the sedan slows to 12 with the lights summing 16; leaving sets speed 20
        // and lights 4.
        zone.SendMessage("OnTriggerEnter", sedan.GetComponent<BoxCollider>());
        Assert.Equal((12f, 16f), Brakes());
        zone.SendMessage("OnTriggerExit", sedan.GetComponent<BoxCollider>());
        Assert.Equal((20f, 4f), Brakes());
    }

    [Fact]
    public void ASectorBrakesAnAiCarFromItsMinimumSpeedUntilItLeaves()
    {
        var (car, body, sector) = Built(() =>
        {
            var car = Make<AICarScriptCSharp>("AICar");
            (car.wheelRL, car.wheelRR) = (Make<WheelCollider>("WheelRL", car.transform), Make<WheelCollider>("WheelRR", car.transform));
            (car.wheelRL.rpm, car.wheelRR.rpm, car.wheelRL.steerAngle) = (100, 100, 30);
            Make<AIWheelScriptCSharp>("WheelRLMesh", car.transform).myWheelCollider = car.wheelRL;
            var sector = Make<BreakingSectorCSharp>("BrakingSector");
            (sector.minCarSpeed, sector.maxBrakeTorque) = (15, 400);
            return (car, Make<BoxCollider>("Body", car.transform), sector);
        });
        void Stay() => sector.SendMessage("OnTriggerStay", body);
        (bool, bool, float, float) Brakes() => (car.isBraking, car.inSector, car.wheelRL.brakeTorque, car.wheelRR.brakeTorque);
        // The sector reacts to the "ai" tag; the body is untagged at the end to show it is then
        // ignored.
        body.tag = "ai";
        Engine.Frame();
        Engine.Frame();
        // Child 2 is the wheel mesh: WheelRL and WheelRR were added first, Body after it.
        Vector3 wheel = car.transform.GetChild(2).localEulerAngles;
        // The mesh copies the steer angle as y and spins to 20 on x; 18.85 exceeds the 15 minimum,
        // so the sector brakes.
        Assert.Equal((20f, 30f, 18.85f), (R(wheel.x), R(wheel.y), R(car.currentSpeed)));
        Stay();
        Assert.Equal((true, true, 400f, 400f), Brakes());
        sector.SendMessage("OnTriggerExit", body);
        Assert.Equal((false, false, 0f, 0f), Brakes());

        // At exactly the minimum speed the sector still applies full torque.
        sector.minCarSpeed = car.currentSpeed;
        Stay();
        Assert.Equal((true, true, 400f, 400f), Brakes());
        // Halving rpm drops the speed below the minimum, so the sector releases torque and leaves
        // inSector false while isBraking stays true.
        car.wheelRL.rpm = car.wheelRR.rpm = 50;
        Engine.Frame();
        Stay();
        Assert.Equal((true, false, 0f, 0f), Brakes());
        (car.isBraking, body.tag) = (false, "Untagged");
        Stay();
        Assert.False(car.isBraking);
    }

    [Fact]
    public void APathDrawsItsNodesAndLinks()
    {
        var path = Built(() => Make<PathScriptCSharp>("AIPath"));
        path.rayColor = Color.red;
        // With one child at z 10, the gizmos are a sphere on the path, a line to the node in
        // rayColor, and a sphere on the node.
        Obj("Node1", path.transform, new Vector3(0, 0, 10));
        path.SendMessage("OnDrawGizmos");
        Assert.Equal("Sphere Line Sphere", string.Join(" ", Gizmos.Calls.Select(c => c.kind)));
        Assert.Equal((Vector3.zero, new Vector3(0, 0, 10), Color.red), (Gizmos.Calls[1].from, Gizmos.Calls[1].to, Gizmos.Calls[1].color));
    }

    [Fact]
    public void TheChopperSpinsAndItsSoundFollowsTheControls()
    {
        Load(1);
        var chopper = GameObject.Find("Chopper").GetComponent<Chopper>();
        var sound = chopper.GetComponent<AudioSource>();
        sound.volume = 0.5f;
        Engine.Frame();
        Engine.Frame();
        // After two frames the main rotor is at 80 degrees and the volume rises from 0.5 to 1.
        Assert.Equal((80f, 1f), (R(chopper.MainRotor.localEulerAngles.y), sound.volume));
        GameConstants.isGamePaused = true;
        // Paused with controllers shown, the sound is muted; the flag is cleared afterwards so
        // later tests run unpaused.
        Scenes.GamePlay.Controllers.SetActive(true);
        Engine.Frame();
        GameConstants.isGamePaused = false;
        Assert.Equal(0, sound.volume);
    }

    [Fact]
    public void AnAnimalCyclesItsStatesAndEats()
    {
        var deer = Built(() => Mover("Deer", false, typeof(Animation), typeof(Animal)).GetComponent<Animal>());
        // Idle then Walk, each 2 s, with path speeds 0.5 and 2, so at 2.5 s the deer walks at
        // speed 2.
        deer.AnimationComponent = deer.GetComponent<Animation>();
        deer.animalStateArray.AddRange([Idle, Walk]);
        deer.animalStateTimeArray.AddRange([2, 2]);
        deer.animalStateMaxTimeArray.AddRange([2, 2]);
        deer.animalTweenSpeed.AddRange([0.5f, 2f]);
        (deer.IdleAnimationClip, deer.WalkAnimationClip, deer.EatAnimationClip) = ([new AnimationClip("Idle")], [new AnimationClip("Walk")], [new AnimationClip("Eat")]);
        (string, float) Now() => (deer.AnimationComponent.playingClip, deer.GetComponent<splineMove>().speed);
        Engine.Run(2.5f);
        Assert.Equal(("Walk", 2f), Now());
        Engine.Run(2);

        // Centre y -0.5 and height 1 put the ground's top face at y 0.
        var ground = Obj("Ground", null, new Vector3(0, -0.5f, 0), typeof(BoxCollider));
        (ground.tag, ground.GetComponent<BoxCollider>().size) = ("Terrain", new Vector3(100, 1, 100));
        (deer.transform.position, deer.eatingTime) = (new Vector3(0, 5, 0), 1);
        // Starting at height 5 and eating for 1 s, after 4.5 s the deer is expected at y 2, x
        // about 4, playing Eat, then idle back on the path.
        deer.StartCoroutine(deer.Eat(Obj("Grass", null, new Vector3(5, 0, 0)).transform));
        Engine.Run(4.5f);
        Assert.Equal(("Eat", 2f, 4f), (deer.AnimationComponent.playingClip, R(deer.transform.position.y), MathF.Round(deer.transform.position.x, 1)));
        Engine.Run(2);
        Assert.Equal(("Idle", 0.5f), Now());
        Assert.True(deer.transform.position.x == 0 && deer.transform.position.z > 0);
    }

    [Fact]
    public void TheHandlerPlaysAndStopsAGroupsAnimations()
    {
        var (handler, truck, other) = Built(() =>
        {
            var (truck, other) = (Make<AnimationObject>("TruckArrives", null, typeof(Animation)), Make<AnimationObject>("ChopperLeaves", null, typeof(Animation)));
            (truck.animIndex, truck.delayBeforePlay, other.animIndex) = (1, 1, 2);
            (truck.ActiveRuntimeObjects, truck.DeactiveRuntimeObjects) = ([Obj("Truck", null)], [Obj("Dust", null)]);
            return (Make<GameAnimationHandler>("Player"), truck, other);
        });
        var anim = truck.GetComponent<Animation>();
        GameObject shown = truck.ActiveRuntimeObjects[0];
        handler.PlayRelevantAnimation(1);
        // At 0.9 s nothing is shown; by 1.1 s both listed objects are active and the animation
        // plays.
        Engine.Run(0.9f);
        Assert.False(shown.activeSelf);
        Engine.Run(0.2f);
        Assert.True(shown.activeSelf && truck.DeactiveRuntimeObjects[0].activeSelf && anim.isPlaying && !other.GetComponent<Animation>().isPlaying);
        // Stop reports true for a group it handled and false for group 3.
        Assert.True(handler.StopRelevantAnimation(1, 2) && !anim.isPlaying && !handler.StopRelevantAnimation(3, 2));
    }

    [Fact]
    public void ClampAngleWrapsThenClamps()
    {
        float Clamp(float angle) => SmoothMouseLook.ClampAngle(angle, -85, 85);
        // -370 wraps by +360 to -10, 400 by -360 to 40, and -100 clamps to -85.
        Assert.Equal((-10f, 40f, -85f), (Clamp(-370), Clamp(400), Clamp(-100)));
    }

    static void Finger(int id, float x, float y, TouchPhase phase = TouchPhase.Moved)
    {
        // Sets one touch and advances one frame so scripts read it.
        Engine.SetTouches(new Touch { fingerId = id, position = new Vector2(x, y), phase = phase });
        Engine.Frame();
    }

    /// <summary>On 1920x1080 Utils puts the fire button at x 1560-1864, y 169-371.</summary>
    [Fact]
    public void AFingerTurnsTheFPSLookOffTheFireButtonWithinTheConstraintAndTheCameraFollows()
    {
        Load(1);
        var look = Player.GetComponentInChildren<SmoothMouseLook>();
        Engine.Build(() => (look.gameObject.AddComponent<TouchScriptNavy>().sensitivityZoomed, look.GetComponent<TouchScriptNavy>().sensitivityUnZoomed) = (5, 10));
        (Screen.width, Screen.height, Application.platform) = (1920, 1080, RuntimePlatform.Android);
        // The finger starts left of the button and moves onto it, which must not turn the look.
        Finger(0, 1400, 250, TouchPhase.Began);
        Finger(0, 1700, 250);
        Assert.Equal(0, look.rotationX);
        // Moving above the button's top edge at 371 turns the look.
        Finger(0, 1700, 400);
        Assert.Equal((30f, 15f), (look.rotationX, look.rotationY));
        Finger(0, 1700, 400, TouchPhase.Ended);
        // With the fire finger set to 1, that finger's drag leaves rotation unchanged.
        Player.GetComponent<InputControl>().fireFingerIndex = 1;
        Finger(1, 100, 300, TouchPhase.Began);
        Finger(1, 200, 300);
        Assert.Equal(30, look.rotationX);

        Engine.SetTouches();
        (look.rotationX, look.rotationY) = (120, 60);
        Engine.Run(1);
        Assert.Equal((90f, 40f, 320f, 90f), (look.rotationX, look.rotationY, R(look.transform.eulerAngles.x), R(look.transform.eulerAngles.y)));
        // The camera trails the moved player within a frame and catches up to x 5 by half a second
        // later.
        Player.transform.position += new Vector3(5, 0, 0);
        Engine.Frame();
        Assert.InRange(Camera.main.transform.position.x, 0.1f, 4.9f);
        Engine.Run(0.5f);
        Assert.Equal(5, R(Camera.main.transform.position.x));
    }

    [Fact]
    public void TheThirdPersonRigFindsItsCameraAndPivot()
    {
        Load(1);
        var rig = ThirdPersonNTeam.GetComponent<FreeLookCam>();
        // Reads private fields of the rig base type through reflection.
        Func<string, Transform> field = name => (Transform)typeof(PivotBasedCameraRig).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(rig);
        Assert.Equal((ThirdPersonNTeam.transform.Find("Main Camera"), ThirdPersonNTeam.transform), (field("m_Cam"), field("m_Pivot")));
    }

    [Fact]
    public void TheStickMovesOnItsNearestAxisAndTheIndicatorFollows()
    {
        var (mover, arrow) = Built(() =>
        {
            Make<Camera>("Main Camera").tag = "MainCamera";
            var mover = Obj("Mover", null, typeof(CustomJoystick.FourWayController));
            var arrow = Make<IndicateTarget>("Arrow");
            arrow.target = mover;
            return (mover.transform, arrow.transform);
        });
        Engine.SetAxis("Horizontal", 0.8f);
        Engine.SetAxis("Vertical", 0.3f);
        Engine.Run(1);
        // With 0.8 horizontal against 0.3 vertical only the larger axis moves it, 1 unit in 1 s,
        // and the arrow faces it from the origin.
        Assert.Equal((1f, 0f), (R(mover.position.x), R(mover.position.z)));
        Assert.True((arrow.forward - mover.position.normalized).magnitude < 1e-4f);
        // Turning the camera 90 degrees about y makes the same input move along -z, so motion
        // follows the camera.
        Camera.main.transform.eulerAngles = new Vector3(0, 90, 0);
        Engine.Run(1);
        Assert.Equal((1f, -1f), (R(mover.position.x), R(mover.position.z)));
    }

    [Fact]
    public void The2DPlayerRunsJumpsAndRestarts()
    {
        Load(0);
        var (hero, restarter) = Built(() => (Make<Collider2D>("Hero", null, typeof(Platformer2DUserControl)), Make<Restarter>("Restarter")));
        hero.tag = "Player";
        Engine.SetAxis("Horizontal", 0.5f);
        Engine.SetButton("Jump", true);
        Engine.Run(0.3f);
        Assert.True(hero.transform.position.y > 1);
        Engine.Run(1.2f);
        // Landing at y 0 after 1.5 s, x 7.5 means 5 units a second at half input.
        Assert.Equal((0f, 7.5f), (hero.transform.position.y, R(hero.transform.position.x)));
        // The restarter is expected to destroy both objects and load the "Menu" scene.
        restarter.SendMessage("OnTriggerEnter2D", hero);
        Engine.Frame();
        Assert.True(hero == null && restarter == null && SceneManager.GetActiveScene().name == "Menu");
    }

    [Fact]
    public void ADialogButtonClicksByMouseAndTouch()
    {
        var button = Built(() =>
        {
            Obj("HUD Camera", null, typeof(Camera)).tag = "HUDCamera";
            var button = Make<DialogButton>("OkButton", null, typeof(SpriteRenderer), typeof(BoxCollider));
            (button.transform.position, button.hasTexture, button.texture1, button.texture2) = (new Vector3(0, 0, 10), true, new Sprite { name = "Up" }, new Sprite { name = "Down" });
            return button;
        });
        int clicks = 0;
        button.TouchDown_Click_Event += go => clicks++;
        (string, float, int) Now() => (button.GetComponent<SpriteRenderer>().sprite.name, R(button.transform.localScale.x), clicks);
        // Holding the mouse on the button shows "Down" at half scale; the click fires only on
        // release.
        Engine.MousePosition = new Vector3(480, 320, 0);
        Engine.SetMouseButton(0, true);
        Engine.Run(0.5f);
        Assert.Equal(("Down", 0.5f, 0), Now());
        Engine.SetMouseButton(0, false);
        Engine.Run(0.5f);
        Assert.Equal(("Up", 1f, 1), Now());

        Application.platform = RuntimePlatform.Android;
        // On Android a touch begin and end gives the same down-then-up sequence and a second
        // click.
        Finger(0, 480, 320, TouchPhase.Began);
        Assert.Equal("Down", Now().Item1);
        Finger(0, 480, 320, TouchPhase.Ended);
        Assert.Equal(("Up", 2), (Now().Item1, clicks));
    }

    [Fact]
    public void TheFiringDetectorLogsEntries()
    {
        Obj("FiringZone", null, typeof(DetectFiring)).SendMessage("OnTriggerEnter", Make<BoxCollider>("Bullet"));
        // The logged entry is "Detect Firing :" followed by the entering collider's name.
        Assert.Contains("Detect Firing :Bullet", Log.ToString());
    }
}
