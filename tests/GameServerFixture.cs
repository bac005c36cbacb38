using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;

/// <summary>
/// Runs the game server stand-in (stubs/GameServer, built with the tests) as a child process on
/// 127.0.0.1, at the port of the Server.json the game reads, and keeps the lines it prints.
/// </summary>
sealed class GameServerFixture : IDisposable
{
    readonly Process process;
    readonly List<string> lines = new List<string>();

    public static int Port
    {
        get
        {
            string url = GameUtil.GetJsonFromFile(Application.dataPath + "/Content/Data/Json/Server.json")["statusUrl"].ToString();
            return new Uri(url).Port;
        }
    }

    /// <summary>
    /// What the server printed so far, one request a line.
    /// </summary>
    public string Log
    {
        get { lock (lines) return string.Join("\n", lines); }
    }

    GameServerFixture(string saveFile, string cdnFolder)
    {
        // Output: tests/bin/<configuration>/<framework>/; the server's is laid out alike.
        DirectoryInfo bin = new DirectoryInfo(AppContext.BaseDirectory);
        string root = bin.Parent.Parent.Parent.Parent.FullName;
        string dll = Path.Combine(root, "stubs/GameServer/bin", bin.Parent.Name, bin.Name, "GameServer.dll");
        var info = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, UseShellExecute = false };
        foreach (string arg in new[] { dll, Port.ToString(), saveFile ?? "-", cdnFolder ?? Path.Combine(root, "stubs/GameServer/cdn") })
            info.ArgumentList.Add(arg);
        process = new Process { StartInfo = info };
        process.OutputDataReceived += (s, e) => { if (e.Data != null) lock (lines) lines.Add(e.Data); };
        process.Start();
        process.BeginOutputReadLine();
        for (int i = 0; i < 200 && !Log.Contains("listening") && !process.HasExited; i++) Thread.Sleep(50);
        if (!Log.Contains("listening"))
        {
            Stop();
            throw new InvalidOperationException("game server did not start: " + Log);
        }
    }

    public static GameServerFixture Start(string saveFile = null, string cdnFolder = null)
    {
        return new GameServerFixture(saveFile, cdnFolder);
    }

    public void Stop()
    {
        if (!process.HasExited) process.Kill();
        process.WaitForExit();
    }

    public void Dispose() { Stop(); process.Dispose(); }
}
