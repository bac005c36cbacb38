// Stand-in for the AppsFlyer analytics SDK: every call logs.
using System;
using System.Collections.Generic;
using System.Linq;

public static class AppsFlyer
{
    static void Log(string call) { Console.WriteLine("[analytics] AppsFlyer." + call); }

    public static void setAppsFlyerKey(string key) { Log("setAppsFlyerKey(" + key + ")"); }
    public static void init(string key, string callbackObject) { Log("init(" + key + ", " + callbackObject + ")"); }
    public static void setAppID(string appId) { Log("setAppID(" + appId + ")"); }
    public static void setCollectIMEI(bool collect) { Log("setCollectIMEI(" + collect + ")"); }

    /// <summary>
    /// Only prints the event to standard output; the real SDK reports it to AppsFlyer.
    /// </summary>
    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
    {
        Log("trackRichEvent(" + eventName + ", {" + string.Join(", ", eventValues.Select(p => p.Key + ": " + p.Value)) + "})");
    }
}
