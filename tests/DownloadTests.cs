/*
 * Drives DownloadManager against the game server process to check how optional art-book images and
 * wireframes reach Util.DataPath. Each test wipes the local patch record and the data folder,
 * starts the game, queues downloads and runs frames until the queue reports no tasks. It then
 * checks files against the listed MD5s, callback counts and timing. A corrupt file on the server
 * exercises the three-try retry, and a level load shows the queue being emptied.
 */
using System.Collections.Generic;
using System.IO;
using LuaFramework;
using SimpleJson;
using UnityEngine;
using Xunit;

public class DownloadTests
{
    /// <summary>
    /// Bundle names for group 100000; the other groups use the same pattern with their own ID.
    /// </summary>
    const string Image = "ui_artbook_100000_raw.unity3d", Wireframe = "wireframe_100000.unity3d";
    /// <summary>
    /// The exact text ShowDownload returns for an empty queue, used as the stop condition for
    /// RunUntil.
    /// </summary>
    const string NoTasks = "download task count is 0";

    // Starts the game with no optional content downloaded yet.
    static PlayerData StartWithoutDlc()
    {
        // Deleting the patch record and the whole data folder leaves the game with no optional
        // content on disk, so every check starts from nothing.
        File.Delete(Application.persistentDataPath + "/LocalPatchInfo.json");
        Directory.Delete(Util.DataPath, true);
        return GameHost.Start();
    }

    static JsonObject Pieces(int id)
    {
        // A one-piece payload: parallel ids and counts arrays of length one, as EnsureArtbookExist
        // takes them.
        return new JsonObject { ["ids"] = new JsonArray { id }, ["counts"] = new JsonArray { 1 } };
    }

    /// <summary>
    /// ShowDownload puts one queued task on each line, so splitting on newlines counts the tasks.
    /// </summary>
    static string Queue() { return DownloadManager.Instance.ShowDownload(); }

    [Fact]
    public void OptionalContentComesFromTheCdnGroupByGroup()
    {
        GameServerFixture server = GameServerFixture.Start();
        try
        {
            StartWithoutDlc().AutoDownloadDlc();
            // One image and one wireframe chain, each starting at the first group.
            Assert.Equal(2, Queue().Split('\n').Length);
            Assert.Contains(Image, Queue());
            Assert.Contains(Wireframe, Queue());
            // Frames run until the patch record reports nothing left to download. The MD5 checks
            // below then confirm each group's image and wireframe.
            Assert.True(GameHost.RunUntil(() => !LocalPatchInfo.GetInstance().ShouldDownloadDlc()));
            foreach (int group in new[] { 100000, 100010, 106090 })
            {
                foreach (string file in new[] { "ui_artbook_" + group + "_raw.unity3d", "wireframe_" + group + ".unity3d" })
                {
                    Assert.True(LocalPatchInfo.GetInstance().CheckDlcMd5(file, Util.md5file(Util.DataPath + file)));
                }
            }
        }
        finally
        {
            server.Dispose();
        }
    }

    [Fact]
    public void ARepeatSharesTheDownloadWhichIsInPlaceBeforeItsCallbacks()
    {
        GameServerFixture server = GameServerFixture.Start();
        try
        {
            PlayerData data = StartWithoutDlc();
            List<string> calls = new List<string>();
            // Records whether the file is already on disk when the callback runs, and which image
            // name the patch record still gives for the group. The expected "True " shows the file
            // is in place before the callback and no name remains.
            DownloadManager.Instance.AddTaskByName(Image, () => calls.Add(File.Exists(Util.DataPath + Image)
                + " " + LocalPatchInfo.GetInstance().GetDownloadImageNameByGroupId(100000)));
            // A second request for the same file adds no line to the queue, yet its callback still
            // runs after the shared download.
            DownloadManager.Instance.AddTaskByName(Image, () => calls.Add("again"));
            // The calls list below must not contain "unlisted", so this callback never fires.
            DownloadManager.Instance.AddTaskByName("unlisted.unity3d", () => calls.Add("unlisted"));
            Assert.Equal(2, Queue().Split('\n').Length);
            Assert.True(GameHost.RunUntil(() => Queue() == NoTasks));
            Assert.Equal(new[] { "True ", "again" }, calls);

            // Waiting for a piece's group image: called back once, as soon as it is there.
            int ensured = 0;
            float start = Time.time;
            // The callback must fire once and within five seconds, then stay silent over the next
            // 360 frames.
            data.EnsureArtbookExist(Pieces(100011), (ids, counts) => ensured++);
            Assert.True(GameHost.RunUntil(() => ensured > 0));
            Assert.True(Time.time - start < 5f);
            GameHost.Frames(360);
            Assert.Equal(1, ensured);
        }
        finally
        {
            server.Dispose();
        }
    }

    [Fact]
    public void AFailedOrWrongDownloadIsTriedThreeTimesAndAWaitEndsAfterFiveSeconds()
    {
        // A temporary CDN folder holds only the image, with bytes that cannot match its listed
        // MD5, and no wireframe at all.
        string cdn = Directory.CreateTempSubdirectory().FullName;
        File.WriteAllText(Path.Combine(cdn, Image), "not the listed bytes");
        GameServerFixture server = GameServerFixture.Start(null, cdn);
        try
        {
            PlayerData data = StartWithoutDlc();
            int called = 0, ensured = 0;
            float start = Time.time, ensuredAt = 0f;
            DownloadManager.Instance.AddTaskByName(Image, () => called++);
            DownloadManager.Instance.AddTaskByName(Wireframe, () => called++);
            data.EnsureArtbookExist(Pieces(100001), (ids, counts) => { ensured++; ensuredAt = Time.time; });
            // Each task starts with three tries, and seeing the count reach 1 shows retries happen
            // before the task is dropped.
            Assert.Contains("tryCount:3", Queue());
            Assert.True(GameHost.RunUntil(() => Queue().Contains("tryCount:1")));
            Assert.True(GameHost.RunUntil(() => Queue() == NoTasks));
            // When every try fails, neither callback runs, the bad file is not kept, and the patch
            // record still names the image as needed for group 100000.
            Assert.Equal(0, called);
            Assert.False(File.Exists(Util.DataPath + Image));
            Assert.Equal(Image, LocalPatchInfo.GetInstance().GetDownloadImageNameByGroupId(100000));

            Assert.True(GameHost.RunUntil(() => ensured > 0));
            GameHost.Frames(60);
            Assert.Equal(1, ensured);
            // The piece wait gives up after five seconds and calls back once anyway, within 0.1 s
            // of that limit.
            Assert.InRange(ensuredAt - start, 5f, 5.1f);
        }
        finally
        {
            server.Dispose();
            Directory.Delete(cdn, true);
        }
    }

    [Fact]
    public void ALevelLoadClearsTheQueue()
    {
        GameHost.Start();
        // No server is started; the task only has to sit in the queue until the level change
        // clears it.
        DownloadManager.Instance.AddTaskByName(Image);
        GameUtil_Level.GotoMainLevel();
        Assert.Equal(NoTasks, Queue());
    }
}
