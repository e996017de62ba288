using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityScript.Lang;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as example/ does, with its output caught, and drives it with example/'s typed
/// commands; the Logger's file is removed afterwards.
/// </summary>
public abstract class Play : IDisposable
{
    protected readonly StringWriter output = new StringWriter();

    protected Play()
    {
        Console.SetOut(output);
        Program.Start();
    }

    public void Dispose()
    {
        var logger = GameObject.Find("Allmighty")?.GetComponent<Logger>();
        if (logger)
        {
            var path = LogPath;
            logger.log_file.Close();
            File.Delete(path);
        }
    }

    protected static void Run(params string[] commands)
    {
        foreach (var command in commands)
            Program.Run(command);
    }

    protected static void StartGame(string difficulty)
    {
        Run("click ESCOLHER MISSÃO", "click Lançar missão", "frames 1", "click " + difficulty);
    }

    protected static GameManager Manager => GameObject.Find("Allmighty").GetComponent<GameManager>();

    protected static string LogPath => ((FileStream)Manager.GetComponent<Logger>().log_file.BaseStream).Name;

    protected static int Money => Get<int>(Manager, "money");

    protected static IState State => Get<IState>(Manager, "estado");

    protected static T Get<T>(object target, string name) => (T)UnityRuntimeServices.GetProperty(target, name);

    protected static GUIControl Control(string text) => GUI.controls.FirstOrDefault(c => c.text == text);

    protected static List<GameObject> Named(string name) => Engine.objects.Where(g => g.name == name).ToList();

    /// <summary>
    /// The mouse command that puts the mouse over a world point, the camera being at x 0, z 0.
    /// </summary>
    protected static string MouseAt(Vector3 p) =>
        string.Format(CultureInfo.InvariantCulture, "mouse {0} {1}", p.x + Screen.width / 2, Screen.height / 2 - p.z);

    /// <summary>
    /// Runs frames until the condition holds, at most the given number; true if it came.
    /// </summary>
    protected static bool Until(Func<bool> condition, int frames = 3000)
    {
        for (int i = 0; i < frames && !condition(); i++)
            Run("frames 1");
        return condition();
    }
}
