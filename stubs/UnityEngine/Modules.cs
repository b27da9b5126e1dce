// Stand-in for the Unity engine's modules that the scripts name: UI (Text, Image), EventSystems
// (pointer clicks), SceneManagement (the scenes the host registers, in build order), AI (the
// navigation agent) and Advertisements.
using System;
using System.Linq;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        float fill = 1;
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public Scene(int buildIndex, string name) { this.buildIndex = buildIndex; this.name = name; }
        public int buildIndex { get; }
        public string name { get; }
        public string path => "Assets/Scenes/" + name + ".unity";
    }

    public static class SceneManager
    {
        internal static Scene active;
        public static Scene GetActiveScene() => active;
        public static Scene GetSceneAt(int index) => active;

        // The load takes effect at the end of the frame.
        public static void LoadScene(int sceneBuildIndex)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= Engine.scenes.Count) throw new ArgumentException("Scene " + sceneBuildIndex + " is not in the build");
            Engine.pending = sceneBuildIndex;
        }

        public static void LoadScene(string sceneName) =>
            LoadScene(Engine.scenes.FindIndex(s => s.name == sceneName || new Scene(0, s.name).path == sceneName));
    }
}

namespace UnityEngine.AI
{
    public sealed class NavMeshAgent : Behaviour
    {
        public bool isStopped;
        public void Stop() => isStopped = true;
    }
}

namespace UnityEngine.Advertisements
{
    // Only named by a using directive; no ads are shown.
    public static class Advertisement { }
}
