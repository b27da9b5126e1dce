// The host example: it does the engine's part of starting the game. It loads scene 0 (or the
// scene named by the argument), then takes a player's inputs as typed commands, one a line.
using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main(string[] args)
    {
        // Engine.Load picks the scene by build index from this list, so it must be filled before
        // the first load.
        Scenes.Register();
        Execute("load " + (args.Length > 0 ? args[0] : "0"));
        string line;
        while ((line = Console.ReadLine()) != null) Execute(line);
    }

    /// <summary>Carries out one command; a wrong one prints one error line.</summary>
    public static void Execute(string line)
    {
        // A quoted run stays one word with its quotes trimmed: call Hints SetText "two words"
        // gives call, Hints, SetText and two words.
        var words = Regex.Matches(line, "\"[^\"]*\"|\\S+").Select(m => m.Value.Trim('"')).ToArray();
        if (words.Length == 0) return;
        // A missing word throws IndexOutOfRangeException here, and the catch prints it like any
        // other error.
        try
        {
            switch (words[0])
            {
                case "load":
                    // A number is a build index, so "load 3" opens Level3; any other word is taken
                    // as a scene name.
                    if (int.TryParse(words[1], out int index)) SceneManager.LoadScene(index);
                    else SceneManager.LoadScene(words[1]);
                    // Run first loads the waiting scene, then one fixed step lets every new
                    // script's Start run.
                    Engine.Run(Engine.FixedStep);
                    break;
                case "wait":
                    // Seconds become whole frames: "wait 1" runs 50 frames of 0.02 s.
                    Engine.Run(Number(words[1]));
                    break;
                case "call":
                    // The optional fourth word is passed as text; Engine.Message converts it to
                    // the receiver's parameter type, so "call X SetFlag true" reaches a bool
                    // parameter.
                    Active(words[1]).SendMessage(words[2], words.Length > 3 ? words[3] : null);
                    break;
                case "click":
                    foreach (var handler in Active(words[1]).GetComponents<IPointerClickHandler>())
                        handler.OnPointerClick(new PointerEventData());
                    break;
                case "mouse":
                    Input.Click(Number(words[1]), Number(words[2]));
                    // One frame lets scripts see the press; Engine.Frame clears Input.mouseDown
                    // after Update, so the press lasts only that frame.
                    Engine.Run(Engine.FixedStep);
                    break;
                case "enter":
                case "stay":
                case "exit":
                    var other = Found(words[2]).GetComponent<Collider>() ?? throw new ArgumentException(words[2] + " has no collider");
                    Active(words[1]).SendMessage("OnTrigger" + char.ToUpper(words[0][0]) + words[0].Substring(1), other);
                    break;
                case "move":
                    Found(words[1]).transform.position = new Vector3(Number(words[2]), Number(words[3]), Number(words[4]));
                    break;
                case "pref":
                    // A number is saved as one unless the key already holds a text.
                    if (words.Length > 2 && int.TryParse(words[2], out int number) && PlayerPrefs.GetString(words[1]) == "") PlayerPrefs.SetInt(words[1], number);
                    else if (words.Length > 2) PlayerPrefs.SetString(words[1], words[2]);
                    // On reading back, a non-empty text wins and otherwise the int is printed;
                    // with only a key, nothing is stored and the value is just shown.
                    Console.WriteLine(words[1] + " = " + (PlayerPrefs.GetString(words[1]) is var text && text != "" ? text : PlayerPrefs.GetInt(words[1]).ToString()));
                    break;
                case "show":
                    Console.WriteLine(Show(Found(words[1])));
                    break;
                default:
                    throw new ArgumentException("unknown command " + words[0]);
            }
        }
        catch (Exception e)
        {
            // Methods reached through SendMessage run by reflection, which wraps their exceptions,
            // so the inner message is the one printed.
            Console.WriteLine("error: " + (e.InnerException ?? e).Message);
        }
    }

    static float Number(string word) => float.Parse(word, System.Globalization.CultureInfo.InvariantCulture);

    static GameObject Found(string path) => Engine.Find(path) ?? throw new ArgumentException("no object " + path);

    static GameObject Active(string path) =>
        Found(path) is var o && o.activeInHierarchy ? o : throw new ArgumentException(path + " is not active");

    /// <summary>What the screen shows of an object.</summary>
    public static string Show(GameObject o)
    {
        var shown = (o.activeInHierarchy ? "active" : "inactive") + " at " + o.transform.position;
        foreach (var c in o.GetComponents<Component>())
        {
            // Each component adds text only for the first type it matches; other components and
            // disabled scripts add nothing.
            if (c is Text text) shown += " text \"" + text.text + "\"";
            else if (c is Image image) shown += " fill " + image.fillAmount.ToString("F2") + (image.enabled ? "" : " (hidden)");
            else if (c is Animator animator) shown += " animator {" + string.Join(", ", animator.values.Select(v => v.Key + "=" + v.Value)) + "}";
            else if (c is AudioSource audio) shown += " clip " + audio.clip?.name + (audio.isPlaying ? " playing" : "");
            else if (c is MonoBehaviour script && script.enabled) shown += " " + script.GetType().Name;
        }
        return o.name + ": " + shown;
    }
}
