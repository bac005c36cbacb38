using UnityEngine;

/// <summary>
/// The start: the launch scene's object. It creates the player data, the download manager and the
/// analytics SDK, ticks the client every frame and hands the application's pause, focus and quit
/// to the client. PlayerData hears them itself as a behaviour of this object.
/// </summary>
public class GameMain : MonoBehaviour
{
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        gameObject.AddComponent<PlayerData>();
        PlayerData.GetInstance().ConditionalInit();
        _ = UnitySingleton<DownloadManager>.Instance;
        _ = SDKIntergrationManager.Instance;
    }

    void Update()
    {
        PolyClient.ClientApp.Instance.Tick(Time.deltaTime);
    }

    void OnApplicationPause(bool pause)
    {
        PolyClient.ClientApp.Instance.OnApplicationActive(!pause);
    }

    void OnApplicationFocus(bool focus)
    {
        PolyClient.ClientApp.Instance.OnApplicationActive(focus);
    }

    void OnApplicationQuit()
    {
        PolyClient.ClientApp.Instance.OnApplicationQuit();
    }
}
