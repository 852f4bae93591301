// The start: does the Unity player's part. It makes the object with GameMain, runs frames at 30 a second and
// hands on a player's taps, read from standard input one a line (see README.md).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

static class Program
{
    /// <summary>
    /// One frame lasts 1/30 s, and each PlayerLoop.Step advances exactly one frame of this length.
    /// </summary>
    const float Frame = 1f / 30;

    static int Main(string[] args)
    {
        // Arguments are read in pairs, and i + 1 < args.Length keeps the value after "--screen" in
        // range. A value such as "1080x1920" becomes SetResolution(1080, 1920, true).
        for (int i = 0; i + 1 < args.Length; i++)
            if (args[i] == "--screen")
            {
                string[] size = args[i + 1].Split('x');
                Screen.SetResolution(int.Parse(size[0]), int.Parse(size[1]), true);
            }

        new GameObject("GameMain").AddComponent<GameMain>();
        // One frame is stepped before the first command is read.
        PlayerLoop.Step(Frame);

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Splitting into at most two pieces keeps inner spaces in the rest of the line, so
            // paths and JSON that contain spaces stay whole.
            string[] words = line.Trim().Split(' ', 2);
            string rest = words.Length > 1 ? words[1].Trim() : "";
            switch (words[0])
            {
                // A blank or all-space line does nothing.
                case "": break;
                case "quit": PlayerLoop.Quit(); return 0;
                case "wait":
                    // Seconds become whole frames, so "wait 1" steps 30 frames and "wait 0.1"
                    // steps 3. The invariant culture means "0.5" parses in any locale.
                    int frames = (int)Math.Round(float.Parse(rest, CultureInfo.InvariantCulture) / Frame);
                    for (int f = 0; f < frames; f++) PlayerLoop.Step(Frame);
                    break;
                case "show": Show(rest); break;
                case "tap": Tap(rest); break;
                case "touch":
                    string[] xy = rest.Split(' ');
                    var point = new Vector2(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture));
                    // The pointer-up goes to the EventTrigger on MainWindow's etCtrl, at the given
                    // screen point.
                    Find("UIRootTwoD/MainWindow/etCtrl").GetComponent<EventTrigger>().OnPointerUp(new PointerEventData { position = point });
                    break;
                case "event":
                    // The argument starts at the first " {", and the brace and everything after it
                    // are passed on. The last space before that splits the object path from the
                    // method name. For example, "event Root/Btn OnShow {\"id\":3}" sends OnShow to
                    // Root/Btn with "{\"id\":3}". Without JSON the argument is null.
                    int json = rest.IndexOf(" {");
                    string arg = json < 0 ? null : rest.Substring(json + 1);
                    if (json >= 0) rest = rest.Substring(0, json);
                    int space = rest.LastIndexOf(' ');
                    GameObject target = Find(rest.Substring(0, space));
                    if (target != null) target.SendMessage(rest.Substring(space + 1), arg);
                    break;
                // Unknown commands are reported on standard error, and reading goes on.
                default: Console.Error.WriteLine("unknown command: " + line); break;
            }
        }
        // End of input quits the player loop, the same as "quit".
        PlayerLoop.Quit();
        return 0;
    }

    /// <summary>
    /// A Button on the object itself wins and is clicked only if it is enabled. Otherwise an
    /// EventTrigger on the object gets a pointer-up at the object's position. Every refusal is
    /// written to standard error.
    /// </summary>
    static void Tap(string path)
    {
        GameObject go = Find(path);
        if (go == null) return;
        if (!go.activeInHierarchy) { Console.Error.WriteLine("tap: " + path + " is not shown"); return; }
        // GetComponentsInChildren also returns components on descendants, and this filter keeps
        // only the one on go itself.
        var button = go.GetComponentsInChildren<Button>().FirstOrDefault(b => b.gameObject == go);
        if (button != null)
        {
            if (button.enabled) button.onClick.Invoke();
            else Console.Error.WriteLine("tap: " + path + " is not enabled");
            return;
        }
        var trigger = go.GetComponentsInChildren<EventTrigger>().FirstOrDefault(t => t.gameObject == go);
        if (trigger != null) trigger.OnPointerUp(new PointerEventData { position = go.transform.position });
        else Console.Error.WriteLine("tap: " + path + " takes no tap");
    }

    /// <summary>Each active Text under the path, or on the whole screen.</summary>
    static void Show(string path)
    {
        // An empty path lists texts under every root. Otherwise there is one top, which is null
        // when Find has already reported a miss, and it is skipped.
        IEnumerable<GameObject> tops = path == "" ? GameObject.Roots.ToArray() : new[] { Find(path) };
        foreach (GameObject top in tops)
        {
            if (top == null) continue;
            foreach (Text text in top.GetComponentsInChildren<Text>())
                if (text.gameObject.activeInHierarchy && !string.IsNullOrEmpty(text.text))
                    Console.WriteLine(PathOf(text.transform) + ": " + text.text.Replace("\n", " "));
        }
    }

    /// <summary>
    /// Builds the path that Find reads back: names from the root joined by "/". "[N]" is added only
    /// when siblings share a name, with N the position among them. For example, the third of three
    /// "Item" children gives "Root/List/Item[2]".
    /// </summary>
    static string PathOf(Transform t)
    {
        // A root has no parent, so the scene roots are its siblings.
        IEnumerable<Transform> siblings = t.parent != null ? t.parent.Cast<Transform>() : GameObject.Roots.Select(g => g.transform);
        var same = siblings.Where(s => s.name == t.name).ToList();
        string part = same.Count > 1 ? t.name + "[" + same.IndexOf(t) + "]" : t.name;
        return t.parent == null ? part : PathOf(t.parent) + "/" + part;
    }

    /// <summary>
    /// A hierarchy path from a root object; "name[N]" is the N-th child of that name, from 0. A name may hold "/"
    /// (the pool names its objects so): the longest name that fits is taken.
    /// </summary>
    static GameObject Find(string path)
    {
        IEnumerable<Transform> level = GameObject.Roots.Select(g => g.transform);
        string[] parts = path.Split('/');
        Transform found = null;
        for (int i = 0; i < parts.Length;)
        {
            found = null;
            // The longest join of the remaining parts is tried first, then one part shorter, so a
            // child named "Ant/3" matches "Ant/3" before "Ant" is tried.
            for (int j = parts.Length; j > i && found == null; j--)
            {
                string name = string.Join("/", parts, i, j - i);
                int index = 0, open = name.LastIndexOf('[');
                // A trailing "[N]" is read as an index. The check open > 0 keeps a name that
                // starts with "[" whole. A failed parse leaves index 0 and the name unchanged.
                if (open > 0 && name.EndsWith("]") && int.TryParse(name.Substring(open + 1, name.Length - open - 2), out index))
                    name = name.Substring(0, open);
                found = level.Where(t => t.name == name).Skip(index).FirstOrDefault();
                if (found != null) i = j;
            }
            // A step with no match reports the whole path and returns null, so callers must check
            // for null.
            if (found == null) { Console.Error.WriteLine("no object at " + path); return null; }
            // Enumerating a Transform yields its children, which become the next level to search.
            level = found.Cast<Transform>();
        }
        return found.gameObject;
    }
}
