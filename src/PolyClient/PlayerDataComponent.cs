/*
 * Sends player actions to the game server and applies some server replies to the local PlayerData
 * and UI. Most methods build a JsonObject body and pass it with an HttpGameAction to
 * owner.HttpGameRequest, often with empty or null callbacks. GetPlayerData and QueryCat load
 * PlayerData from the reply. The cat-piece path runs in two steps: ClaimCatPiece sends the
 * request, then OnServerClaimCatPiece takes a result holding "pieces" and reports, records and
 * shows them before resetting the cat data. Some methods call a Lua table or function through
 * Util.CallMethod or LuaFunction. The constructor stores the object in a static field, and
 * GetInstance returns it.
 */
using System.Collections;
using System.Collections.Generic;
using SimpleJson;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Linq;
using LuaFramework;
using LuaInterface;
using UnityEngine.Purchasing;

namespace PolyClient
{
    class PlayerDataComponent : Component
    {
        /// <summary>
        /// Overwritten by each constructor call, so it points to the last component built and is
        /// null before the first.
        /// </summary>
        static PlayerDataComponent  Instance;
        
        public PlayerDataComponent()
        {
            Instance = this;
        }
        public static PlayerDataComponent GetInstance()
        {
            return Instance;
        }

        /// <summary>
        /// Only a reply whose "code" equals Code.OK loads PlayerData (with false passed to
        /// LoadFromServer) and reports true. A reply without "code", one with any other code, or
        /// the error callback reports false.
        /// </summary>
        public void GetPlayerData(Action<bool> onLoginResult)
        {
            bool bSucceed = owner.HttpGameRequest(HttpGameAction.GetUserInfo, null, (result) =>
            {
                if (result.ContainsKey("code"))
                {
                    int code = System.Convert.ToInt32(result["code"]);
                    if (code == Code.OK)
                    {
                        UnityEngine.Debug.LogFormat("player data result: {0}", result.ToString());
                        PlayerData.GetInstance().LoadFromServer(result, false);
                        onLoginResult(true);
                        return;
                    }
                }

                onLoginResult(false);
            }, (result) =>
            {
                onLoginResult(false);
            });
            if (!bSucceed)
            {
                onLoginResult(true);
            }
        }

        public void AddToPlayerOwnedJigsaw(int id, IEnumerable assembledID, bool bFinish)
        {
            // An id of 0 sends nothing.
            if (id == 0)
            {
                return;
            }
            var jData = new JsonObject();
            jData["id"] = id;
            jData["assembledID"] = GameUtil.GetJsonArray(assembledID);
            // "finish" is sent as 1 only when finishing; otherwise the key is left out.
            if (bFinish)
            {
                jData["finish"] = 1;
            }

            owner.HttpGameRequest(HttpGameAction.ClaimItem, jData, (result) =>
            {
                
            }, null);
        }

        public void CleanAssembledIDListByID(int inMeshID)
        {
            JsonObject json = new JsonObject();
            json["id"] = inMeshID;
            owner.HttpGameRequest(HttpGameAction.CleanAssembled, json, null, null);
        }

        public void FinishJigsaw(int inID, int heartCount)
        {
            JsonObject json = new JsonObject();
            json["id"] = inID;
            owner.HttpGameRequest(HttpGameAction.FinishArt, json, (result) =>
            {
                
            }, null);
        }

        /// <summary>
        /// The request's success and error callbacks are both empty.
        /// </summary>
        public void UnlockArtbookGroup(int inGroupID, LuaFunction func)
        {
            JsonObject json = new JsonObject();
            json["id"] = inGroupID;
            owner.HttpGameRequest(HttpGameAction.UnlockArtBookGroup, json, (result) =>
            {
                
            }, (result) =>
            {
                
            });
            // The Lua callback gets true as soon as the request is issued, without waiting for a
            // reply. It is then disposed, so it must not be used again.
            func.Call(true);
            func.Dispose();
        }
        public void UnlockArtbook(int inID, LuaFunction func)
        {
            JsonObject json = new JsonObject();
            json["id"] = inID;
            owner.HttpGameRequest(HttpGameAction.UnlockArtBook, json, (result) =>
            {
                
            },  (result) =>
            {
                
            });
            // As in UnlockArtbookGroup, true is reported at once and the LuaFunction is released.
            func.Call(true);
            func.Dispose();
        }

        public void EnterJigsaw(int itemId, int groupId)
        {
            Util.CallMethod("MainCtrl", "OnEnterJigsaw", itemId, groupId);
        }

        public void NewCollection(int iThemeId)
        {
            JsonObject json = new JsonObject();
            json["id"] = iThemeId;

            owner.HttpGameRequest(HttpGameAction.NewCollection, json, null, null);
        }
        public void ViewCollection(int iThemeId)
        {
            JsonObject json = new JsonObject();
            json["id"] = iThemeId;

            owner.HttpGameRequest(HttpGameAction.ViewCollection, json, null, null);
        }

