// The start: loads StartScenes, then runs the typed commands, one a line, in frames of 1/30 s of
// game time. Tests drive the game through the same Host.
using System;
using System.Globalization;
using KBEngine;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Keeps no state of its own: commands act on the scene that Start loaded and on the static
/// GameServer.instance, so Start has to run before Run.
/// </summary>
public static class Host
{
    /// <summary>A fresh engine, event table, PlayerPrefs and server, then StartScenes.</summary>
    public static void Start()
    {
        Engine.Reset();
        Event.clear();
        GameServer.instance = new GameServer();
        Scenes.Register();
        Engine.LoadScene("StartScenes");
        Engine.Frame();
    }

    /// <summary>The T on the active object named NAME, or at the path NAME.</summary>
    public static T Find<T>(string name) where T : Component
    {
        // A name that matches no object gives null here, and the command using it then throws
        // NullReferenceException, which Main reports as "cannot run".
        return GameObject.Find(name)?.GetComponent<T>();
    }

    public static void Run(string line)
    {
        // The split keeps at most three parts, so typed text keeps its spaces: "type InputField
        // hello world" gives words[2] = "hello world".
        string[] words = line.Trim().Split(' ', 3);
        string name = words.Length > 1 ? words[1] : "";
        switch (words[0])
        {
            // wait, key and show return at once, while the five commands that act on the scene
            // fall through to the Engine.Frame call after the switch; a bad number throws
            // FormatException.
            case "wait": Engine.Run(float.Parse(name, CultureInfo.InvariantCulture)); return;
            // An unknown key name makes Enum.Parse throw ArgumentException.
            case "key": Engine.Key(Enum.Parse<KeyCode>(name)); return;
            case "show": Show(Find<Transform>("Canvas"), ""); return;
            case "disconnect": GameServer.instance.Disconnect(); break;
            case "click": Find<Button>(name).onClick.Invoke(); break;
            case "type": Find<InputField>(name).text = words.Length > 2 ? words[2] : ""; break;
            case "press": Find<EventTrigger>(name).pointerDown.Invoke(); break;
            case "release": Find<EventTrigger>(name).pointerUp.Invoke(); break;
            case "": return;
            default: Console.WriteLine("commands: wait S, click NAME, type NAME TEXT, press NAME, release NAME, key NAME, show, disconnect"); return;
        }
        Engine.Frame();
    }

    static void Show(Transform t, string indent)
    {
        if (indent == "") Console.WriteLine("scene: " + Engine.Scene);
        string line = indent + t.name;
        if (t.GetComponent<Text>() != null) line += ": " + t.GetComponent<Text>().text;
        if (t.GetComponent<InputField>() != null) line += ": " + t.GetComponent<InputField>().text;
        Graphic graphic = t.GetComponent<Graphic>();
        // Alpha is printed only below 1, with two decimals: a label faded to half prints " (alpha
        // 0.50)".
        if (graphic != null && graphic.color.a < 1) line += string.Format(CultureInfo.InvariantCulture, " (alpha {0:0.00})", graphic.color.a);
        Console.WriteLine(line);
        // Inactive children are skipped with their whole subtree, and each depth adds two spaces.
        for (int i = 0; i < t.childCount; i++)
            if (t.GetChild(i).gameObject.activeSelf) Show(t.GetChild(i), indent + "  ");
    }

    static void Main()
    {
        Start();
        string line;
        while (!Engine.Quit && (line = Console.ReadLine()) != null)
        {
            // Only the three caught exception types are reported and skipped; any other ends the
            // program.
            try { Run(line); }
            catch (Exception e) when (e is NullReferenceException || e is FormatException || e is ArgumentException) { Console.WriteLine("cannot run: " + line); }
        }
    }
}
