/*
 * Checks DataManager's static table lookups: art-book groups and their jigsaw IDs, the cat group's
 * piece pools, typed cat configuration values, and the mapping from store product IDs to an IAP
 * entry and a shop item. Each test only reads tables through static calls, so no game has to be
 * started. Unknown IDs are expected to give 0, an empty result, null or the input string back
 * rather than throw.
 */
using LuaFramework;
using Xunit;

public class DataManagerTests
{
    [Fact]
    public void JigsawsBelongToTheirGroup()
    {
        Assert.Equal(100000, DataManager.GetArtBookGroupByArtBookID(100001));
        Assert.Equal(106090, DataManager.GetArtBookGroupID(106091));
        // An ID that belongs to no group yields 0 instead of an exception.
        Assert.Equal(0, DataManager.GetArtBookGroupID(999991));
        Assert.True(DataManager.IsGroupID(100000));
        Assert.False(DataManager.IsGroupID(100001));
        Assert.True(DataManager.IsJigsawID(100001));
        Assert.False(DataManager.IsJigsawID(100000));
        // Passing a jigsaw ID where a group ID is expected gives an empty collection, not null.
        Assert.Empty(DataManager.GetArtBookIDsByArtBookGroupID(100001));
    }

    [Fact]
    public void CatGroupHoldsThePiecePools()
    {
        Assert.True(DataManager.IsCatGroup(106090));
        Assert.False(DataManager.IsCatGroup(100000));
        // The second argument narrows the pool: with 0 both pieces of cat group 106090 come back,
        // and with 1 only 106091 does.
        Assert.Equal(new[] { 106091, 106092 }, DataManager.GetAllPieceInfos(1, 0));
        Assert.Equal(new[] { 106091 }, DataManager.GetAllPieceInfos(1, 1));
        Assert.Equal(0, DataManager.GetArtbookUnlockPieceCount(100001));
        Assert.Equal(new[] { 5001 }, DataManager.GetStarBonusIDByHeartCount(5));
    }

    [Fact]
    public void CatConfigIsTyped()
    {
        Assert.Equal(600u, DataManager.GetCatConfig<uint>("spawnSpriteTime"));
        // A key with no value in the table yields the type's default, 0, rather than throwing.
        Assert.Equal(0, DataManager.GetCatConfig<int>("DiamondRecall09time"));
        Assert.Equal(3, DataManager.GetCatFood<int>(1, "produce2Value"));
        Assert.Equal(0, DataManager.GetCatFood<int>(99, "produce1"));
        Assert.Equal(3, DataManager.GetAdditionalCatLevel(1, 1));
        Assert.Equal(0, DataManager.GetAdditionalCatLevel(1, 2));
        // Bell IDs and their time costs are parallel arrays, so their lengths must match.
        Assert.Equal(DataManager.GetAllCatBellIds().Length, DataManager.GetAllCatBelltimeConsumes().Length);
    }

    [Fact]
    public void StoreIdsLeadToProductAndReward()
    {
        string iapId = DataManager.GetIAPIDByGooglePlayId("gp.diamond_60");
        Assert.Equal(iapId, DataManager.GetIAPIDByAppStoreId("ios.diamond_60"));
        Assert.Equal("unknown", DataManager.GetIAPIDByAppStoreId("unknown"));
        Assert.Equal(2, DataManager.GetIAPInfoByProductID(iapId).Count);
        Assert.Null(DataManager.GetIAPInfoByProductID("unknown"));
        Assert.Equal(0, DataManager.GetShopItemIDByIAPID("unknown"));
    }
}
