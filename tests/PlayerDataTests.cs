/*
 * Drives a PlayerData instance from GameHost.Start through jigsaw progress, unlocks, levels,
 * resources, console commands, notifications and analytics, checking both the resulting state and
 * the side effects it leaves. Side effects are read in two ways: the number of messages cached in
 * the AccountBook ledger, sampled before a step and compared after it, and the text
 * GameHost.Printed captures while an action runs. Each test starts its own host, and later steps
 * in a test depend on earlier ones, such as picking a jigsaw before entering the battle level.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using LuaFramework;
using LuaInterface;
using PolyClient;
using UnityEngine;
using Xunit;

public class PlayerDataTests
{
    /// <summary>
    /// Number of messages waiting in the ledger; a test samples it before a step and compares
    /// afterwards, so the difference is how many requests that step queued.
    /// </summary>
    static int Queued { get { return AccountBook.Instance.GetCachedMsgCount(); } }

    [Fact]
    public void PuzzleProgressIsSentOnlyWhenItChanges()
    {
        PlayerData data = GameHost.Start();
        // Selecting a jigsaw makes it the current one; nothing is assembled yet, so it does not
        // count as finished.
        data.OnJigsawItemClick(100001, 100000);
        Assert.Equal(100001, data.GetCurrentSelectedJigsawID());
        Assert.False(data.GetCurrentSelectedJigsawIsFinished());

        int queued = Queued;
        // These three calls queue a single message: id 0 adds nothing, and repeating the same
        // pieces for 100001 is not a change.
        data.AddToPlayerOwnedJigsaw(0, new List<int> { 1 });
        data.AddToPlayerOwnedJigsaw(100001, new List<int> { 0, 1, 2 });
        data.AddToPlayerOwnedJigsaw(100001, new List<int> { 0, 1, 2 });
        Assert.Equal(queued + 1, Queued);
        Assert.False(data.IsFinishedByID(100001));

        // All eight ids, 0 to 7, with the third argument true; after this the jigsaw counts as
        // finished.
        data.AddToPlayerOwnedJigsaw(100001, Enumerable.Range(0, 8).ToList(), true);
        Assert.True(data.IsFinishedByID(100001));

        // The finishing call and the two resets together add only two more messages, and the
        // assembled count ends at zero.
        data.ResetTargetAssembledData(100001);
        data.ResetTargetAssembledData(100001);
        Assert.Equal(queued + 3, Queued);
        Assert.Equal(0, data.GetHaveAssembledPieceCount(100001));
    }

    [Fact]
    public void UnlockingAJigsawAnswersLuaAtOnceOrThroughTheServerAndDisposesTheFunction()
    {
        PlayerData data = GameHost.Start();
        List<object> answers = new List<object>();
        int queued = Queued;
        // Each callback records its first argument into answers, and DisposeCount shows how often
        // the function was released.
        LuaFunction auto = new LuaFunction(a => answers.Add(a[0]));
        // With the second argument true, the unlock answers true at once, queues no ledger message
        // and releases the function once.
        data.UnlockOwnedJigsawByID(100002, true, auto);
        Assert.Equal(new object[] { true }, answers);
        Assert.Equal(queued, Queued);
        Assert.Equal(1, auto.DisposeCount);

        LuaFunction server = new LuaFunction(a => answers.Add(a[0]));
        // With false, the unlock goes through a queued message, yet the answer has already arrived
        // when the call returns.
        data.UnlockOwnedJigsawByID(100003, false, server);
        Assert.Equal(2, answers.Count);
        Assert.Equal(queued + 1, Queued);
        Assert.Equal(1, server.DisposeCount);

        LuaFunction owned = new LuaFunction(a => answers.Add(a[0]));
        // Unlocking the already unlocked 100003 again gives no answer, but the function is still
        // released once.
        data.UnlockOwnedJigsawByID(100003, false, owned);
        Assert.Equal(2, answers.Count);
        Assert.Equal(1, owned.DisposeCount);
    }

    [Fact]
    public void TheBattleLevelLoadsThePickedPuzzleWithItsPiecesAndSavesInTheBackground()
    {
        PlayerData data = GameHost.Start();
        data.AddToPlayerOwnedJigsaw(100001, new List<int> { 0, 1, 2 });
        data.OnJigsawItemClick(100001, 100000);
        // EnterLevel 3 loads the battle level with the picked jigsaw; the start report carries its
        // two ids from OnJigsawItemClick.
        string log = GameHost.Printed(() => GameHost.Command("EnterLevel 3"));
        PolyMeshTarget target = data.GetGameSampleFromScene().GetCurrentTargetMesh();
        // The target mesh has eight triangles and starts with the three pieces owned before
        // entering.
        Assert.Equal(8, target.polyMeshGenerator._triangles.Count);
        Assert.Equal(new[] { 0, 1, 2 }, target.assembledIDList);
        Assert.Contains("PriviFen.ReportLevel(1.0, 100001, 100000, Start, 0)", log);

        target.assembledIDList.Add(3);
        // A piece placed only in the scene reaches the save file when the app pauses, so the
        // parsed save lists four ids; parsed data goes through AfterConstruction before the list
        // is read, as in UserDataTests.
        Engine.ApplicationPause(true);
        UserData saved = UserData.Parser.ParseFrom(File.ReadAllBytes(GameHost.SavePath));
        saved.AfterConstruction();
        Assert.Equal(4, saved.GetJigsawDataByID(100001).GetTargetMeshIDAssembledList().Count);

        Engine.ApplicationPause(false);
        // Leaving the unfinished level by entering level 2 reports it as a defeat.
        Assert.Contains("ReportLevel(1.0, 100001, 100000, Defeat,", GameHost.Printed(() => GameHost.Command("EnterLevel 2")));
    }

    [Fact]
    public void CheatsPlaceEveryPieceAndFinishGivesTheHeartsOnce()
    {
        PlayerData data = GameHost.Start();
        // Jigsaw 100003 was given no pieces beforehand, so its level starts empty.
        data.OnJigsawItemClick(100003, 100000);
        GameHost.Command("EnterLevel 3");
        PolyMeshTarget target = data.GetGameSampleFromScene().GetCurrentTargetMesh();

        // AutoDone places all eight pieces in the scene only; the player's assembled count for the
        // jigsaw stays 0.
        GameHost.Command("AutoDone");
        Assert.Equal(8, target.assembledIDList.Count);
        Assert.Equal(0, data.GetHaveAssembledPieceCount(100003));
        // FinishSection marks the jigsaw finished but gives no hearts.
        GameHost.Command("FinishSection");
        Assert.True(data.IsFinishedByID(100003));
        Assert.Equal(0, data.GetHeartCount());

        Assert.Contains("[lua] FinishCtrl.TestOpenFinish(True)", GameHost.Printed(() => GameHost.Command("Finish")));
        // After two Finish commands the hearts equal the art book's count from DataManager, given
        // once rather than twice.
        GameHost.Command("Finish");
        Assert.Equal(DataManager.GetArtBookHeartCount(100003), data.GetHeartCount());
        Assert.True(data.GetHasDone(100003));
        // Leaving the finished level afterwards reports a victory.
        Assert.Contains("ReportLevel(1.0, 100003, 100000, Victory,", GameHost.Printed(() => GameHost.Command("EnterLevel 2")));
    }

    [Fact]
    public void TheFpsVarianceIsReportedAfterSixtySamples()
    {
        GameHost.Start();
        // The 3 passed here reappears as the first argument of the ReportFPS call.
        PelvoRiaFPSTool.Instance.StartReportFPS(3);
        // A paused frame (no time passes), then seconds at 16 and 64 fps in turn: one sample a
        // second, a mean of about 40 and a variance of about 575.
        string log = GameHost.Printed(() =>
        {
            Time.timeScale = 0;
            Engine.Frame();
            Time.timeScale = 1;
            // 17 frames of 1/16 s make 1.0625 s and 65 frames of 1/64 s make about 1.016 s, so
            // each block yields one sample; 30 pairs give the sixty samples that trigger the
            // report.
            for (int i = 0; i < 30; i++) { Engine.Frames(17, 1f / 16); Engine.Frames(65, 1f / 64); }
        });
        // The capture group holds the variance argument that follows the 3.
        Match report = Regex.Match(log, @"PriviFen\.ReportFPS\(3, (.+)\)");
        Assert.InRange(float.Parse(report.Groups[1].Value), 574f, 577f);
    }

    [Fact]
    public void SpiritsAreSpentOnlyWhenThereAreEnoughAndSpawnsCatchUpToTheCap()
    {
        PlayerData data = GameHost.Start();
        int spirits = data.GetSpiritCount();
        // Asking for one spirit more than owned fails without spending; asking for 2 succeeds and
        // takes them off.
        Assert.False(data.CostSpirite(spirits + 1));
        Assert.True(data.CostSpirite(2));
        Assert.Equal(spirits - 2, data.GetSpiritCount());

        SpiritInfo info = data.innerUserData.PlayerSpiritInfo;
        uint now = (uint)GameUtil.GetUtcTime();
        info.TotalCount = 5;
        // With the last spawn due 1250 s ago, three spawns take 5 to 8, and the next is due about
        // 550 s ahead; the numbers fit a 600 s interval: spawns at -1250, -650 and -50, the next
        // at +550.
        info.NextSpawnTime = now - 1250;
        data.UpdateSpiritInfo();
        Assert.Equal(8u, info.TotalCount);
        Assert.InRange(info.NextSpawnTime, now + 549, now + 552);

        // Being 6000 s overdue would give more than the cap, so the count stops at 10 and the
        // spawn time is cleared to 0.
        info.NextSpawnTime = now - 6000;
        data.UpdateSpiritInfo();
        Assert.Equal(10u, info.TotalCount);
        Assert.Equal(0u, info.NextSpawnTime);
    }

    [Fact]
    public void ResourcesBooksCollectionsAndTutorials()
    {
        PlayerData data = GameHost.Start();
        // Three pieces of 106092 also make its group 106090 owned and listed as a new book; the
        // VIP group 100010 is owned but not listed.
        data.UnlockByPiece(106092, 3);
        data.AddOwnedGroupForVipGet(100010);
        Assert.Equal(3, data.GetOwnedArtBookPieceCount(106092));
        Assert.True(data.HasOwnedGroup(106090) && data.HasOwnedGroup(100010));
        Assert.Equal(new[] { 106090 }, data.GetNewBooks());
        data.RemoveNewGetBookByID(106090);
        Assert.Empty(data.GetNewBooks());

        int queued = Queued;
        // Setting the same preview flag twice queues only one message.
        data.SetOwnedArtBookPiecePreview(106092, true);
        data.SetOwnedArtBookPiecePreview(106092, true);
        Assert.Equal(queued + 1, Queued);

        data.AddDiamondCount(5);
        // Consuming reports the amount spent; consuming more than is held leaves zero.
        Assert.Contains("CMPlay.ReportConsumDiamond(3)", GameHost.Printed(() => data.ConsumeDiamond(3)));
        Assert.Equal(2, data.GetDiamondCount());
        data.ConsumeDiamond(9);
        Assert.Equal(0, data.GetDiamondCount());

        // Announcing the same theme twice keeps one unviewed entry, and saving it marks it viewed;
        // together these add one message.
        data.SendMsgCollectionNewTheme(100000);
        data.SendMsgCollectionNewTheme(100000);
        Assert.False(data.getCollectionDataIds().Single().BViewed);
        data.SendMsgSaveCollectionTheme(100000);
        Assert.True(data.getCollectionDataIds().Single().BViewed);
        Assert.Equal(queued + 2, Queued);

        // Finishing tutorial 3 and then 1 counts as all done, and the two calls add one message.
        data.SetFinishCatTutorial(3);
        data.SetFinishCatTutorial(1);
        Assert.True(data.HasFinishAllCatTutorial());
        Assert.Equal(queued + 3, Queued);

        // Buying the same jigsaw twice leaves one entry.
        data.AddBuyJigsaw(100012);
        data.AddBuyJigsaw(100012);
        Assert.Single(data.innerUserData.BuyJigsawList);
    }

    [Fact]
    public void EveryConsoleCommandAnswers()
    {
        PlayerData data = GameHost.Start();
        int spirits = data.GetSpiritCount();
        // Each command runs once in this order; the asserts below check the net effect of those
        // that change state.
        string[] lines =
        {
            "Finish", "FinishSection", "AutoDone", "GivePiece 100002 3", "SpawnWeather", "TestBuy spirit_10",
            "TestLoad 100001", "TestAddContent 1", "AddGroup 100010", "AddHeart 2", "ResetHeart 1", "Banner 1 0",
            "SetAdmin", "GetData", "SetWebMode 0", "AllCollect", "Spawn 0", "ClearCat", "OpenWeb", "OpenWeb 1",
            "ChangeLang en", "ShowAsyncTask", "Pop", "PopAll", "QueryArtbook", "TestSuite", "Log", "ShowDownload",
            "ScoreGame", "ScoreGame1", "ScoreGame2", "ScoreGame3", "DebugPiece", "SendMessage", "ResetCallCatBack",
            "AddBell 11 2", "ClearBell", "AddSprite 5", "Dump d1", "Compare d1 d2", "ShowMain 1 1 1 1",
            "EnterLevel 2", "SetScrollRect 0.5"
        };
        foreach (string line in lines)
        {
            GameHost.Command(line);
        }
        // TestCrash is expected to throw.
        Assert.Throws<Exception>(() => GameHost.Command("TestCrash"));
        Assert.StartsWith("id:", GameHost.Command("ID"));
        Assert.StartsWith("version:[", GameHost.Command("Version"));

        // AddHeart 2 followed by ResetHeart 1 leaves one heart, AddSprite 5 adds five spirits, and
        // GivePiece gives three pieces of 100002.
        Assert.Equal(1, data.GetHeartCount());
        Assert.Equal(spirits + 5, data.GetSpiritCount());
        Assert.Equal(3, data.GetHaveAssembledPieceCount(100002));
        Assert.True(data.HasOwnedGroup(100010) && data.GetAdmin() && data.CanFeedCat());
        // AllCollect leaves one collection entry per art book group.
        Assert.Equal(DataManager.GetAllArtBookGroup().Length, data.getCollectionDataIds().Count);
        // The final EnterLevel 2 leaves the game in the main level.
        Assert.True(GameUtil_Level.IsInMainLevel());
    }

    [Fact]
    public void LevelsAreEnteredByBuildIndexAndLeftThroughTheLuaGameController()
    {
        GameHost.Start();
        // A build index with no level behind it answers with this text.
        Assert.Equal("No This level", GameHost.Command("EnterLevel 9"));
        GameHost.Command("EnterLevel 4");
        // EnterLevel 4 followed by a bare EnterLevel ends in the cat level.
        GameHost.Command("EnterLevel");
        Assert.True(GameUtil_Level.IsInCatLevel());

        // With ShowMain's last argument 0, entering level 3 goes through the Lua
        // MainCtrl.OnEnterJigsaw call; the argument is set back to 1 afterwards.
        GameHost.Command("ShowMain 1 1 1 0");
        string log = GameHost.Printed(() => GameHost.Command("EnterLevel 3"));
        GameHost.Command("ShowMain 1 1 1 1");
        Assert.Contains("[lua] MainCtrl.OnEnterJigsaw(106091, 106090)", log);
        Assert.True(GameUtil_Level.IsInBattleLevel());

        GameUtil_Level.GotoMainLevel();
        Assert.True(GameUtil_Level.IsInMainLevel());
        ClientApp.Instance.SetInGame(true);
        GameUtil_Level.LogoutToLoginLevel();
        // The logout needs one frame to reach the login level; it also clears the in-game flag and
        // hides the network loading UI.
        GameHost.Frames(1);
        Assert.True(GameUtil_Level.IsInLoginLevel());
        Assert.False(ClientApp.Instance.GetInGame());
        Assert.False(UI_NetworkLoading.gNetworkLoadingUI.gameObject.activeSelf);
    }

    [Fact]
    public void NotificationsAreScheduledOnPauseAndQuitAndClearedOnFocus()
    {
        PlayerData data = GameHost.Start();
        // A cat due 600 s from now, so the scheduled notice should be about ten minutes away.
        data.SetCatData(1, (uint)GameUtil.GetUtcTime() + 600);
        data.UpdateCatNotifyTime();
        string[] log = GameHost.Printed(() =>
        {
            Engine.ApplicationPause(true);
            Engine.ApplicationFocus(true);
            Engine.ApplicationQuit();
        }).Split('\n').Where(l => l.StartsWith("[notify]")).ToArray();
        Assert.Equal(3, log.Length);
        // The first notice reads 00:09:5x or 00:10:00, depending on how many seconds elapsed since
        // the cat time was set.
        Assert.Matches(@"SendWithAppIcon\(00:(09:5\d|10:00), ", log[0]);
        Assert.Contains("CancelAll", log[1]);
        Assert.Contains("SendWithAppIcon", log[2]);

        // Once the needed notification time is already past, pausing schedules nothing.
        FW_SystemSetting.Instance.SetNeedNotificationTime(DateTime.Now.AddMinutes(-1));
        Assert.DoesNotContain("[notify]", GameHost.Printed(() => Engine.ApplicationPause(true)));
    }

    [Fact]
    public void GameEventsReachAppsFlyerThroughTheSdkManager()
    {
        string log = GameHost.Printed(() =>
        {
            // Both tracking calls become trackRichEvent calls; the name-only one sends an empty
            // value.
            SDKIntergrationManager.Instance.TrackEvent("af_purchase", "spirit_10");
            SDKIntergrationManager.Instance.TrackEventNameOnly("video");
            // A purchase's revenue has a decimal point on a device that writes a comma.
            System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
            System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            new AppsFlyerIntergration().TrackPurchaseEvent("t1", "diamond_60", 4.99m, "USD", "diamond");
            System.Globalization.CultureInfo.CurrentCulture = culture;
        });
        // Under de-DE the revenue still prints with a point as 4.990; the previous culture is
        // restored inside the captured action.
        Assert.Contains("af_revenue: 4.990", log);
        Assert.Contains("AppsFlyer.trackRichEvent(af_purchase, {value: spirit_10})", log);
        Assert.Contains("AppsFlyer.trackRichEvent(video, {value:  })", log);
    }

    [Fact]
    public void TheTermsPageOpensFromTheShippedContentOrTheWeb()
    {
        PlayerData data = GameHost.Start();
        string log = GameHost.Printed(() =>
        {
            // OpenWeb 2 loads a terms page from disk, so the URL the web view prints must be an
            // existing file.
            GameHost.Command("OpenWeb 2");
            data.OpenWebView("tos");
            data.OpenWebView("help.html");
        });
        string url = Regex.Match(log, @"\[web\] Load\((.*)\)").Groups[1].Value;
        Assert.True(File.Exists(new Uri(url).LocalPath), url);
        // OpenWebView adds .html to "tos" but not to "help.html", which the trailing newline
        // checks.
        Assert.Contains("OpenURL http://www.studio.example/protocol/site/tos.html", log);
        Assert.Contains("OpenURL http://www.studio.example/protocol/site/help.html" + Environment.NewLine, log);
    }
}
