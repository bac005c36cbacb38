using System.IO;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void FirstRunInitialisesTheSaveAndASecondStartLoadsIt()
    {
        PlayerData data = null;
        // The analytics SDK starts with the game; the first, routine login report opens no box.
        string printed = GameHost.Printed(() => data = GameHost.Start());
        Assert.Contains("AppsFlyer.init", printed);
        Assert.Contains("login result: failed", printed);
        Assert.DoesNotContain("PopMessageBox", printed);
        Assert.NotNull(data.innerUserData.PlayerSpiritInfo);
        Assert.NotNull(data.innerUserData.PCallCatBackInfo);
        Assert.True(File.Exists(GameHost.SavePath));

        data.AddHeartCount(4);
        GameHost.Frames(1);
        data = GameHost.Start(false);
        Assert.Equal(4, data.GetHeartCount());

        // A save cut off by a failed write counts as none: the data is set up again.
        byte[] save = File.ReadAllBytes(GameHost.SavePath);
        File.WriteAllBytes(GameHost.SavePath, save[..^1]);
        data = GameHost.Start(false);
        Assert.NotNull(data.innerUserData.PlayerSpiritInfo);
        Assert.Equal(0, data.GetHeartCount());
    }

    [Fact]
    public void PendingSavesAreWrittenOnQuitAndOnGoingToTheBackground()
    {
        PlayerData data = GameHost.Start();
        data.AddHeartCount(2);
        Engine.ApplicationPause(true);
        Assert.Equal(2u, UserData.Parser.ParseFrom(File.ReadAllBytes(GameHost.SavePath)).HeartCount);

        data.AddHeartCount(3);
        Engine.ApplicationQuit();
        Assert.Equal(5u, UserData.Parser.ParseFrom(File.ReadAllBytes(GameHost.SavePath)).HeartCount);
    }
}
