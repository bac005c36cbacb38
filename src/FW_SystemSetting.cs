using System;
using System.IO;
using System.Text.Json;

/// <summary>
/// Settings this device keeps across runs, in persistentDataPath/SystemSetting.json. Each change
/// is written at once.
/// </summary>
public class FW_SystemSetting : AGF.Singleton<FW_SystemSetting>
{
    private class Values
    {
        // Until set, the time the settings were first made: the cat is home and nothing is due.
        public DateTime NeedNotificationTime { get; set; } = DateTime.Now;
        public string LastServerUrl { get; set; }
        public string SessionID { get; set; }
        public int LastEnterItemID { get; set; }
        public int LastEnterCatItemID { get; set; }
        public int LastEnterStoryItemID { get; set; }
        public bool ScoreGame { get; set; }
    }

    private Values values;

    public FW_SystemSetting()
    {
        string path = GetFilePath();
        values = File.Exists(path) ? JsonSerializer.Deserialize<Values>(File.ReadAllText(path)) : new Values();
    }

    private static string GetFilePath()
    {
        return UnityEngine.Application.persistentDataPath + "/SystemSetting.json";
    }

    private void Save()
    {
        File.WriteAllText(GetFilePath(), JsonSerializer.Serialize(values));
    }

    /// <summary>
    /// When the cat comes home, for the local notification.
    /// </summary>
    public DateTime GetNeedNotificationTime()
    {
        return values.NeedNotificationTime;
    }

    public void SetNeedNotificationTime(DateTime time)
    {
        values.NeedNotificationTime = time;
        Save();
    }

    public string GetLastServerUrl()
    {
        return values.LastServerUrl;
    }

    public void SetLastServerUrl(string url)
    {
        values.LastServerUrl = url;
        Save();
    }

    public string GetSessionID()
    {
        return values.SessionID;
    }

    public void SetSessionID(string sessionId)
    {
        values.SessionID = sessionId;
        Save();
    }

    public void SetLastEnterItemID(int id)
    {
        values.LastEnterItemID = id;
        Save();
    }

    public void SetLastEnterCatItemID(int id)
    {
        values.LastEnterCatItemID = id;
        Save();
    }

    public void SetLastEnterStoryItemID(int id)
    {
        values.LastEnterStoryItemID = id;
        Save();
    }

    public void SetScoreGame(bool value)
    {
        values.ScoreGame = value;
        Save();
    }
}
