/*
 * Reports which Unity scene is active and starts moves between levels. The queries compare the
 * active scene's name with fixed names such as "MainLevel" and "LoginLevel", or with the battle
 * and cat level names from PlayerData. Level changes go through Util.CallMethod into the Lua
 * "Game" table's OnBattleLevelToBeUnloaded, passing the name of the level to go to. The art-level
 * helpers first get the "LuaManager" through AddManager and run the FootballRandomArtLevel script,
 * so that the Lua RandomArtLevelStream table exists before they call it.
 */
using System;
using UnityEngine.SceneManagement;
using PolyClient;
using LuaFramework;

public static class GameUtil_Level
{
    public static void GotoMainLevel(bool bForce=false)
    {
        UnityEngine.Debug.Log("GotoMainLevel, bForce:" + bForce);
        Util.CallMethod("Game", "OnBattleLevelToBeUnloaded", "MainLevel", bForce);
    }

    public static void GotoMainLevelAsync()
    {
        // Same Lua call as GotoMainLevel with bForce fixed to false, plus a trailing true flag.
        Util.CallMethod("Game", "OnBattleLevelToBeUnloaded", "MainLevel", false, true);
    }

    public static string GetCurrentLevelName()
    {
        Scene scene = SceneManager.GetActiveScene();
        return scene.name;
    }

    public static bool IsInMainLevel()
    {
        string levelName = GetCurrentLevelName();
        return levelName == "MainLevel";
    }

    public static bool IsInBattleLevel()
    {
        string levelName = GetCurrentLevelName();
        return levelName == PlayerData.GetBattleLevelName();
    }

    /// <summary>
    /// LaunchLevel counts as a gameplay level here, although IsInLoginLevel treats it as a login
    /// level.
    /// </summary>
    public static bool IsNotInGameplayLevel()
    {
        string levelName = GameUtil_Level.GetCurrentLevelName();
        return levelName == "MainLevel" || levelName == "LoginLevel";
    }

    public static bool IsInLoginLevel()
    {
        string levelName = GetCurrentLevelName();
        return levelName == "LaunchLevel" || levelName == "LoginLevel";
    }

    public static bool IsInCatLevel()
    {
        string levelName = GetCurrentLevelName();
        return levelName == PlayerData.GetCatLevelName();
    }

    public static void RandomLoadArtLevel()
    {
        LuaFramework.LuaManager luaMgr = AppFacade.Instance.AddManager<LuaFramework.LuaManager>("LuaManager");
        luaMgr.DoFile("Logic/FootballRandomArtLevel");
        Util.CallMethod("RandomArtLevelStream", "LoadScene");
    }

    public static void LoadArtLevelByIndex(int index)
    {
        LuaFramework.LuaManager luaMgr = AppFacade.Instance.AddManager<LuaFramework.LuaManager>("LuaManager");
        luaMgr.DoFile("Logic/FootballRandomArtLevel");
        Util.CallMethod("RandomArtLevelStream", "LoadSceneByIndex", index);
    }

    public static int GetRandomArtLevelIndex()
    {
        LuaFramework.LuaManager luaMgr = AppFacade.Instance.AddManager<LuaFramework.LuaManager>("LuaManager");
        luaMgr.DoFile("Logic/FootballRandomArtLevel");
        object[] results = Util.CallMethod("RandomArtLevelStream", "GetLoadSceneIndex");
        // Only the first Lua return value is read and converted to an int.
        return Convert.ToInt32(results[0]);
    }

    public static void LogoutToLoginLevel()
    {
        // Logout order: shut the client down first, then notify the loading UI, then ask Lua to
        // unload into LoginLevel, and only then clear the in-game flag.
        PolyClient.ClientApp.Instance.OnApplicationQuit(false);

        UI_NetworkLoading.gNetworkLoadingUI.OnLogout();
        Util.CallMethod("Game", "OnBattleLevelToBeUnloaded", "LoginLevel");
        PolyClient.ClientApp.Instance.SetInGame(false);
    }

}
