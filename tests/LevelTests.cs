/*
 * Plays the example's scenes through the command interpreter behind Program.Execute, as a player
 * would, and checks the shared world afterwards: shown objects, UI texts, saved preferences, time
 * scale, positions and component fields. Do runs a batch of commands and fails on any error line
 * it prints. Play loads a level and clicks through its loading and instruction steps. O, Shown,
 * Text and Get read objects by their slash-separated hierarchy path. PlayerPrefs outlives each
 * test, so tests that read unlock or resource values clear or set them first.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using Invector;
using Invector.CharacterController;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;
using Xunit;

// The example's scenes, loaded and played with the commands a player would type.
public class LevelTests
{
    /// <summary>
    /// Prefix for calling a game manager method: MS + "ReadMap true" gives "call
    /// UIElementsCanvas/GameManager ReadMap true".
    /// </summary>
    const string MS = "call UIElementsCanvas/GameManager ";

    // The example's scenes take build indices 0 to 10 before any test adds its own.
    [ModuleInitializer]
    internal static void RegisterScenes() => Scenes.Register();

    /// <summary>
    /// Console.Out is swapped so that the commands' printing is caught, and it is put back before
    /// the check. Output holding "error:" fails the test. The text is returned for tests that look
    /// for a message, such as "Player is Away".
    /// </summary>
    static string Do(params string[] commands)
    {
        var output = new StringWriter();
        var console = Console.Out;
        Console.SetOut(output);
        foreach (var command in commands) Program.Execute(command);
        Console.SetOut(console);
        Assert.DoesNotContain("error:", output.ToString());
        return output.ToString();
    }

    /// <summary>
    /// The loading panel is still up 24.9 seconds into a load, so Play is first pressed at 25.1.
    /// Three Play calls with waits close the instructions and start the level, as
    /// PlayGoesThroughTheInstructionsIntoTheLevel checks step by step.
    /// </summary>
    static void Play(int level) =>
        Do("load " + level, "wait 25.1", MS + "Play", "wait 0.6", MS + "Play", "wait 0.6", MS + "Play", "wait 2.1");

    static GameObject O(string path) => Engine.Find(path);
    /// <summary>
    /// activeSelf is the object's own flag, so a child counts as shown even under a hidden parent;
    /// activeInHierarchy gives the full picture.
    /// </summary>
    static bool Shown(string path) => O(path).activeSelf;
    static string Text(string path) => O(path).GetComponent<Text>().text;
    static T Get<T>(string path) => O(path).GetComponent<T>();

    [Fact]
    public void LoadingShowsHintsThenTheFirstInstruction()
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetString("Camp", "1");
        PlayerPrefs.SetString("Raft", "1");
        Do("load 8");
        // Scene 8 leaves both flags at "1"; loading scene 2 below resets them to "0" and unlocks
        // level 2.
        Assert.Equal("1", PlayerPrefs.GetString("Camp"));
        Assert.Equal("1", PlayerPrefs.GetString("Raft"));
        Do("load 2", "wait 4");
        Assert.StartsWith(" Hints: ", Text("UIElementsCanvas/LoadingPanel/Hints"));
        Assert.Equal(1, PlayerPrefs.GetInt("UnlockLevel2"));
        Assert.Equal("0", PlayerPrefs.GetString("Camp"));
        Assert.Equal("0", PlayerPrefs.GetString("Raft"));
        // 4 plus 20.9 puts this check 24.9 seconds after the load, with the panel still up; at 26
        // seconds it is gone and the first instruction shows.
        Do("wait 20.9");
        Assert.True(Shown("UIElementsCanvas/LoadingPanel"));
        Do("wait 1.1");
        Assert.False(Shown("UIElementsCanvas/LoadingPanel"));
        Assert.Equal("Level 2: the story so far.", Text("UIElementsCanvas/InstructionsPanel/Text"));
    }

    [Fact]
    public void PlayGoesThroughTheInstructionsIntoTheLevel()
    {
        Do("load 1", "wait 25.1", MS + "Play", "wait 0.6");
        Assert.Equal("Follow the goal at the top of the screen.", Text("UIElementsCanvas/InstructionsPanel/Text"));
        Do(MS + "Play", "wait 0.6", MS + "Play", "wait 2.1");
        Assert.False(Shown("UIElementsCanvas/InstructionsPanel"));
        Assert.True(Shown("UIElementsCanvas/PauseBtn") && Shown("UIElementsCanvas/CustomControls"));
        Assert.False(Shown("UIElementsCanvas/CustomControls/KnockOut"));
        Assert.Equal("Meet Mario!", Text("UIElementsCanvas/Instruction_2"));
        Assert.True(O("TransportBus").transform.position.z > 0);
        Play(5);
        Assert.True(Shown("ExitPoint"));
        Assert.Equal("Meet Antonio at his candyShop.", Text("UIElementsCanvas/Instruction_2"));
        Play(9);
        Assert.Equal("Collect the resources", Text("UIElementsCanvas/Instruction_2"));
    }

    [Fact]
    public void PauseAndResume()
    {
        Play(3);
        // After pause and one Resume call, the resume menu is expected up, with time stopped and
        // the HUD hidden; a second Resume closes it.
        Do(MS + "pause", MS + "Resume", "wait 2.1");
        Assert.True(Shown("UIElementsCanvas/ResumeMenu"));
        Assert.False(Shown("UIElementsCanvas/PauseBtn") || Shown("UIElementsCanvas/CustomControls"));
        Assert.Equal(0, Time.timeScale);
        Do(MS + "Resume", "wait 2.1");
        Assert.False(Shown("UIElementsCanvas/ResumeMenu"));
        Assert.True(Shown("UIElementsCanvas/PauseBtn") && Shown("UIElementsCanvas/CustomControls"));
    }

    [Fact]
    public void WinUnlocksTheNextLevelAndOnlyTheFirstEndCounts()
    {
        PlayerPrefs.DeleteAll();
        Play(5);
        // The win panel is expected hidden 2.9 seconds after the exit point is reached. The
        // gameOver call at 4.1 seconds changes nothing, because only the first end of a level
        // counts. Winning level 5 unlocks level 6, which NextLevel then loads.
        Do("enter ExitPoint Player", "wait 2.9");
        Assert.False(Shown("UIElementsCanvas/WinPanel"));
        Do("wait 1.2", MS + "gameOver", "wait 4");
        Assert.True(Shown("UIElementsCanvas/WinPanel"));
        Assert.False(Shown("UIElementsCanvas/GameOverPanel"));
        Assert.Equal(1, PlayerPrefs.GetInt("UnlockLevel6"));
        Assert.Equal(0, Time.timeScale);
        Do(MS + "NextLevel", "wait 0.1");
        Assert.Equal(6, SceneManager.GetActiveScene().buildIndex);
        // Level 10 is the last, so a win shows Complete in place of Next. MainMenu later sets time
        // running again after the end panels left it at 0.
        Do("load 10", MS + "gameWin", "wait 3.1");
        Assert.True(Shown("UIElementsCanvas/WinPanel/Complete"));
        Assert.False(Shown("UIElementsCanvas/WinPanel/Next"));
        Do(MS + "Restart", "wait 0.1", MS + "gameOver", "wait 4.1");
        Assert.Equal(10, SceneManager.GetActiveScene().buildIndex);
        Assert.True(Shown("UIElementsCanvas/GameOverPanel"));
        Assert.False(Shown("UIElementsCanvas/WinPanel"));
        Do(MS + "MainMenu", "wait 0.1");
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void CampTakesFourOfEachAndWinsLevelTwo()
    {
        // A camp takes four wood and four stone: 4 - 4 leaves 0 wood and 5 - 4 leaves 1 stone.
        // Raft and boat are then refused with their own messages.
        Do("pref Wood 4", "pref Stone 5", "pref Rope 2", "load 2", MS + "ShowInventoryPanel true");
        Assert.Equal("4", Text("UIElementsCanvas/InventoryPanel/Items/Wood/Number"));
        Assert.Equal(true, Get<Animator>("UIElementsCanvas/InventoryPanel").values["InventoryPanel"]);
        Do(MS + "CreateInventoryItem Camp");
        Assert.Equal("Camp Created", Text("UIElementsCanvas/InventoryPanel/InventoryWarningPanel"));
        Assert.Equal("1", Text("UIElementsCanvas/InventoryPanel/Items/Stone/Number"));
        Assert.Equal(0, PlayerPrefs.GetInt("Wood"));
        Do(MS + "CreateInventoryItem Raft");
        Assert.Equal("Collect some More Woods and stones!", Text("UIElementsCanvas/InventoryPanel/InventoryWarningPanel"));
        Do(MS + "CreateInventoryItem Boat");
        Assert.Equal("Collect some Missing Resources!", Text("UIElementsCanvas/InventoryPanel/InventoryWarningPanel"));
        // The item bar is shown by hand, and within a second it is expected to reflect the 7 wood
        // set by command.
        O("UIElementsCanvas/ItemBar").SetActive(true);
        Do("pref Wood 7", "wait 1");
        Assert.Equal("7", Text("UIElementsCanvas/ItemBar/WoodItem/Text"));
        // The level is expected won 13.1 seconds after the load, with no further command.
        Do("wait 12.1");
        Assert.True(Shown("UIElementsCanvas/WinPanel"));
    }

    [Fact]
    public void RaftOnlyFromLevelSevenAndOnlyOnce()
    {
        const string warning = "UIElementsCanvas/InventoryPanel/InventoryWarningPanel";
        // Level 6 refuses the raft. On level 7 it takes ten of each: 12 - 10 leaves 2 wood and 15
        // - 10 leaves 5 stone. A second raft is refused even with 20 of each.
        Do("pref Wood 12", "pref Stone 15", "load 6", MS + "CreateInventoryItem Raft");
        Assert.Equal("Progress further in the story to create the raft!", Text(warning));
        Do("load 7", MS + "CreateInventoryItem Raft");
        Assert.Equal("Raft Created", Text(warning));
        Assert.Equal(2, PlayerPrefs.GetInt("Wood"));
        Assert.Equal(5, PlayerPrefs.GetInt("Stone"));
        Assert.True(Shown("WoodRaft"));
        Do("pref Wood 20", "pref Stone 20", MS + "CreateInventoryItem Raft");
        Assert.Equal("Raft has already been created", Text(warning));
        Do("wait 13.1");
        Assert.True(Shown("UIElementsCanvas/WinPanel"));
    }

    [Fact]
    public void ReadingTheMapFillsProgressAndWins()
    {
        // Five seconds of reading fill a quarter of the bar, and the second spent not reading adds
        // nothing. A full bar therefore takes 20 seconds of reading: at 19.9 it is short of 1, and
        // 3.2 more fill it and win. Reading switches the clip to ReadingMap; stopping returns it
        // to Normal.
        Do("load 4", MS + "ReadMap true", "wait 5");
        Assert.True(Shown("Map"));
        Assert.Equal(true, Get<Animator>("Player").values["ReadMap"]);
        Assert.Equal("ReadingMap", Get<AudioSource>("UIElementsCanvas/GameManager").clip.name);
        Do(MS + "ReadMap false", "wait 1");
        Assert.Equal(0.25f, Get<Image>("UIElementsCanvas/MapProgress").fillAmount, 2);
        Assert.Equal("Normal", Get<AudioSource>("UIElementsCanvas/GameManager").clip.name);
        Do(MS + "ReadMap true", "wait 14.9");
        Assert.True(Get<Image>("UIElementsCanvas/MapProgress").fillAmount < 1);
        Do("wait 3.2");
        Assert.Equal(1, Get<Image>("UIElementsCanvas/MapProgress").fillAmount);
        Assert.True(Shown("UIElementsCanvas/WinPanel"));
    }

    [Fact]
    public void TempleMovesThePlayerAndCamera()
    {
        // Player and camera are expected on exactly the same point, facing negative z. The Vector3
        // comparison is exact, field by field.
        Do("load 8", MS + "EnterInTemple", "wait 1.6");
        Assert.Equal(new Vector3(991.06f, 997.84f, 982.43f), O("Player").transform.position);
        Assert.Equal(new Vector3(991.06f, 997.84f, 982.43f), O("3rdPersonCamera").transform.position);
        Assert.True(O("Player").transform.forward.z < 0);
        Do(MS + "GetOffTemple", "wait 1.6");
        Assert.Equal(new Vector3(-123.48f, -0.36f, 50.23f), O("Player").transform.position);
    }

    [Fact]
    public void HudCalls()
    {
        Play(3);
        // The joystick is pushed first, so that SubtitleOn is seen to reset it to 0 while it hides
        // the controls and minimap.
        Get<TouchController>("UIElementsCanvas/CustomControls/Joystick_Walk").horizontal = 1;
        Do(MS + "SubtitleOn");
        Assert.True(Shown("Subtitle"));
        Assert.False(Shown("UIElementsCanvas/CustomControls") || Shown("UIElementsCanvas/MiniMap"));
        Assert.Equal(0, Get<TouchController>("UIElementsCanvas/CustomControls/Joystick_Walk").horizontal);
        Do(MS + "SubtitleOff");
        Assert.True(Shown("UIElementsCanvas/CustomControls") && Shown("UIElementsCanvas/MiniMap"));
        Get<ManageScene>("UIElementsCanvas/GameManager").ShowTipsPanel(true, "Sneak up from behind.");
        Assert.Equal("Sneak up from behind.", Text("UIElementsCanvas/InGameTipsPanel/Text"));
        Assert.False(Shown("UIElementsCanvas/CustomControls"));
        Do(MS + "ShowTipsPanel false");
        Assert.Equal(false, Get<Animator>("UIElementsCanvas/InGameTipsPanel").values["InventoryPanel"]);
        Assert.True(Shown("UIElementsCanvas/CustomControls"));
        // ReleaseEnemies is expected to leave Enemy1 active and detached from its parent; Sprint
        // makes the player controller run-only.
        Do(MS + "ShowExitPoint true", MS + "ReleaseEnemies true", MS + "ShowPickUps true", MS + "ShowPickupBtn true", MS + "Sprint");
        Assert.Equal("Reach the Downtown construction site!", Text("UIElementsCanvas/Instruction_2"));
        Assert.True(Shown("ExitPoint") && Shown("Enemies") && Shown("PickUps") && Shown("UIElementsCanvas/PickUpBtn"));
        Assert.True(O("Enemy1").activeInHierarchy && O("Enemy1").transform.parent == null);
        Assert.True(Get<vTopDownController>("Player").isRunOnly);
    }

    [Fact]
    public void EnteringAndLeavingTheCar()
    {
        // On level 1, neither trigger at the car shows the car button or the smoke. On level 2,
        // the button follows the player into and out of the trigger.
        Do("load 1", "enter ToonCar Player", "enter ToonCar CarEngineTrigger");
        Assert.False(Shown("UIElementsCanvas/Car Btn") || Shown("ToonCar/Smoke"));
        Do("load 2", "enter ToonCar Player");
        Assert.True(Shown("UIElementsCanvas/Car Btn"));
        Do("exit ToonCar Player");
        Assert.False(Shown("UIElementsCanvas/Car Btn"));
        // EnterCar toggles. The first call swaps the player, camera and controls for driving,
        // frees the rigidbody and points the minimap at the car. The second call puts the player
        // at (31, 1, 0) and freezes the parked car.
        Do(MS + "EnterCar");
        Assert.False(Shown("Player") || Shown("3rdPersonCamera") || Shown("UIElementsCanvas/CustomControls"));
        Assert.True(Get<EVP.VehicleController>("ToonCar").enabled && Shown("Car Camera") && Shown("UIElementsCanvas/CarControls"));
        Assert.Equal(RigidbodyConstraints.None, Get<Rigidbody>("ToonCar").constraints);
        Assert.Same(O("ToonCar").transform, Get<MapCanvasController>("UIElementsCanvas/MiniMap").playerTransform);
        Assert.Equal("Find the Packages shown in the map!", Text("UIElementsCanvas/Instruction_2"));
        Do(MS + "EnterCar");
        Assert.Equal(new Vector3(31, 1, 0), O("Player").transform.position);
        Assert.False(Get<EVP.VehicleController>("ToonCar").enabled || Shown("Car Camera"));
        Assert.True(Get<CarHandler>("ToonCar").enabled && Get<MapMarker>("ToonCar").enabled);
        Assert.Equal(RigidbodyConstraints.FreezePosition | RigidbodyConstraints.FreezeRotation, Get<Rigidbody>("ToonCar").constraints);
    }

    [Fact]
    public void CarBreaksDownAtTheEngineTrigger()
    {
        // On level 5, the engine trigger caps both speeds at 0.01 and sends the player on foot.
        // Level 3 gets a text containing Again!
        Do("load 5", "enter ToonCar CarEngineTrigger");
        Assert.Equal(0.01f, Get<EVP.VehicleController>("ToonCar").maxSpeedForward);
        Assert.Equal(0.01f, Get<EVP.VehicleController>("ToonCar").maxSpeedReverse);
        Assert.Equal("CarStop", Get<AudioSource>("ToonCar").clip.name);
        Assert.True(Shown("ToonCar/Smoke"));
        Assert.Equal("Car Broke Down, Reach Antonio's candyShop on foot.", Text("UIElementsCanvas/Instruction_2"));
        Do("load 3", "enter ToonCar CarEngineTrigger");
        Assert.Contains("Again!", Text("UIElementsCanvas/Instruction_2"));
    }

    [Fact]
    public void EnemySightEndsTheTrainingLevel()
    {
        Do("load 1", MS + "ReleaseEnemies true", "wait 0.1", "enter Enemy2/View Player", "move Player 20 1 29.8");
        var output = Do("stay Enemy2/View Player", "wait 0.1");
        Assert.Contains("Player is Away", output);
        Assert.Null(O("Enemy2/KnockOutTrigger"));
        Assert.NotNull(O("Enemy2/View"));
        // The target is cleared so that the check below shows Enemy1's sight setting it back to
        // the player at (0, 1, 25). The game-over panel then follows by 3.1 seconds.
        Get<AICharacterControl>("Enemy1").target = null;
        Do("move Player 0 1 25", "stay Enemy1/View Player", "wait 3.1");
        Assert.Equal("Player", Get<AICharacterControl>("Enemy1").target.name);
        Assert.Null(O("Enemy1/View"));
        Assert.True(Shown("UIElementsCanvas/GameOverPanel"));
    }

    [Fact]
    public void GrappleKnockOutFromBehind()
    {
        Do("load 3", MS + "ReleaseEnemies true", "wait 0.1", "enter Enemy1/KnockOutTrigger Player");
        Assert.True(Shown("UIElementsCanvas/CustomControls/KnockOut"));
        Do("exit Enemy1/KnockOutTrigger Player");
        Assert.False(Shown("UIElementsCanvas/CustomControls/KnockOut"));
        // From (3, 1, 16), the knock-out blinds and stops Enemy1 and shrinks its collider to
        // radius 0. After 0.2 seconds its view, trigger and damage are gone. By 3.7 seconds the
        // radius is 0.25.
        Do("move Player 3 1 16", "enter Enemy1/KnockOutTrigger Player", MS + "GrappleKnockOut");
        Assert.Equal(0, Get<v_AIController>("Enemy1").fieldOfView);
        Assert.Equal("trigger", Get<Animator>("Player").values["StealthGrapple"]);
        Assert.True(Get<NavMeshAgent>("Enemy1").isStopped);
        Assert.Equal(0, Get<CapsuleCollider>("Enemy1").radius);
        Assert.True(O("Player").transform.forward.x < 0);
        Do("wait 0.2");
        Assert.Null(O("Enemy1/View"));
        Assert.Null(O("Enemy1/KnockOutTrigger"));
        Assert.Null(Get<vObjectDamage>("Enemy1/Damage"));
        Assert.Equal(true, Get<Animator>("Enemy1").values["KnockOut"]);
        Do("wait 3.5");
        Assert.Equal(0.25f, Get<CapsuleCollider>("Enemy1").radius);
    }

    [Fact]
    public void RevolverShootsTheClosestEnemyInRange()
    {
        Do("load 6");
        Assert.True(Shown("Player/Revolver") && Shown("UIElementsCanvas/CustomControls/ShootBtn"));
        // From (5, 1, 12), one shot leaves Enemy1 at 50 and Enemy2 at 100, and splashes blood at z
        // 19.5. Moved to (5, 1, 21), 9 units away, Enemy2 is hit next.
        Do(MS + "ReleaseEnemies true", "wait 0.1", "move Player 5 1 12", "call Player revolverFire");
        Assert.True(O("Player").transform.forward.x < 0);
        Assert.Equal(50, Get<v_AIController>("Enemy1").currentHealth);
        Assert.Equal(100, Get<v_AIController>("Enemy2").currentHealth);
        Assert.True(Shown("Player/MuzzleFlash") && Get<AudioSource>("Player/Revolver").isPlaying);
        Assert.Equal(19.5f, O("BloodSplash(Clone)").transform.position.z, 3);
        Do("move Enemy2 5 1 21", "call Player revolverFire");
        Assert.Equal(50, Get<v_AIController>("Enemy2").currentHealth);
        Do("wait 0.9");
        Assert.Null(O("BloodSplash(Clone)"));
        Assert.False(Shown("Player/MuzzleFlash"));
        // Out of range of both, the shot has no target.
        Do("move Player 0 1 -20", "call Player revolverFire");
        Assert.Equal(50, Get<v_AIController>("Enemy1").currentHealth);
    }

    [Fact]
    public void MasterBladeIsReportedAndGone()
    {
        // The master blade counts one collected item and is destroyed within 0.1 seconds.
        Do("load 5", "enter Blade_level3 Player", "wait 0.1");
        Assert.Equal(1, Get<GameManager>("UIElementsCanvas/GameManager").ItemsCollected);
        Assert.Null(O("Blade_level3"));
    }

    [Fact]
    public void CctvLocksThePanelUntilClosed()
    {
        Play(4);
        Do("enter CctvCamera Player");
        Assert.True(Shown("UIElementsCanvas/PanelLock"));
        Assert.False(Shown("UIElementsCanvas/CustomControls"));
        Do(MS + "showPanelLock false");
        Assert.False(Shown("UIElementsCanvas/PanelLock") || Shown("CctvCamera"));
        Assert.True(Shown("UIElementsCanvas/CustomControls"));
    }

    [Fact]
    public void LevelResetReloadsTheScene()
    {
        // The reload brings back build index 4 with the pick-ups hidden again, as in a fresh
        // scene.
        Do("load 4", MS + "ShowPickUps true", "click UIElementsCanvas/LevelReset", "wait 0.1");
        Assert.Equal(4, SceneManager.GetActiveScene().buildIndex);
        Assert.False(Shown("PickUps"));
    }

    [Fact]
    public void MenuLoadsScenesAndUrls()
    {
        Do("load Menu");
        // Time is stopped first so that SceneLoad is seen setting it back to 1. The 0.1-second
        // wait lets the pending load take effect.
        Time.timeScale = 0;
        Do("call SceneAndURLLoader SceneLoad Level3");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Shown("SceneAndURLLoader/PauseMenu"));
        Do("call SceneAndURLLoader LoadURL https://example.org/more", "wait 0.1");
        Assert.Equal("https://example.org/more", Application.openedURL);
        Assert.Equal("Level3", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void MouseClickPlacesTheTarget()
    {
        // The camera looks straight down, so screen (12, -7) is world x 12, z -7. The marker is
        // expected there at height 1.5, as the Walker's target.
        Do("load 2", "mouse 12 -7");
        Assert.Equal(new Vector3(12, 1.5f, -7), O("TargetMarker").transform.position);
        Assert.Same(O("TargetMarker").transform, Get<AICharacterControl>("Walker").target);
    }
}
