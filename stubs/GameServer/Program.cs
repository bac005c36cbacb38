// Stands in for the game's servers: the auth (login) server, the game server and the CDN.
// Plain: no game logic. It answers each post with code 200 and what lets the client go on,
// and binds 127.0.0.1 only.
// Usage: GameServer <port> [saveFile|-] [cdnFolder (default ./cdn)]
//   POST /auth   loginType, deviceId | facebookId  -> {"code":200,"userId":"...","token":"..."}
//   POST /login  userId, token                     -> {"code":200,"sessionId":"...","requestUrl":".../game"}
//   POST /game   sessionId, seq, msgId, data, ...  -> {"code":200,"serverTime":<s>} (+ "data" for msgId 2)
//   GET  /status                                   -> OK
//   GET  /cdn/<file>                               -> the file from cdnFolder, else 404
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Web;

static class Program
{
    // eMsgOperateType.OP_GET_PLAYER_DATA: its reply carries the save file as base64 protobuf.
    const int GetPlayerDataMsgId = 2;

    static string prefix;
    static string saveData;
    static string cdnFolder;

    static int Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 18080;
        if (args.Length > 1 && args[1] != "-")
        {
            saveData = Convert.ToBase64String(File.ReadAllBytes(args[1]));
        }
        cdnFolder = Path.GetFullPath(args.Length > 2 ? args[2] : "cdn");
        prefix = "http://127.0.0.1:" + port + "/";

        var listener = new HttpListener();
        listener.Prefixes.Add(prefix);
        listener.Start();
        Console.WriteLine("[server] listening on {0}, save file: {1}, cdn: {2}", prefix, saveData != null ? args[1] : "none", cdnFolder);
        while (true)
        {
            var ctx = listener.GetContext();
            try
            {
                Handle(ctx);
            }
            catch (Exception ex)
            {
                Console.WriteLine("[server] error: {0}", ex.Message);
                ctx.Response.Abort();
            }
        }
    }

    static void Handle(HttpListenerContext ctx)
    {
        var req = ctx.Request;
        string path = req.Url.AbsolutePath.TrimEnd('/');
        string body = new StreamReader(req.InputStream, Encoding.UTF8).ReadToEnd();
        NameValueCollection form = HttpUtility.ParseQueryString(body);
        int status = 200;
        byte[] reply;

        if (path == "/auth")
        {
            string id = form["loginType"] == "2" ? form["facebookId"] : form["deviceId"];
            reply = string.IsNullOrEmpty(id)
                ? Json(new Dictionary<string, object> { ["code"] = 500 })
                : Json(new Dictionary<string, object> { ["code"] = 200, ["userId"] = UserId(id), ["token"] = Guid.NewGuid().ToString("N") });
        }
        else if (path == "/login")
        {
            reply = Json(new Dictionary<string, object> { ["code"] = 200, ["sessionId"] = Guid.NewGuid().ToString("N"), ["requestUrl"] = prefix + "game" });
        }
        else if (path == "/game")
        {
            var json = new Dictionary<string, object> { ["code"] = 200, ["serverTime"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds() };
            if (form["msgId"] == GetPlayerDataMsgId.ToString() && saveData != null)
            {
                json["data"] = saveData;
            }
            reply = Json(json);
        }
        else if (path == "/status")
        {
            reply = Encoding.UTF8.GetBytes("OK");
        }
        else if (path.StartsWith("/cdn/"))
        {
            string file = Path.GetFullPath(Path.Combine(cdnFolder, Uri.UnescapeDataString(path.Substring(5))));
            bool found = file.StartsWith(cdnFolder + Path.DirectorySeparatorChar) && File.Exists(file);
            status = found ? 200 : 404;
            reply = found ? File.ReadAllBytes(file) : Encoding.UTF8.GetBytes("Not Found");
        }
        else
        {
            status = 404;
            reply = Encoding.UTF8.GetBytes("Not Found");
        }

        Console.WriteLine("[server] {0} {1} {2} -> {3} ({4} bytes)", req.HttpMethod, req.Url.AbsolutePath, body, status, reply.Length);
        ctx.Response.StatusCode = status;
        ctx.Response.ContentLength64 = reply.Length;
        ctx.Response.OutputStream.Write(reply, 0, reply.Length);
        ctx.Response.Close();
    }

    static byte[] Json(Dictionary<string, object> value)
    {
        return JsonSerializer.SerializeToUtf8Bytes(value);
    }

    // A stable numeric user id for a device or Facebook id (FNV-1a), so the same device logs in
    // as the same user each time.
    static string UserId(string loginId)
    {
        uint hash = 2166136261;
        foreach (char c in loginId)
        {
            hash = (hash ^ c) * 16777619;
        }
        return hash.ToString();
    }
}
