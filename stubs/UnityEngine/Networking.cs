// Stand-in for Unity's web requests (UnityEngine.Networking.UnityWebRequest, its async operation
// and download handler, and UnityEngine.WWWForm), handed on to HttpClient. The request runs on a
// worker task; the operation's isDone turns true when it ends, so a coroutine can yield on it.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    // Fields sent as application/x-www-form-urlencoded (UTF-8).
    public sealed class WWWForm
    {
        internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
        /// <summary>
        /// The encoding argument is ignored, and the value is sent as UTF-8 like any other field.
        /// Unity encodes the value with the encoding it is given.
        /// </summary>
        public void AddField(string fieldName, string value, Encoding e) { AddField(fieldName, value); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public byte[] data { get; internal set; }
        public string text { get { return data == null ? null : Encoding.UTF8.GetString(data); } }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal volatile bool done;
        public override bool isDone { get { return done; } }
    }

    public class UnityWebRequest : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };

        HttpMethod method;
        string url;
        HttpContent content;

        // Seconds; 0 waits for ever.
        public int timeout { get; set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get; private set; }
        public string error { get; private set; }
        public DownloadHandler downloadHandler { get; set; } = new DownloadHandler();

        public static UnityWebRequest Get(string uri) { return new UnityWebRequest { method = HttpMethod.Get, url = uri }; }

        public static UnityWebRequest Post(string uri, WWWForm formData)
        {
            return new UnityWebRequest { method = HttpMethod.Post, url = uri, content = new FormUrlEncodedContent(formData.fields) };
        }

        public void Dispose() { if (content != null) content.Dispose(); }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            UnityWebRequestAsyncOperation op = new UnityWebRequestAsyncOperation();
            Task.Run(async () =>
            {
                using (CancellationTokenSource cts = timeout > 0 ? new CancellationTokenSource(TimeSpan.FromSeconds(timeout)) : new CancellationTokenSource())
                {
                    try
                    {
                        HttpResponseMessage reply = await client.SendAsync(new HttpRequestMessage(method, url) { Content = content }, cts.Token);
                        downloadHandler.data = await reply.Content.ReadAsByteArrayAsync(cts.Token);
                        if ((int)reply.StatusCode >= 400)
                        {
                            isHttpError = true;
                            error = "HTTP/1.1 " + (int)reply.StatusCode + " " + reply.ReasonPhrase;
                        }
                    }
                    catch (OperationCanceledException)
                    {
                        isNetworkError = true;
                        error = "Request timeout";
                    }
                    catch (Exception e)
                    {
                        isNetworkError = true;
                        error = e.Message;
                    }
                }
                op.done = true;
            });
            return op;
        }
    }
}
