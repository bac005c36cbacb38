using System.Collections.Generic;
using SimpleJson;
using UnityEngine;
using UnityEngine.Networking;

namespace PolyClient
{
    /// <summary>
    /// Login with the servers named in Content/Data/Json/Server.json. The auth server turns this
    /// device (or Facebook account) into a user id and token; the login server turns those into a
    /// game session and the game server's URL. ClientApp sends the requests built here and hands
    /// the replies back.
    /// </summary>
    public class LoginComponent : Component
    {
        public Code.LoginType currentLoginType = Code.LoginType.LT_Device;
        private JsonObject settings;
        private JsonObject loginParams;
        private string facebookUserId;
        private string userId;
        private string token;
        private string requestUrl;

        public LoginComponent()
        {
            settings = GameUtil.GetJsonFromFile(Application.dataPath + "/Content/Data/Json/Server.json");
        }

        private string GetSetting(string key)
        {
            return settings[key].ToString();
        }

        public UnityWebRequest GetAuthRequest()
        {
            WWWForm form = new WWWForm();
            form.AddField("loginType", (int)currentLoginType);
            form.AddField("deviceId", BELNERENNativeUtil.Instance.GetDeviceId());
            if (currentLoginType == Code.LoginType.LT_Facebook)
            {
                form.AddField("facebookId", facebookUserId);
            }
            if (loginParams != null)
            {
                foreach (KeyValuePair<string, object> param in loginParams)
                {
                    form.AddField(param.Key, System.Convert.ToString(param.Value));
                }
            }
            return UnityWebRequest.Post(GetSetting("authUrl"), form);
        }

        /// <summary>
        /// Code 200 keeps the user id and token for the game login; the callback gets whether it
        /// was 200.
        /// </summary>
        public void OnAuthLogin(JsonObject result, System.Action<bool> onLoginResult)
        {
            bool bSuccess = System.Convert.ToInt32(result["code"]) == Code.OK;
            if (bSuccess)
            {
                userId = result["userId"].ToString();
                token = result["token"].ToString();
                owner.SetUserID(userId);
            }
            if (onLoginResult != null)
            {
                onLoginResult(bSuccess);
            }
        }

        public UnityWebRequest GetLoginRequest()
        {
            WWWForm form = new WWWForm();
            form.AddField("userId", userId);
            form.AddField("token", token);
            return UnityWebRequest.Post(GetSetting("loginUrl"), form);
        }

        /// <summary>
        /// Code 200 keeps the game server's URL from the reply and returns true. The callback is
        /// ClientApp's: it is called later, once the player data has arrived.
        /// </summary>
        public bool OnGameLogin(JsonObject result, System.Action<bool> onLoginResult)
        {
            if (System.Convert.ToInt32(result["code"]) != Code.OK)
            {
                return false;
            }
            if (result.ContainsKey("requestUrl"))
            {
                requestUrl = result["requestUrl"].ToString();
            }
            return true;
        }

        /// <summary>
        /// The URL from the last game login, else the one in the settings.
        /// </summary>
        public string GetRequestUrl()
        {
            return requestUrl ?? GetSetting("gameUrl");
        }

        public UnityWebRequest GetServerUsablilityRequest()
        {
            return UnityWebRequest.Get(GetSetting("statusUrl"));
        }

        public string GetCdnServerUrl()
        {
            return GetSetting("cdnUrl");
        }

        /// <summary>
        /// A Facebook user id makes the next auth a Facebook login; an empty one a device login.
        /// </summary>
        public void SetFacebookUserID(string userID)
        {
            facebookUserId = userID;
            currentLoginType = string.IsNullOrEmpty(userID) ? Code.LoginType.LT_Device : Code.LoginType.LT_Facebook;
        }

        /// <summary>
        /// Extra fields for the auth request.
        /// </summary>
        public void SetLoginParams(JsonObject args)
        {
            loginParams = args;
        }

        /// <summary>
        /// Whether the user id from the last auth ends in an even digit; false before any auth.
        /// </summary>
        public bool IsEven()
        {
            return !string.IsNullOrEmpty(userId) && (userId[userId.Length - 1] - '0') % 2 == 0;
        }
    }
}
