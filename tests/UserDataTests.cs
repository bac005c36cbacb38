using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Google.Protobuf;
using Google.Protobuf.Reflection;
using Xunit;

public class UserDataTests
{
    static List<int> Ids(params int[] ids) { return new List<int>(ids); }

    [Fact]
    public void SavedDataParsesBackEqualWithAssembledIds()
    {
        UserData data = new UserData { UserId = "u1", MsgKey = 42, CurrentCatFood = 2 };
        data.UpdateUserOwnedJigsaw(100001, Ids(33, 0, 31, 3));
        data.UpdateUserOwnedJigsaw(100002, Ids());
        data.SetJigsawHasDone(100001);
        data.CollectionData.Add(new CollectionData { IThemeId = 100000, BViewed = true });
        data.PiecesPools.Add(new PoolInfo { ILevel = 2, IsNewbie = true, Pools = { 106091, 106093 } });
        data.PlayerSpiritInfo = new SpiritInfo { TotalCount = 5, NextSpawnTime = 1000 };
        data.PCallCatBackInfo = new CallCatBackInfo { IGoldBellCount = 1, ISilverBellCount = 2 };
        data.AddOwnedArtBookPiece(106092, 2);
        data.AddPurchaseSpriteCount(7);
        data.UpdateFurnitureInfo(1, 5001);
        data.UpdateNextVIPChestClaimTime();

        // Ids 0, 3 and 31 share the first word (31 is its sign bit); 33 is bit 1 of the second.
        Assert.Equal(new[] { 1 + 8 + int.MinValue, 2 }, data.GetJigsawDataByID(100001).AssembledIDList);

        MemoryStream file = new MemoryStream();
        data.WriteTo(file);
        file.Position = 0;
        UserData back = UserData.Parser.ParseFrom(file);
        back.AfterConstruction();

        Assert.Equal(data, back);
        Assert.Equal(new[] { 0, 3, 31, 33 }, back.GetJigsawDataByID(100001).GetTargetMeshIDAssembledList());
        Assert.Empty(back.GetJigsawDataByID(100002).GetTargetMeshIDAssembledList());
        Assert.True(back.GetJigsawDataByID(100001).HasDoneOnce);
        Assert.Equal(1, back.GetPurchaseSpriteCount(7));
        Assert.Equal(5001, back.GetCurFurnitureIDByIndex(1));
    }

    [Fact]
    public void EveryDescriptorFieldSurvivesTheWire()
    {
        UserData data = new UserData();
        foreach (FieldDescriptor field in UserData.Descriptor.Fields.InFieldNumberOrder())
        {
            // A non-default value of the field's type: an empty message, "x", or the field number.
            object value = field.FieldType == FieldType.Message ? Activator.CreateInstance(field.MessageType.ClrType)
                : field.FieldType == FieldType.String ? "x"
                : Convert.ChangeType(field.FieldNumber, field.IsRepeated ? typeof(int) : field.Accessor.GetValue(data).GetType());
            if (field.IsRepeated)
            {
                ((System.Collections.IList)field.Accessor.GetValue(data)).Add(value);
            }
            else
            {
                field.Accessor.SetValue(data, value);
            }
        }
        byte[] bytes = data.ToByteArray();
        Assert.Equal(bytes.Length, data.CalculateSize());
        Assert.Equal(data, UserData.Parser.ParseFrom(bytes));
        Assert.Equal(data, data.Clone());
    }

    [Fact]
    public void JigsawDataChangesOnlyOnNewIdsAndOverridesOnlyWithNewIds()
    {
        JigsawData data = new JigsawData(5, Ids(1, 2));
        Assert.False(data.UpdateJigsawData(Ids(2, 1, 2)));
        Assert.True(data.UpdateJigsawData(Ids(4, 2)));
        Assert.Equal(new[] { 1, 2, 4 }, data.GetTargetMeshIDAssembledList());
        Assert.Equal(new[] { 2 + 4 + 16 }, data.AssembledIDList);

        Assert.False(data.OverrideByTarget(new JigsawData(5, Ids(4, 1))));
        Assert.Equal(new[] { 1, 2, 4 }, data.GetTargetMeshIDAssembledList());
        Assert.True(data.OverrideByTarget(new JigsawData(5, Ids(40))));
        Assert.Equal(new[] { 40 }, data.GetTargetMeshIDAssembledList());
        Assert.Equal(new[] { 0, 1 << 8 }, data.AssembledIDList);
    }

    [Fact]
    public void OwnedJigsawsChangeOnlyWhenSomethingChanges()
    {
        UserData data = new UserData();
        Assert.True(data.UpdateUserOwnedJigsaw(100001, Ids(1, 2)));
        Assert.False(data.UpdateUserOwnedJigsaw(100001, Ids(2, 1)));
        Assert.True(data.UpdateUserOwnedJigsaw(100001, Ids(3)));
        Assert.Null(data.GetJigsawDataByID(100002));
        Assert.False(data.HasJigsawByID(100002));

        data.SetJigsawHasDone(100001);
        Assert.True(data.CleanAssembledIDListByID(100001));
        Assert.False(data.CleanAssembledIDListByID(100001));
        Assert.False(data.CleanAssembledIDListByID(100002));
        Assert.Equal(1, data.GetOwnedJigsawCount());
        Assert.Empty(data.GetJigsawDataByID(100001).AssembledIDList);
        Assert.True(data.GetJigsawDataByID(100001).HasDoneOnce);
    }

