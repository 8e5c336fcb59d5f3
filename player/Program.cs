using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// The engine's host: registers the scenes, loads "Splash" and plays the commands typed on standard
/// input, one a line: click NAME, key Escape|Space, wait SECONDS, show, pause, resume, quit.
/// With --server it also runs the game server stand-in on SLOTS_SERVER_URL's port.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        IDisposable server = null;
        if (args.Contains("--server"))
        {
            server = GameServerHost.Start(new Uri(ServerConstants.SERVER_URL).Port);
        }

        Scenes.RegisterAll();
        EngineHost.LoadScene("Splash");
        EngineHost.RunFrame();

        string line;
        while ((line = Console.ReadLine()) != null && Run(line.Trim()))
        {
        }

        EngineHost.Quit();
        if (server != null)
        {
            server.Dispose();
        }
        return 0;
    }

    /// <summary>
    /// Plays one command; false once the game quits.
    /// </summary>
    public static bool Run(string command)
    {
        string[] words = command.Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return true;
        }
        string argument = words.Length > 1 ? words[1].Trim() : string.Empty;

        switch (words[0])
        {
            case "click":
                Console.WriteLine(Click(argument) ? "clicked " + argument : "no button to click: " + argument);
                EngineHost.RunFrame();
                break;
            case "key":
                KeyCode key;
                if (Enum.TryParse(argument, out key))
                {
                    EngineHost.PressKey(key);
                    EngineHost.RunFrame();
                }
                else
                {
                    Console.WriteLine("unknown key: " + argument);
                }
                break;
            case "wait":
                float seconds;
                if (float.TryParse(argument, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds))
                {
                    EngineHost.Run(seconds);
                }
                else
                {
                    Console.WriteLine("wait takes seconds: " + argument);
                }
                break;
            case "show":
                Show();
                break;
            case "pause":
                EngineHost.Pause();
                break;
            case "resume":
                EngineHost.Resume();
                break;
            case "quit":
                return false;
            default:
                Console.WriteLine("commands: click NAME, key Escape|Space, wait SECONDS, show, pause, resume, quit");
                break;
        }
        return true;
    }

    /// <summary>
    /// Taps the visible button of that name; false when there is none or it refuses the tap.
    /// </summary>
    public static bool Click(string name)
    {
        foreach (GameObject go in EngineHost.Objects.ToList())
        {
            tk2dUIItem item = go.GetComponent<tk2dUIItem>();
            if (go.name == name && item != null && SceneKit.IsVisible(go))
            {
                return item.SimulateClick();
            }
        }
        return false;
    }

    public static void Show()
    {
        Console.WriteLine("scene: " + Application.loadedLevelName);
        foreach (GameObject go in EngineHost.Objects.ToList())
        {
            TextMesh text = go.GetComponent<TextMesh>();
            if (text != null && SceneKit.IsVisible(go) && !string.IsNullOrEmpty(text.text))
            {
                Console.WriteLine("  " + go.name + ": " + text.text);
            }
        }
    }
}
