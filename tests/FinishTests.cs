/*
 * Plays the finish screen's heart animation and chest curve frame by frame, then checks what they
 * print and where the progress bar ends. The heart tests set RedHeartFlyAnimCtrl's static start,
 * end and total counts before creating the panel. They compare the bar's Precent with start
 * divided by total and check which Lua callback fires: OnHeartAdded below the total, OnChestOpen
 * once the total is reached or passed.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class FinishTests
{
    [Fact]
    public void HeartsFlyToTheBarAndTheLastOneOpensTheChestAtTheTotal()
    {
        Engine.ClearScene(true);
        Scenes.RegisterAll();
        SceneManager.LoadScene("FinishLevel");
        ProgressBar bar = UnityEngine.Object.FindObjectOfType<ProgressBar>();

        string log = GameHost.Printed(() => Engine.Frames(60));
        // After 60 frames, three hearts are in flight as iTweens under the bar's grandparent, and
        // the arrival sound has not played yet.
        Assert.Equal(3, bar.transform.parent.parent.GetComponentsInChildren<iTween>().Length);
        Assert.DoesNotContain("comein.mp3", log);
        log = GameHost.Printed(() => Engine.Frames(70));
        Assert.Contains("[sound] PlaySoundEffect(comein.mp3, SoundEffect)", log);
        Assert.Equal(1, GameObject.Find("HeartImg").transform.childCount);
        log += GameHost.Printed(() => Engine.Frames(60));
        // The bar ends full, and OnChestOpen is reported without any OnHeartAdded.
        Assert.Equal(1f, bar.Precent);
        Assert.Contains("[lua] FinishCtrl.OnChestOpen()", log);
        Assert.DoesNotContain("OnHeartAdded", log);
    }

    [Theory]
    [InlineData(3, 5, 0.5f, "[lua] FinishCtrl.OnHeartAdded()", "OnChestOpen")]
    [InlineData(8, 12, 1f, "[lua] FinishCtrl.OnChestOpen()", "OnHeartAdded")]
    public void BelowTheTotalTheBarGrowsElseItFillsToTheTotalAndOpensTheChest(int start, int end, float filled, string told, string notTold)
    {
        Engine.ClearScene(true);
        GameObject view = (GameObject)LuaFramework.LuaHelper.GetResManager().LoadAssetByAssetName("UI/Finish/FinishPanel", ".prefab", "Assets/Content/Prefabs/AB_Prefab", "");
        // The counts are set before Instantiate so the new panel starts from them.
        RedHeartFlyAnimCtrl.iRedHeartStart = start;
        RedHeartFlyAnimCtrl.iRedHeartEnd = end;
        RedHeartFlyAnimCtrl.iTotal = 10;
        RedHeartFlyAnimCtrl ctrl = UnityEngine.Object.Instantiate(view).GetComponent<RedHeartFlyAnimCtrl>();
        // The argument is the number of hearts that fly, the gap between end and start.
        ctrl.PlayFlyCupAnimEvent(end - start);
        ProgressBar bar = ctrl.GetComponentInChildren<ProgressBar>();

        string log = GameHost.Printed(() => Engine.Frames(150));
        // For 3 to 5 of 10, the bar moves from 0.3 toward 0.5. For 8 to 12, the end is past the
        // total and the bar stops at 1.
        Assert.InRange(bar.Precent, start / 10f, filled);
        log += GameHost.Printed(() => Engine.Frames(90));
        Assert.Equal(filled, bar.Precent);
        Assert.Contains(told, log);
        Assert.DoesNotContain(notTold, log);
    }

    [Fact]
    public void CurvePlaysAfterItsDelayAndEndsOnceAtTheCurvesLastValue()
    {
        Engine.ClearScene(true);
        Scenes.RegisterAll();
        SceneManager.LoadScene("FinishLevel");
        AnimationCurveTool tool = UnityEngine.Object.FindObjectOfType<AnimationCurveTool>();
        RectTransform chest = (RectTransform)tool.transform;
        int completed = 0;
        tool.OnCompleted = () => completed++;

        // Delay 0.5 s; a _Duration of 0.1 plays over 1 s; the duration argument is ignored.
        tool.Play(40f, 0f, 5f);
        Engine.Frames(25);
        Assert.Equal(0f, chest.anchoredPosition3D.y);
        Engine.Frames(60);
        Assert.Equal(0, completed);
        Assert.True(chest.anchoredPosition3D.y > 40f);
        Engine.Frames(30);
        Assert.Equal(1, completed);
        Assert.Equal(40f, chest.anchoredPosition3D.y, 4);
        // Further frames must not raise the completion count again.
        Engine.Frames(30);
        Assert.Equal(1, completed);
    }
}
