using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The game as the start program runs it: its scenes on the engine stand-in's frame loop, the server
/// stand-in on a free loopback port and a temporary PlayerPrefs file.
/// </summary>
public sealed class GameRun : IDisposable
{
    IDisposable server;
    string prefs;
    readonly TextWriter console = Console.Out;
    readonly StringWriter log = new StringWriter();

    public GameRun(bool withServer = true)
    {
        Console.SetOut(log);
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        Port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Environment.SetEnvironmentVariable("SLOTS_SERVER_URL", "http://127.0.0.1:" + Port + "/");
        if (withServer)
        {
            StartServer();
        }
    }

    public int Port { get; private set; }

    public void StartServer(double daySeconds = 86400)
    {
        server = GameServerHost.Start(Port, daySeconds, null);
    }

    /// <summary>
    /// Everything the game and the stand-ins printed.
    /// </summary>
    public string Log
    {
        get { return log.ToString(); }
    }

    /// <summary>
    /// Asks the server directly, as another client would: the reply's data.
    /// </summary>
    public JToken Ask(string page, object callParams)
    {
        JObject body = new JObject(new JProperty("call_params", JObject.FromObject(callParams)));
        body["call_params"]["PageName"] = page;
        using (HttpClient http = new HttpClient())
        {
            HttpResponseMessage reply = http.PostAsync("http://127.0.0.1:" + Port + "/" + page, new StringContent(body.ToString(), Encoding.UTF8, "application/json")).Result;
            return JObject.Parse(reply.Content.ReadAsStringAsync().Result)["data"];
        }
    }

    public void StopServer()
    {
        server.Dispose();
        server = null;
    }

    /// <summary>
    /// Starts the game as that device with those PlayerPrefs (JSON) and runs it until the main menu
    /// shows.
    /// </summary>
    public GameRun Launch(string device = "device-1", string playerPrefs = "")
    {
        Boot(device, playerPrefs);
        RunUntil(() => Application.loadedLevelName == "MainMenu");
        Run(0.5f);
        return this;
    }

    /// <summary>
    /// A fresh start as the program makes it, without running any frame.
    /// </summary>
    public void Boot(string device, string playerPrefs)
    {
        EngineHost.Reset();
        ResetStatics();
        if (prefs != null)
        {
            File.Delete(prefs);
        }
        prefs = Path.GetTempFileName();
        File.WriteAllText(prefs, playerPrefs);
        Environment.SetEnvironmentVariable("SLOTS_DEVICE_ID", device);
        Environment.SetEnvironmentVariable("SLOTS_PLAYERPREFS", prefs);
        Scenes.RegisterAll();
        EngineHost.LoadScene("Splash");
    }

    public void Run(float seconds)
    {
        EngineHost.Run(seconds);
    }

    public void RunUntil(Func<bool> done, float maxSeconds = 30)
    {
        for (float t = 0; !done() && t < maxSeconds; t += EngineHost.FrameStep)
        {
            EngineHost.RunFrame();
        }
        Assert.True(done(), "still waiting after " + maxSeconds + " s in " + Application.loadedLevelName);
    }

    /// <summary>
    /// Taps a visible button as the start program's click does, then lets the game answer.
    /// </summary>
    public void Click(string name, float thenSeconds = 1)
    {
        Assert.True(Program.Click(name), "no visible button " + name + " in " + Application.loadedLevelName);
        Run(thenSeconds);
    }

    /// <summary>
    /// The visible text of that object, or null when it is not on screen.
    /// </summary>
    public string Text(string name)
    {
        GameObject go = EngineHost.Objects.FirstOrDefault(o => o.name == name && o.GetComponent<TextMesh>() != null && SceneKit.IsVisible(o));
        return go == null ? null : go.GetComponent<TextMesh>().text;
    }

    /// <summary>
    /// The text of that object, on screen or not.
    /// </summary>
    public string Label(string name)
    {
        return EngineHost.Objects.First(o => o.name == name && o.GetComponent<TextMesh>() != null).GetComponent<TextMesh>().text;
    }

    public GameObject Object(string name)
    {
        return EngineHost.Objects.First(o => o.name == name);
    }

    public bool IsVisible(string name)
    {
        return EngineHost.Objects.Any(o => o.name == name && SceneKit.IsVisible(o));
    }

    public static T Find<T>() where T : Component
    {
        return UnityEngine.Object.FindObjectOfType<T>();
    }

    public void NoExceptions()
    {
        Assert.Empty(EngineHost.Exceptions);
    }

    public void Dispose()
    {
        EngineHost.Reset();
        Console.SetOut(console);
        Environment.SetEnvironmentVariable("SLOTS_FB_USER", null);
        Environment.SetEnvironmentVariable("SLOTS_FB_GRAPH", null);
        if (server != null)
        {
            server.Dispose();
        }
        if (prefs != null)
        {
            File.Delete(prefs);
        }
    }

    /// <summary>
    /// What a new process starts with: the game keeps its state in statics across scenes.
    /// </summary>
    static void ResetStatics()
    {
        Constants.CachedServerData_GangBO = new gangBO();
        Constants.CachedServerData_Slots = new System.Collections.Generic.List<slotsBo>();
        Constants.CachedServerData_Weapons = new System.Collections.Generic.List<WeaponInfo>();
        Constants.selected_country_id = 0;
        Constants.SelectedCharacter = "Character_01";
        Constants.Opponent_Gang_ID = -1;
        Constants.Opponent_Data = null;
        Constants.isComingFromGameplay = Constants.isPlayedWithFB = Constants.shouldShowPromoWeapon = false;
        Constants.ShouldShowLevelUp = Constants.hasBoughtWithPromo = false;
        Constants.discountedWeaponInfo = null;
        GPC.TUTORIAL_STEP_NUMBER = 0;
        GPC.isGameOver = GPC.inAppShowing = GPC.isDebugMode = false;
        GAEventLogger.RegistrationFlow = GAEventLogger.EquipCharacterFlow = GAEventLogger.MainGameFlow = string.Empty;
        GAEventLogger.EquipWeaponTutorialFlow = GAEventLogger.GameplayTutorialFlow = GAEventLogger.OneTimeOfferFlow = string.Empty;
        SwitchScreenScript.Target = "MainMenu";
        GangWarSlotsUIRoot.IsUsingFightersList = false;
        typeof(GangWarSlots_TutorialUI).GetProperty("IsTutorialActive").GetSetMethod(true).Invoke(null, new object[] { false });
    }
}

/// <summary>
/// Ways through the game that several tests take.
/// </summary>
public static class Flows
{
    public const string TutorialsDone = "{\"GameTutorialShown\":1,\"StoreTutorialShown\":1}";

    /// <summary>
    /// From the menu: Play opens the store once the character screen is in, Fight starts the match.
    /// </summary>
    public static void StartMatch(this GameRun game)
    {
        game.Run(2f);
        game.Click("Play");
        game.Click("Fight");
        game.RunUntil(() => Application.loadedLevelName == "SlotsGameplay" && GameRun.Find<SlotsGameplayScript>() != null);
        game.Run(0.5f);
    }

    /// <summary>
    /// Bowls every ball as soon as the spin button takes taps, until the match is over.
    /// </summary>
    public static void PlayMatch(this GameRun game, Func<bool> over)
    {
        game.RunUntil(() =>
        {
            if (!over())
            {
                Program.Click("Spin");
                EngineHost.Run(0.5f);
            }
            return over();
        }, 200);
    }

    public static void PlayToResult(this GameRun game)
    {
        game.PlayMatch(() => game.IsVisible("Continue"));
        game.Run(1f);
    }
}
