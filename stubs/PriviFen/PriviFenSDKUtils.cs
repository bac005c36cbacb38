// Stand-in for the PriviFen analytics SDK: each report logs.
using System;

public class PriviFenSDKUtils
{
    public enum ReportType
    {
        Start,
        Victory,
        Defeat
    }

    public static PriviFenSDKUtils Instance { get; } = new PriviFenSDKUtils();

    static void Log(string call) { Console.WriteLine("[analytics] PriviFen." + call); }

    public void ReportLevel(string version, int levelId, int groupId, ReportType type, int time)
    {
        Log("ReportLevel(" + version + ", " + levelId + ", " + groupId + ", " + type + ", " + time + ")");
    }

    public void ReportFPS(int scene, float fps) { Log("ReportFPS(" + scene + ", " + fps + ")"); }

    public void ReporCat(int a, string version, int b, int c, int id, int d)
    {
        Log("ReporCat(" + a + ", " + version + ", " + b + ", " + c + ", " + id + ", " + d + ")");
    }

    public void ReporSubscription(string result) { Log("ReporSubscription(" + result + ")"); }
    public void SetSubscriptionState(bool a, bool b) { Log("SetSubscriptionState(" + a + ", " + b + ")"); }
    public void ReportBuyDiamond(string result) { Log("ReportBuyDiamond(" + result + ")"); }
}