        public void QueryCat()
        {
            // The reply replaces the cat data, and the cat notify time is then recomputed from it.
            bool bRequestSuccess = owner.HttpGameRequest(HttpGameAction.QueryCat, null, (result) =>
            {
                PlayerData playerData = PlayerData.GetInstance();
                playerData.SetCatData(result);
                playerData.UpdateCatNotifyTime();
            }, null);
            // When the request is not sent, the cat data is set from the stored CurrentCatFood
            // with a second value of 0.
            if (!bRequestSuccess)
            {
                PlayerData playerData = PlayerData.GetInstance();
                playerData.SetCatData(playerData.innerUserData.CurrentCatFood, 0);
            }
        }

        public void ClaimCatPiece(JsonObject data)
        {
            // Only the nested "serverJson" object is sent. Without that key, the request goes out
            // with a null body.
            if (data.ContainsKey("serverJson"))
            {
                data = (JsonObject)data["serverJson"];
            }
            else
            {
                data = null;
            }
            
            owner.HttpGameRequest(HttpGameAction.ClaimCatPiece, data, (result) =>
            {
            }, null);
        }
        
        /// <summary>
        /// Order for a result carrying "pieces": report each piece, make sure the artbooks exist,
        /// show the popups, and finally reset the cat data to (0, 0).
        /// </summary>
        public void OnServerClaimCatPiece(JsonObject result)
        {
            if (result.ContainsKey("pieces"))
            {
                var playerData = PlayerData.GetInstance();
                if (result["pieces"] is JsonObject pieces)
                {
                    GiveCatPiece(pieces);
                    PlayerData.GetInstance().EnsureArtbookExist(pieces, null);
                    
                    IList ids = pieces["ids"] as IList;
                    IList counts = pieces["counts"] as IList;

                    ShowClaimCatPiece(ids, counts);
                }

                // Runs whenever the "pieces" key exists, even when its value is not a JsonObject.
                playerData.SetCatData(0, 0);
            }
        }

        /// <summary>
        /// Does nothing when either list is missing or their lengths differ. Otherwise each id is
        /// reported once through PriviFenSDKUtils.ReporCat.
        /// </summary>
        private void GiveCatPiece(JsonObject pieces)
        {
            IList ids = pieces["ids"] as IList;
            IList counts = pieces["counts"] as IList;
            if (ids != null && counts != null)
            {
                if (ids.Count == counts.Count)
                {
                    for (int i = 0; i < ids.Count; i++)
                    {
                        int id = Convert.ToInt32(ids[i]);
                        int count = Convert.ToInt32(counts[i]);
                        
                        PriviFenSDKUtils.Instance.ReporCat(0, "1.0", 3, 0, id, 0);
                    }
                }
            }
        }

        private void ShowClaimCatPiece(IList ids, IList counts)
        {
            // Popups are only built while the cat level is the active scene.
            if (!GameUtil_Level.IsInCatLevel())
            {
                return;
            }
            
            for (int i = 0; i < ids.Count; i++)
            {
                int id = Convert.ToInt32(ids[i]);
                int count = Convert.ToInt32(counts[i]);

                string artName = DataManager.GetArtBookName(id);
                
                // With id 12, count 3 and an art name "X", the log reads "get X(12) X 3".
                string strLog = String.Format("get {0}({2}) X {1}", artName, count, id);
                UnityEngine.Debug.Log(strLog);
                
                var prefab = LuaHelper.GetResManager().LoadAssetByAssetName(@"UI/Main/Lingjiang", ".prefab", "Assets/Content/Prefabs/AB_Prefab", string.Empty);
                var popup = UnityEngine.Object.Instantiate(prefab, GameObject.Find("UITopCanvas").transform) as GameObject;
                // The "Saoguang" child is turned on only for artbooks whose group level is Epic.
                popup.transform.Find("Price/Quality/Saoguang").gameObject.SetActive(DataManager.GetGroupLevelByArtBookID(id) == ArtbookLevel.Epic);
                var item = TransformDeepChildExtension.FindDeepChildByName(popup.transform, "Item", true).GetComponent<RawImage>();

                string imagePath = ImageHelper.Instance.GetCatPieceImage(id);
                // Falls back to the artbook icon when no cat-piece image path is found.
                if (imagePath == null)
                {
                    imagePath = DataManager.GetArtBookIconPathByID(id);
                }
                UnityEngine.Debug.Log("cat piece imagePath:" + imagePath);
                item.texture = LuaHelper.GetResManager().GetTexture2D(imagePath);

                var qualityImage = TransformDeepChildExtension.FindDeepChildByName(popup.transform, "Quality", true).GetComponent<Image>();
                qualityImage.gameObject.SetActive(true);
                string quality = DataManager.GetQualityImagePathByItemID(id);
                // The Lua function returns the sprite as its first result; the cast yields null if
                // it is not a Sprite.
                qualityImage.sprite = Util.CallMethod("CtrlManager", "GetMainSpriteByName", quality)[0] as Sprite;
                
                TransformDeepChildExtension.FindDeepChildByName(popup.transform, "Label", true).GetComponent<Text>().text = count.ToString();
                TransformDeepChildExtension.FindDeepChildByName(popup.transform, "Label3", true).GetComponent<Text>().text = LangUtil.GetInstance().Localize("Jigsaw" + id);
                
                // Every piece gets its own popup, but only the first one stays active; popups for
                // i ≥ 1 are created hidden.
                if (i != 0)
                {
                    popup.SetActive(false);
                }

            }
        }

