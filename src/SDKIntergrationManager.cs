/// <summary>
/// An outside SDK that is set up once when the game starts.
/// </summary>
public interface ISDKIntergration
{
    void Initialize();
}

/// <summary>
/// An outside SDK that takes the game's analytics events.
/// </summary>
public interface ISDKGameEvent
{
    void TrackEventNameOnly(string eventName);
    void TrackEvent(string eventName, string eventValue);
}

/// <summary>
/// Sets up the analytics SDK (AppsFlyer) when the game starts and passes the game's events on to it.
/// </summary>
public class SDKIntergrationManager : SOLROREL.Singleton<SDKIntergrationManager>
{
    private ISDKGameEvent gameEvent;

    public SDKIntergrationManager()
    {
        AppsFlyerIntergration appsFlyer = new AppsFlyerIntergration();
        appsFlyer.Initialize();
        gameEvent = appsFlyer;
    }

    public void TrackEventNameOnly(string eventName)
    {
        gameEvent.TrackEventNameOnly(eventName);
    }

    public void TrackEvent(string eventName, string eventValue)
    {
        gameEvent.TrackEvent(eventName, eventValue);
    }
}
