/*
 * Builds one whole game scene in code and then drives it frame by frame through Engine. Build
 * resets the engine and makes an inactive root. It then fills the root in a fixed order (camera,
 * tongue, game, menu), because each later builder reads fields an earlier one set. Every object
 * hangs under that root, so nothing wakes before Activate switches it on, and by then all
 * references are wired. Activate then reports the mice. PlayTutorial and Lick feed mouse input or
 * trigger contacts and step frames, so a caller can play a round.
 */
using DG.Tweening;
using RavingBots.MultiInput.UnityMouse;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Playables;
using UnityEngine.UI;

/// <summary>
/// The host's part that Unity's scene loading plays: builds, inactive, the objects the game's scene
/// holds, wires their fields as the inspector would, then activates them and sets up the mice. Art,
/// materials and clips are blank placeholders. The start program and the round's test both use it.
/// </summary>
public class GameScene
{
    /// <summary>
    /// Every object built here is parented under this one, directly or through another built
    /// object.
    /// </summary>
    public GameObject root;
    public CameraController cameraController;
    public CameraPosition titlePosition, gamePosition;
    public UndieFlowManager flow;
    public MouseTutController[] tutorials;
    public PlayableDirector intro;
    public UndieTongueController tongue;
    public TongueController tongueController;
    public Collider tongueTip;
    public UndieGameManager game;
    public UndieSpotty[] spots;
    public GameTimer timer;

    public static GameScene Build()
    {
        // Destroys whatever an earlier build left and zeroes Time, so each build starts from frame
        // zero with no tweens or coroutines pending.
        Engine.Reset();
        var scene = new GameScene();
        scene.root = new GameObject("Scene");
        // Switched off before any child is made, so objects built under it stay inactive in the
        // hierarchy while their fields are still being set.
        scene.root.SetActive(false);
        // The order matters: BuildGame reads tongue, and BuildMenu reads cameraController, game,
        // intro and both positions; run out of order, those fields would be copied while still
        // null.
        scene.BuildCamera();
        scene.BuildTongue();
        scene.BuildGame();
        scene.BuildMenu();
        return scene;
    }

    // Loads the scene (Awake, OnEnable), then the device layer reports its mice before Start.
    public void Activate(int mice = 2)
    {
        root.SetActive(true);
        // The default of two mice matches the two tutorials BuildMenu makes; PlayTutorial indexes
        // tutorials by mouse number, so only 0 and 1 work there.
        InputMouse.SetupDevices(mice);
    }

    GameObject Make(string name, Transform parent, Vector3 position)
    {
        var go = new GameObject(name);
        // A null parent means root, so every object built here wakes together when root is
        // activated.
        go.transform.parent = parent == null ? root.transform : parent;
        // The position is set in world space after parenting, so a child's given position is not
        // offset by its parent's.
        go.transform.position = position;
        return go;
    }

    T Make<T>(string name, Transform parent = null) where T : Component
    {
        return Make(name, parent, Vector3.zero).AddComponent<T>();
    }

    static Material Blank(string name)
    {
        // A new Material on every call, so no two renderers share one even when the names match.
        var material = new Material(Shader.Find("Placeholder")) { name = name };
        material.SetColor("_Color", Color.white);
        return material;
    }

    static T Rendered<T>(T renderer, params string[] materials) where T : Renderer
    {
        // One fresh material per name, in order, so slot i gets materials[i]; for example,
        // Rendered(r, "Spot", "Foam") gives r two slots.
        var list = new Material[materials.Length];
        for (int i = 0; i < list.Length; i++) list[i] = Blank(materials[i]);
        renderer.sharedMaterials = list;
        return renderer;
    }

    static AnimationCurve Curve(params float[] timeValuePairs)
    {
        // Arguments are read as time, value pairs, and an odd last number is dropped; Curve(0, 1,
        // 8, 0.2f) gives keys (0, 1) and (8, 0.2), both with flat tangents.
        var keys = new Keyframe[timeValuePairs.Length / 2];
        for (int i = 0; i < keys.Length; i++) keys[i] = new Keyframe(timeValuePairs[2 * i], timeValuePairs[2 * i + 1]);
        return new AnimationCurve(keys);
    }

