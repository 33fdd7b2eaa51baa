using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The host's part: registers and loads the scenes, then runs frames and takes the player's input as
/// typed commands, one a line.
/// </summary>
public static class Program
{
    public const float FrameTime = 0.02f;

    /// <summary>
    /// The commands that take one name: a button, a key or an object.
    /// </summary>
    private static readonly Dictionary<string, Action<string>> NameCommands = new Dictionary<string, Action<string>>
    {
        { "hold", Host.Hold },
        { "release", Host.Release },
        { "press", Host.Press },
        { "click", name => { if (!Host.Click(name)) Host.Print("nothing to click: " + name); } }
    };

    public static void Main(string[] args)
    {
        Start(args.Length > 0 ? args[0] : "playerprefs.txt");

        string line;
        while (!Host.Quitting && (line = Console.ReadLine()) != null)
        {
            Command(line);
        }
    }

    /// <summary>
    /// Scene 0 is the main menu; the three levels share one builder.
    /// </summary>
    public static void Start(string prefsFile)
    {
        SceneList.Clear();
        SceneList.Register("MainMenu", Scenes.MainMenu);
        SceneList.Register("Level1", Scenes.Level);
        SceneList.Register("Level2", Scenes.Level);
        SceneList.Register("Level3", Scenes.Level);

        Host.LayerNames[0] = "Default";
        Host.LayerNames[Scenes.CharacterLayer] = "Character";
        Host.LayerNames[Scenes.BotLayer] = "Bot";
        Host.LayerNames[Scenes.CarLayer] = "Car";
        Host.LayerNames[Scenes.CarAiLayer] = "CarAI";

        Host.Reset(2, prefsFile);
        Host.LoadScene(0);
        Host.Step(FrameTime);
    }

    public static void Command(string line)
    {
        var words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;

        Action<string> act;
        if (words.Length == 2 && NameCommands.TryGetValue(words[0], out act))
        {
            act(words[1]);
            return;
        }

        float value;
        switch (words[0])
        {
            case "axis":
                if (words.Length == 3 && float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                {
                    Host.SetAxis(words[1], Mathf.Clamp(value, -1f, 1f));
                    return;
                }
                break;

            case "wait":
                if (words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                {
                    Host.Run(value, FrameTime);
                    return;
                }
                break;

            case "screen":
                Host.Out.Write(Host.Screen());
                return;
        }

        Host.Print("unknown command: " + line.Trim());
    }
}
