using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using SimpleJson;
using UnityEngine;

/// <summary>
/// Runs the game server stand-in (stubs/GameServer, built with the tests) on 127.0.0.1 at the port
/// that Server.json in the output folder names, as the README starts it.
/// </summary>
static class GameServerFixture
{
    static Process server;

    static GameServerFixture()
    {
        AppDomain.CurrentDomain.ProcessExit += (s, e) => Stop();
    }

    public static int Port
    {
        get
        {
            string file = Application.dataPath + "/Content/Data/Json/Server.json";
            JsonObject settings = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(File.ReadAllText(file));
            return new Uri(settings["authUrl"].ToString()).Port;
        }
    }

    /// <summary>
    /// Starts the server, with a save file for its player data and a CDN folder (default
    /// stubs/GameServer/cdn), and returns once it listens.
    /// </summary>
    public static void Start(string saveFile = null, string cdnFolder = null)
    {
        Stop();
        DirectoryInfo output = new DirectoryInfo(AppContext.BaseDirectory);
        DirectoryInfo root = output;
        while (!Directory.Exists(Path.Combine(root.FullName, "stubs/GameServer")))
        {
            root = root.Parent;
        }
        string dir = Path.Combine(root.FullName, "stubs/GameServer");
        ProcessStartInfo info = new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet");
        info.RedirectStandardOutput = true;
        info.ArgumentList.Add(Path.Combine(dir, "bin", output.Parent.Name, output.Name, "GameServer.dll"));
        info.ArgumentList.Add(Port.ToString());
        info.ArgumentList.Add(saveFile ?? "-");
        info.ArgumentList.Add(cdnFolder ?? Path.Combine(dir, "cdn"));
        ManualResetEventSlim listening = new ManualResetEventSlim();
        server = Process.Start(info);
        server.OutputDataReceived += (s, e) =>
        {
            if (e.Data != null && e.Data.StartsWith("[server] listening")) listening.Set();
        };
        server.BeginOutputReadLine();
        while (!listening.Wait(100))
        {
            if (server.HasExited)
            {
                Stop();
                throw new InvalidOperationException("the game server stand-in did not start on port " + Port);
            }
        }
    }

    public static void Stop()
    {
        if (server == null) return;
        if (!server.HasExited)
        {
            server.Kill();
            server.WaitForExit();
        }
        server.Dispose();
        server = null;
    }
}