    void BuildCamera()
    {
        var rig = Make("CameraRig", null, Vector3.zero);
        cameraController = rig.AddComponent<CameraController>();
        var cam = Make("Main Camera", rig.transform, Vector3.zero).AddComponent<Camera>();
        cam.tag = "MainCamera";
        var canvas = Make<Canvas>("Canvas", rig.transform);
        titlePosition = Make("TitlePosition", null, new Vector3(0, 1, -12)).AddComponent<CameraPosition>();
        gamePosition = Make("GamePosition", null, new Vector3(0, 0, -8)).AddComponent<CameraPosition>();
        titlePosition.objectsToEnable = new[] { Make("TitleLogo", null, Vector3.zero) };
        gamePosition.objectsToEnable = new[] { Make("GameHud", null, Vector3.zero) };
        cameraController.controlledCamera = cam.transform;
        cameraController.startingPosition = titlePosition;
        cameraController.lookatTransform = Make("LookAt", null, new Vector3(0, 0, 5)).transform;
        cameraController.mainCanvas = canvas;
        cameraController.faderCanvasGroup = Make<CanvasGroup>("Fader", canvas.transform);
        cameraController.splashCanvasGroup = Make<CanvasGroup>("Splash", canvas.transform);
        cameraController.logCanvasGroup = Make<CanvasGroup>("Log", canvas.transform);
        cameraController.logText = Make<Text>("LogText", cameraController.logCanvasGroup.transform);
        // Splash and log start fully transparent, while the fader keeps the CanvasGroup's default
        // alpha.
        cameraController.splashCanvasGroup.alpha = 0;
        cameraController.logCanvasGroup.alpha = 0;
    }

    void BuildTongue()
    {
        tongue = Make("Player", null, Vector3.zero).AddComponent<UndieTongueController>();
        var head = Make("Head", null, Vector3.zero);
        var audio = head.AddComponent<AudioSource>();
        tongue.mouthRoot = head.transform;
        tongue.jaw = Make("Jaw", head.transform, Vector3.zero).transform;
        tongue.wall = Make("Glass", null, new Vector3(0, 0, 5)).transform;
        tongue.tongueTarget = Make("TongueTarget", null, new Vector3(0, 1, 0)).transform;
        var tongueRoot = Make("TongueRoot", head.transform, Vector3.zero);
        tongue.tonugeRoot = tongueRoot.transform;
        // The tongue is a chain of four kinematic bodies, each a child of the one before; each
        // joint connects to the previous body, and the first joint's connectedBody is null, which
        // Unity treats as a fixed point in the world.
        var bodies = new Rigidbody[4];
        Transform parent = tongueRoot.transform;
        for (int i = 0; i < bodies.Length; i++)
        {
            // World z is 0.3 times (i + 1), so the segments sit at 0.3, 0.6, 0.9 and 1.2.
            var segment = Make("TongueSegment" + i, parent, new Vector3(0, 0, 0.3f * (i + 1)));
            bodies[i] = segment.AddComponent<Rigidbody>();
            bodies[i].isKinematic = true;
            segment.AddComponent<ConfigurableJoint>().connectedBody = i > 0 ? bodies[i - 1] : null;
            parent = segment.transform;
        }
        // After the loop, parent is the last segment, so the tip lands 0.2 beyond it, at z 1.4.
        var tip = Make("TongueTip", parent, parent.position + new Vector3(0, 0, 0.2f));
        tongueTip = tip.AddComponent<SphereCollider>();
        // A trigger, so contacts arrive as OnTriggerEnter; Lick hands this same collider to the
        // spots.
        tongueTip.isTrigger = true;
        tongue.tonugeTip = tip.transform;
        tongue.tongueAudio = audio;
        // 22050 samples of mono at 44100 Hz is half a second, created unstreamed.
        tongue.tongueInClip = AudioClip.Create("TongueIn", 22050, 1, 44100, false);
        tongue.tongueOutClip = AudioClip.Create("TongueOut", 22050, 1, 44100, false);
        tongue.rollingSpeed = Curve(0, 1, 1, 1);
        tongue.rollingSpeedTongue = Curve(0, 1, 1, 1);
        // Falls from 1 at time 0 to 0.2 at time 8, and holds 0.2 for later times.
        tongue.moveEnergy = Curve(0, 1, 8, 0.2f);

        var face = Make("Face", head.transform, Vector3.zero);
        tongueController = face.AddComponent<TongueController>();
        // Rendered returns the renderer it was given, so each line adds the renderer, gives it
        // materials and assigns it in one step.
        tongueController.faceRenderer = Rendered(face.AddComponent<MeshRenderer>(), "Face");
        tongueController.tongueRenderer = Rendered(Make<SkinnedMeshRenderer>("TongueMesh", head.transform), "Tongue", "TongueOuter");
        tongueController.tongueBoneRenderer = Rendered(Make<MeshRenderer>("TongueBones", head.transform), "Bones");
        tongueController.faceColors = new Gradient();
        tongueController.lipColors = new Gradient();
        tongueController.faceElectric = Blank("FaceElectric");
        tongueController.tongueElectric1 = Blank("TongueElectric1");
        tongueController.tongueElectric2 = Blank("TongueElectric2");
        // The controller reads the same target and glass transforms as the tongue script, not
        // copies of them.
        tongueController.followObject = tongue.tongueTarget;
        tongueController.glassLocation = tongue.wall;
        tongueController.tongueKinematicRoot = tongueRoot.transform;
        // The same array as the joint chain, ordered from the segment nearest the root outward.
        tongueController.tongueRigidBodies = bodies;
        tongueController.forceCurve = Curve(0, 0.2f, 1, 1);
        // Maps 0 to 0 and 1 to 4 with flat tangents; at 0.5 the Hermite blend gives 2.
        tongueController.tongueMapping = Curve(0, 0, 1, 4);
        // The drool object only carries its renderer and a DroopController; no field keeps a
        // reference to it.
        Rendered(Make<MeshRenderer>("Drool", face.transform), "Drool").gameObject.AddComponent<DroopController>();
        tongue.tongueController = tongueController;
    }

