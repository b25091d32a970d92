// Plays the game as the host joins its scenes: boots it, feeds a player's input through the host's
// script commands and records what was heard and logged.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Play : IDisposable
{
    protected readonly List<string> heard = new List<string>();
    protected readonly List<string> logged = new List<string>();
    private readonly List<string> exceptions = new List<string>();
    protected readonly string prefsFile = Path.GetTempFileName();

    protected Play()
    {
        File.Delete(prefsFile);
        AudioSource.AudioPlayed += heard.Add;
        Application.logMessageReceived += OnLog;
    }

    public void Dispose()
    {
        AudioSource.AudioPlayed -= heard.Add;
        Application.logMessageReceived -= OnLog;
        File.Delete(prefsFile);
        Assert.Empty(exceptions);
    }

    private void OnLog(string message, string stackTrace, LogType type)
    {
        logged.Add(type + ": " + message);
        if (type == LogType.Exception)
        {
            exceptions.Add(message + "\n" + stackTrace);
        }
    }

    /// <summary>
    /// Starts the game at the splash with the preferences file as it is.
    /// </summary>
    protected void Boot(RuntimePlatform platform = RuntimePlatform.LinuxPlayer)
    {
        UnityEngine.Random.InitState(7);
        Host.Boot(prefsFile, platform);
        heard.Clear();
    }

    protected static void Do(params string[] lines)
    {
        foreach (string line in lines)
        {
            Host.Execute(line);
        }
    }

    /// <summary>
    /// Splash, New Game on the main menu, the intro skipped with A: the player stands in the Village.
    /// </summary>
    protected void NewGame(params string[] menuInput)
    {
        Boot();
        Do("wait 2.5");
        Do(menuInput);
        Do("press A", "wait 1.5", "press A", "wait 1.5");
        Assert.Equal("Village", Scene);
    }

    /// <summary>
    /// Walks for the given time with the axes at x and y, then stops.
    /// </summary>
    protected static void Walk(int x, int y, double seconds)
    {
        Do("axis Horizontal " + x, "axis Vertical " + y, FormattableString.Invariant($"wait {seconds}"), "axis Horizontal 0", "axis Vertical 0", "wait 0.1");
    }

    /// <summary>
    /// From the Village's start, east through the exit into the Forest.
    /// </summary>
    protected static void ToForest()
    {
        Walk(1, 0, 2);
        Do("wait 3");
        Assert.Equal("Forest", Scene);
    }

    /// <summary>
    /// One step of a menu cursor: the stick down (or up) for a frame, then back.
    /// </summary>
    protected static void Step(int direction, string axis = "Vertical")
    {
        Do("axis " + axis + " " + direction, "wait 0.04", "axis " + axis + " 0", "wait 0.15");
    }

    /// <summary>
    /// Into the Forest and east into the wolves: the battle begins.
    /// </summary>
    protected void StartForestBattle(params string[] menuInput)
    {
        NewGame(menuInput);
        ToForest();
        Walk(1, 0, 2);
        Assert.True(Game.isBattleActive);
    }

    protected static string Scene
    {
        get { return SceneManager.GetActiveScene().name; }
    }

    protected static string Screen
    {
        get { return Host.Screen(); }
    }

    protected static T Find<T>() where T : UnityEngine.Object
    {
        return UnityEngine.Object.FindObjectOfType<T>();
    }

    protected static string TextOf(string objectName)
    {
        return UnityEngine.Object.FindObjectsOfType<Text>().FirstOrDefault(t => t.name == objectName)?.text;
    }

    protected static Vector3 PlayerAt
    {
        get { return PlayerController.instance.transform.position; }
    }

    protected static GameManager Game
    {
        get { return GameManager.instance; }
    }
}
