extern alias server;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using UnityEngine;

/// <summary>
/// A game run as the start runs it: the game server stand-in on a free loopback port, the host's
/// scenes, a fresh PlayerPrefs file, and the player's commands.
/// </summary>
public sealed class Play : IDisposable
{
    public const string PastTutorial = "{\"MakeSensei\":1}";
    public readonly server::GameServer Server;
    public readonly List<string> Log = new List<string>();
    readonly string prefs = Path.GetTempFileName();

    public Play(string savedPrefs = PastTutorial, int status = 1, bool offline = false)
    {
        File.WriteAllText(prefs, savedPrefs);
        Settings.PrefsFile = prefs;
        Settings.Offline = offline;
        Settings.SignIn = "ok";
        // The dungeons' layouts and rolls the tests rely on.
        Settings.Seed = 0;
        Settings.FacebookProfile = Settings.GoogleProfile = "ayame";
        Server = new server::GameServer(Path.Combine(AppContext.BaseDirectory, "data.json")) { InitStatus = status };
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Server.Start(port);
        EngineHost.Log = Log.Add;
        EngineHost.Errors.Clear();
        Start();
    }

    /// <summary>The app starts (again): same server, same saved prefs.</summary>
    public void Start()
    {
        Host.Setup(Server.Url);
        // A new process starts with no destroyed singleton behind it (the engine's reset destroys the last one).
        typeof(MonoSingleton<LocalizationService>).GetField("s_IsDestroyed", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        Host.Start();
    }

    /// <summary>Runs the commands; returns what the last one printed.</summary>
    public string Do(params string[] commands)
    {
        string output = "";
        foreach (string command in commands) output = Host.Execute(command);
        return output;
    }

    public string Screen => Host.Show();

    public int Logged(string text) => Log.Count(l => l.Contains(text));

    public void Dispose()
    {
        Server.Stop();
        File.Delete(prefs);
    }
}
