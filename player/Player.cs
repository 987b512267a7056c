/*
 * Runs the game in a console: it registers a builder for each of three scenes and loads the menu.
 * It then loops, each pass taking at most one typed line, turning it into a key press or a menu
 * click, running one engine frame with the real time since the last one, and printing the screen
 * if a line was typed. A background thread moves console lines into a blocking collection, so the
 * loop never waits for input. The loop ends when the game asks to quit, or when the input has
 * ended and every line has been taken.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Does the host's part: builds the scenes in code, runs about 50 frames a second, turns typed
/// lines into keys and button clicks, and shows what is on the screen after each of them.
/// </summary>
public static class Player
{
    public const string MenuScene = "Scene/Menue";

    public static void Main()
    {
        RegisterScenes();
        var lines = new BlockingCollection<string>();
        // The thread is a background one, so a ReadLine that is still blocked does not keep the
        // process alive after Main returns.
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null) lines.Add(line);
            // After this, IsCompleted turns true once the queue is empty, which ends the frame
            // loop.
            lines.CompleteAdding();
        }) { IsBackground = true }.Start();

        // This only names the scene; the engine builds it at the end of the first frame.
        Application.LoadLevel(MenuScene);
        var clock = Stopwatch.StartNew();
        var last = 0.0;
        while (!Engine.QuitRequested && !lines.IsCompleted)
        {
            // TryTake returns at once, and typed stays null when no line is waiting.
            lines.TryTake(out var typed);
            // The command runs before the frame because a pressed key reads as down only during
            // the next frame.
            if (typed != null) Command(typed);
            var now = clock.Elapsed.TotalSeconds;
            // The frame length is the real time since the last frame: the 20 ms sleep plus the
            // work of the pass.
            Engine.Frame((float)(now - last));
            last = now;
            // The screen is printed after the frame, so it shows the command's effect.
            if (typed != null) Snapshot();
            Thread.Sleep(20);
        }
        // Print first closes any text line still open on the console before the program ends.
        Engine.Print("");
    }

    public static void RegisterScenes()
    {
        // Each builder runs while the engine loads a scene, and the engine holds back Awake until
        // the builder returns, so every field set here is in place by then.
        Engine.Scenes[MenuScene] = () =>
        {
            var menu = new GameObject("Menu").AddComponent<Menue>();
            menu.MainMenue = Panel("MainMenue", "Bells: type play, credits, reset or exit");
            menu.Credits = new GameObject("Credits");
            // The engine's Start and Update skip hidden objects, and so does Snapshot.
            menu.Credits.SetActive(false);
            menu.Credits.AddComponent<Text>().text = "Four bells, rung in order. Type back.";
        };

        Engine.Scenes["Scene/Game"] = () =>
        {
            RenderSettings.skybox = new Material();
            RenderSettings.skybox.SetFloat("_AtmosphereThickness", 1);
            var bells = new GameObject("Bells").AddComponent<BellManager>();
            for (int i = 0; i < 4; i++)
            {
                var bell = new GameObject("Bell " + (i + 1));
                bell.AddComponent<Renderer>();
                // This spaces the four bells 3 apart around zero, so x is -4.5, -1.5, 1.5 and 4.5.
                bell.transform.position = new Vector3(3 * i - 4.5f, 0, 10);
                bells.BellGO.Add(bell);
                bells.BellSounds.Add(new AudioClip { name = "Bell " + (i + 1) });
            }

            var intro = Panel("Intro", "");
            var scrolling = intro.AddComponent<ScrollingText>();
            scrolling.text = intro.GetComponent<Text>();
            scrolling.TextToDisplay = "Ring the bells with the keys 1 to 4 in the order shown. The first bell is";
            scrolling.delay = 0.04f;
            new GameObject("GameManager").AddComponent<GameManager>().Intro = intro;
            var background = new GameObject("IntroBackground");
            background.AddComponent<Image>().color = new Color(0, 0, 0, 0.8f);
            background.AddComponent<disa>().Intro = intro;
            new GameObject("InputManager").AddComponent<InputManager>();

            var response = new GameObject("PlayerResponse").AddComponent<PlayerResponseController>();
            response.colorImage = new GameObject("Flash").AddComponent<Image>();
            response.colorImage.color = Color.clear;
            response.rightColor = new Color(0, 1, 0, 0.5f);
            response.wrongColor = new Color(1, 0, 0, 0.5f);
            response.NextBellColor = new Color(1, 1, 0);
            response.ScoreText = Panel("Score", "0").GetComponent<Text>();
            response.NextBell = Panel("NextBell", "").GetComponent<Text>();
            // The notice starts transparent, which Snapshot marks as hidden.
            response.NextBell.color = Color.clear;

            var tower = new GameObject("Tower");
            tower.AddComponent<Animator>();
            tower.AddComponent<triggerAnimation>();
        };

        Engine.Scenes["Scene/FinalScore"] = () =>
            new GameObject("FinalScore").AddComponent<GetScore>().text = Panel("FinalScoreText", "Your score: ").GetComponent<Text>();
    }

    /// <summary>
    /// The name given here is what Snapshot prints before each text, and what the tests search for.
    /// </summary>
    static GameObject Panel(string name, string text)
    {
        var panel = new GameObject(name);
        panel.AddComponent<Text>().text = text;
        return panel;
    }

    /// <summary>1 to 4 press that key; the other words click the menu's buttons.</summary>
    public static void Command(string line)
    {
        line = line.Trim();
        if (line.Length == 1 && line[0] >= '1' && line[0] <= '4')
        {
            // The key codes run in order, so "3" gives Alpha1 + 2, which is Alpha3.
            Engine.Press(KeyCode.Alpha1 + (line[0] - '1'));
            return;
        }
        // Outside the menu scene there is no Menue, so any word that is not a digit ends in the
        // message below.
        var menu = Object.FindObjectOfType<Menue>();
        Action click = menu == null ? null : line switch
        {
            "play" => menu.Play,
            "credits" => menu.ToCredits,
            "back" => menu.BackToMenue,
            "reset" => menu.RresetPoints,
            "exit" => menu.ExitGAme,
            _ => null
        };
        // "back" works only while Credits is shown, and the other words only while MainMenue is;
        // for example, "play" typed on the credits screen prints the message.
        if (click != null && (line == "back" ? menu.Credits : menu.MainMenue).activeSelf) click();
        else Engine.Print("Nothing to do for \"" + line + "\" here");
    }

    /// <summary>Each visible text, image and the sky.</summary>
    public static void Snapshot()
    {
        Engine.Print("-- screen --");
        foreach (var text in Object.FindObjectsOfType<Text>())
            Engine.Print(text.name + ": " + text.text + (text.color.a == 0 ? " (hidden)" : ""));
        foreach (var image in Object.FindObjectsOfType<Image>())
            Engine.Print(image.name + ": " + image.color);
        // No sky line is printed until a scene has set a skybox.
        if (RenderSettings.skybox != null)
            Engine.Print("Sky _AtmosphereThickness: " + RenderSettings.skybox.GetFloat("_AtmosphereThickness").ToString("0.00"));
    }
}
