// The start: does the engine's part for the game and no more. It builds scene 0 (the main menu) and
// scene 1 (the game) from plain scene values with blank placeholder art, runs the frames and passes
// typed commands on, one a line, until the end of standard input.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        // Start builds the menu and runs one frame first, so a first command such as click already
        // finds the controls the menu drew; the loop ends when ReadLine returns null at the end of
        // input.
        Start();
        for (string line; (line = Console.ReadLine()) != null;)
            Run(line);
    }

    public static void Start()
    {
        // Index 0 gives the menu and every other index gives the game, so Application.LoadLevel(1)
        // from a script, or any higher index, builds the game scene.
        Engine.buildScene = index =>
        {
            if (index == 0)
                Scenes.Menu();
            else
                Scenes.Game();
        };
        // Input is reset to no buttons, keys or axes held, so calling Start again begins from the
        // same state.
        Input.buttons = new bool[3];
        Input.keys.Clear();
        Input.axes.Clear();
        Engine.LoadLevel(0);
        Engine.Frame();
    }

    /// <summary>
    /// Invariant culture makes "0.5" parse the same on any locale; text that is not a number
    /// throws.
    /// </summary>
    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
            Engine.Frame();
    }

    public static void Run(string line)
    {
        // Only the first space splits, so "click New Game" keeps "New Game" as one argument; args
        // splits it again for the commands that take two values.
        var words = line.Trim().Split(' ', 2);
        var arg = words.Length > 1 ? words[1] : "";
        var args = arg.Split(' ');
        switch (words[0])
        {
            case "frames":
                Frames(int.Parse(arg));
                break;
            case "click":
                // Searches the controls recorded by the last frame's OnGUI; the first one drawn
                // whose text or tooltip matches wins.
                var control = GUI.controls.FirstOrDefault(c => c.text == arg || c.tooltip == arg);
                if (control == null)
                {
                    Console.WriteLine("no control: " + arg);
                    break;
                }
                // GUI rects count y down from the top but the mouse counts up from the bottom, so
                // the rect's centre is flipped: y 100 and height 20 on the 768-high screen give
                // 768 - 100 - 10 = 658.
                Input.mousePosition = new Vector3(control.rect.x + control.rect.width / 2, Screen.height - control.rect.y - control.rect.height / 2, 0);
                // Held for one frame, then released for one: GetMouseButtonDown is true in the
                // first and GetMouseButtonUp in the second, because the buttons are copied to the
                // previous state at each frame's end.
                Input.buttons[0] = true;
                Frames(1);
                Input.buttons[0] = false;
                Frames(1);
                break;
            case "mouse":
                // X and Y are in the same top-down coordinates that screen prints, flipped like
                // the click.
                Input.mousePosition = new Vector3(Number(args[0]), Screen.height - Number(args[1]), 0);
                Frames(1);
                break;
            case "press":
            case "release":
                // B is 0, 1 or 2; a larger number throws.
                Input.buttons[int.Parse(arg)] = words[0] == "press";
                Frames(1);
                break;
            case "key":
            case "unkey":
                // The name must be a KeyCode member as written, or Enum.Parse throws; a key stays
                // held until unkey.
                var key = Enum.Parse<KeyCode>(arg);
                if (words[0] == "key")
                    Input.keys.Add(key);
                else
                    Input.keys.Remove(key);
                Frames(1);
                break;
            case "axis":
                // GetAxis returns this value on every following frame until it is set again.
                Input.axes[args[0]] = Number(args[1]);
                Frames(1);
                break;
            case "screen":
                PrintScreen();
                break;
            // A blank line runs no frame.
            case "":
                break;
            default:
                Console.WriteLine("commands: frames N, click TEXT, mouse X Y, press B, release B, key K, unkey K, axis NAME V, screen");
                break;
        }
    }

    /// <summary>
    /// The controls drawn in the last frame, then each scene object with its GUI point.
    /// </summary>
    static void PrintScreen()
    {
        foreach (var c in GUI.controls)
            Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0} [{1:0} {2:0} {3:0}x{4:0}] {5}{6}", c.kind, c.rect.x, c.rect.y, c.rect.width, c.rect.height, c.text, c.tooltip == null ? "" : " (" + c.tooltip + ")"));
        var camera = Camera.main;
        foreach (var g in Engine.live)
        {
            var p = camera.WorldToScreenPoint(g.transform.position);
            // Height minus the camera's y gives GUI coordinates that the mouse command accepts.
            Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0} [{1}] at {2}, GUI {3:0} {4:0}", g.name, g.tag, g.transform.position, p.x, Screen.height - p.y));
        }
    }
}