    void BuildGame()
    {
        game = Make<UndieGameManager>("GameManager");
        timer = Make<GameTimer>("Timer");
        spots = new UndieSpotty[3];
        for (int i = 0; i < spots.Length; i++)
        {
            // The three spots sit at x = -4, 0 and 4, one unit up, level with the glass at z 5.
            var spot = Make("Spot" + i, null, new Vector3(-4 + 4 * i, 1, 5));
            var controller = spot.AddComponent<SpottiesController>();
            controller.spottieRenderer = Rendered(spot.AddComponent<MeshRenderer>(), "Spot", "Foam");
            controller.splatRenderer = Rendered(Make<MeshRenderer>("Splat", spot.transform), "Splat");
            controller.droopRenderer = Rendered(Make<MeshRenderer>("SpotDrool", spot.transform), "SpotDrool");
            // One curve instance is shared by all four alpha fields, so changing its keys changes
            // all of them: 0 at time 0, 1 at 1, back to 0 at 2.
            controller.spotAlpha = controller.foamAlpha = controller.splatAlpha = controller.droopAlpha = Curve(0, 0, 1, 1, 2, 0);
            controller.splatProgression = Curve(0, 0, 2, 1);
            spots[i] = spot.AddComponent<UndieSpotty>();
            // Only the last spot, index 2, is marked bad.
            spots[i].isBad = i == 2;
        }
        intro = Make<PlayableDirector>("Intro");
        intro.duration = 3;
        game.PlayDirector = intro;
        game.UndieTongueController = tongue;
        game.gameTimer = timer;
        game.spots = spots;
    }

    void BuildMenu()
    {
        flow = Make<UndieFlowManager>("FlowManager");
        flow.cameraController = cameraController;
        flow.menuSnapshot = new AudioMixerSnapshot { name = "Menu" };
        flow.UndieTongueController = tongue;
        flow.UndieGameManager = game;
        flow.PlayDirector = intro;
        flow.titlePosition = titlePosition;
        flow.gamePosition = gamePosition;
        flow.HappyParticle = Make("HappyParticle", null, Vector3.zero);
        flow.notEnoughMiceCanvas = Make<RectTransform>("NotEnoughMice");
        // The same Canvas the camera rig holds, not a second one.
        flow.GameCanvas = cameraController.mainCanvas;
        tutorials = new MouseTutController[2];
        for (int i = 0; i < tutorials.Length; i++) tutorials[i] = BuildTutorial("MouseTutorial" + i);
        flow.mouseTuts = tutorials;
        // Closes the loop, so the game manager and the flow manager each hold the other.
        game.UndieFlowManager = flow;
    }

