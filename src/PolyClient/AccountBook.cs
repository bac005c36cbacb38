using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using SimpleJson;
using UnityEngine;
using UnityEngine.Networking;

namespace PolyClient
{
    /// <summary>
    /// The ledger of the game messages that ClientApp does not send itself. Each one is numbered
    /// with the next msg key, which the player data keeps, so the server can tell a message sent
    /// again from a new one. While ClientApp is in web mode the oldest message is posted to the
    /// game server, one at a time, and dropped once the server answers code 200. The queue is
    /// written to persistentDataPath when a message is recorded or dropped, on quit and when the
    /// app goes to the background, and read back on first use.
    /// </summary>
    public class AccountBook
    {
        private class Msg
        {
            public long key;
            public int msgId;
            public string data;
        }

        // Seconds before the next post after one failed.
        private const float RetryDelay = 10f;
        private static readonly JsonSerializerOptions jsonOptions = new JsonSerializerOptions { IncludeFields = true };
        private static AccountBook instance;
        private List<Msg> msgs = new List<Msg>();
        private long msgKey;
        private bool sending;
        private float waitTime;

        public static AccountBook Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new AccountBook();
                    instance.Load();
                }
                return instance;
            }
        }

        private static string FilePath
        {
            get { return Application.persistentDataPath + "/AccountBook.json"; }
        }

        public void Record(int msgId, JsonObject data)
        {
            PlayerData player = PlayerData.GetInstance();
            if (player != null)
            {
                EnsureMsgKey(player.GetMsgKey());
            }
            Msg msg = new Msg();
            msg.key = ++msgKey;
            msg.msgId = msgId;
            msg.data = data == null ? null : data.ToString();
            msgs.Add(msg);
            Save();
            if (player != null)
            {
                player.SetMsgKey(msgKey);
            }
        }

        public int GetCachedMsgCount()
        {
            return msgs.Count;
        }

        public void EnsureMsgKey(long key)
        {
            if (key > msgKey)
            {
                msgKey = key;
            }
        }

        public void Tick(float deltaTime)
        {
            if (waitTime > 0f)
            {
                waitTime -= deltaTime;
                return;
            }
            PlayerData player = PlayerData.GetInstance();
            if (sending || msgs.Count == 0 || player == null || !ClientApp.Instance.IsWebMode())
            {
                return;
            }
            FW_SystemSetting setting = FW_SystemSetting.Instance;
            string url = setting.GetLastServerUrl();
            string sessionId = setting.GetSessionID();
            if (url != null && sessionId != null)
            {
                player.StartCoroutine(Post(msgs[0], url, sessionId));
            }
        }

        private IEnumerator Post(Msg msg, string url, string sessionId)
        {
            sending = true;
            WWWForm form = new WWWForm();
            form.AddField("sessionId", sessionId);
            form.AddField("msgKey", msg.key.ToString());
            form.AddField("msgId", msg.msgId);
            if (msg.data != null)
            {
                form.AddField("data", msg.data);
            }
            UnityWebRequest www = UnityWebRequest.Post(url, form);
            www.timeout = UserData.DefaultTimeout;
            yield return www.SendWebRequest();
            bool bDone = false;
            if (www.isNetworkError || www.isHttpError)
            {
                Debug.LogWarning(www.error);
                // As for ClientApp's own messages: web mode stays off until a probe finds the server.
                ClientApp.Instance.SetGameServerStatus(false);
            }
            else
            {
                try
                {
                    JsonObject reply = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(www.downloadHandler.text);
                    bDone = Convert.ToInt32(reply["code"]) == Code.OK;
                }
                catch (Exception ex)
                {
                    Debug.Log("accountbook reply: " + ex.Message);
                }
            }
            www.Dispose();
            if (bDone)
            {
                msgs.Remove(msg);
                Save();
            }
            else
            {
                waitTime = RetryDelay;
            }
            sending = false;
        }

        public void OnApplicationActive(bool bActive)
        {
            if (!bActive)
            {
                Save();
            }
        }

        public void OnApplicationQuit()
        {
            Save();
        }

        private void Save()
        {
            File.WriteAllText(FilePath, JsonSerializer.Serialize(msgs, jsonOptions));
        }

        private void Load()
        {
            if (File.Exists(FilePath))
            {
                msgs = JsonSerializer.Deserialize<List<Msg>>(File.ReadAllText(FilePath), jsonOptions);
                foreach (Msg msg in msgs)
                {
                    EnsureMsgKey(msg.key);
                }
            }
        }
    }
}
