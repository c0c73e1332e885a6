using System;
using System.IO;
using UnityEngine;
using Xunit;
using ZalbeTro.GameManager;
using Random = UnityEngine.Random;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the example's scene as the program does, on a PlayerPrefs file and a Random seed of the
/// test's own, with the log captured.
/// </summary>
public static class Play
{
    public static StringWriter Log;

    public static void Begin(string prefsName, int seed = 7)
    {
        string path = Path.Combine(Path.GetTempPath(), "zoo-tests", prefsName + ".json");
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.Delete(path);
        Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", path);
        Log = new StringWriter();
        Console.SetOut(Log);
        Time.timeScale = 1;
        Program.Start();
        Random.InitState(seed);
    }

    /// <summary>Start on the main menu, then the second that brings the first animal.</summary>
    public static void NewGame()
    {
        Program.Click("MainMenu", "Start");
        Program.Wait(2);
    }

    /// <summary>Runs frames until done holds, for at most that many seconds.</summary>
    public static void WaitUntil(Func<bool> done, float seconds)
    {
        for (float end = Time.time + seconds; !done() && Time.time < end;) Program.Wait(Program.FrameTime);
    }

    public static GamePlayController Game => GamePlayController.Instance;

    public static float Money => ConcreteMenuManager.Instance.playerMoney;

    public static bool Shows(WindowType type) => WindowManager.GetWindow(type).gameObject.activeInHierarchy;
}
