// The console player: does the host's part for the game on the Unity stand-in. It loads the start scene
// (one GameObject carrying Main), runs the frame loop and hands the user's commands to the stand-in.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Console host that starts the game, then reads one command per input line until end of input or
/// quit, running engine frames through EngineLoop for each command.
/// </summary>
static class Program
{
    static int Main(string[] args)
    {
        // --save DIR picks the save folder; without it, or when --save is the last word, the
        // folder is save under the working directory.
        int saveArg = Array.IndexOf(args, "--save");
        string saveDir = saveArg >= 0 && saveArg + 1 < args.Length ? args[saveArg + 1] : "save";
        Directory.CreateDirectory(saveDir);
        Application.persistentDataPath = Path.GetFullPath(saveDir);
        Application.logMessageReceived += (condition, stack, type) => Console.WriteLine($"[{type}] {condition}");
        // This is registered before LoadScene so the handler already hears scene 0 load; any other
        // build index gets no Main.
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            if (scene.buildIndex == 0) new GameObject("Main").AddComponent<global::Main>();
        };
        SceneManager.LoadScene(0);
        // Half a second of frames runs before the first command, so Main's Awake and Start, and
        // the panels they open, have already happened.
        EngineLoop.Run(0.5f);

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Words are split on spaces with empty ones dropped, so a blank line is skipped and
            // not echoed.
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            Console.WriteLine("> " + line.Trim());
            switch (words[0])
            {
                case "wait": EngineLoop.Run(Number(words[1])); break;
                case "frame": EngineLoop.Frames(words.Length > 1 ? int.Parse(words[1]) : 1); break;
                case "click": Deliver(words[1], go => PointerInput.Click(go)); break;
                case "tree": foreach (GameObject root in EngineLoop.RootObjects) Print(root.transform, 0); break;
                case "quit": EngineLoop.Quit(); return 0;
                default: Console.WriteLine("commands: wait S, frame N, click NAME, tree, quit"); break;
            }
        }
        EngineLoop.Quit();
        return 0;
    }

    /// <summary>
    /// Invariant culture, so "0.5" parses the same under any locale.
    /// </summary>
    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    static void Deliver(string name, Func<GameObject, bool> send)
    {
        GameObject target = Find(name);
        // The target is looked up before the step and sent to inside it. Unity's object test skips
        // a target that Find did not find, which Find has already reported. A false result from
        // send is reported here.
        EngineLoop.Step(() => { if (target && !send(target)) Console.WriteLine("nothing to click on " + name); });
    }

    /// <summary>
    /// The first active object whose name, or whose path's end, is the given name or path.
    /// </summary>
    static GameObject Find(string nameOrPath)
    {
        // PathOf gives /root/.../name, so a name matches only a whole last segment. For
        // /A/pzl1/btnA, both btnA and pzl1/btnA match, but nA does not. The first match in
        // GetComponentsInChildren order wins.
        var found = EngineLoop.RootObjects.SelectMany(Active).FirstOrDefault(t => PathOf(t).EndsWith("/" + nameOrPath));
        if (!found) Console.WriteLine("no active object " + nameOrPath);
        return found ? found.gameObject : null;
    }

    static IEnumerable<Transform> Active(GameObject root) =>
        root.GetComponentsInChildren<Transform>(false).Where(t => t.gameObject.activeInHierarchy);

    /// <summary>
    /// The path is built recursively from the root down, for example /A/pzl1/btnA for btnA under
    /// pzl1 under root A.
    /// </summary>
    static string PathOf(Transform t) => t.parent ? PathOf(t.parent) + "/" + t.name : "/" + t.name;

    static void Print(Transform t, int depth)
    {
        // An inactive object hides its whole subtree, not just its own line.
        if (!t.gameObject.activeInHierarchy) return;
        var parts = new List<string> { new string(' ', depth * 2) + t.name };
        var text = t.GetComponent<Text>();
        if (text) parts.Add($"\"{text.text}\"");
        var image = t.GetComponent<Image>();
        if (image && image.sprite) parts.Add("sprite=" + image.sprite.name);
        var button = t.GetComponent<Button>();
        if (button) parts.Add(button.interactable ? "[button]" : "[button, disabled]");
        foreach (var audio in t.GetComponents<AudioSource>())
            if (audio.isPlaying) parts.Add($"audio={audio.clip.name} volume={audio.volume:0.00}" + (audio.mute ? " muted" : ""));
        Console.WriteLine(string.Join(" ", parts));
        for (int i = 0; i < t.childCount; i++) Print(t.GetChild(i), depth + 1);
    }
}
