// Stand-in for the studio's AdMob manager: a rewarded video and an interstitial are always ready;
// showing one logs and at once raises its reward / closed event. Banners only log.
using System;

public class BELNERENAdmobManager
{
    // The game only casts numbers to these.
    public enum BannerViewSize { }
    public enum BannerViewPostion { }

    public static BELNERENAdmobManager Instance { get; } = new BELNERENAdmobManager();

    public event Action onRewardVideoReward;
    public event Action onInterstitialAdClosed;

    static void Log(string call) { Console.WriteLine("[ads] " + call); }

    public void RequestBanner(BannerViewSize size, BannerViewPostion pos, bool b) { Log("RequestBanner(" + size + ", " + pos + ", " + b + ")"); }
    public bool IsRewardedVideoReady() { return true; }
    public bool IsInterstitialReady() { return true; }

    public void ShowRewardedVideoAd(int type, int id, int a, int b)
    {
        Log("ShowRewardedVideoAd(" + type + ", " + id + ", " + a + ", " + b + ")");
        if (onRewardVideoReward != null) onRewardVideoReward();
    }

    public void ShowInterstitialAd(int type, int id, int remindCatBack, int b)
    {
        Log("ShowInterstitialAd(" + type + ", " + id + ", " + remindCatBack + ", " + b + ")");
        if (onInterstitialAdClosed != null) onInterstitialAdClosed();
    }

    public void ShowBannerView(int type, int id, int a, int b) { Log("ShowBannerView(" + type + ", " + id + ", " + a + ", " + b + ")"); }
    public void HiddenBannerView() { Log("HiddenBannerView()"); }
    public void ShowMediationTestSuite() { Log("ShowMediationTestSuite()"); }
}
