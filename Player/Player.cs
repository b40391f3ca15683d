// The host's part, in place of the Unity player: it builds the scenes and prefabs (Scenes.cs), runs
// the frames, and reads a user's actions as typed commands, one a line.
using System;
using System.Linq;
using Spine.Unity;
using UnityEngine;

public static partial class Player
{
    /// <summary>
    /// Each input line goes to Do, which also runs a frame; the loop stops at end of input or once
    /// Do returns false for quit.
    /// </summary>
    public static void Main()
    {
        Start();
        string line;
        while ((line = Console.ReadLine()) != null && Do(line)) { }
        // Unity writes the preferences when the program quits.
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Build must come first, because it fills Engine.scenes, where Load looks the name up; the
    /// frame after Load then wakes and starts the new scene's behaviours.
    /// </summary>
    public static void Start(string scene = "Splash")
    {
        Build();
        Engine.Load(scene);
        Engine.Frame();
    }

    /// <summary>
    /// Carries out one command, then runs one frame; false once the user quits.
    /// </summary>
    public static bool Do(string command)
    {
        var words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // A blank line changes nothing and runs no frame.
        if (words.Length == 0) return true;
        try
        {
            switch (words[0])
            {
                case "quit": return false;
                case "look": Look(); break;
                case "tap": Tap(words[1]); break;
                // The seconds become frames at 60 a second, and Do runs one more frame after the
                // switch, so wait 0.5 runs 30 + 1 = 31 frames.
                case "wait": for (var i = Engine.Frames(float.Parse(words[1])); i > 0; i--) Engine.Frame(); break;
                case "hit": Touch(words, "OnCollisionEnter2D", other => new Collision2D(other)); break;
                case "enter": case "stay": case "exit":
                    // The trigger message is built from the command word, so stay gives
                    // OnTriggerStay2D.
                    Touch(words, "OnTrigger" + char.ToUpper(words[0][0]) + words[0].Substring(1) + "2D", other => other.GetComponent<Collider2D>());
                    break;
                case "drag": Find(words[1]).SendMessage("OnMouseDrag"); break;
                default: Console.WriteLine("commands: look, tap NAME, wait SECONDS, hit A B, enter A B, stay A B, exit A B, drag NAME, quit"); break;
            }
        }
        catch (Exception e) when (e is ArgumentException || e is IndexOutOfRangeException || e is FormatException)
        {
            Console.WriteLine(e.Message);
        }
        Engine.Frame();
        return true;
    }

    /// <summary>
    /// The active object of that name; NAME#2 is the second of several.
    /// </summary>
    public static GameObject Find(string name)
    {
        var parts = name.Split('#');
        // For zombie#2, nth is 2, so Skip(1) passes the first match in the order of
        // Engine.Objects; text after # that is not a number throws FormatException, which Do
        // catches.
        var nth = parts.Length > 1 ? int.Parse(parts[1]) : 1;
        return Engine.Objects().Where(o => o.name == parts[0]).Skip(nth - 1).FirstOrDefault()
            ?? throw new ArgumentException("no active object " + name);
    }

    static void Tap(string name)
    {
        var button = Find(name).GetComponent<UIButton>() ?? throw new ArgumentException(name + " is not a button");
        // A disabled BoxCollider reads as locked; a button with no Collider gives null, not false,
        // so it is tapped.
        if (button.GetComponent<Collider>()?.enabled == false) Console.WriteLine(name + " is locked");
        else button.onClick();
    }

    static void Touch(string[] words, string message, Func<GameObject, object> of)
    {
        GameObject a = Find(words[1]), b = Find(words[2]);
        // Each object gets the message with the other as its argument, wrapped by of: a
        // Collision2D for hit, or the other object's Collider2D for the trigger commands.
        a.SendMessage(message, of(b));
        b.SendMessage(message, of(a));
    }

    static void Look()
    {
        Console.WriteLine("scene " + Engine.scene + ", volume " + AudioListener.volume);
        foreach (var o in Engine.Objects())
            foreach (var c in o.GetComponents<Component>())
            {
                // The first matching case wins, and a component that matches no case gives null
                // and prints nothing.
                var shown = c switch
                {
                    UILabel l => "\"" + l.text + "\"",
                    UIButton b => "button" + (b.normalSprite == null ? "" : " " + b.normalSprite) + (b.defaultColor.Equals(Color.white) ? "" : " " + b.defaultColor)
                        + (o.GetComponent<Collider>()?.enabled == false ? " locked" : ""),
                    SpriteRenderer s when s.sprite != null => "sprite " + s.sprite.name,
                    UITweener t when t.enabled => t.GetType().Name + " playing",
                    AudioSource a when a.isPlaying => "playing " + a.clip.name,
                    SkeletonAnimation s => "skin " + s.skeleton.skin + ", animation " + s.state.animation,
                    _ => null
                };
                if (shown != null) Console.WriteLine(o.name + ": " + shown);
            }
    }
}
