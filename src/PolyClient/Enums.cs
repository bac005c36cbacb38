/*
 * Gathers the integer codes the client sends to the game server in one place: the message ids of
 * the /game route, the `HttpGameAction` aliases that components pass to `HttpGameRequest`, the
 * login network state, and the in-app and shop purchase codes. The aliases are cast from
 * `eMsgOperateType`, so renumbering an enum member moves its alias with it. All of these values go
 * over the wire as plain numbers, so the client and the server must agree on each one.
 */
using Code;

namespace Code
{
    /// <summary>
    /// Message ids of the game server's /game route (the form field msgId). ClientApp sends
    /// OP_LOGIN, OP_GET_PLAYER_DATA, OP_ENTER and OP_CAT_QUERY itself and hands their replies back;
    /// every other id goes through AccountBook.
    /// </summary>
    public enum eMsgOperateType
    {
        /// <summary>
        /// The values are sent as numbers, so renumbering a member changes what the server
        /// receives; the local test server treats msgId 2 as the player-data request and puts the
        /// save file in that reply.
        /// </summary>
        OP_LOGIN = 1,
        OP_GET_PLAYER_DATA = 2,
        OP_ENTER = 3,
        OP_DEBUG = 4,
        OP_CLAIM_ITEM = 5,
        OP_CLEAN_ASSEMBLED = 6,
        OP_FINISH_ART = 7,
        OP_UNLOCK_ARTBOOK_GROUP = 8,
        OP_UNLOCK_ARTBOOK = 9,
        OP_NEW_COLLECTION = 10,
        OP_VIEW_COLLECTION = 11,
        OP_CAT_QUERY = 12,
        OP_CAT_CLAIM_PIECE = 13,
        OP_CAT_SPAWN_SPIRIT = 14,
        OP_CAT_CLICK_SPIRIT = 15,
        OP_WATCH_AD = 16,
        OP_PREVIEW_ARTBOOK = 17,
        OP_GM_COMMAND = 18,
        OP_FINISH_TUTORIAL = 19,
        OP_FINISH_CAT_TUTORIAL = 20,
        OP_CLAIM_LOGIN_BONUS = 21,
        OP_IAP_PURCHASE = 22,
        OP_PURCHASE = 23,
        /// <summary>
        /// No member has the value 24, so the numbering jumps from 23 to 25.
        /// </summary>
        OP_UPDATE_CALL_CAT_BACK_INFO = 25,
        OP_UNLOCK_FURNITURE = 26,
        OP_UPDATE_FURNITURE_INFO = 27,
        OP_CLAIM_PUZZLE_REWARD = 28,
    }
}

namespace PolyClient
{
    /// <summary>
    /// The msgId that each of ClientApp's components passes to HttpGameRequest.
    /// </summary>
    public static class HttpGameAction
    {
        /// <summary>
        /// These are compile-time constants, so code that uses them has the number built in and
        /// must be rebuilt if an enum value changes. OP_LOGIN, OP_ENTER and OP_DEBUG have no alias
        /// here.
        /// </summary>
        public const int GetUserInfo = (int)eMsgOperateType.OP_GET_PLAYER_DATA;
        public const int ClaimItem = (int)eMsgOperateType.OP_CLAIM_ITEM;
        public const int CleanAssembled = (int)eMsgOperateType.OP_CLEAN_ASSEMBLED;
        public const int FinishArt = (int)eMsgOperateType.OP_FINISH_ART;
        public const int UnlockArtBookGroup = (int)eMsgOperateType.OP_UNLOCK_ARTBOOK_GROUP;
        public const int UnlockArtBook = (int)eMsgOperateType.OP_UNLOCK_ARTBOOK;
        public const int NewCollection = (int)eMsgOperateType.OP_NEW_COLLECTION;
        public const int ViewCollection = (int)eMsgOperateType.OP_VIEW_COLLECTION;
        public const int QueryCat = (int)eMsgOperateType.OP_CAT_QUERY;
        public const int ClaimCatPiece = (int)eMsgOperateType.OP_CAT_CLAIM_PIECE;
        public const int CatSpawnSpirit = (int)eMsgOperateType.OP_CAT_SPAWN_SPIRIT;
        public const int CatClickSpirit = (int)eMsgOperateType.OP_CAT_CLICK_SPIRIT;
        public const int WatchAd = (int)eMsgOperateType.OP_WATCH_AD;
        public const int PreviewArtbook = (int)eMsgOperateType.OP_PREVIEW_ARTBOOK;
        public const int GmCommand = (int)eMsgOperateType.OP_GM_COMMAND;
        public const int FinishTutorial = (int)eMsgOperateType.OP_FINISH_TUTORIAL;
        public const int FinishCatTutorial = (int)eMsgOperateType.OP_FINISH_CAT_TUTORIAL;
        public const int ClaimLoginBonus = (int)eMsgOperateType.OP_CLAIM_LOGIN_BONUS;
        public const int UpdateCallCatBackInfo = (int)eMsgOperateType.OP_UPDATE_CALL_CAT_BACK_INFO;
        public const int UnlockFurniture = (int)eMsgOperateType.OP_UNLOCK_FURNITURE;
        public const int UpdateFurnitureInfo = (int)eMsgOperateType.OP_UPDATE_FURNITURE_INFO;
        public const int ClaimPuzzleReward = (int)eMsgOperateType.OP_CLAIM_PUZZLE_REWARD;
        public const int IAPPurchase = (int)eMsgOperateType.OP_IAP_PURCHASE;
        public const int Purchase = (int)eMsgOperateType.OP_PURCHASE;
    }

    /// <summary>
    /// CLOSED is the first member and so has the value 0, which means a field of this type that has
    /// not been set reads as CLOSED.
    /// </summary>
    public enum NetWorkState
    {
        CLOSED,
        LOGINED,
    }

    /// <summary>
    /// Values of an in-app purchase as the game server gets them; 0 means unknown.
    /// </summary>
    public static class IAPConst
    {
        /// <summary>
        /// The values start at 1 because 0 stands for an unknown platform, which is also the value
        /// of an int that was never set.
        /// </summary>
        public static class Platform
        {
            public const int Apple = 1;
            public const int Google = 2;
            public const int PC = 3;
        }

        public static class State
        {
            public const int Success = 1;
        }
    }

    /// <summary>
    /// The type field of a shop purchase.
    /// </summary>
    public static class PurchaseType
    {
        /// <summary>
        /// Only two shop types exist; the server reads this number from the purchase's type field.
        /// </summary>
        public const int CatFood = 1;
        public const int Spirit = 2;
    }
}
