/*
 * Serves the designers' JSON tables for artbooks, bonuses, cats and the shop through static
 * lookups. Each table is read by Load the first time its property is used, and kept in a static
 * field until Reload clears it. The private finders scan the groups and jigsaws in table order on
 * every call. Artbook lookups answer an unknown id with 0, null or an empty array. The shop
 * lookups give back the store id, null or 0 instead.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace LuaFramework
{
    /// <summary>
    /// The designers' tables (Content/Data/Json), each file read on first use.
    /// A group id is a multiple of 10 and its jigsaws are group + 1, + 2, ...
    /// </summary>
    public static class DataManager
    {
        /// <summary>
        /// One jigsaw row. newbie and autoGet count as set when they are nonzero.
        /// </summary>
        class Jigsaw
        {
            public int id;
            public string name;
            public string icon;
            public int level;
            public int triangles;
            public int hearts;
            public int unlockPieces;
            public int newbie;
            public int autoGet;
        }

        /// <summary>
        /// A group whose cat is nonzero is a cat group, both for IsCatGroup and GetAllPieceInfos.
        /// </summary>
        class Group
        {
            public int id;
            public int cat;
            public int unlockHearts;
            public Jigsaw[] jigsaws;
        }

        class ArtBookTable
        {
            public Group[] groups;
            /// <summary>
            /// Indexed by rarity minus one, so Common (1) uses entry 0.
            /// </summary>
            public string[] qualityImages;
        }

        class HeartBonus
        {
            public int hearts;
            public int id;
        }

        class BonusTable
        {
            public int[] freeBooks;
            public int[] loginBonus;
            /// <summary>
            /// Each entry pairs a heart threshold with the furniture id it grants.
            /// </summary>
            public HeartBonus[] starBonus;
        }

        class Bell
        {
            public int id;
            public int time;
        }

        class CatTable
        {
            /// <summary>
            /// Values are stored as long; Typed converts them to the type the caller asks for.
            /// </summary>
            public Dictionary<string, long> config;
            public Dictionary<int, Dictionary<string, long>> foods;
            public Bell[] bells;
        }

        class Product
        {
            public string id;
            public string appStoreId;
            public string googlePlayId;
            public int shopItem;
            public int[] reward;
        }

        class ShopTable
        {
            public Product[] products;
        }

        static ArtBookTable artBook;
        static BonusTable bonus;
        static CatTable cat;
        static ShopTable shop;

        /// <summary>
        /// ??= loads only while the field is null. If File.ReadAllText throws because the file is
        /// missing, the field stays null and the next access tries the read again.
        /// </summary>
        static ArtBookTable ArtBook { get { return artBook ??= Load<ArtBookTable>("ArtBook"); } }
        static BonusTable Bonus { get { return bonus ??= Load<BonusTable>("Bonus"); } }
        static CatTable Cat { get { return cat ??= Load<CatTable>("Cat"); } }
        static ShopTable Shop { get { return shop ??= Load<ShopTable>("Shop"); } }

        /// <summary>
        /// Drops the tables read so far; the next lookup reads them again.
        /// </summary>
        public static void Reload()
        {
            artBook = null;
            bonus = null;
            cat = null;
            shop = null;
        }

        static T Load<T>(string name)
        {
            // For "Cat" this reads dataPath + "/Content/Data/Json/Cat.json".
            string path = UnityEngine.Application.dataPath + "/Content/Data/Json/" + name + ".json";
            // IncludeFields is needed because the row classes hold public fields; without it every
            // field would keep its default. JSON keys must match the field names exactly, case
            // included, and a row missing a key keeps that field's default.
            return JsonSerializer.Deserialize<T>(File.ReadAllText(path), new JsonSerializerOptions { IncludeFields = true });
        }

        static IEnumerable<Jigsaw> AllJigsaws()
        {
            // Flattened in table order, so if an id appears in two groups, FindJigsaw returns the
            // first one.
            return ArtBook.groups.SelectMany(g => g.jigsaws);
        }

        static Group FindGroup(int groupId)
        {
            return ArtBook.groups.FirstOrDefault(g => g.id == groupId);
        }

        static Jigsaw FindJigsaw(int id)
        {
            return AllJigsaws().FirstOrDefault(j => j.id == id);
        }

        static Group GroupOf(int id)
        {
            // Finds the group by membership and does not compute it from the id, so the
            // multiple-of-ten numbering is not relied on here.
            return ArtBook.groups.FirstOrDefault(g => g.jigsaws.Any(j => j.id == id));
        }

        public static int[] GetAllArtBookGroup()
        {
            return ArtBook.groups.Select(g => g.id).ToArray();
        }

        /// <summary>The group of a jigsaw id, 0 when no table holds it.</summary>
        public static int GetArtBookGroupByArtBookID(int id)
        {
            Group group = GroupOf(id);
            return group == null ? 0 : group.id;
        }

        public static int GetArtBookGroupID(int id)
        {
            // Answers exactly as GetArtBookGroupByArtBookID.
            return GetArtBookGroupByArtBookID(id);
        }

        public static bool IsGroupID(int id)
        {
            return FindGroup(id) != null;
        }

        public static bool IsJigsawID(int id)
        {
            return FindJigsaw(id) != null;
        }

        public static bool IsCatGroup(int groupId)
        {
            Group group = FindGroup(groupId);
            return group != null && group.cat != 0;
        }

        public static int[] GetArtBookIDsByArtBookGroupID(int groupId)
        {
            Group group = FindGroup(groupId);
            // An unknown group gives an empty array instead of null, so callers can loop over the
            // result without a check.
            return group == null ? new int[0] : group.jigsaws.Select(j => j.id).ToArray();
        }

        public static int GetUnlockHeartCount(int groupId)
        {
            Group group = FindGroup(groupId);
            return group == null ? 0 : group.unlockHearts;
        }

        public static int[] GetAutoGetPiecesInGroup(int groupId)
        {
            Group group = FindGroup(groupId);
            return group == null ? new int[0] : group.jigsaws.Where(j => j.autoGet != 0).Select(j => j.id).ToArray();
        }

        public static string GetArtBookName(int id)
        {
            Jigsaw jigsaw = FindJigsaw(id);
            return jigsaw == null ? null : jigsaw.name;
        }

        public static string GetArtBookIconPathByID(int id)
        {
            Jigsaw jigsaw = FindJigsaw(id);
            return jigsaw == null ? null : jigsaw.icon;
        }

        /// <summary>Rarity: ArtbookLevel Common 1, Rare 2, Epic 3.</summary>
        public static int GetGroupLevelByArtBookID(int id)
        {
            Jigsaw jigsaw = FindJigsaw(id);
            // An unknown id gives 0, which is not one of the ArtbookLevel values.
            return jigsaw == null ? 0 : jigsaw.level;
        }

        public static string GetQualityImagePathByItemID(int id)
        {
            int level = GetGroupLevelByArtBookID(id);
            // Rare (2) maps to qualityImages[1]. An unknown id has level 0 and gives null. A level
            // greater than the array's length throws IndexOutOfRangeException.
            return level > 0 ? ArtBook.qualityImages[level - 1] : null;
        }

        public static int GetTotalTriangleCountByID(int id)
        {
            Jigsaw jigsaw = FindJigsaw(id);
            return jigsaw == null ? 0 : jigsaw.triangles;
        }

        public static int GetArtBookHeartCount(int id)
        {
            Jigsaw jigsaw = FindJigsaw(id);
            return jigsaw == null ? 0 : jigsaw.hearts;
        }

        /// <summary>Pieces that unlock a cat jigsaw; 0 for the others.</summary>
        public static int GetArtbookUnlockPieceCount(int id)
        {
            Jigsaw jigsaw = FindJigsaw(id);
            return jigsaw == null ? 0 : jigsaw.unlockPieces;
        }

        /// <summary>The cat jigsaws of a level; with isNewbie 1 only those for new players.</summary>
        public static int[] GetAllPieceInfos(int level, int isNewbie)
        {
            // With isNewbie 0 every cat jigsaw of the level is returned. Any other value, not only
            // 1, keeps just the rows whose newbie is nonzero. The order follows the groups and
            // then the jigsaws in the table.
            return ArtBook.groups.Where(g => g.cat != 0).SelectMany(g => g.jigsaws)
                .Where(j => j.level == level && (isNewbie == 0 || j.newbie != 0)).Select(j => j.id).ToArray();
        }

        public static int[] GetAllCanGetBookIDs()
        {
            // Hands out the cached table's own array, so a caller that changes it changes later
            // answers until Reload.
            return Bonus.freeBooks;
        }

        /// <summary>Group or jigsaw ids given at each login.</summary>
        public static int[] GetLoginBonusBookID()
        {
            return Bonus.loginBonus;
        }

        /// <summary>The furniture of every star bonus the heart count has reached.</summary>
        public static int[] GetStarBonusIDByHeartCount(int heartCount)
        {
            // With thresholds of 10 and 30 hearts, a count of 30 returns both ids and a count of
            // 29 returns only the first, in table order.
            return Bonus.starBonus.Where(b => b.hearts <= heartCount).Select(b => b.id).ToArray();
        }

        /// <summary>A cat setting; default(T) when the table lacks the key.</summary>
        public static T GetCatConfig<T>(string key)
        {
            return Typed<T>(Cat.config, key);
        }

        public static T GetCatFood<T>(int foodId, string key)
        {
            Dictionary<string, long> food;
            // An unknown food id gives default(T), just as a missing key does.
            return Cat.foods.TryGetValue(foodId, out food) ? Typed<T>(food, key) : default(T);
        }

        /// <summary>The level of the extra piece the food's feedCount-th feeding gives, 0 for none.</summary>
        public static int GetAdditionalCatLevel(int foodId, int feedCount)
        {
            // The key is built by concatenation: feedCount 3 reads "additional3". A missing key
            // yields 0 through default(int).
            return GetCatFood<int>(foodId, "additional" + feedCount);
        }

        static T Typed<T>(Dictionary<string, long> row, string key)
        {
            long value;
            // Convert.ChangeType from long throws OverflowException when the value does not fit T.
            // For bool, any nonzero value becomes true.
            return row.TryGetValue(key, out value) ? (T)Convert.ChangeType(value, typeof(T)) : default(T);
        }

        /// <summary>Gold, silver and bronze bell, in that order.</summary>
        public static int[] GetAllCatBellIds()
        {
            // The ids here and the times from GetAllCatBelltimeConsumes both follow the bells
            // array, so the same index pairs a bell with its time.
            return Cat.bells.Select(b => b.id).ToArray();
        }

        /// <summary>Seconds each bell takes off the cat's trip, by the index of GetAllCatBellIds.</summary>
        public static int[] GetAllCatBelltimeConsumes()
        {
            return Cat.bells.Select(b => b.time).ToArray();
        }

        /// <summary>The product id of a store id; the store id itself when no product has it.</summary>
        public static string GetIAPIDByAppStoreId(string id)
        {
            Product product = Shop.products.FirstOrDefault(p => p.appStoreId == id);
            // An unmapped store id passes through unchanged, so callers can still use it as a
            // product id.
            return product == null ? id : product.id;
        }

        public static string GetIAPIDByGooglePlayId(string id)
        {
            Product product = Shop.products.FirstOrDefault(p => p.googlePlayId == id);
            return product == null ? id : product.id;
        }

        /// <summary>The product's reward as { item id, count }, null for an unknown product.</summary>
        public static List<int> GetIAPInfoByProductID(string productID)
        {
            Product product = Shop.products.FirstOrDefault(p => p.id == productID);
            // The reward is copied into a new list, so editing the result leaves the cached table
            // as it is.
            return product == null ? null : new List<int>(product.reward);
        }

        /// <summary>The shop item whose first buy the product counts for, 0 for none.</summary>
        public static int GetShopItemIDByIAPID(string iapId)
        {
            Product product = Shop.products.FirstOrDefault(p => p.id == iapId);
            // An unknown product, or one whose shopItem is unset, gives 0.
            return product == null ? 0 : product.shopItem;
        }
    }
}
