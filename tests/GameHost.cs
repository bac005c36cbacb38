using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The game runs on one engine with static state: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the example host does: the example's scenes, a save folder of its own, and
/// frames run on demand.
/// </summary>
static class GameHost
{
    static GameHost()
    {
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Scenes.RegisterAll();
    }

    public static string SavePath { get { return Path.Combine(Application.persistentDataPath, "playerdata.dat"); } }

    /// <summary>
    /// Clears the engine and loads the launch scene as a new launch of the app (a new client,
    /// ledger and download list); with freshSave the old save and ledger go first, as on a first
    /// run.
    /// </summary>
    public static PlayerData Start(bool freshSave = true)
    {
        Engine.ClearScene(true);
        const BindingFlags NonPublicStatic = BindingFlags.NonPublic | BindingFlags.Static;
        typeof(PolyClient.ClientApp).GetField("instance", NonPublicStatic).SetValue(null, null);
        typeof(PolyClient.ClientApp).GetField("hasCreated", NonPublicStatic).SetValue(null, false);
        typeof(PolyClient.AccountBook).GetField("instance", NonPublicStatic).SetValue(null, null);
        typeof(LuaFramework.LocalPatchInfo).GetField("instance", NonPublicStatic).SetValue(null, null);
        typeof(SOLROREL.Singleton<SDKIntergrationManager>).GetField("instance", NonPublicStatic).SetValue(null, null);
        typeof(IAPButtonStoreManager).GetField("onSuccess", NonPublicStatic).SetValue(null, null);
        typeof(IAPButtonStoreManager).GetField("onFail", NonPublicStatic).SetValue(null, null);
        if (freshSave)
        {
            File.Delete(SavePath);
            File.Delete(Path.Combine(Application.persistentDataPath, "AccountBook.json"));
        }
        SceneManager.LoadScene(Scenes.Launch);
        Engine.Frame();
        return PlayerData.GetInstance();
    }

    public static void Frames(int count) { Engine.Frames(count); }

    /// <summary>
    /// Runs frames until the condition holds or the real-time limit passes.
    /// </summary>
    public static bool RunUntil(Func<bool> condition, float seconds = 10f)
    {
        Stopwatch watch = Stopwatch.StartNew();
        while (!condition())
        {
            if (watch.Elapsed.TotalSeconds > seconds) return false;
            Engine.Frame();
            Thread.Sleep(2);
        }
        return true;
    }

    /// <summary>
    /// What the stand-ins (Lua UI, ads, analytics, store, sound) printed while the action ran.
    /// </summary>
    public static string Printed(Action action)
    {
        using (Printed log = new Printed())
        {
            action();
            return log.ToString();
        }
    }

    /// <summary>
    /// Runs a console command as the player types it.
    /// </summary>
    public static string Command(string line)
    {
        string result = ConsoleCommandsRepository.Instance.ExecuteCommand(line);
        Engine.Frame();
        return result;
    }
}

/// <summary>
/// Catches what the stand-ins print until disposed.
/// </summary>
sealed class Printed : StringWriter
{
    readonly TextWriter old = Console.Out;
    public Printed() { Console.SetOut(this); }
    protected override void Dispose(bool disposing) { Console.SetOut(old); base.Dispose(disposing); }
}
