/*
 * Exercises purchases: spirit buys and store purchases against a running GameServerFixture,
 * completed store purchases that add diamonds or VIP time, and the hold that stops repeated store
 * calls. Lua-side effects are checked in the text GameHost.Printed captures, game state through
 * PlayerData.
 */
using System;
using System.IO;
using LuaInterface;
using PolyClient;
using Xunit;

public class ShopTests
{
    [Fact]
    public void ShopRequestsReachTheServerAndOnlyAPaidPurchaseRewards()
    {
        GameServerFixture server = GameServerFixture.Start();
        try
        {
            PlayerData data = GameHost.Start();
            // Shop requests are made only after the client reports web mode.
            Assert.True(GameHost.RunUntil(() => ClientApp.Instance.IsWebMode(), 30));
            bool? bought = null;
            LuaFunction func = new LuaFunction(args => bought = (bool)args[0]);
            // The spirit buy answers true through the callback and releases it once.
            data.BuySpiritItem(5, func);
            Assert.True(bought);
            Assert.Equal(1, func.DisposeCount);

            // A declined store call closes the loading dialog, shows a message box and reports
            // PaymentDeclined, adding no diamonds.
            string calls = GameHost.Printed(() => data.BuyIAPItem("gp.diamond_60"));
            Assert.Contains("CloseLoadingDialog", calls);
            Assert.Contains("MessageBoxYesCtrl.PopMessageBox(", calls);
            Assert.Contains("ReportBuyDiamond(PaymentDeclined)", calls);
            Assert.Equal(0, data.GetDiamondCount());

            // Only the completed purchase pays: 120 diamonds for diamond_60, and product 201 is
            // marked bought.
            calls = GameHost.Printed(() => IAPButtonStoreManager.Instance.CompletePurchase("gp.diamond_60", "t1", "receipt"));
            Assert.Contains("MainBarCtrl.RefreshResourceUI", calls);
            Assert.Equal(120, data.GetDiamondCount());
            Assert.True(data.GetHasBuy(201));
            // The spirit purchase and the receipt leave the ledger once the server took them.
            Assert.True(GameHost.RunUntil(() => AccountBook.Instance.GetCachedMsgCount() == 0, 30));
        }
        finally
        {
            // The server is disposed even when an assert fails.
            server.Dispose();
        }
    }

    [Fact]
    public void OnlyTheFirstDiamondPurchaseIsDoubledAndAVipPurchaseSetsItsTime()
    {
        PlayerData data = GameHost.Start();
        // The first completed diamond_60 gives 120 and the second 60, making 180.
        IAPButtonStoreManager.Instance.CompletePurchase("gp.diamond_60", "t1", "receipt");
        IAPButtonStoreManager.Instance.CompletePurchase("gp.diamond_60", "t2", "receipt");
        Assert.Equal(180, data.GetDiamondCount());

        string calls = GameHost.Printed(() => IAPButtonStoreManager.Instance.CompletePurchase("gp.vip_month", "t3", "receipt"));
        Assert.Contains("MainCtrl.PurchaseVIPUpdateUI", calls);
        Assert.True(data.IsMonthVip());
        Assert.False(data.IsWeekVip());
        // A month VIP expires 30 days, 2,592,000 s, from now, with a few seconds of slack.
        Assert.InRange(data.innerUserData.Vip2ExpireTime - GameUtil.GetUtcTime(), 2591990, 2592001);
        Assert.Equal(DateTime.Now.AddDays(30).ToString("d"), data.GetVipEndTime());
    }

    [Fact]
    public void AStoreCallIsHeldForOneSecondAfterTheLast()
    {
        PlayerData data = GameHost.Start();
        // Calls inside the hold print nothing; after 55 and then 10 more frames the store is
        // called again.
        Func<string> buy = () => GameHost.Printed(() => data.BuyIAPItem("gp.diamond_60"));
        Assert.Contains("InitiatePurchase", buy());
        Assert.Equal("", buy());
        GameHost.Frames(55);
        Assert.Equal("", buy());
        GameHost.Frames(10);
        Assert.Contains("InitiatePurchase", buy());
    }
}
