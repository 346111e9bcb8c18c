// Starts the game the way play does, on a fresh PlayerPrefs file, and runs play's commands.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class TestGame
{
    public static readonly List<string> Log = new List<string>();

    /// <summary>A new player: an empty PlayerPrefs file, optionally with saved data set first, then the start.</summary>
    public static void Fresh(Action<SavedData> saved = null)
    {
        Environment.SetEnvironmentVariable("GAME_PLAYERPREFS", Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid() + ".json"));
        NewProcess();
        if (saved != null)
        {
            saved(GameManager.Instance.savedData);
            GameManager.Instance.SaveGameData();
            NewProcess();
        }
        Restart();
    }

    /// <summary>A new run of play on the same PlayerPrefs file.</summary>
    public static void Restart()
    {
        NewProcess();
        Log.Clear();
        Debug.Sink = Log.Add;
        Host.Start();
    }

    // The statics a new process would start without.
    static void NewProcess()
    {
        typeof(GameManager).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        Gun.sideGunOn = Gun.shoot = false;
        InAppPurchases.acceptPress = true;
        typeof(UnityEngine.Advertisements.Advertisement).GetProperty("isInitialized").SetValue(null, false);
        Application.platform = RuntimePlatform.LinuxPlayer;
    }

    /// <summary>Runs the commands and returns the last answer.</summary>
    public static string Do(params string[] commands)
    {
        string answer = "";
        foreach (var c in commands) answer = Host.Execute(c);
        return answer;
    }

    public static SavedData Saved { get { return GameManager.Instance.savedData; } }

    public static string Text(string name) { return Do("text " + name); }
    public static int Count(string tag) { return GameObject.FindGameObjectsWithTag(tag).Length; }
    public static LevelManager Manager { get { return UnityEngine.Object.FindObjectsOfType<LevelManager>().Single(); } }
    public static Transform Player { get { return GameObject.FindWithTag("Player").transform; } }
    public static float CameraX { get { return Camera.main.transform.position.x; } }
    public static void Post(string name, object data = null) { NotificationCenter.DefaultCenter().PostNotification(Manager, name, data); }

    /// <summary>Runs the game a tenth of a second at a time until the condition holds (false after the time).</summary>
    public static bool WaitFor(Func<bool> condition, float seconds)
    {
        for (float t = 0; t < seconds; t += 0.1f)
        {
            if (condition()) return true;
            Do("wait 0.1");
        }
        return condition();
    }
}