    [Fact]
    public void CountsAddResetAndKeepPerId()
    {
        UserData data = new UserData();
        data.AddHeartCount(3);
        data.AddHeartCount(4);
        Assert.Equal(7, data.GetHeartCount());
        data.ResetHeartCount(2);
        Assert.Equal(2, data.GetHeartCount());

        data.AddSpiritCount(10);
        data.AddSpiritCount(-4);
        Assert.Equal(6, data.GetSpiritCount());

        data.AddDiamondCount(5);
        data.ConsumeDiamond(3);
        Assert.Equal(2, data.GetDiamondCount());
        data.ConsumeDiamond(9);
        Assert.Equal(0, data.GetDiamondCount());

        data.AddWatchAdsCount(1);
        data.AddWatchAdsCount(1);
        data.AddPurchaseSpriteCount(1);
        data.AddPurchaseSpriteCount(2);
        Assert.Equal(2, data.GetWatchAdsCount(1));
        Assert.Equal(0, data.GetWatchAdsCount(2));
        data.ResetPurchaseSpriteCount();
        Assert.Equal(0, data.GetPurchaseSpriteCount(1));
        Assert.Equal(2, data.GetWatchAdsCount(1));

        data.AddOwnedGroup(100000);
        data.AddOwnedGroup(100000);
        Assert.True(data.HasOwnedGroup(100000));
        Assert.False(data.HasOwnedGroup(100010));
        Assert.Single(data.OwnedJigsawGroup);
    }

    [Fact]
    public void ArtbookPiecesAddUpAndPreviewReportsOnlyChanges()
    {
        UserData data = new UserData();
        Assert.False(data.SetOwnedArtBookPiecePreview(106091, true));
        data.AddOwnedArtBookPiece(106091, 2);
        data.AddOwnedArtBookPiece(106091, 1);
        Assert.Equal(3, data.GetOwnedArtBookPieceCount(106091));
        Assert.True(data.HasArtBookPiece(106091));
        Assert.False(data.GetOwnedArtBookPiecePreview(106091));

        Assert.True(data.SetOwnedArtBookPiecePreview(106091, true));
        Assert.False(data.SetOwnedArtBookPiecePreview(106091, true));
        Assert.True(data.GetOwnedArtBookPiecePreview(106091));

        data.ConsumeOwnedArtBookPiece(106091);
        Assert.False(data.HasArtBookPiece(106091));
        Assert.False(data.GetOwnedArtBookPiecePreview(106091));
    }

    [Fact]
    public void FurnitureSlotsAndPoppedGroups()
    {
        UserData data = new UserData();
        data.AddFurniture(5001);
        data.AddFurniture(5001);
        Assert.True(data.HasFurniture(5001));
        Assert.Single(data.OwnedFurnitureList);

        Assert.False(data.HasOwnedThisFurnitureInfoByIndex(2));
        Assert.Equal(0, data.GetCurFurnitureIDByIndex(2));
        data.UpdateFurnitureInfo(2, 5001);
        data.UpdateFurnitureInfo(2, 5002);
        data.UpdateFurnitureInfo(3, 5001);
        Assert.True(data.HasOwnedThisFurnitureInfoByIndex(2));
        Assert.Equal(5002, data.GetCurFurnitureIDByIndex(2));
        Assert.Equal(5001, data.GetCurFurnitureIDByIndex(3));

        data.AddOwnedGroup(100000);
        data.AddPopedGroup(100000);
        data.AddPopedGroup(100000);
        data.AddPopedGroup(100010);
        data.GetPopedGroup().Clear();
        Assert.Equal(new[] { 100000, 100010 }, data.GetPopedGroup());
        data.UpdatePopedGroup();
        Assert.Equal(new[] { 100000 }, data.GetPopedGroup());
        data.RemovePopedGroup(100000);
        Assert.False(data.HasPopedGroup(100000));
    }

    [Fact]
    public void LoginBonusAndVipChestWaitForNextUtcMidnight()
    {
        UserData data = new UserData();
        Assert.Equal(0, data.GetNextClaimIndex());
        data.UpdateLoginBonusIndexData();
        Assert.Equal(1, data.GetNextClaimIndex());
        Assert.Equal(0, data.GetLastClaimIndex());
        data.UpdateLoginBonusIndexData();
        Assert.Equal(2, data.GetNextClaimIndex());
        Assert.Equal(1, data.GetLastClaimIndex());

        double now = GameUtil.GetUtcTime();
        data.UpdateNextClaimTime();
        data.UpdateNextVIPChestClaimTime();
        foreach (double next in new[] { data.GetNextClaimTime(), data.GetNextVIPChestClaimTime() })
        {
            Assert.InRange(next - now, 0, 86400);
            Assert.Equal(0, next % 86400);
        }
    }

    [Fact]
    public void TutorialFlagsFollowTheLastStepDone()
    {
        UserData data = new UserData();
        Assert.False(data.HasFinishTutorial());
        data.SetFinishTutorial();
        Assert.True(data.HasFinishTutorial());

        Assert.False(data.HasFinishCatFirstTutorial());
        data.SetFinishCatTutorial(1);
        Assert.True(data.HasFinishCatFirstTutorial());
        Assert.False(data.HasFinishFeedCatTutorial());
        data.SetFinishCatTutorial(2);
        Assert.True(data.HasFinishFeedCatTutorial());
        Assert.False(data.HasFinishAllCatTutorial());
        data.SetFinishCatTutorial(3);
        Assert.True(data.HasFinishAllCatTutorial());
    }
}
