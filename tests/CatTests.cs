/*
 * Exercises the cat side of PlayerData: trips that end, claiming the pieces they bring, feeding
 * food drawn from the piece pools, recalls that shorten a trip, bells, and the daily reset. Each
 * test starts a fresh player with GameHost.Start(). The claim's reply is a JsonObject, and the
 * Feed and Ints helpers read it. One test loads the cat level and reads the piece views the claim
 * puts under UITopCanvas.
 */
using System.Collections;
using System.Collections.Generic;
using PolyClient;
using SimpleJson;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class CatTests
{
    static uint Now { get { return (uint)GameUtil.GetUtcTime(); } }

    [Fact]
    public void AnEndedTripIsClaimableLocallyUntilTheCatTutorialsAreDoneThenTheServerIsAsked()
    {
        PlayerData data = GameHost.Start();
        // The finally block undoes both the in-game flag and the local login, so later tests do
        // not start online or in game.
        ClientApp.Instance.SetInGame(true);
        try
        {
            data.SetCatData(1, Now - 1);
            GameHost.Frames(1);
            // A trip that ended a second ago is claimable locally after one frame, because the cat
            // tutorials are not yet done.
            Assert.True(data.CanClaimCat());

            // Online with every tutorial done: the server is asked and the trip runs an hour more
            // meanwhile (no session, so the query is dropped unsent on the next frame).
            data.SetFinishCatTutorial(3);
            ClientApp.Instance.LocalLogin("1", null);
            data.SetCatData(1, Now - 1);
            GameHost.Frames(1);
            // Food 1 stays the current food while the server's answer is awaited, and the trip end
            // moves to about an hour away: 3600 seconds, with one second of slack either way.
            Assert.Equal(1u, data.innerUserData.CurrentCatFood);
            Assert.InRange(data.innerUserData.CatGoHomeTime, Now + 3599, Now + 3601);
            // This frame drops the query, which was never sent.
            GameHost.Frames(1);

            // A partial recall holds the query back: the trip ends here.
            data.SetCatData(1, Now + 1000);
            data.UpdateCatNotifyTime();
            // A type 6 recall shortens the trip by 900 seconds, as the recalls test traces, which
            // leaves it still running.
            data.onDelegateCallCatBack(6, 0);
            data.SetCatData(1, Now - 1);
            GameHost.Frames(1);
            // With the query held back, the trip that has just ended is claimable locally again.
            Assert.True(data.CanClaimCat());
        }
        finally
        {
            ClientApp.Instance.OnLoginFailed();
            ClientApp.Instance.SetInGame(false);
        }
    }

    [Fact]
    public void ClaimingInTheCatLevelShowsAViewPerPieceFirstOneOnly()
    {
        PlayerData data = GameHost.Start();
        // The login is run first so that the cat level's state is set up before the food and the
        // trip are set.
        data.UpdateForLogin();
        data.SetCatData(1, 0);
        SceneManager.LoadScene(PlayerData.GetCatLevelName());
        GameHost.Frames(1);

        // The claim's JSON is handed back as though it were the server's reply, and the piece
        // views are built from it.
        PlayerDataComponent.GetInstance().OnServerClaimCatPiece(data.ClientClaimCatPiece());

        Assert.True(data.CanFeedCat());
        Transform canvas = GameObject.Find("UITopCanvas").transform;
        // Three views are expected, one per piece id, and only the first is active at the start.
        Assert.Equal(3, canvas.childCount);
        Transform first = canvas.GetChild(0), epic = canvas.GetChild(2);
        Assert.True(first.gameObject.activeSelf);
        Assert.False(epic.gameObject.activeSelf);
        // Label holds the count of 3 and Label3 the localised name of piece 106091.
        Assert.Equal("3", first.Find("Price/Label").GetComponent<Text>().text);
        Assert.Equal(LangUtil.GetInstance().Localize("Jigsaw106091"), first.Find("Price/Label3").GetComponent<Text>().text);
        Assert.NotNull(first.Find("Price/Item").GetComponent<RawImage>().texture);
        // The Saoguang effect is expected on the third view, the Epic piece, and not on the first.
        Assert.False(first.Find("Price/Quality/Saoguang").gameObject.activeSelf);
        Assert.True(epic.Find("Price/Quality/Saoguang").gameObject.activeSelf);
    }

    /// <summary>
    /// Turns a JSON array of boxed numbers into an int[] for Assert.Equal, with Convert taking
    /// whatever numeric type the JSON holds.
    /// </summary>
    static int[] Ints(object list)
    {
        List<int> result = new List<int>();
        foreach (object v in (IEnumerable)list) result.Add(System.Convert.ToInt32(v));
        return result.ToArray();
    }

    // The claim's reply to the server; the pieces shown go in "pieces".
    static JsonObject Feed(PlayerData data, uint food, out JsonObject pieces)
    {
        // A trip end of 0 lies in the past, so every call claims at once with the given food.
        data.SetCatData(food, 0);
        JsonObject result = data.ClientClaimCatPiece();
        pieces = (JsonObject)result["pieces"];
        return (JsonObject)result["serverJson"];
    }

    [Fact]
    public void FeedingsDrawFromThePoolsCreditWhatTheyReportAndAttendanceRewardsTheCrossingFeed()
    {
        PlayerData data = GameHost.Start();
        data.UpdateForLogin();

        // First feed of food 1: its extra Epic; the auto piece fills the Common count.
        JsonObject pieces;
        JsonObject first = Feed(data, 1, out pieces);
        Assert.Equal(new[] { 106091, 106093, 106094 }, Ints(first["ids"]));
        // The three ids come with counts of 3, 1 and 1; 106093 and 106094 are each checked as
        // credited once.
        Assert.Equal(new[] { 3, 1, 1 }, Ints(first["counts"]));
        Assert.Equal(3, first["additionalLevel"]);
        // The reply carries the food id as a uint.
        Assert.Equal(1u, first["foodId"]);
        Assert.Equal(1, data.GetOwnedArtBookPieceCount(106093));
        Assert.Equal(1, data.GetOwnedArtBookPieceCount(106094));

        JsonObject second = Feed(data, 1, out pieces);
        Assert.Equal(new[] { 106092, 106093 }, Ints(second["ids"]));
        Assert.Equal(new[] { 3, 1 }, Ints(second["counts"]));
        // The attendance has not yet reached 3, so the reply has no attendanceIds key.
        Assert.False(second.ContainsKey("attendanceIds"));

        // Third feed: the Common pool is spent; attendance crosses 3 and gives a Rare piece.
        JsonObject third = Feed(data, 1, out pieces);
        Assert.Equal(new[] { 106093 }, Ints(third["ids"]));
        Assert.Equal(new[] { 106093 }, Ints(third["attendanceIds"]));
        // "pieces" holds both the fed piece and the attendance piece, and both are 106093.
        Assert.Equal(new[] { 106093, 106093 }, Ints(pieces["ids"]));
        // 106093 comes once from each of the three feeds plus once from attendance: 1 + 1 + 1 + 1
        // = 4.
        Assert.Equal(4, data.GetOwnedArtBookPieceCount(106093));
        Assert.Equal(3u, data.innerUserData.CatAttendance);
        // FeedFoodCounts[0] counts the three feeds of food 1.
        Assert.Equal(3, data.innerUserData.FeedFoodCounts[0].Value);
    }

    [Fact]
    public void RecallsTakeTheirTimeOffTheTripAndBringTheCatHomeWhenItRunsOut()
    {
        PlayerData data = GameHost.Start();
        int home = 0;
        // This records the action code passed to the cat-home callback; it stays 0 until the trip
        // runs out.
        data.delageteCallCatHome = action => home = action;
        uint start = Now;
        data.SetCatData(1, start + 9000);
        data.UpdateCatNotifyTime();

        data.onDelegateCallCatBack(6, 0);
        // Recall 6 takes off 900 seconds: 9000 − 900 = 8100.
        Assert.Equal(start + 8100, data.innerUserData.CatGoHomeTime);
        data.innerUserData.PCallCatBackInfo.IUseDiamondTimes = 1;
        data.onDelegateCallCatBack(2, 0);
        // With one diamond use recorded, recall 2 takes off 3600 seconds: 8100 − 3600 = 4500.
        Assert.Equal(start + 4500, data.innerUserData.CatGoHomeTime);
        data.onDelegateCallCatBack(3, 0);
        data.onDelegateCallCatBack(1, 99);
        // Recalls 3 and 1 (the latter with 99) together take off another 3600 seconds: 4500 − 3600
        // = 900, and the cat is still away.
        Assert.Equal(start + 900, data.innerUserData.CatGoHomeTime);
        Assert.Equal(0, home);

        // A further recall brings the trip to its end, so the cat becomes claimable and the
        // callback gets 1.
        data.onDelegateCallCatBack(1, 13);
        Assert.True(data.CanClaimCat());
        Assert.Equal(1, home);
    }

    [Fact]
    public void BellsAreOneGoldBellUntilTheFeedingTutorialAndDailyResetKeepsThem()
    {
        PlayerData data = GameHost.Start();
        data.AddCallCatBell(12, 2);
        // Before tutorial step 2, bell 12 with a count of 2 arrives as a single gold bell.
        Assert.Equal(1, data.GetOwnedBellCount());
        Assert.Equal(1u, data.GetCallCatBackInfo().IGoldBellCount);

        data.SetFinishCatTutorial(2);
        data.UpdateForLogin();
        data.AddCallCatBell(12, 2);
        data.AddToPlayerByInIDAndCount(UserData.BronzeBellID, 3);
        // After the tutorial, bell 12 gives 2 silver bells and the generic add gives 3 bronze;
        // bell id 99 adds none, since the gold count stays at 1.
        data.AddCallCatBell(99, 5);
        CallCatBackInfo info = data.GetCallCatBackInfo();
        Assert.Equal((1u, 2u, 3u), (info.IGoldBellCount, info.ISilverBellCount, info.IBronzeBellCount));

        info.IUseDiamondTimes = 2;
        data.AddPurchaseSpriteCount(7);
        // A login before DailyRefreshTime keeps the diamond recall count and the sprite purchases.
        data.UpdateForLogin();
        Assert.Equal(2u, info.IUseDiamondTimes);

        // Setting the refresh time one second in the past makes the next login run the daily
        // reset.
        data.innerUserData.DailyRefreshTime = Now - 1;
        data.UpdateForLogin();
        Assert.Equal(0u, info.IUseDiamondTimes);
        Assert.Equal(0, data.GetPurchaseSpriteCount(7));
        // The bells survive the reset: 1 gold + 2 silver + 3 bronze = 6.
        Assert.Equal(6, data.GetOwnedBellCount());
        Assert.True(data.innerUserData.DailyRefreshTime > Now);
    }
}
