using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using ZalbeTro.GameManager;

/// <summary>
/// The engine's part of a session: loads the zoo scene, runs the frames and turns typed commands
/// into the player's taps. No game rule lives here.
/// </summary>
public static class Program
{
    public const float FrameTime = 1f / 30f;

    public static void Main()
    {
        Start();
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            Execute(line);
        }
        // Unity writes the prefs when the player quits.
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Registers the scene for build indexes 0 and 1, loads 0 and runs the boot frames.
    /// </summary>
    public static void Start()
    {
        SceneManager.RegisterScene(0, ZooScene.Build);
        SceneManager.RegisterScene(1, ZooScene.Build);
        SceneManager.LoadScene(0);
        Wait(1);
    }

    public static void Execute(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        switch (words[0])
        {
            case "click" when words.Length >= 3:
                Click(words[1], words[2], words.Length > 3 ? string.Join(" ", words.Skip(3)) : null);
                break;
            case "tap" when words.Length == 3:
                Tap(Number(words[1]), Number(words[2]));
                break;
            case "wait" when words.Length == 2:
                Wait(Number(words[1]));
                break;
            case "look":
                Console.Write(Look());
                break;
            case "addmoney" when words.Length == 2:
                DebugConsole.OnAddMoney?.Invoke((int)Number(words[1]));
                break;
            case "clearprefs":
                DebugConsole.OnClearPrefs?.Invoke();
                break;
            default:
                Console.WriteLine("Unknown command: " + line);
                break;
        }
    }

    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    public static void Wait(float seconds)
    {
        for (float t = 0; t < seconds - 0.0001f; t += FrameTime)
        {
            Engine.Frame(FrameTime);
        }
    }

    /// <summary>
    /// Clicks the active button of that name in that window; where several entries share the
    /// name, label picks the entry that shows it.
    /// </summary>
    public static bool Click(string windowName, string buttonName, string label = null)
    {
        Window window = WindowManager.Instance.windows.FirstOrDefault(w => w.windowType.ToString() == windowName);
        if (!window || !window.gameObject.activeInHierarchy)
        {
            Console.WriteLine("No window " + windowName + " on screen");
            return false;
        }
        Button button = window.GetComponentsInChildren<Button>().FirstOrDefault(b => b.name == buttonName &&
            (label == null || b.transform.parent.GetComponentsInChildren<Text>().Any(t => t.text == label)));
        if (!button)
        {
            Console.WriteLine("No button " + buttonName + (label == null ? "" : " of " + label) + " in " + windowName);
            return false;
        }
        button.onClick.Invoke();
        return true;
    }

    /// <summary>
    /// The player's tap at a screen point: the pointer moves there, then the game's tap area is hit.
    /// </summary>
    public static bool Tap(float x, float y)
    {
        Input.mousePosition = new Vector3(x, y, 0);
        return Click(nameof(WindowType.Game), "Tap");
    }

    /// <summary>
    /// What the screen shows: the active windows with their texts and buttons, the animals and the
    /// feeders.
    /// </summary>
    public static string Look()
    {
        var text = new System.Text.StringBuilder();
        foreach (Window window in WindowManager.Instance.windows.Where(w => w.gameObject.activeInHierarchy))
        {
            text.AppendLine("[" + window.windowType + "] " +
                string.Join(" | ", window.GetComponentsInChildren<Text>().Select(t => t.name + ": " + t.text)));
            text.AppendLine("  buttons: " + string.Join(", ", window.GetComponentsInChildren<Button>().Select(b => b.name)));
        }
        foreach (UnitObject unit in GamePlayController.Instance.unitObjects.Where(u => u))
        {
            text.AppendLine("Animal " + unit.unitBase.unitName + " (" + unit.unitBase.itemName + ") at " + unit.transform.position +
                ": " + string.Join(", ", unit.unitBase.stats.Select(s => s.stringId + " " + s.GetValue().ToString("0.#", CultureInfo.InvariantCulture))));
        }
        foreach (EatPoint feeder in GamePlayController.Instance.eatPoints)
        {
            text.AppendLine("Feeder " + feeder.id + " at " + feeder.transform.position + ": " + feeder.Value);
        }
        return text.ToString();
    }
}
