/*
 * Drives PlayerData through the login rebuild, VIP terms, the daily login bonus and the rewarded,
 * interstitial and banner ads. Each test starts from a fresh player made by GameHost.Start(). The
 * shown ads are checked in the console text that GameHost.Printed captures, where "[ads]" lines
 * mark each ad call. The rewards are checked through counters that the LuaFunction or Action
 * callbacks raise.
 */
using System;
using System.Collections.Generic;
using System.IO;
using LuaInterface;
using Xunit;

public class BonusTests
{
    /// <summary>
    /// These are Unix seconds as a uint, the unit that SetVipTime and the claim times use.
    /// </summary>
    static uint Now { get { return (uint)GameUtil.GetUtcTime(); } }

    [Fact]
    public void LoginRebuildsHeartsAndGivesBooksCollectionsAndStarFurniture()
    {
        PlayerData data = GameHost.Start();
        foreach (int id in new[] { 100001, 100002, 100003 })
        {
            data.AddToPlayerOwnedJigsaw(id, new List<int>());
            data.SetJigsawHasDone(id);
        }
        data.AddHeartCount(10);
        data.innerUserData.CatGoHomeTime = 500;

        data.UpdateForLogin();

        // Ten hearts are added, yet four are expected after login, so the login sets the heart
        // count rather than adding to it.
        Assert.Equal(4, data.GetHeartCount());
        Assert.True(data.HasOwnedFurnitureByID(5001));
        // After three finished jigsaws, furniture 5001 is expected to be owned and 5002 not.
        Assert.False(data.HasOwnedFurnitureByID(5002));
        Assert.True(data.HasCollectioned(100000));
        Assert.True(data.HasOwnedGroup(106090) && data.HasOwnedGroup(100010));
        Assert.True(data.HasJigsawByID(100011));
        Assert.Empty(data.GetNewBooks());
        // A CatGoHomeTime of 500 seconds into Unix time is long past, so the trip is over and
        // feeding is expected to be allowed.
        Assert.True(data.CanFeedCat());
    }

    [Fact]
    public void VipSkipsAdsAndOpensTheSlotsOnceADay()
    {
        PlayerData data = GameHost.Start();
        data.SetVipTime(4, Now);
        // A VIP term of type 4 that ends at this very second neither skips ads nor opens the
        // slots.
        Assert.False(data.ShouldSkipAd());
        Assert.False(data.CanPlayVIPSlots());

        // This is thirty days of 86400 seconds from now.
        uint month = Now + 30 * 86400;
        data.SetVipTime(1, Now + 600);
        data.SetVipTime(2, month);
        Assert.True(data.IsMonthVip() && data.ShouldSkipAd());
        // The end date shown is the date of type 2's thirty-day term, in local short date form,
        // not the date of type 1's ten-minute term.
        Assert.Equal(DateTimeOffset.FromUnixTimeSeconds(month).LocalDateTime.ToString("d"), data.GetVipEndTime());
        Assert.True(data.CanPlayVIPSlots() && data.AllowPopPurchaseVIP());
        // A slot reward of 5 diamonds is credited and closes the slots for the day.
        data.AddSlotGameReward(1, UserData.DiamondID, 5, 2);
        Assert.Equal(5, data.GetDiamondCount());
        Assert.False(data.CanPlayVIPSlots());

        data.ResetAllVipTime();
        Assert.False(data.ShouldSkipAd());
        // After the VIP terms are reset, a first buy of product 210013 turns ad skipping on
        // without making the player a VIP.
        data.AddFirstBuy(210013);
        Assert.True(data.ShouldSkipAd());
        Assert.False(data.IsVip());
    }

    [Fact]
    public void LoginBonusStartsAtDayOneAndMovesOnPerClaim()
    {
        PlayerData data = GameHost.Start();
        Assert.Equal(1, data.GetNextClaimIndex());
        data.UpdateNextClaimIndex();
        Assert.Equal((2, 1), (data.GetNextClaimIndex(), data.GetLastClaimIndex()));
        // The next claim waits for the next UTC midnight.
        Assert.InRange(data.GetNextClaimTime() - Now, 0, 86400);
        // A Unix time that is a multiple of 86400 seconds falls on a UTC midnight.
        Assert.Equal(0, data.GetNextClaimTime() % 86400);
        Assert.Equal(1, data.GetCurChestBoxID());
    }

    [Fact]
    public void RewardedVideoRewardsEachRequestOnceAndVipGetsTheRewardWithoutIt()
    {
        PlayerData data = GameHost.Start();
        int first = 0, second = 0, vip = 0;
        LuaFunction firstFunc = new LuaFunction(a => first++);
        Assert.True(data.WatchAds(2, 1, firstFunc));
        // The reward is not paid inside WatchAds; the callback waits for the next frame.
        Assert.Equal(0, first);
        GameHost.Frames(1);
        data.WatchAds(2, 1, new LuaFunction(a => second++));
        GameHost.Frames(1);
        // Each request's callback runs once, and the first LuaFunction is disposed once after it
        // has been used.
        Assert.Equal((1, 1, 1), (first, second, firstFunc.DisposeCount));

        data.SetVipTime(1, Now + 600);
        // With VIP type 1 active, the reward is paid at once, inside the Printed call, and no ad
        // line is printed.
        string shown = GameHost.Printed(() => data.WatchAds(2, 1, new LuaFunction(a => vip++)));
        Assert.Equal(1, vip);
        Assert.DoesNotContain("[ads]", shown);
        // The same VIP still gets the video when the second argument is 2, even with no callback.
        Assert.Contains("[ads] ShowRewardedVideoAd(2, ", GameHost.Printed(() => data.WatchAds(2, 2, null)));
    }

    [Fact]
    public void InterstitialsCallBackOnceAndVipSeesNoInterstitialOrBanner()
    {
        PlayerData data = GameHost.Start();
        int first = 0, second = 0;
        string shown = GameHost.Printed(() =>
        {
            data.WatchInterstitialAd(100001, 2, () => first++);
            data.WatchInterstitialAd(100002, 2, () => second++);
        });
        // Both interstitial callbacks run once each, before Printed returns.
        Assert.Equal((1, 1), (first, second));
        Assert.Contains("[ads] ShowInterstitialAd(2, 100001, 0, 0)", shown);

        bool net = LuaFramework.Util.NetAvailable;
        // With the network marked unavailable, the banner path is tested; the finally block puts
        // the old value back so that other tests are not affected.
        LuaFramework.Util.NetAvailable = false;
        try
        {
            data.SetFinishTutorial();
            data.OnJigsawItemClick(100001, 100000);
            // The tutorial is finished and jigsaw 100001 is opened, so loading the battle level
            // shows a banner for that jigsaw.
            Assert.Contains("[ads] ShowBannerView(1, 100001", GameHost.Printed(data.OnBattleLevelLoaded));
            data.SetVipTime(3, Now + 600);
            shown = GameHost.Printed(() =>
            {
                data.OnBattleLevelLoaded();
                data.WatchInterstitialAd(100001, 2, () => first++);
            });
            // Under VIP type 3, neither the banner nor the interstitial is shown, yet the
            // interstitial callback still runs, which takes first from 1 to 2.
            Assert.Equal(2, first);
            Assert.DoesNotContain("[ads]", shown);
        }
        finally
        {
            LuaFramework.Util.NetAvailable = net;
        }
    }
}