    MouseTutController BuildTutorial(string name)
    {
        var tut = Make<MouseTutController>(name);
        var t = tut.transform;
        tut.useRawInput = false;
        // Every part of the tutorial is a direct child of its object; only YesTarget is offset,
        // one unit up.
        tut.mainParent = Make(name + "Panel", t, Vector3.zero);
        tut.mouseImage = Make<Image>("Mouse", t);
        tut.mouseImageCanvasGroup = Make<CanvasGroup>("MouseImage", t);
        tut.attractCanvasGroup = Make<CanvasGroup>("Attract", t);
        tut.mouseHoldLCanvasGroup = Make<CanvasGroup>("HoldL", t);
        tut.mouseHeldLCanvasGroup = Make<CanvasGroup>("HeldL", t);
        tut.mouseHoldRCanvasGroup = Make<CanvasGroup>("HoldR", t);
        tut.mouseHeldRCanvasGroup = Make<CanvasGroup>("HeldR", t);
        tut.mouseScrollCanvasGroup = Make<CanvasGroup>("Scroll", t);
        tut.holdPromptCanvasGroup = Make<CanvasGroup>("HoldPrompt", t);
        tut.holdSuccessCanvasGroup = Make<CanvasGroup>("HoldSuccess", t);
        tut.holdSuccessYesTarget = Make("YesTarget", t, new Vector3(0, 1, 0)).transform;
        tut.scrollPromptCanvasGroup = Make<CanvasGroup>("ScrollPrompt", t);
        tut.scrollSuccessCanvasGroup = Make<CanvasGroup>("ScrollSuccess", t);
        tut.yes = Make<VFXTrigger>("Yes", t);
        tut.yes.gameObjects = new[] { Make("YesSprite", tut.yes.transform, Vector3.zero) };
        // The particle system sits on the Yes object itself, beside its YesSprite child.
        tut.yes.particleSystems = new[] { tut.yes.gameObject.AddComponent<ParticleSystem>() };
        return tut;
    }

    // A player's hands on a mouse: a click starts its tutorial, both buttons fill the gauge, then the
    // wheel; the buttons are let go once it is done.
    public void PlayTutorial(int mouse)
    {
        // A left-button press alone is held for two frames before the right button joins it.
        InputMouse.SetButtons(mouse, true, false);
        Engine.Run(2);
        InputMouse.SetButtons(mouse, true, true);
        // At the default 60 frames per second, this is ceil(132 - 0.001) = 132 frames with both
        // buttons held.
        Engine.RunSeconds(2.2f);
        InputMouse.SetScroll(mouse, 1);
        // Scroll stays at 1 until the tutorial reports ScrollSuccess, for at most 600 frames (ten
        // seconds at the default step), so a tutorial that never gets there cannot hang the
        // caller.
        for (int i = 0; i < 600 && tutorials[mouse].GetCurrentState() != MouseTutController.States.ScrollSuccess; i++) Engine.Run(1);
        // Scroll and buttons are cleared even when the cap was hit, so later frames see no input
        // from this mouse.
        InputMouse.SetScroll(mouse, 0);
        InputMouse.SetButtons(mouse, false, false);
    }

    // Waits until the spot is fully shown, then hands in the ten trigger contacts of a lick, as the
    // physics would while the tongue is out at it.
    public void Lick(UndieSpotty spot)
    {
        var controller = spot.GetComponent<SpottiesController>();
        // Steps frames until progression reaches 1, for at most 600 frames; a spot that never gets
        // there is licked anyway.
        for (int i = 0; i < 600 && controller.progression < 1; i++) Engine.Run(1);
        for (int i = 0; i < 10; i++)
        {
            // One contact per frame for ten frames: SendMessage calls OnTriggerEnter on the spot's
            // components with the tip collider.
            spot.SendMessage("OnTriggerEnter", tongueTip);
            Engine.Run(1);
        }
    }
}
