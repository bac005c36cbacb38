/*
 * Handles in-app purchases and shop buys. The constructor registers OnPurchaseSucceed and
 * OnPurchaseFailed with IAPButtonStoreManager. On success, the store's product id is mapped to the
 * game's IAP id for the running platform. The receipt is sent to the game server, and the rewards
 * are then built from local data and applied through OnIAPResult without waiting for the request's
 * callbacks. OnIAPResult confirms the product to IAPButtonStoreManager, records first buys, grants
 * items or VIP time, reports to the SDK helpers, saves PlayerData and closes the loading UI.
 * Failures close the same UI and show a localized message box. BuyShopItem sends a plain shop
 * purchase request.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SimpleJson;
using UnityEngine;
using UnityEngine.Purchasing;
using LuaInterface;
using LuaFramework;

namespace PolyClient
{
    class ShopComponent : Component
    {
        /// <summary>
        /// Registration happens here, so purchase events reach this instance only after it is
        /// built.
        /// </summary>
        public ShopComponent()
        {
            IAPButtonStoreManager.RegisterOnProcessPurchaseSuccess(OnPurchaseSucceed);
            IAPButtonStoreManager.RegisterOnProcessPurchaseFail(OnPurchaseFailed);
        }

        ~ShopComponent()
        {
            IAPButtonStoreManager.UnRegisterOnProcessPurchaseSuccess(OnPurchaseSucceed);
            IAPButtonStoreManager.UnRegisterOnProcessPurchaseFail(OnPurchaseFailed);
        }

        private void OnPurchaseSucceed(string productID, string transactionID, string receipt)
        {
            // Platforms outside Apple, Android and Windows keep platform 0 and the unmapped
            // product id.
            int platform = 0;
            string IAPId = productID;
            string storeSpecificId = productID;
            // The raw store id is kept in storeSpecificId for the server, while productID is
            // replaced by the mapped IAP id for local reward lookup.
            if (Application.platform == RuntimePlatform.IPhonePlayer ||  Application.platform == RuntimePlatform.OSXPlayer)
            {
                platform = IAPConst.Platform.Apple;
                IAPId = DataManager.GetIAPIDByAppStoreId(productID);
            }
            else if (Application.platform == RuntimePlatform.Android)
            {
                platform = IAPConst.Platform.Google;
                IAPId = DataManager.GetIAPIDByGooglePlayId(productID);
            }
            else if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
            {
                // On Windows the platform is set, but the id is not remapped.
                platform = IAPConst.Platform.PC;
            }
            
            Debug.LogFormat("OnPurchaseSucceed, productID:{0}=>{1}", productID, IAPId);
            productID = IAPId;
            // The server receives storeSpecificId, while the local reward step uses the mapped
            // productID.
            VerifyIAPReceipt(productID, transactionID, receipt, platform, storeSpecificId);

            Debug.Log("OnPurchaseSucceed, productID:" + productID);
            Debug.Log("transactionID:" + transactionID);
            Debug.Log("receipt length:" + (receipt == null ? 0 : receipt.Length));
        }

        /// <summary>
        /// 购买成功时,将receipt发往游戏服进行验证
        /// </summary>
        public void VerifyIAPReceipt(string productID, string transactionID, string receipt, int platform, string storeSpecificId)
        {
            Debug.Log("call VerifyIAPReceipt: " + productID);
            JsonObject jsonObj = new JsonObject();
            // The body's "productID" holds the store-specific id, not the mapped one.
            jsonObj["productID"] = storeSpecificId;
            jsonObj["transactionID"] = transactionID;
            jsonObj["receipt"] = receipt;
            jsonObj["platform"] = platform;
            bool bSucceed = owner.HttpGameRequest(HttpGameAction.IAPPurchase, jsonObj, (dummy) =>
            {
            }, (returnStr) =>
            {
            });
            
            // Rewards are granted right after the request is issued, whatever the request's
            // result.
            JsonObject innerData = GetClientPurchaseData(productID, storeSpecificId);
            OnIAPResult(innerData);
        }
        
        /// <summary>
        /// Builds the same shape of data that OnIAPResult reads: "productID", "storeSpecificId",
        /// "iapState" set to Success, and, when known, "rewards" plus a "vipN" expiry.
        /// </summary>
        private JsonObject GetClientPurchaseData(string productID, string storeSpecificId)
        {
            JsonObject innerData = new JsonObject();
            innerData["productID"] = productID;
            innerData["storeSpecificId"] = storeSpecificId;
            innerData["iapState"] = IAPConst.State.Success;

            List<int> iapInfo = DataManager.GetIAPInfoByProductID(productID);
            // The product info must be exactly [rewardId, count]; any other shape yields no
            // rewards and only a log line.
            if (iapInfo != null && iapInfo.Count == 2)
            {
                JsonArray rewards = new JsonArray();
                JsonObject reward = new JsonObject();
                reward["id"] = iapInfo[0];
                reward["count"] = iapInfo[1];
                rewards.Add(reward);
                innerData["rewards"] = rewards;

                int rewardId = Convert.ToInt32(iapInfo[0]);
                // For the VIP item, the second value selects the VIP type instead of acting as a
                // count.
                if (rewardId == UserData.VIPID)
                {
                    int vipType = Convert.ToInt32(iapInfo[1]);
                    if (vipType == 1)
                    {
                        // 604800 = 7 × 86400, added to GameUtil.GetUtcTime().
                        innerData["vip1"] = GameUtil.GetUtcTime() + 604800d;
                    }
                    else if (vipType == 2)
                    {
                        // 2592000 = 30 × 86400.
                        innerData["vip2"] = GameUtil.GetUtcTime() + 2592000d;
                    }
                    else if (vipType == 3)
                    {
                        // 31104000 = 360 × 86400.
                        innerData["vip3"] = GameUtil.GetUtcTime() + 31104000d;
                    }
                }
            }
            else
            {
                UnityEngine.Debug.Log("no resources for productID:" + productID);
            }

            return innerData;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="innerData">
        /// productID:商品ID
        /// </param>
        private void OnIAPResult(JsonObject innerData)
        {
            Debug.Log("OnIAPResult: " + innerData.ToString());
            PlayerData playerData = PlayerData.GetInstance();

            string productID = string.Empty;
            // Validation goes to IAPButtonStoreManager under storeSpecificId when present,
            // otherwise under productID.
            if (innerData.ContainsKey("productID"))
            {
                productID = innerData["productID"].ToString();
                if (innerData.ContainsKey("storeSpecificId"))
                {
                    string storeSpecificId = innerData["storeSpecificId"].ToString();
                    IAPButtonStoreManager.Instance.OnReceiveGameServerPurchaseValidation(storeSpecificId);
                }
                else
                {
                    IAPButtonStoreManager.Instance.OnReceiveGameServerPurchaseValidation(productID);
                }

                //检查是否完成首充
                int shopItemID = DataManager.GetShopItemIDByIAPID(productID);
                // A positive shop item id marks that item as bought for the first time.
                if (shopItemID > 0)
                {
                    playerData.AddFirstBuy(shopItemID);
                }
            }

            int iapState = Convert.ToInt32(innerData["iapState"]);
            if (iapState == IAPConst.State.Success)
            {
            
                if (innerData.ContainsKey("rewards"))
                {
                    IEnumerable outerData = innerData["rewards"] as IEnumerable;
                    int rewardId = 0;
                    int rewardCount = 0;
                    // Each reward entry must be a JsonObject with "id" and "count".
                    foreach (var outer in outerData)
                    {
                        rewardId = Convert.ToInt32((outer as JsonObject)["id"]);
                        rewardCount = Convert.ToInt32((outer as JsonObject)["count"]);
                        bool bDouble = false;
                        if (rewardId == UserData.DiamondID)
                        {
                            // Only the first diamond reward since the first-charge flag was last
                            // clear is doubled. For example, 100 diamonds are credited as 200 and
                            // the flag is set, so later diamond rewards are credited as they are.
                            if (!playerData.GetUsedFirstCharge())
                            {
                                playerData.SetUsedFirstCharge(true);
                                bDouble = true;
                            }

                            if (bDouble)
                            {
                                playerData.AddToPlayerByInIDAndCount(rewardId, rewardCount * 2);
                            }
                            else
                            {
                                playerData.AddToPlayerByInIDAndCount(rewardId, rewardCount);
                            }
                        }
                        else
                        {
                            playerData.AddToPlayerByInIDAndCount(rewardId, rewardCount);
                        }
                        // The resource UI refreshes once per reward. The log shows the undoubled
                        // count.
                        Util.CallMethod("MainBarCtrl", "RefreshResourceUI");
                        string strLog = string.Format("get reward, id:{0}, count:{1}", rewardId, rewardCount);
                        Debug.Log(strLog);
                    }
                }
                
                // Any "vipN" key counts as a subscription change, and each one present sets that
                // VIP tier's expiry, converted to uint.
                bool bChange = false;
                if (innerData.ContainsKey("vip1"))
                {
                    bChange = true;
                    playerData.SetVipTime(1, Convert.ToUInt32(innerData["vip1"]));
                }

                if (innerData.ContainsKey("vip2"))
                {
                    bChange = true;
                    playerData.SetVipTime(2, Convert.ToUInt32(innerData["vip2"]));
                }

                if (innerData.ContainsKey("vip3"))
                {
                    bChange = true;
                    playerData.SetVipTime(3, Convert.ToUInt32(innerData["vip3"]));
                }

                // 更新订阅
                if( bChange)
                {
                    // A VIP change runs the subscription reporting and checks; otherwise the
                    // purchase is reported as a diamond buy.
                    UnityEngine.Debug.Log("purchase vip to update main item and UI");
                    
                    Util.CallMethod("MainCtrl", "PurchaseVIPUpdateUI");
                    PriviFenSDKUtils.Instance.ReporSubscription("1");
                    PriviFenSDKUtils.Instance.SetSubscriptionState(false, true);
                    
                    UserScreeningHelper.Instance.CheckSubscription();
                }
                else
                {
                    UserScreeningHelper.Instance.CheckConsumDiamond(1);
                    PriviFenSDKUtils.Instance.ReportBuyDiamond("1");
                }
                // 更新本地存储
                playerData.SaveLocal();
                                        
                // 购买成功
                OnHandlePurchaseSuccess(1);
                // Tracked with the mapped productID as its value.
                SOLROREL.Singleton<SDKIntergrationManager>.Instance.TrackEvent("af_purchase", productID);
            }
            else
            {
                OnHandlePurchaseFail();
            }
        }

        private void OnHandlePurchaseSuccess(int id)
        {
            PlatformLoadingDialog.GetInstance().CloseLoadingDialog();
            Util.CallMethod("CtrlManager", "CloseFullShade");
        }

        private void OnPurchaseFailed(Product p, PurchaseFailureReason reson)
        {
            // The failure reason is reported as a subscription or a diamond buy by product type.
            // Other types skip the report but still get the failure UI.
            if (p.definition.type == ProductType.Subscription)
            {
                PriviFenSDKUtils.Instance.ReporSubscription(reson.ToString());
            }
            else if (p.definition.type == ProductType.Consumable)
            {
                PriviFenSDKUtils.Instance.ReportBuyDiamond(reson.ToString());
            }
            OnHandlePurchaseFail();
        }

        private void OnHandlePurchaseFail()
        {
            PlatformLoadingDialog.GetInstance().CloseLoadingDialog();
            Util.CallMethod("CtrlManager", "CloseFullShade");
            Debug.Log("OnHandlePurchaseFail");
            // The message box text comes from localizing the "购买失败" key and is shown on
            // UITopCanvas.
            Util.CallMethod("MessageBoxYesCtrl", "PopMessageBox", LangUtil.GetInstance().Localize("购买失败"), "UITopCanvas");
        }

        /// <summary>
        /// 购买商品
        /// </summary>
        /// <param name="type">购买类型，普通购买，限时抢购</param>
        public bool BuyShopItem(int id, int type, Action<bool, JsonObject> func)
        {
            JsonObject json = new JsonObject();
            json["id"] = id;
            json["type"] = type;
            // Only cat-food purchases send the client's UTC time as "time".
            if (type == PurchaseType.CatFood)
            {
                json["time"] = ClientApp.Instance.GetClientUtcTime();
            }
            bool bSucceed = owner.HttpGameRequest(HttpGameAction.Purchase, json, (result) =>
            {

            }, null);

            // The callback gets (true, null) right after sending, without waiting for a reply. The
            // return value only tells whether HttpGameRequest accepted the request.
            if (func != null)
            {
                func(true, null);
            }

            return bSucceed;
        }
    }
}
