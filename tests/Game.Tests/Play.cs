using System;
using System.Linq;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives the game through the example's scenes, as a player would.
static class Play
{
    public const int Port = 18089;

    [ModuleInitializer]
    internal static void PointProxyAtControlServer()
    {
        Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + Port);
    }

    public static void Home()
    {
        Host.Start();
        Host.Wait(3.5f);
    }

    // Opens a level from the map (which opens on its page), with progress reaching it and the
    // tutorial done.
    public static void Level(int level)
    {
        Home();
        PlayerPrefs.SetInt("lvcurent", level);
        PlayerPrefs.SetInt("starlv1", 1);
        Host.Tap("Play");
        Host.Tap("Level" + ((level - 1) % 30 + 1));
    }

    public static void Do(params string[] commands)
    {
        foreach (string command in commands) Host.Run(command);
    }

    public static GameObject Find(string path)
    {
        return Engine.live.FirstOrDefault(g => g.activeInHierarchy && Host.Path(g.transform).EndsWith(path));
    }

    public static string Board()
    {
        string screen = Host.Show();
        return string.Join("\n", screen.Split('\n').Where(l => l.Length > 0 && (char.IsDigit(l[0]) || l[0] == '.')));
    }

    public static TcpListener Server(string json = null)
    {
        return ControlServer.Start(Port, json ?? System.IO.File.ReadAllText(System.IO.Path.Combine(AppContext.BaseDirectory, "control.json")));
    }
}
