// The start: does the host's part that the engine and its scenes would do. It lays out the menu and
// the levels in code, wires the game's components as the inspector would (placeholder objects stand
// for the art), and plays them from typed keys, one command a line (README.md).
using System;
using System.Collections.Generic;
using System.Linq;
using Cinemachine;
using ObveLia.Movement;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Host
{
    public const int PushableLayer = 3;

    static float stepClock;
    static int foot;

    public static void Main()
    {
        Register();
        SceneManager.LoadScene(0);
        Run(1);
        Console.WriteLine(Status());
        for (string line; (line = Console.ReadLine()) != null;)
        {
            Command(line);
            Console.WriteLine(Status());
        }
    }

    /// <summary>
    /// The build settings: 0 the main menu, 1 and 2 the levels.
    /// </summary>
    public static void Register() => SceneManager.buildSettings = new List<Action> { Menu, Level, Level };

    /// <summary>
    /// Keys held for a number of frames ("w 60", "w+shift 90", "e 1", "- 30"), or a screen's button.
    /// </summary>
    public static void Command(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        GameManager manager = GameManager.instance;
        StartManager menu = Object.FindFirstObjectByType<StartManager>();
        switch (words[0])
        {
            case "start": if (menu) menu.StartGame(); Run(1); return;
            case "next": if (manager) manager.OnPlayerClickedNext(); else if (menu) menu.LoadNextScene(); Run(1); return;
            case "restart": if (manager) manager.OnPlayerRestart(); Run(1); return;
            case "menu": if (manager) manager.OnPlayerRestartGame(); Run(1); return;
        }
        Key[] keys = words[0] == "-" ? new Key[0] : words[0].Split('+').Select(k => k == "shift" ? Key.LeftShift : Enum.Parse<Key>(k, true)).ToArray();
        foreach (Key key in keys) Keyboard.Press(key);
        Run(words.Length > 1 ? int.Parse(words[1]) : 1);
        foreach (Key key in keys) Keyboard.Release(key);
    }

    /// <summary>
    /// Runs frames; while the chaser walks, its walk clip's events step each foot in turn every half second.
    /// </summary>
    public static void Run(int frames)
    {
        for (int i = 0; i < frames; i++)
        {
            Engine.Frame();
            EnemyChaser chaser = Object.FindFirstObjectByType<EnemyChaser>();
            NavMeshAgent agent = chaser ? chaser.GetComponent<NavMeshAgent>() : null;
            if (!agent || !agent.hasPath || agent.isStopped || (stepClock += Time.deltaTime) < 0.5f) continue;
            stepClock -= 0.5f;
            chaser.gameObject.SendMessage("MechStep", foot);
            foot = 1 - foot;
        }
    }

    public static string Status()
    {
        int scene = SceneManager.GetActiveScene().buildIndex;
        PlayerMovement player = Object.FindFirstObjectByType<PlayerMovement>();
        if (!player) return $"scene {scene}: main menu";
        GameManager manager = GameManager.instance;
        AudioLayerFader music = Object.FindFirstObjectByType<AudioLayerFader>();
        EnemyChaser chaser = Object.FindFirstObjectByType<EnemyChaser>();
        MaskInfo mask = player.GetComponent<PlayerAppearanceScript>().currentMaskInfo;
        var panels = new[] { manager.Panel_Win, manager.Panel_Lose, manager.Panel_WinGame, player.GetComponent<PlayerInteractionScript>().Panel_PickUpMask }
            .Where(p => p.activeSelf).Select(p => p.name);
        return $"scene {scene} | player {player.transform.position} | stamina {player.staminaSlider.value:F2}" +
            $" | mask {(mask ? mask.maskTypeEnum.ToString() : "none")} | {(player.GetComponent<PlayerDetectionChecker>().isPlayerSafe ? "safe" : "unsafe")}" +
            $" | panels {string.Join(",", panels)} | music {music.baseLayer.volume:F2}/{music.addLayer.volume:F2} stinger {(music.oneShotLayer.clip ? music.oneShotLayer.clip.name : "-")}" +
            $" | chaser {(chaser ? Vector3.Distance(chaser.transform.position, player.transform.position).ToString("F1") : "-")}";
    }

    static void Menu() => new GameObject("Main Menu").AddComponent<StartManager>();

    /// <summary>
    /// Both levels: the player at the origin facing +z; masks at z 4, the red crowd under a detector
    /// at z 14, the goal at z 20.5; a crate to the left, the chaser to the right, a spotlight far left.
    /// The scene is built inactive, wired, then set active, as a loaded scene wakes.
    /// </summary>
    static void Level()
    {
        var level = new GameObject("Level");
        level.SetActive(false);
        Transform scene = level.transform;

        GameObject canvas = Make("Canvas", scene);
        GameObject win = Panel("Panel_Win", canvas), lose = Panel("Panel_Lose", canvas), winGame = Panel("Panel_WinGame", canvas), pickUp = Panel("Panel_PickUpMask", canvas);
        Slider stamina = Make("Stamina", canvas.transform).AddComponent<Slider>();
        Image fill = Make("Fill", stamina.transform).AddComponent<Image>();

        MaskInfo red = Mask("Red", MaskInfo.MaskType.red), blue = Mask("Blue", MaskInfo.MaskType.blue);
        GroundMask("Red mask", scene, red, 0, 4);
        GroundMask("Blue mask", scene, blue, -4, 4);

        GameObject player = Make("Player", scene);
        player.tag = "Player";
        GameObject body = Make("Body", player.transform);
        var movement = player.AddComponent<PlayerMovement>();
        movement.bodyObject = body;
        movement.staminaSlider = stamina;
        movement.staminaSliderFillImage = fill;
        var interaction = player.AddComponent<PlayerInteractionScript>();
        interaction.pickupAudioSource = player.AddComponent<AudioSource>();
        interaction.pickupMaskClip = Clip("Pick up");
        interaction.Panel_PickUpMask = pickUp;
        interaction.destroyMaskOnPickup = false;
        player.AddComponent<PlayerAppearanceScript>().mountPointObject = Make("Mount", body.transform, 0, 1.5f, 0);
        player.AddComponent<PlayerDetectionChecker>();
        player.AddComponent<PlayerAnimationController>();
        var push = player.AddComponent<BasicRigidBodyPush>();
        push.canPush = true;
        push.pushLayers = 1 << PushableLayer;
        Make("Marker", player.transform, 0, 2.5f, 0).AddComponent<LockImagePosition>();

        GameObject crate = Make("Crate", scene, -3, 0, 0);
        crate.layer = PushableLayer;
        crate.AddComponent<Rigidbody>();
        crate.AddComponent<SphereCollider>();

        GameObject crowd = Make("Crowd", scene, 0, 0, 14);
        var zone = crowd.AddComponent<CrowdDetection>();
        Engine.Set(zone, "zoneRadius", 4f);
        crowd.GetComponent<SphereCollider>().isTrigger = true;
        Engine.Set(crowd.GetComponent<CrowdAppearanceScript>(), "maskInfoAssigned", red);
        Engine.Set(crowd.AddComponent<CrowdAI>(), "crowdDetection", zone);
        for (int i = 0; i < 4; i++)
            Engine.Set(Make("Civilian " + i, crowd.transform, i % 2 * 2 - 1, 0, i / 2 * 2 - 1).AddComponent<CivilianAnimationsController>(), "animationFloat", 0.33f);

        GameObject detector = Make("Detector", scene, 0, 0, 14);
        detector.AddComponent<DetectorsAI>();
        Beam(detector, 2);

        GameObject spotlight = Make("Spotlight", scene, -14, 0, 10);
        spotlight.AddComponent<NavMeshAgent>().speed = 1;
        spotlight.AddComponent<SpotlightAI>();
        Beam(spotlight, 0);

        GameObject chaser = Make("Chaser", scene, 12, 0, 0);
        chaser.AddComponent<EnemyChaser>().player = player.transform;
        chaser.AddComponent<AudioSource>();
        chaser.AddComponent<ChaserMechSteps>().MechFootDownClip = Clip("Mech step");
        GameObject danger = Make("Danger zone", chaser.transform);
        Trigger(danger, 2);
        Engine.Set(danger.AddComponent<TriggerDangerSound>(), "originalTransform", chaser.transform);

        GameObject goal = Make("Goal", scene, 0, 0, 20.5f);
        Engine.Set(goal.AddComponent<SuccessDetection>(), "radius", 2f);
        goal.GetComponent<CapsuleCollider>().isTrigger = true;

        GameObject managerObject = Make("GameManager", scene);
        var music = managerObject.AddComponent<AudioLayerFader>();
        music.baseLayer = managerObject.AddComponent<AudioSource>();
        music.addLayer = managerObject.AddComponent<AudioSource>();
        music.oneShotLayer = managerObject.AddComponent<AudioSource>();
        music.baseClip = Clip("Base");
        music.intenseClip = Clip("Intense");
        music.gameOverCLip = Clip("Game over");
        music.successClip = Clip("Success");
        music.winClip = Clip("Win");
        var manager = managerObject.AddComponent<GameManager>();
        Engine.Set(manager, "audioLayerFader", music);
        manager.Panel_Win = win;
        manager.Panel_Lose = lose;
        manager.Panel_WinGame = winGame;

        GameObject gameplayCamera = Make("Main Camera", scene, 0, 10, -10);
        gameplayCamera.AddComponent<CameraFollow>().player = player.transform;
        Engine.Set(Make("Side Camera", scene, 0, 5, -8).AddComponent<PlayerCamera>(), "speed", 2f);
        var transition = Make("Intro", scene).AddComponent<SceneCameraTransition>();
        Engine.Set(transition, "playerCamera", gameplayCamera);
        Engine.Set(transition, "cinemachineBrain", Make("Intro Camera", scene, 0, 10, -10).AddComponent<CinemachineBrain>());
        Engine.Set(transition, "successVCam", Make("Goal VCam", scene, 0, 8, 16).AddComponent<CinemachineVirtualCamera>());
        Engine.Set(transition, "playerVCam", Make("Player VCam", scene, 0, 8, -8).AddComponent<CinemachineVirtualCamera>());
        Engine.Set(transition, "transitionTime", 1f);

        level.SetActive(true);
    }

    static GameObject Make(string name, Transform parent, float x = 0, float y = 0, float z = 0)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    static GameObject Panel(string name, GameObject canvas)
    {
        GameObject panel = Make(name, canvas.transform);
        panel.SetActive(false);
        return panel;
    }

    static AudioClip Clip(string name) => new AudioClip { name = name };

    static SphereCollider Trigger(GameObject go, float radius)
    {
        var trigger = go.AddComponent<SphereCollider>();
        trigger.isTrigger = true;
        trigger.radius = radius;
        return trigger;
    }

    static void Beam(GameObject light, float reach) => Trigger(Make("Beam", light.transform, 0, 0, reach), 1.5f).gameObject.AddComponent<DetectorTrigger>();

    /// <summary>
    /// A mask asset; its ground prefab is a placeholder kept out of play, as an asset is.
    /// </summary>
    static MaskInfo Mask(string name, MaskInfo.MaskType type)
    {
        var mask = ScriptableObject.CreateInstance<MaskInfo>();
        mask.name = name;
        mask.maskTypeEnum = type;
        mask.groundPrefab = new GameObject(name + " mask model");
        mask.groundPrefab.SetActive(false);
        return mask;
    }

    static void GroundMask(string name, Transform scene, MaskInfo mask, float x, float z)
    {
        GameObject go = Make(name, scene, x, 0, z);
        Trigger(go, 1);
        var ground = go.AddComponent<GroundMaskScript>();
        ground.maskInfo = mask;
        ground.editorVisualObject = Make("Visual", go.transform);
        ground.centerPointObject = Make("Center", go.transform);
        ground.mountPointObject = Make("Mount", ground.centerPointObject.transform);
    }
}
