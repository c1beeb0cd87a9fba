using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The tests share the engine's static state, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays the example's scene on a fresh player, with its own data folder.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected GameTest()
    {
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        GameManager.InGame = false;
        Time.timeScale = 1f;
        Player.Register(0, MainScene.Build);
        Player.Start(0);
    }

    public void Dispose() => Directory.Delete(Application.persistentDataPath, true);

    /// <summary>
    /// Enters the name, starts and turns the three tutorial pages.
    /// </summary>
    protected static void Play(string name = "Alice")
    {
        Player.TypeText(name);
        Player.PressButton("StartButton");
        Press("Return", 3);
    }

    protected static void Press(string key, int times)
    {
        for (var i = 0; i < times; i++)
        {
            Player.PressKey(key);
        }
    }

    /// <summary>
    /// The screen's line for the first active object of that name, or null.
    /// </summary>
    protected static string Line(string name) => Player.Show().Split('\n').Select(l => l.Trim()).FirstOrDefault(l => l.StartsWith(name + " ("));

    protected static bool WaitFor(Func<bool> condition, float seconds)
    {
        for (var waited = 0f; !condition(); waited += 0.1f)
        {
            if (waited > seconds)
            {
                return false;
            }
            Player.Wait(0.1f);
        }
        return true;
    }

    /// <summary>
    /// The pixel that shows a world point: the camera sees 5 units above and below, on 1920 × 1080.
    /// </summary>
    protected static Vector2 ScreenPoint(Vector3 world)
    {
        var p = world - Camera.main.transform.position;
        return new Vector2(960f + p.x / (5f * 16f / 9f) * 960f, 540f + p.y / 5f * 540f);
    }

    protected static T Find<T>() where T : Object => Object.FindObjectOfType<T>();

    protected static float Health => Find<HealthHeartPanel>().health;

    protected static Transform Cat => Find<CatBehaviour>().transform;

    /// <summary>
    /// What the game logs to standard output while the action runs.
    /// </summary>
    protected static string Log(Action action)
    {
        var log = new StringWriter();
        var output = Console.Out;
        Console.SetOut(log);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(output);
        }
        return log.ToString();
    }
}
