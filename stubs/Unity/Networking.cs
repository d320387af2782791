// Plain stand-in for UnityWebRequest: hands the request on to System.Net.Http.HttpClient and
// completes it on the frame loop's thread at the start of the next frame.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal Coroutine coroutine = new Coroutine();
        public bool isDone;
        /// <summary>
        /// A handler added after Finish never fires here, unlike Unity, which calls a handler added
        /// to an already completed operation at once.
        /// </summary>
        public event Action<AsyncOperation> completed;
        internal void Finish() { isDone = true; coroutine.done = true; completed?.Invoke(this); }
    }

    public class WWWForm
    {
        internal readonly Dictionary<string, string> fields = new Dictionary<string, string>();
        public void AddField(string k, string v) => fields[k] = v;
        public void AddField(string k, int v) => fields[k] = v.ToString();
    }
}

namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation : AsyncOperation { public UnityWebRequest webRequest; }
    public class DownloadHandler
    {
        public byte[] data;
        public string text => data == null ? null : Encoding.UTF8.GetString(data);
        internal virtual void Receive(byte[] d) => data = d;
    }
    public class DownloadHandlerBuffer : DownloadHandler { }
    // No image decoding: the texture is a blank placeholder named by the URL.
    public class DownloadHandlerTexture : DownloadHandler
    {
        public Texture2D texture;
        /// <summary>
        /// The readable argument is ignored in this stub.
        /// </summary>
        public DownloadHandlerTexture(bool readable) { }
        internal override void Receive(byte[] d) { data = d; texture = new Texture2D(1, 1); }
    }
    public class UploadHandler { internal byte[] data; }
    public class UploadHandlerRaw : UploadHandler { public UploadHandlerRaw(byte[] d) { data = d; } }

    public class UnityWebRequest : IDisposable
    {
        static readonly HttpClient client = new HttpClient();
        public const string kHttpVerbPOST = "POST", kHttpVerbGET = "GET";
        public string url, method, error;
        public int timeout;
        public long responseCode;
        public bool isDone, isNetworkError, isHttpError;
        public Result result;
        public enum Result { InProgress, Success, ConnectionError, ProtocolError, DataProcessingError }
        public DownloadHandler downloadHandler = new DownloadHandlerBuffer();
        public UploadHandler uploadHandler;
        readonly Dictionary<string, string> headers = new Dictionary<string, string>();
        Dictionary<string, string> form;

        public UnityWebRequest(string url) : this(url, "GET") { }
        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }
        public UnityWebRequest(string url, string method, DownloadHandler d, UploadHandler u) : this(url, method) { downloadHandler = d ?? downloadHandler; uploadHandler = u; }
        public static UnityWebRequest Get(string url) => new UnityWebRequest(url, "GET");
        public static UnityWebRequest Post(string url, WWWForm f) => new UnityWebRequest(url, "POST") { form = f?.fields ?? new Dictionary<string, string>() };
        public static UnityWebRequest Post(string url, Dictionary<string, string> f) => new UnityWebRequest(url, "POST") { form = f ?? new Dictionary<string, string>() };
        public static UnityWebRequest Post(string url, string body) => new UnityWebRequest(url, "POST") { uploadHandler = new UploadHandlerRaw(Encoding.UTF8.GetBytes(body ?? "")) };
        public void SetRequestHeader(string k, string v) => headers[k] = v;

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var op = new UnityWebRequestAsyncOperation { webRequest = this };
            // Zero or less falls back to a 30-second limit, unlike Unity, where a timeout of 0
            // means no timeout.
            var cts = new System.Threading.CancellationTokenSource(TimeSpan.FromSeconds(timeout > 0 ? timeout : 30));
            Task<(long, byte[])> task = Task.Run(async () =>
            {
                var msg = new HttpRequestMessage(new HttpMethod(method), url);
                if (form != null) msg.Content = new FormUrlEncodedContent(form);
                else if (uploadHandler != null)
                {
                    msg.Content = new ByteArrayContent(uploadHandler.data);
                    msg.Content.Headers.TryAddWithoutValidation("Content-Type", headers.TryGetValue("Content-Type", out var ct) ? ct : "application/json");
                }
                foreach (var h in headers) if (h.Key != "Content-Type") msg.Headers.TryAddWithoutValidation(h.Key, h.Value);
                var resp = await client.SendAsync(msg, cts.Token);
                return ((long)resp.StatusCode, await resp.Content.ReadAsByteArrayAsync(cts.Token));
            });
            // Completed at the start of the next frame: waits (bounded by the timeout) so runs repeat.
            Engine.pending.Add(() =>
            {
                try { task.Wait(); var (code, body) = task.Result; responseCode = code; downloadHandler?.Receive(body); isHttpError = code >= 400; if (isHttpError) error = "HTTP/1.1 " + code; }
                catch (Exception e) { isNetworkError = true; error = (e.InnerException ?? e).Message; }
                result = isNetworkError ? Result.ConnectionError : isHttpError ? Result.ProtocolError : Result.Success;
                isDone = true;
                op.Finish();
            });
            return op;
        }
        /// <summary>
        /// Abort does nothing in this stub, unlike Unity, which stops a request in progress; the
        /// pending HttpClient call still runs and completes on the next frame.
        /// </summary>
        public void Abort() { }
        /// <summary>
        /// Dispose releases nothing here, while Unity frees the request's native resources.
        /// </summary>
        public void Dispose() { }
    }
}
