using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Small shared helpers: id lists, UTC seconds, random picks, JSON files and the disk-full check.
/// </summary>
public static class GameUtil
{
    static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    /// <summary>
    /// The same ids, in any order and however often each appears.
    /// </summary>
    public static bool UnorderedEqual(List<int> a, List<int> b)
    {
        return new HashSet<int>(a).SetEquals(b);
    }

    /// <summary>
    /// Seconds since 1970-01-01 UTC.
    /// </summary>
    public static double GetUtcTime()
    {
        return (DateTime.UtcNow - UnixEpoch).TotalSeconds;
    }

    /// <summary>
    /// The coming UTC midnight, in the seconds of GetUtcTime.
    /// </summary>
    public static double GetNextDayUtcTime()
    {
        return (DateTime.UtcNow.Date.AddDays(1) - UnixEpoch).TotalSeconds;
    }

    /// <summary>
    /// A server time stamp in milliseconds as local time.
    /// </summary>
    public static DateTime ServerTimeStampToDateTime(long timeStamp)
    {
        return UnixEpoch.AddMilliseconds(timeStamp).ToLocalTime();
    }

    /// <summary>
    /// min to max - 1, as UnityEngine.Random.Range for ints; min when max is not above it.
    /// </summary>
    public static int GetRandomInRange(int min, int max)
    {
        return UnityEngine.Random.Range(min, max);
    }

    /// <summary>
    /// The platform name sent with each game request.
    /// </summary>
    public static string GetPlatform()
    {
        switch (Application.platform)
        {
            case RuntimePlatform.IPhonePlayer:
                return "ios";
            case RuntimePlatform.Android:
                return "android";
            default:
                return "pc";
        }
    }

    /// <summary>
    /// Tells the player, through the Lua message box, that the disk is full.
    /// </summary>
    public static void PopDiskFull()
    {
        LuaFramework.Util.CallMethod("MessageBoxYesCtrl", "PopMessageBox", LangUtil.GetInstance().Localize("磁盘空间不足"), "UITopCanvas");
    }

    public static SimpleJson.JsonArray GetJsonArray(IEnumerable list)
    {
        SimpleJson.JsonArray result = new SimpleJson.JsonArray();
        foreach (object item in list)
        {
            result.Add(item);
        }
        return result;
    }

    public static SimpleJson.JsonObject GetJsonFromFile(string path)
    {
        return SimpleJson.SimpleJson.DeserializeObject(File.ReadAllText(path)) as SimpleJson.JsonObject;
    }

    /// <summary>
    /// An IO error for a full disk: ENOSPC (28) on Linux and macOS, ERROR_HANDLE_DISK_FULL (39) or
    /// ERROR_DISK_FULL (112) on Windows, read from the low word of the HResult.
    /// </summary>
    public static bool IsDiskFull(Exception e)
    {
        int code = e.HResult & 0xFFFF;
        return e is IOException && (code == 28 || code == 39 || code == 112);
    }
}
