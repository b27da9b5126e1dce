// The game's scenes, built in code as the engine would load them from the scene files: just the
// names, tags, components, colliders, places and inspector values that the scripts use, blank
// where art would be. Build order: 0 "Menu", 1 to 10 "Level1" to "Level10".
using System;
using EVP;
using Invector;
using Invector.CharacterController;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;
using UnityStandardAssets.SceneUtils;

/// <summary>
/// Each scene is a method that builds its objects while Engine.building is set, so no Awake or
/// OnEnable runs until Engine.Load activates the finished scene; Awake code can therefore find
/// objects built later in the same scene.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Build order follows these calls: Menu is index 0 and LevelN is index N.
    /// </summary>
    public static void Register()
    {
        Engine.AddScene("Menu", Menu);
        for (int level = 1; level <= 10; level++)
        {
            // Each pass gets a fresh copy, because the lambda would otherwise capture the shared
            // loop variable and every level would build as Level(11).
            int n = level;
            Engine.AddScene("Level" + n, () => Level(n));
        }
    }

    /// <summary>
    /// The parent is set before the position, so x, y and z are world coordinates; the position
    /// setter stores them relative to the parent.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, params Type[] components)
    {
        var o = new GameObject(name);
        o.transform.parent = parent?.transform;
        o.transform.position = new Vector3(x, y, z);
        foreach (var type in components) o.AddComponent(type);
        return o;
    }

    static T Make<T>(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0) where T : Component =>
        Make(name, parent, x, y, z, typeof(T)).GetComponent<T>();

    /// <summary>
    /// The trigger is a box of side size centred on the object, added after the listed components.
    /// </summary>
    static GameObject Trigger(string name, GameObject parent, float x, float y, float z, float size, params Type[] components)
    {
        var o = Make(name, parent, x, y, z, components);
        var box = o.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = Vector3.one * size;
        return o;
    }

    static void Menu()
    {
        Make<PauseMenu>("PauseMenu", Make("SceneAndURLLoader", null, 0, 0, 0, typeof(SceneAndURLLoader)));
    }

    static void Level(int level)
    {
        // Scripts look up the HUD by this root name: GameManager.Awake finds Instruction_2 under
        // it, and SpecialAttackTrigger finds GameManager there.
        var canvas = Make("UIElementsCanvas");
        Make<Text>("Hints", Make("LoadingPanel", canvas));
        var instructions = Make("InstructionsPanel", canvas);
        Make("Text", instructions, 0, 0, 0, typeof(Text), typeof(InstructionText)).GetComponent<InstructionText>().instructions =
            new[] { "Level " + level + ": the story so far.", "Follow the goal at the top of the screen.", "Press Play to begin!" };
        // The panel is left inactive, so InstructionText's OnEnable does not run at load; the
        // first time the panel is turned on, it shows instructions[0].
        instructions.SetActive(false);
        foreach (var name in new[] { "PauseBtn", "ResumeMenu", "GameOverPanel", "PickUpBtn", "ReadMapBtn", "Car Btn" })
            Make(name, canvas);
        Make("PanelLock", canvas).SetActive(false);
        var win = Make("WinPanel", canvas);
        Make("Next", win);
        Make("Complete", win).SetActive(false);
        var controls = Make("CustomControls", canvas);
        Make("KnockOut", controls);
        Make("ShootBtn", controls);
        Make<TouchController>("Joystick_Walk", controls);
        Make<MapCanvasController>("MiniMap", canvas);
        var inventory = Make("InventoryPanel", canvas, 0, 0, 0, typeof(Animator));
        Make<Text>("InventoryWarningPanel", inventory);
        var items = Make("Items", inventory);
        foreach (var name in new[] { "Wood", "Stone", "Rope" })
            Make<Text>("Number", Make(name, items));
        Make<Image>("MapProgress", canvas);
        Make<Accelerate>("Accelerate", Make("CarControls", canvas));
        Make<Text>("Text", Make("InGameTipsPanel", canvas, 0, 0, 0, typeof(Animator)));
        Make<Text>("Instruction_2", canvas);
        Make<LevelReset>("LevelReset", canvas);
        var itemBar = Make("ItemBar", canvas);
        // ManageScene, GameManager and AudioManager share this object; SpecialAttackTrigger
        // reaches ManageScene by the path UIElementsCanvas/GameManager.
        var manager = Make("GameManager", canvas, 0, 0, 0, typeof(AudioSource), typeof(GameManager));
        var scene = manager.AddComponent<ManageScene>();
        scene.inventoryItems = new[] { Make("WoodItem", itemBar), Make("StoneItem", itemBar) };
        foreach (var item in scene.inventoryItems)
            Make<Text>("Text", item);
        var music = manager.AddComponent<AudioManager>();
        // Clips carry only names, which is what Program.Show prints for an AudioSource.
        music.NormalModeSound = new AudioClip { name = "Normal" };
        music.FightModeSound = new AudioClip { name = "Fight" };
        music.CrouchModeSound = new AudioClip { name = "Crouch" };
        music.RunningModeSound = new AudioClip { name = "Running" };
        music.AlarmModeSound = new AudioClip { name = "Alarm" };
        music.ReadingMapSound = new AudioClip { name = "ReadingMap" };

        // Fading.Update reads a CanvasGroup from its own object, so both go on Fade.
        Make("Fade", null, 0, 0, 0, typeof(CanvasGroup), typeof(Fading));
        foreach (var name in new[] { "Subtitle", "WoodRaft", "WoodCamp", "PickUps", "Temple_Front", "TempleOutside_Front" })
            Make(name);
        scene.Map = Make("Map");
        scene.Map.SetActive(false);
        // The exit sits 60 units along z from the player's start, as a trigger cube 4 wide.
        Trigger("ExitPoint", null, 0, 1, 60, 4, typeof(CompleteLevelCollider));
        // A solid box 400 by 400 whose top face lies at y = 0.
        Make("Ground", null, 0, -0.5f, 0).AddComponent<BoxCollider>().size = new Vector3(400, 1, 400);

        // SpecialAttackTrigger checks for the Player tag on entry and exit.
        var player = Make("Player", null, 0, 1, 0, typeof(CapsuleCollider), typeof(Animator), typeof(vTopDownController));
        player.tag = "Player";
        var weapon = player.AddComponent<CustomWeaponController>();
        weapon.MuzzleFlash = Make("MuzzleFlash", player);
        weapon.revolverGun = Make("Revolver", player, 0, 0, 0, typeof(AudioSource));
        weapon.BloodSplash = Make("BloodSplash", player);
        Trigger("BladeRange", player, 0, 1, 0, 30, typeof(BladeRange));
        var camera = Make("3rdPersonCamera", null, 0, 20, -5, typeof(Camera));
        camera.tag = "MainCamera";

        var enemies = Make("Enemies");
        for (int i = 1; i <= 2; i++)
        {
            // Enemy1 stands at (0, 1, 20) and Enemy2 at (20, 1, 20), each with a patrol point 20
            // units further along z.
            float x = 20 * (i - 1);
            var enemy = Make("Enemy" + i, enemies, x, 1, 20, typeof(CapsuleCollider), typeof(v_AIController), typeof(Animator), typeof(NavMeshAgent));
            enemy.tag = "Enemy";
            enemy.AddComponent<AICharacterControl>().target = Make("PatrolPoint" + i, null, x, 1, 40).transform;
            Trigger("View", enemy, x, 1, 20, 10, typeof(AIAgentView));
            // The knockout trigger sits 1.5 units nearer the player's start along z than the enemy
            // and is 1.5 wide; SpecialAttackTrigger uses its parent, the enemy, as the knockout
            // target.
            Trigger("KnockOutTrigger", enemy, x, 1, 18.5f, 1.5f, typeof(SpecialAttackTrigger));
            Make<vObjectDamage>("Damage", enemy, x, 1, 20);
        }

        var car = Make("ToonCar", null, 30, 0.5f, 0, typeof(Rigidbody), typeof(BoxCollider), typeof(AudioSource), typeof(MapMarker),
            typeof(VehicleController));
        car.AddComponent<CarHandler>().CarStopSound = new AudioClip { name = "CarStop" };
        // The engine sound uses the car's only AudioSource, added above.
        car.AddComponent<VehicleAudio>().engine.audioSource = car.GetComponent<AudioSource>();
        Make("Smoke", car, 30, 1, 0);
        Trigger("CarEngineTrigger", null, 30, 0.5f, 80, 4);
        Make("Car Manager");
        Make("Car Camera", null, 30, 5, -8, typeof(Camera));

        // At TransportBus's default speed of 8 units per second, the 100 units to BusStop take
        // 12.5 seconds once SetTarget is called.
        Make<TransportBus>("TransportBus", null, -20, 1, 0).destination = Make("BusStop", null, -20, 1, 100).transform;
        Trigger("CctvCamera", null, -10, 1, 10, 3, typeof(CctvCameraTrigger));
        Trigger("Blade_level3", null, 10, 1, -10, 1, typeof(Blade_level3));
        Make<Cube>("Cube (5)");
        Make<Cube>("Cube (12)");

        var cameras = Make<CameraSwitch>("CameraSwitch");
        cameras.objects = new[] { Make("FrontView"), Make("SideView"), Make("EngineView") };
        // Only FrontView starts active.
        cameras.objects[1].SetActive(false);
        cameras.objects[2].SetActive(false);
        cameras.text = Make<Text>("CameraName");
        // setTargetOn names Walker, which carries the AICharacterControl.
        Make<PlaceTargetWithMouse>("TargetMarker").setTargetOn = Make("Walker", null, -30, 1, -30, typeof(AICharacterControl));
    }
}
