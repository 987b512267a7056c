/*
 * Plays the game through the same scene builders and commands as the console player, but calls
 * Command and Engine.Frame directly with chosen frame lengths, so game time is exact and a test
 * can stop between any two frames. The console is captured into a StringWriter to count sounds and
 * find scene loads. The helpers build on one another: Load runs a scene, Play goes from the menu
 * into the game, StartGame also lets the intro finish, and Ring and PlayRound press bells. Each
 * test begins by loading a scene, which destroys the objects from the last test that are not kept.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// The engine's state is global, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the game through the scenes that the player registers, and reads the screen and the console.</summary>
public class GameTests
{
    readonly StringWriter console = new StringWriter();

    /// <summary>
    /// xUnit makes a new instance for each test, so each test gets its own captured console, and
    /// Sounds counts only that test's output.
    /// </summary>
    public GameTests()
    {
        Console.SetOut(console);
        Player.RegisterScenes();
    }

    /// <summary>
    /// Single fails the test when no active object, or more than one, has the name.
    /// </summary>
    static T Find<T>(string name) where T : Component => Object.FindObjectsOfType<T>().Single(c => c.name == name);

    static double Shown() => double.Parse(Find<Text>("Score").text);

    static Color Flash() => Find<Image>("Flash").color;

    static PlayerResponseController Response() => Object.FindObjectOfType<PlayerResponseController>();

    int Sounds() => Regex.Matches(console.ToString(), "Sound: ").Count;

    static void Load(string scene)
    {
        Application.LoadLevel(scene);
        // A zero-length frame builds the scene at its end without moving game time; the new
        // behaviours get Start in the next frame.
        Engine.Frame(0);
    }

    /// <summary>From the menu, clears the total and loads the game; the intro has not started.</summary>
    static BellManager Play()
    {
        Load(Player.MenuScene);
        // Reset comes first so the total starts at zero; both words need the main menu panel to be
        // shown.
        Player.Command("reset");
        Player.Command("play");
        // This frame loads the game scene that play asked for.
        Engine.Frame(0);
        return Object.FindObjectOfType<BellManager>();
    }

    /// <summary>Plays the intro through until the bells answer.</summary>
    static BellManager StartGame()
    {
        var bells = Play();
        // 200 frames of 0.05 s give 10 s of game time.
        for (int i = 0; i < 200; i++) Engine.Frame(0.05f);
        return bells;
    }

    static void Ring(int id)
    {
        Player.Command((id + 1).ToString());
        // The key is down only in the next frame, and that frame takes no game time, so a bell is
        // rung without moving the clock.
        Engine.Frame(0);
    }

    /// <summary>Rings the round's bells in the order its mode asks, then waits out the next-bell notice.</summary>
    static void PlayRound(BellManager bells)
    {
        var order = bells.BellOrder.ToList();
        // In a reverse round the bells are rung newest first.
        if (bells.mode == RoundMode.REVERSE) order.Reverse();
        foreach (var id in order) Ring(id);
        // The bells stay locked while the next-bell notice is up; the locking test shows that 3.4
        // s is not enough and 3.5 s is.
        Engine.Frame(3.5f);
    }

    [Fact]
    public void MenuSwitchesPanelsClearsTheTotalPlaysAndExits()
    {
        Load(Player.MenuScene);
        var menu = Object.FindObjectOfType<Menue>();
        Player.Command("credits");
        Assert.False(menu.MainMenue.activeSelf);
        Assert.True(menu.Credits.activeSelf);
        Player.Command("back");
        Assert.True(menu.MainMenue.activeSelf);
        Assert.False(menu.Credits.activeSelf);

        // 25 points are added so that reset has something to clear.
        Singleton<ScoreController>.Instance.ScorePoints(25, false);
        Player.Command("reset");
        Assert.Equal(0, Singleton<ScoreController>.Instance.Score);

        Player.Command("play");
        Engine.Frame(0);
        Assert.Contains("Scene: Scene/Game", console.ToString());
        Assert.NotNull(Object.FindObjectOfType<BellManager>());

        // The test goes back to the menu, since exit needs the main menu panel shown.
        Load(Player.MenuScene);
        Player.Command("exit");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void IntroScrollsInNamesTheFirstBellAndUnlocksTheBells()
    {
        var bells = Play();
        var intro = Find<Text>("Intro");
        var scrolling = intro.GetComponent<ScrollingText>();
        var background = Find<Image>("IntroBackground").gameObject;
        Engine.Frame(0.05f);
        Assert.NotEmpty(intro.text);
        // One 0.05 s frame shows only part of the text.
        Assert.True(intro.text.Length < scrolling.TextToDisplay.Length);
        while (intro.text != scrolling.TextToDisplay)
        {
            // Keys pressed while the text scrolls must make no sound.
            for (int id = 0; id < 4; id++) Player.Command((id + 1).ToString());
            Engine.Frame(0.05f);
        }
        Assert.EndsWith(" " + (bells.BellOrder[0] + 1), intro.text);
        Assert.Equal(0, Sounds());

        Engine.Frame(0.05f);
        // 2.45 s after the text is complete, the intro is still up and a bell makes no sound; at
        // 2.55 s the intro and its background are gone and the bell sounds.
        Engine.Frame(2.4f);
        Ring(bells.BellOrder[0]);
        Assert.Equal(0, Sounds());
        Assert.True(intro.gameObject.activeSelf);

        Engine.Frame(0.1f);
        Assert.False(intro.gameObject.activeSelf);
        Assert.False(background.activeSelf);
        Ring(bells.BellOrder[0]);
        Assert.Equal(1, Sounds());
    }

    [Fact]
    public void RightBellSoundsFlashesScoresAndAnimates()
    {
        var bells = StartGame();
        PlayRound(bells);
        var first = bells.BellOrder[0];
        var before = Shown();
        Ring(first);
        var log = console.ToString();
        Assert.Contains("Sound: Bell " + (first + 1) + " at ", log);
        Assert.Equal(Response().rightColor, Flash());
        Assert.True(Shown() > before);
        Assert.Contains("Trigger: Tower " + new[] { "LeftBell", "BigBell", "FarBell", "SmallBell" }[first], log);
    }

    [Fact]
    public void WrongBellCostsFifteenKeepsTheTotalAtZeroAndLosesTheRoundBonus()
    {
        var bells = StartGame();
        PlayRound(bells);
        // The first round has one bell and pays 40 here: 10 for the bell plus the usual round
        // bonus of 30.
        Assert.Equal(40, Shown());
        // Adding 1 mod 4 always picks another bell; for example, 3 gives 0.
        var wrong = (bells.BellOrder[0] + 1) % 4;
        Ring(wrong);
        Assert.Equal(Response().wrongColor, Flash());
        Assert.Equal(25, Shown());
        Ring(wrong);
        Ring(wrong);
        // 25 - 15 = 10, and then 10 - 15 would be -5, but the total stays at 0.
        Assert.Equal(0, Shown());

        PlayRound(bells);
        // This two-bell round pays for its bells but gives no bonus, so it pays at most 20.
        Assert.InRange(Shown(), 0, 20);
        // The error is forgiven once the round is done: the next round pays its bonus again.
        PlayRound(bells);
        Assert.True(Shown() > 30);
    }

    [Fact]
    public void CompletedRoundAnnouncesTheNextBellAndLocksTheBells()
    {
        var bells = StartGame();
        Ring(bells.BellOrder[0]);
        // Ringing the one bell ends the first round, adds a second bell and announces it.
        Assert.Equal(2, bells.BellOrder.Count);
        Assert.StartsWith("Next Bell: " + (bells.BellOrder[1] + 1), Find<Text>("NextBell").text);

        // After 3.4 s the bells are still locked; after 3.5 s they answer.
        Engine.Frame(3.4f);
        Ring(bells.BellOrder[0]);
        Assert.Equal(1, Sounds());
        Engine.Frame(0.1f);
        Ring(bells.BellOrder[0]);
        Assert.Equal(2, Sounds());
        // The notice fades out over several frames once the wait is over.
        Engine.Frame(0.02f);
        Assert.NotEqual(Color.clear, Find<Text>("NextBell").color);
        // 100 frames of 0.02 s give the fade 2 s to finish.
        for (int i = 0; i < 100; i++) Engine.Frame(0.02f);
        Assert.Equal(Color.clear, Find<Text>("NextBell").color);
    }

    [Fact]
    public void RoundsOfThreeAndFourBellsSetAGap()
    {
        var bells = StartGame();
        PlayRound(bells);
        for (int count = 3; count <= 4; count++)
        {
            PlayRound(bells);
            // The rounds that grow to three and four bells each set a gap of 6, 4 or 3 seconds and
            // announce it.
            Assert.Equal(count, bells.BellOrder.Count);
            var gap = Regex.Match(Find<Text>("NextBell").text, @"wait <b>(\d)</b> seconds").Groups[1].Value;
            Assert.Contains(gap, new[] { "6", "4", "3" });
            Assert.Equal(int.Parse(gap), bells.targetTimeBetweenRingsInSeconds);
        }
        PlayRound(bells);
        // The round that grows to five bells announces no gap and sets the target to 5.
        Assert.DoesNotContain("wait", Find<Text>("NextBell").text);
        Assert.Equal(5, bells.targetTimeBetweenRingsInSeconds);
    }

    [Fact]
    public void SixBellRoundIsPlayedNewestFirst()
    {
        BellManager bells;
        List<int> order, reversed;
        // Whole games are played until the six-bell order is not a palindrome, since only then
        // does reverse play differ from normal play.
        do
        {
            bells = StartGame();
            for (int round = 1; round <= 5; round++) PlayRound(bells);
            order = bells.BellOrder.ToList();
            reversed = Enumerable.Reverse(order).ToList();
        } while (order.SequenceEqual(reversed));

        Assert.Contains("Special Round: Reverse", Find<Text>("NextBell").text);
        var firstDifference = Enumerable.Range(0, order.Count).First(i => order[i] != reversed[i]);
        // The bells are rung in normal order up to the first place that differs, so only the last
        // of them is wrong. For example, with order 0 2 1 3 2 0 and reversed 0 2 3 1 2 0, the
        // first difference is at place 2, so 0 2 1 is rung and 1 is wrong.
        foreach (var id in order.Take(firstDifference + 1)) Ring(id);
        Assert.Equal(Response().wrongColor, Flash());
        // The reversed order from that place on, 3 1 2 0 in the example, completes the round.
        foreach (var id in reversed.Skip(firstDifference)) Ring(id);
        Assert.Equal(7, bells.BellOrder.Count);

        Engine.Frame(3.5f);
        // After the reverse round the next round is normal again and grows to eight bells.
        Assert.Equal(RoundMode.NORMAL, bells.mode);
        PlayRound(bells);
        Assert.Equal(8, bells.BellOrder.Count);
    }

    [Fact]
    public void QuickEightBellRoundPaysTheSpeedBonus()
    {
        var bells = StartGame();
        // Seven rounds bring on the eight-bell round, which is the speed round.
        for (int round = 1; round <= 7; round++) PlayRound(bells);
        Assert.Contains("Special Round: Speed", Find<Text>("NextBell").text);
        var before = Shown();
        PlayRound(bells);
        // Eight bells at 10 each plus a 50 speed bonus add 130, checked to two decimals.
        Assert.Equal(before + 8 * 10 + 50, Shown(), 2);

        // The next round pays the usual bonus again.
        double bonus = 0;
        // The handler records the amount paid on the round's last bell, which should be the usual
        // 30 again.
        Singleton<ScoreController>.Instance.OnScorePoints += (amount, total, last) => { if (last) bonus = amount; };
        PlayRound(bells);
        Assert.Equal(30, bonus);
    }

    [Fact]
    public void TenBellRoundPaysItsBonusAndTheElevenBellRoundEndsTheGame()
    {
        // With a wrong bell rung first, the round still pays its last bell, without the bonus.
        BellManager bells = null;
        // A whole game is run twice, first with an error and then without; the bells from the
        // second game are the ones used after the loop.
        foreach (var error in new[] { true, false })
        {
            bells = StartGame();
            for (int round = 1; round <= 9; round++) PlayRound(bells);
            // A wrong bell is rung before the ten-bell round, which comes after nine rounds.
            if (error) Ring((bells.BellOrder[0] + 1) % 4);
            foreach (var id in bells.BellOrder.Take(9)) Ring(id);
            var before = Shown();
            Ring(bells.BellOrder[9]);
            // With the error, the last bell pays between 0.01 and 10; without it, between 80 and
            // 90.
            Assert.InRange(Shown() - before, error ? 0.01 : 80, error ? 10 : 90);
        }

        Engine.Frame(3.5f);
        PlayRound(bells);
        // Playing the eleven-bell round loads the final score scene, which shows the total.
        Assert.Contains("Scene: Scene/FinalScore", console.ToString());
        Assert.Equal("Your score: " + Singleton<ScoreController>.Instance.Score, Find<Text>("FinalScoreText").text);
    }

    [Fact]
    public void SkySwingsBetweenThinAndThick()
    {
        StartGame();
        // The starting values lie outside the range, so the first reading replaces both; 400
        // frames of 0.02 s cover 8 s.
        float least = 5, most = 0;
        for (int i = 0; i < 400; i++)
        {
            Engine.Frame(0.02f);
            var thickness = RenderSettings.skybox.GetFloat("_AtmosphereThickness");
            least = Math.Min(least, thickness);
            most = Math.Max(most, thickness);
        }
        Assert.InRange(least, 0, 0.6f);
        Assert.InRange(most, 4.4f, 5);
    }

    [Fact]
    public void ScoreDecaysWithTheTimingErrorAndPenaltiesAreFlat()
    {
        var bells = StartGame();
        PlayRound(bells);
        bells.AddScore(0.5, 10, false);
        // From 40, a timing error of 0.5 on a 10-point ring pays 6.07, giving 46.07.
        Assert.Equal(46.07, Shown(), 2);
        bells.AddScore(0.5, -15, false);
        // A penalty of 15 is taken whole whatever the timing error: 46.07 - 15 = 31.07.
        Assert.Equal(31.07, Shown(), 2);
    }

    [Fact]
    public void SequenceChecksLeaveAnIndexPastTheEndAndTheOrderAsTheyAre()
    {
        var order = new List<int> { 2, 0, 3 };
        int index = 3;
        // Index 3 is past the end of a three-bell list, so the check finds nothing and leaves the
        // index alone.
        Modus.NormalMode(order, ref index, 2, out var right, out var all);
        Assert.False(right || all);
        Assert.Equal(3, index);
        Modus.ReverselMode(order, ref index, 3, out right, out all);
        Assert.False(right || all);
        Assert.Equal(3, index);

        index = 0;
        // Reverse play at index 0 expects the last bell, 3, so the ring is right but does not
        // finish the order. The index moves to 1 while the list keeps its order.
        Modus.ReverselMode(order, ref index, 3, out right, out all);
        Assert.True(right && !all);
        Assert.Equal(1, index);
        Assert.Equal(new[] { 2, 0, 3 }, order);
    }
}
