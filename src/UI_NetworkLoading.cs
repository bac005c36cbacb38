using UnityEngine;

/// <summary>
/// The network loading view; gNetworkLoadingUI is the live one.
/// </summary>
public class UI_NetworkLoading : MonoBehaviour
{
    public static UI_NetworkLoading gNetworkLoadingUI;

    void Awake()
    {
        gNetworkLoadingUI = this;
    }

    void OnDestroy()
    {
        if (gNetworkLoadingUI == this)
        {
            gNetworkLoadingUI = null;
        }
    }

    public void OnLogout()
    {
        gameObject.SetActive(false);
    }
}
