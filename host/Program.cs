// The start outside Unity: does Unity's part (scene list, frame loop, a player's typed input) and nothing more.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Fixed frame length of one thirtieth of a second. Wait turns seconds into frames with it, so
    /// "wait 0.5" runs 15 frames.
    /// </summary>
    const float Step = 1f / 30f;
    /// <summary>
    /// Last scene name printed. It starts empty, so the first frame after loading prints the loaded
    /// scene.
    /// </summary>
    static string scene = "";

    static void Main()
    {
        Start();
        string line;
        // Reads commands until input ends or a frame has asked the game to quit.
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            // At most two parts: the command word, then the rest of the line as its argument.
            string[] a = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (a.Length == 0) continue;
            Console.WriteLine("> " + line.Trim());
            string arg = a.Length > 1 ? a[1].Trim() : "";
            if (a[0] == "quit") break;
            else if (a[0] == "key") Key(arg);
            else if (a[0] == "click") Click(arg);
            else if (a[0] == "wait") Wait(float.Parse(arg, CultureInfo.InvariantCulture));
            else if (a[0] == "show") Show();
            else Console.WriteLine("commands: key K | click Path/Under/UIRoot | wait S | show | quit");
        }
        if (Application.quitRequested) Console.WriteLine("The game exited.");
    }

    // Unity's part at launch: the build's scene list, the start placed in "Login", scene 0 loaded.
    public static void Start()
    {
        // Login comes first in the list, so LoadScene(0) below opens it.
        SceneManager.SetBuildScenes("Login", "demo");
        // Scene "Login" holds the start: one object carrying GameStart and UIF_Launch with its child "Company".
        SceneManager.sceneFiller = s => { if (s.name == "Login") UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Panels/Launch")); };
        SceneManager.LoadScene(0);
        // One frame runs so the start scene is set up and its name printed before the first
        // command.
        Run(1);
    }

    public static void Wait(float seconds)
    {
        // Rounded to whole frames: 0.1 s gives 3 frames, and 0.01 s gives 0, so nothing runs.
        Run((int)Math.Round(seconds / Step));
    }

    public static void Run(int frames)
    {
        // Stops early once a frame requests quit.
        for (int i = 0; i < frames && !Application.quitRequested; i++)
        {
            EngineLoop.Frame(Step);
            if (SceneManager.GetActiveScene().name != scene) Console.WriteLine("scene: " + (scene = SceneManager.GetActiveScene().name));
        }
    }

    public static void Key(string name)
    {
        KeyCode k;
        // Case-insensitive name of a KeyCode member, so "escape" matches KeyCode.Escape.
        if (!Enum.TryParse(name, true, out k)) { Console.WriteLine("no key " + name); return; }
        // Held for one frame, then released for one frame, so the press and the release each land
        // on their own frame.
        Input.SetKey(k, true);
        Run(1);
        Input.SetKey(k, false);
        Run(1);
    }

    public static void Click(string path)
    {
        Transform t = ResMgr.UIRoot;
        // Walks the path one segment at a time from UIRoot. The first active child named like the
        // segment, or like it plus "(Clone)", is taken.
        foreach (string n in path.Split('/'))
        {
            Transform next = null;
            // The t check stops all later segments once one has failed, leaving t null.
            for (int i = 0; t && i < t.childCount && !next; i++)
            {
                Transform c = t.GetChild(i);
                if ((c.name == n || c.name == n + "(Clone)") && c.gameObject.activeInHierarchy) next = c;
            }
            t = next;
        }
        if (!t) { Console.WriteLine("nothing active at " + path); return; }
        PointerSim.Click(t.gameObject);
        Run(1);
    }

    public static void Show()
    {
        foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
        {
            string p = text.name;
            // The path stops at UIRoot. Texts outside it get their full path up to the scene root.
            for (Transform t = text.transform.parent; t && t != ResMgr.UIRoot; t = t.parent) p = t.name + "/" + p;
            Console.WriteLine("  " + p + ": " + text.text);
        }
    }
}
