/*
 * Tests ClientApp's HTTP session against either the game server process or an in-test HttpListener
 * on the same port. It covers login on Tick, the order of queued messages, AccountBook's offline
 * ledger, and the replies for maintenance, update, kick and errors. It also covers web mode
 * switching off and recovering, and the RunFunc queue. Server logs are matched with regular
 * expressions on the form fields sessionId, seq, msgId and msgKey, so the tests pin the order in
 * which requests leave the client.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using Google.Protobuf;
using LuaFramework;
using PolyClient;
using SimpleJson;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class NetworkTests
{
    /// <summary>
    /// Answers on the game server's port what the test says (a null answer is HTTP 500), for the
    /// replies the stand-in never gives.
    /// </summary>
    sealed class FakeServer : IDisposable
    {
        readonly HttpListener listener = new HttpListener();

        public FakeServer(Func<string, NameValueCollection, string> answer)
        {
            // Uses the port the game reads from Server.json, so the game server process cannot run
            // at the same time.
            listener.Prefixes.Add("http://127.0.0.1:" + GameServerFixture.Port + "/");
            listener.Start();
            // Requests are handled one at a time on a background task until Dispose closes the
            // listener.
            System.Threading.Tasks.Task.Run(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext ctx = listener.GetContext();
                    // The body is parsed as URL-encoded form fields so answers can branch on
                    // values such as msgId.
                    NameValueCollection form = HttpUtility.ParseQueryString(new StreamReader(ctx.Request.InputStream).ReadToEnd());
                    string body = answer(ctx.Request.Url.AbsolutePath, form);
                    ctx.Response.StatusCode = body == null ? 500 : 200;
                    // A null answer is sent as an empty body.
                    ctx.Response.Close(Encoding.UTF8.GetBytes(body ?? ""), false);
                }
            });
        }

        public void Dispose() { listener.Close(); }
    }

    // Drops the session: the next Tick reports the failure, probes the server and logs in again.
    static void Relogin()
    {
        Util.NetAvailable = true;
        ClientApp.Instance.OnLoginFailed();
        // One frame with 10f follows, to run the Tick that reacts to the failure.
        Engine.Frame(10f);
    }

    static string Reply(int code, UserData data)
    {
        // A server reply: the code, the current UTC seconds as serverTime, and the protobuf
        // UserData as Base64 in data.
        return "{\"code\":" + code + ",\"serverTime\":" + (uint)GameUtil.GetUtcTime()
            + ",\"data\":\"" + Convert.ToBase64String(data.ToByteArray()) + "\"}";
    }

    static JsonObject Json(string text) { return (JsonObject)SimpleJson.SimpleJson.DeserializeObject(text); }

    // A cat query through ClientApp's queue: the code its success callback saw, or -1 on failure.
    static int SendCatQuery()
    {
        // The result starts at 0, so any callback, including -1 from the failure path, ends the
        // wait below.
        int result = 0;
        // HttpGameRequest returns false when it refuses a request outright, and here the request
        // must be accepted.
        Assert.True(ClientApp.Instance.HttpGameRequest(HttpGameAction.QueryCat, null, r => result = Convert.ToInt32(r["code"]), e => result = -1));
        Assert.True(GameHost.RunUntil(() => result != 0));
        return result;
    }

    [Fact]
    public void TickLogsInTakesTheServersDataAndSendsDirectMessagesInTurn()
    {
        GameHost.Start();
        string save = Path.Combine(Application.persistentDataPath, "server.dat");
        // The server process starts from this save, so a heart count of 7 shows the client took
        // the server's data after login.
        File.WriteAllBytes(save, new UserData { UserId = "server-user", HeartCount = 7 }.ToByteArray());
        using (GameServerFixture server = GameServerFixture.Start(save))
        {
            Relogin();
            Assert.True(GameHost.RunUntil(() => PlayerData.GetInstance().GetHeartCount() == 7));
            Assert.True(ClientApp.Instance.IsWebMode());
            int replies = 0;
            // Two queries are queued back to back and must reach the server one after the other.
            for (int i = 0; i < 2; i++)
            {
                Assert.True(ClientApp.Instance.HttpGameRequest(HttpGameAction.QueryCat, null, r => replies++));
            }
            Assert.True(GameHost.RunUntil(() => replies == 2));
            string sid = FW_SystemSetting.Instance.GetSessionID();
            string any = "[\\s\\S]*sessionId=" + sid;
            // The expected order is the status probe, auth, login with the user ID, then seq 1, 2
            // and 3 with msgIds 2, 12 and 12, each carrying the session ID.
            Assert.Matches("GET /status .*\n.*POST /auth .*\n.*POST /login userId=" + ClientApp.Instance.GetUserID() + "&" + any
                + "&seq=1&msgId=2&" + any + "&seq=2&msgId=12&" + any + "&seq=3&msgId=12&", server.Log);
        }
    }

    [Fact]
    public void TheLedgerNumbersMessagesKeepsThemOfflineAndOverARestartThenDeliversThemInOrder()
    {
        PlayerData data = GameHost.Start();
        // With the network off, collection messages stay in the AccountBook ledger instead of
        // being sent.
        Util.NetAvailable = false;
        ClientApp.Instance.NewCollection(3);
        long key = data.GetMsgKey();
        ClientApp.Instance.ViewCollection(3);
        // Each message takes the next msgKey, so the view after the new collection raises the key
        // by one.
        Assert.Equal(key + 1, data.GetMsgKey());
        int count = AccountBook.Instance.GetCachedMsgCount();
        Engine.Frames(3, 10f);
        // While messages wait, the same user's server data leaves the local data in place;
        // another user's replaces it, and the numbering goes on from its key.
        data.LoadFromServer(Json(Reply(200, new UserData { HeartCount = 9 })), false);
        // While messages are waiting, this data without a UserId leaves the local heart count
        // unchanged.
        Assert.NotEqual(9, data.GetHeartCount());
        // Another user's data is taken, and its MsgKey of key+100 makes the next message key+101.
        data.LoadFromServer(Json(Reply(200, new UserData { UserId = "other", MsgKey = key + 100 })), false);
        ClientApp.Instance.NewCollection(4);
        Assert.Equal(key + 101, data.GetMsgKey());
        Assert.Equal(count + 1, AccountBook.Instance.GetCachedMsgCount());

        // The app is killed: no pause, no quit.
        data = GameHost.Start(false);
        Assert.Equal(count + 1, AccountBook.Instance.GetCachedMsgCount());
        using (GameServerFixture server = GameServerFixture.Start())
        {
            Relogin();
            Assert.True(GameHost.RunUntil(() => AccountBook.Instance.GetCachedMsgCount() == 0));
            string any = "&[\\s\\S]*msgKey=";
            // All three messages arrive in key order: key with msgId 10, key+1 with 11, then
            // key+101 with 10.
            Assert.Matches("msgKey=" + key + "&msgId=10" + any + (key + 1) + "&msgId=11" + any + (key + 101) + "&msgId=10&", server.Log);
        }
        // With no message waiting, the same user's server data is taken.
        data.LoadFromServer(Json(Reply(200, new UserData { UserId = "other", HeartCount = 9 })), false);
        Assert.Equal(9, data.GetHeartCount());
    }

    [Fact]
    public void MaintenanceAndUpdateRepliesSucceedAndAKickReloadsTheDataAndGoesToTheMainLevel()
    {
        PlayerData data = GameHost.Start();
        string reply = null;
        // Only QueryCat gets the scripted reply; every other path, including login, gets code 200.
        using (new FakeServer((path, form) => form["msgId"] == HttpGameAction.QueryCat.ToString() ? reply : "{\"code\":200}"))
        using (Printed printed = new Printed())
        {
            ClientApp.Instance.LocalLogin("u", "s");
            uint later = (uint)GameUtil.GetUtcTime() + 3600;
            // A 503 and two 501s with a serverTime an hour ahead still reach the success callback
            // with code 200. The client clock follows serverTime, and the update prompt shows only
            // once.
            foreach (int code in new[] { 503, 501, 501 })
            {
                reply = "{\"code\":" + code + ",\"serverTime\":" + later + "}";
                Assert.Equal(200, SendCatQuery());
            }
            Assert.InRange(ClientApp.Instance.GetClientUtcTime(), later - 1, later + 2);
            Assert.Single(Regex.Matches(printed.ToString(), "PopToUpdate"));

            // A 502 carrying UserData makes the call fail, yet the hearts reload to 9 and
            // MainLevel becomes the active scene.
            reply = Reply(502, new UserData { HeartCount = 9 });
            Assert.Equal(-1, SendCatQuery());
            Assert.Equal(9, data.GetHeartCount());
            Assert.Equal("MainLevel", SceneManager.GetActiveScene().name);
        }
    }

    [Fact]
    public void AnHttpOrNetworkErrorTurnsWebModeOffUntilAProbeFindsTheServer()
    {
        GameHost.Start();
        bool up = false;
        using (new FakeServer((path, form) => up && path == "/status" ? "OK" : null))
        {
            ClientApp.Instance.LocalLogin("u", "s");
            // Every request gets a 500, so the query fails and web mode turns off. The next
            // request is then refused at once, and half a second of frames does not bring web mode
            // back.
            Assert.Equal(-1, SendCatQuery());
            Assert.False(ClientApp.Instance.HttpGameRequest(HttpGameAction.QueryCat, null, null));
            Assert.False(GameHost.RunUntil(() => ClientApp.Instance.IsWebMode(), 0.5f));
            // Once /status answers OK, the next probe turns web mode back on.
            up = true;
            Engine.Frame(10f);
            Assert.True(GameHost.RunUntil(() => ClientApp.Instance.IsWebMode()));
        }
        // With the listener gone, the query fails again and web mode turns off.
        Assert.Equal(-1, SendCatQuery());
        Assert.False(ClientApp.Instance.IsWebMode());
    }

    [Fact]
    public void AFailedLoginIsReportedToTheLoginScreen()
    {
        GameHost.Start();
        // /status answers OK, but login gets code 500.
        using (new FakeServer((path, form) => path == "/status" ? "OK" : "{\"code\":500}"))
        {
            Relogin();
            using Printed printed = new Printed();
            // The capture starts after Relogin, so only output from the following frames counts.
            Assert.True(GameHost.RunUntil(() => printed.ToString().Contains("login result: failed")));
            Assert.False(ClientApp.Instance.IsWebMode());
        }
    }

    [Fact]
    public void AQueuedCallRunsOnceEvenWhenItThrowsAndOneItQueuesRunsOnTheNextTick()
    {
        GameHost.Start();
        int runs = 0, queued = 0;
        // The callback queues another one and then throws. The throw must not make it run a second
        // time, and the queued callback runs on a later tick.
        ClientApp.Instance.RunFunc(null, p =>
        {
            runs++;
            ClientApp.Instance.RunFunc(null, q => queued++);
            throw new InvalidOperationException("callback failed");
        });
        GameHost.Frames(3);
        Assert.Equal(1, runs);
        Assert.Equal(1, queued);
    }
}
