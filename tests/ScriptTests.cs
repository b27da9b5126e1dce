/*
 * Runs single scripts on objects built in code, stepping frames by hand. Load registers a scene
 * whose build action makes the objects, then carries out its load. Engine.Run then advances time,
 * and each test calls the scripts' methods or sends their messages directly.
 */
using System;
using Invector;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is one static world, so the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Scripts on objects built in the test, the engine stand-in running the frames.
public class ScriptTests
{
    /// <summary>
    /// The scene must be added first, because LoadScene by name throws for a name that is not in
    /// the build. The load only becomes pending, so Run(0) carries it out before the test reads the
    /// built objects.
    /// </summary>
    static void Load(string name, Action build)
    {
        Engine.AddScene(name, build);
        SceneManager.LoadScene(name);
        Engine.Run(0);
    }

    [Fact]
    public void AccelerateFollowsTheButton()
    {
        Accelerate accelerate = null;
        Load("Accelerate", () => accelerate = new GameObject("Accelerate").AddComponent<Accelerate>());
        accelerate.SetButtonDown();
        Assert.Equal(1, accelerate.Accelerate_Speed);
        accelerate.SetButtonUp();
        Assert.Equal(0, accelerate.Accelerate_Speed);
    }

    [Fact]
    public void BladeRangeReturnsTheNearestEnemyUnder15Units()
    {
        BladeRange range = null;
        GameObject near = null, far = null, crate = null;
        Load("BladeRange", () =>
        {
            range = new GameObject("Player").AddComponent<BladeRange>();
            // The names run against the distances. Far sits at z 3 and Near at z 6, so Far is
            // closest first. Moved to z 20, past the 15-unit range, Far gives way to Near.
            near = Enemy("Near", 6);
            far = Enemy("Far", 3);
            crate = new GameObject("Crate");
            crate.AddComponent<BoxCollider>();
        });
        GameObject Enemy(string name, float z)
        {
            var enemy = new GameObject(name);
            enemy.AddComponent<CapsuleCollider>();
            enemy.AddComponent<v_AIController>();
            enemy.transform.position = new Vector3(0, 0, z);
            return enemy;
        }
        // The crate has a collider but no enemy script and is never returned. Once Far is
        // destroyed and Near leaves, the list is expected empty.
        foreach (var o in new[] { near, far, crate }) range.SendMessage("OnTriggerEnter", o.GetComponent<Collider>());
        Assert.Same(far, range.ClosestEnemy());
        far.transform.position = new Vector3(0, 0, 20);
        Assert.Same(near, range.ClosestEnemy());
        UnityEngine.Object.Destroy(far);
        Engine.Run(0.1f);
        Assert.Same(near, range.ClosestEnemy());
        range.SendMessage("OnTriggerExit", near.GetComponent<Collider>());
        Assert.Null(range.ClosestEnemy());
        Assert.Empty(range.EnemyInSphere);
    }

    [Fact]
    public void MusicStartsNormalAndToggles()
    {
        AudioManager music = null;
        Load("Music", () =>
        {
            var o = new GameObject("GameManager");
            o.AddComponent<AudioSource>();
            music = o.AddComponent<AudioManager>();
            music.NormalModeSound = new AudioClip { name = "Normal" };
            music.CrouchModeSound = new AudioClip { name = "Crouch" };
            music.RunningModeSound = new AudioClip { name = "Run" };
            music.AlarmModeSound = new AudioClip { name = "Alarm" };
        });
        var source = music.GetComponent<AudioSource>();
        // The first 0.02 seconds start Normal. RunMusic while crouching keeps Crouch. After a
        // second CrouchMusic, RunMusic is expected to toggle between Run and Normal.
        Engine.Run(0.02f);
        Assert.Equal("Normal", source.clip.name);
        Assert.True(source.isPlaying);
        music.CrouchMusic();
        Assert.Equal("Crouch", source.clip.name);
        music.RunMusic();
        Assert.Equal("Crouch", source.clip.name);
        music.CrouchMusic();
        music.RunMusic();
        Assert.Equal("Run", source.clip.name);
        music.RunMusic();
        Assert.Equal("Normal", source.clip.name);
        music.AlarmMusic();
        Assert.Equal("Alarm", source.clip.name);
    }

    [Fact]
    public void NextCameraActivatesOnlyTheNextAndWraps()
    {
        CameraSwitch cameras = null;
        Load("Cameras", () =>
        {
            cameras = new GameObject("CameraSwitch").AddComponent<CameraSwitch>();
            cameras.objects = new[] { new GameObject("Front"), new GameObject("Engine"), new GameObject("Wheels") };
            cameras.text = new GameObject("Text").AddComponent<Text>();
        });
        // The label starts with the first object's name. Three NextCamera calls go from index 0 to
        // 1 to 2 and wrap back to 0.
        Assert.Equal("Front", cameras.text.text);
        cameras.NextCamera();
        Assert.Equal(new[] { false, true, false }, Array.ConvertAll(cameras.objects, o => o.activeSelf));
        cameras.NextCamera();
        cameras.NextCamera();
        Assert.Equal(new[] { true, false, false }, Array.ConvertAll(cameras.objects, o => o.activeSelf));
        Assert.Equal("Front", cameras.text.text);
    }

    [Fact]
    public void CubesFallAndGo()
    {
        GameObject five = null, twelve = null;
        Load("Cubes", () =>
        {
            five = new GameObject("Cube (5)");
            five.AddComponent<Cube>();
            twelve = new GameObject("Cube (12)");
            twelve.AddComponent<Cube>();
        });
        // Cube (5) gets its rigidbody between 2.9 and 3.1 seconds and is gone by 13.1. Cube (12)
        // gets its rigidbody between 3.1 and 6.1 seconds, is still there at 13.1 and is gone by
        // 16.1.
        Engine.Run(2.9f);
        Assert.Null(five.GetComponent<Rigidbody>());
        Engine.Run(0.2f);
        Assert.NotNull(five.GetComponent<Rigidbody>());
        Assert.Null(twelve.GetComponent<Rigidbody>());
        Engine.Run(3);
        Assert.NotNull(twelve.GetComponent<Rigidbody>());
        Engine.Run(7);
        Assert.False(five);
        Assert.True(twelve);
        Engine.Run(3);
        Assert.False(twelve);
    }
}
