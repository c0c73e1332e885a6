/*
 * Checks sound and its saved volumes in the live scene. Also checks small components, partly on
 * their own: Currency clamping, PanelUL's place among its siblings, the zoo status bar's stars and
 * width, and the line a popup logs when closed.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using ZalbeTro.Audio;
using ZalbeTro.GameManager;

/// <summary>Jobs 13 and 16: sound, and the small parts.</summary>
public class PartsTests
{
    [Fact]
    public void AClickPlaysAOneShotThatGoesAfterItsClipAndVolumesPersist()
    {
        Play.Begin(nameof(AClickPlaysAOneShotThatGoesAfterItsClipAndVolumesPersist));
        Play.NewGame();
        // Counts the AudioSources whose clip is named Click.
        static int Clicks() => Object.FindObjectsOfType<AudioSource>().Count(s => s.clip && s.clip.name == "Click");
        Vector3 p = Play.Game.unitObjects[0].transform.position;
        Program.Tap(p.x, p.z); // opens the card, which pauses time
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(1, Clicks());
        // The sound is still there at 0.15 s and gone by 0.25 s, even with timeScale at 0.
        Program.Wait(0.15f);
        Assert.Equal(1, Clicks());
        Program.Wait(0.1f); // past the clip's 0.1 s and the 0.1 s after it
        Assert.Equal(0, Clicks());

        // Rebuilding with Program.Start reads the same volumes back.
        AudioManager.Instance.Sound = 0.25f;
        AudioManager.Instance.Music = 0.5f;
        Program.Start();
        Assert.Equal((0.25f, 0.5f), (AudioManager.Instance.Sound, AudioManager.Instance.Music));
    }

    [Fact]
    public void CurrencyClampsEveryChange()
    {
        // The range is 0 to 100. Setting 150 gives 100, and adding -250 gives 0, not -150.
        var currency = new Currency(0, 100) { Value = 150 };
        Assert.Equal(100, currency.Value);
        currency.Add(-250);
        Assert.Equal(0, currency.Value);
    }

    [Fact]
    public void PanelULStartsOffAndComesOnOverItsSiblings()
    {
        Transform parent = new GameObject("Parent").transform;
        new GameObject("Sibling").transform.SetParent(parent);
        var go = new GameObject("Panel");
        go.transform.SetParent(parent);
        PanelUL panel = go.AddComponent<PanelUL>();
        // PanelUL starts inactive. On activates it and moves it to index 1, after its one sibling,
        // and Off puts it back at index 0.
        Assert.Equal((false, 0), (go.activeSelf, go.transform.GetSiblingIndex()));
        panel.On();
        Assert.Equal((true, 1), (go.activeSelf, go.transform.GetSiblingIndex()));
        panel.Off();
        Assert.Equal((false, 0), (go.activeSelf, go.transform.GetSiblingIndex()));
    }

    [Fact]
    public void TheZooStatusBarLightsAStarPerFifth()
    {
        Play.Begin(nameof(TheZooStatusBarLightsAStarPerFifth));
        NonSimpleBar bar = CanvasManager.Instance.statusBar;
        (int, float) Shown(float value)
        {
            bar.SetValue(value);
            return (bar.starGroup.Count(s => s.sprite == bar.activeStar), bar.image.rectTransform.offsetMax.x);
        }
        // Worked values: 0.6 gives three stars and a right offset of 164; 0.1 gives none and 64;
        // the full value gives five stars and 200.
        Assert.Equal((3, 200 * 0.6f + 44), Shown(0.6f));
        Assert.Equal((0, 64f), Shown(0.1f));
        Assert.Equal((5, 200f), Shown(1));
    }

    [Fact]
    public void ClosingASimplePopupLogsItsLine()
    {
        Play.Begin(nameof(ClosingASimplePopupLogsItsLine));
        WindowManager.Show(WindowType.NoMoney, true);
        Program.Wait(0.5f);
        // The line appears only on Close, not when the popup is shown.
        Assert.DoesNotContain("Ololo!", Play.Log.ToString());
        Program.Click("NoMoney", "Close");
        Assert.Contains("Ololo!", Play.Log.ToString());
    }
}