        public void EnterSpirit()
        {
            PlayerData playerData = PlayerData.GetInstance();
            // Spirit info is refreshed before the Lua cat UI opens, so the UI reads current
            // values.
            playerData.UpdateSpiritInfo();
            Util.CallMethod("MainBarCtrl", "OpenCatCtrl");
        }

        public void SpawnSpirit(int currentCount)
        {
            JsonObject json = new JsonObject();
            json["count"] = currentCount;

            owner.HttpGameRequest(HttpGameAction.CatSpawnSpirit, json, (result) =>
            {
            }, null);
        }

        public void ClickSpirit(int count, uint remainCount, uint spawnTime)
        {
            JsonObject json = new JsonObject();
            json["count"] = count;
            // remainCount and spawnTime are unsigned; they are sent alongside the signed count.
            json["remainCount"] = remainCount;
            json["spawnTime"] = spawnTime;

            owner.HttpGameRequest(HttpGameAction.CatClickSpirit, json, (result) =>
            {
                
            }, null);
        }

        public void WatchAdvertisement(int id, int type, LuaFunction func)
        {
            JsonObject json = new JsonObject();
            json["id"] = id;
            json["type"] = type;
            // Each call reports exactly one view.
            json["count"] = 1;
            owner.HttpGameRequest(HttpGameAction.WatchAd, json, (result) =>
            {
                UnityEngine.Debug.LogFormat("@@WatchAdvertisement, result={0}", result.ToString());
            }, null);

            // The Lua callback is optional. When it is given, it gets true right away and is then
            // disposed.
            if (func != null)
            {
                func.Call(true);
                func.Dispose();
            }
        }

        public void PreviewArtBookPiece(int id)
        {
            JsonObject json = new JsonObject();
            json["id"] = id;

            owner.HttpGameRequest(HttpGameAction.PreviewArtbook, json, (result) =>
            {
                
            }, null);
        }

        public override void OnApplicationActive(bool bActive)
        {
            // Runs only when the app becomes inactive. In the battle level, the scene's
            // PolyGameSample saves jigsaw data first; spirit data is flushed in any level,
            // provided PlayerData exists.
            if (!bActive)
            {
                if (GameUtil_Level.IsInBattleLevel())
                {
                    PolyGameSample sample = UnityEngine.Object.FindObjectOfType<PolyGameSample>();
                    if (sample != null)
                    {
                        sample.SaveJigsawData();
                    }
                }
                PlayerData playerData = PlayerData.GetInstance();
                if (playerData != null)
                {
                    playerData.FlushSpirit();
                }
            }
        }

        public void GmCommand(int id)
        {
            JsonObject json = new JsonObject();
            json["id"] = id;

            owner.HttpGameRequest(HttpGameAction.GmCommand, json,  (result) =>
            {
                
            }, null);
        }

        public void FinishTutorial()
        {
            owner.HttpGameRequest(HttpGameAction.FinishTutorial, null, null, null);
        }

        public void SetFinishCatTutorial(int value)
        {
            JsonObject json = new JsonObject();
            json["value"] = value;

            owner.HttpGameRequest(HttpGameAction.FinishCatTutorial, json,  (result) =>
            {
                
            }, null);
        }

        public void ClaimLoginBonus()
        {
            owner.HttpGameRequest(HttpGameAction.ClaimLoginBonus, null, null, null);
        }
        
        public void UpdateCallCatBackInfo(int iAction, int iBellId = -1)
        {
            JsonObject json = new JsonObject();
            json["action"] = iAction;
            // bellId is sent only when positive, so the default of -1 leaves the key out of the
            // body.
            if (iBellId > 0)
            {
                json["bellId"] = iBellId;
            }
            
            owner.HttpGameRequest(HttpGameAction.UpdateCallCatBackInfo, json, null, null);
        }
        
        public void UnlockFurniture(int id)
        {
            JsonObject json = new JsonObject();
            json["id"] = id;

            owner.HttpGameRequest(HttpGameAction.UnlockFurniture, json, null, null);
        }

        public void UpdateFurnitureInfo(List<int> index, List<int> ids)
        {
            JsonObject json = new JsonObject();
            // Both lists are stored in the JSON as they are, at matching positions.
            json["index"] = index;
            json["ids"] = ids;

            owner.HttpGameRequest(HttpGameAction.UpdateFurnitureInfo, json, null, null);
        }

        public void ClaimSlotReward(int chestId, int rate)
        {
            JsonObject json = new JsonObject();
            // The chest id goes out under "id" with the rate, using the ClaimPuzzleReward action.
            json["id"] = chestId;
            json["rate"] = rate;

            owner.HttpGameRequest(HttpGameAction.ClaimPuzzleReward, json, null, null);
        }
    }
}
