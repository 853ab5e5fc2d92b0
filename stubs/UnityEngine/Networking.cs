// Stand-in for UnityEngine's HTTP (UnityWebRequest, WWW, WWWForm, Ping): real HTTP to the host named by UNITY_SERVER_URL only, file:// addresses read from disk, results seen at the next frame (the frame waits for them).
using System;
using System.Linq;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    internal sealed class WebReply
    {
        public long code;
        public byte[] data = new byte[0];
        public string error;
        public bool networkError;
        public Dictionary<string, string> headers = new Dictionary<string, string>();
    }

    internal static class WebTransport
    {
        public const string NoHost = "Cannot resolve destination host";
        /// The server is on this machine: the simulated clock waits this long (real time) for a reply before a frame goes on without it.
        const int kReplyWaitMilliseconds = 10000;
        static readonly HttpClient client = new HttpClient(new SocketsHttpHandler { UseProxy = false, AllowAutoRedirect = false }) { Timeout = Timeout.InfiniteTimeSpan };
        static readonly List<(Task<WebReply> task, Action<WebReply> done)> pending = new List<(Task<WebReply>, Action<WebReply>)>();

        static WebTransport()
        {
            EngineLoop.BeforeUpdate += Publish;
            EngineLoop.OnReset += () => { lock (pending) pending.Clear(); };
        }

        public static string ServerBase { get { var s = Environment.GetEnvironmentVariable("UNITY_SERVER_URL"); return string.IsNullOrWhiteSpace(s) ? null : s.Trim().TrimEnd('/'); } }

        public static string Target(string url)
        {
            var b = ServerBase;
            if (b == null || url == null || !Uri.TryCreate(url, UriKind.Absolute, out var u) || (u.Scheme != "http" && u.Scheme != "https")) return null;
            // Every http or https address is sent to the UNITY_SERVER_URL host, keeping only its
            // path and query, so the host named in the URL is ignored, unlike Unity, which
            // contacts that host.
            return b + u.PathAndQuery;
        }

        public static void Send(string method, string url, Dictionary<string, string> headers, byte[] body, int timeoutSeconds, Action<WebReply> done)
        {
            if (url != null && url.StartsWith("file://"))
            {
                string path = new Uri(url).LocalPath;
                var local = File.Exists(path) ? new WebReply { code = 200, data = File.ReadAllBytes(path) } : new WebReply { error = "Cannot open file " + path };
                lock (pending) pending.Add((Task.FromResult(local), done));
                return;
            }
            var target = Target(url);
            if (target == null) { done(new WebReply { error = NoHost, networkError = true }); return; }
            var hs = new Dictionary<string, string>(headers);
            // A timeout of zero or less becomes 30 seconds here, whereas in Unity a timeout of
            // zero means no timeout.
            var task = Task.Run(() => Fetch(method, target, hs, body, timeoutSeconds > 0 ? timeoutSeconds : 30));
            lock (pending) pending.Add((task, done));
        }

        static async Task<WebReply> Fetch(string method, string url, Dictionary<string, string> headers, byte[] body, int timeout)
        {
            try
            {
                using var cts = new CancellationTokenSource(TimeSpan.FromSeconds(timeout));
                using var req = new HttpRequestMessage(new HttpMethod(method ?? "GET"), url);
                if (body != null) req.Content = new ByteArrayContent(body);
                foreach (var kv in headers)
                    if (!req.Headers.TryAddWithoutValidation(kv.Key, kv.Value) && req.Content != null)
                    { req.Content.Headers.Remove(kv.Key); req.Content.Headers.TryAddWithoutValidation(kv.Key, kv.Value); }
                using var resp = await client.SendAsync(req, cts.Token).ConfigureAwait(false);
                var r = new WebReply { code = (long)resp.StatusCode, data = await resp.Content.ReadAsByteArrayAsync(cts.Token).ConfigureAwait(false) };
                foreach (var h in resp.Headers) r.headers[h.Key] = string.Join(", ", h.Value);
                foreach (var h in resp.Content.Headers) r.headers[h.Key] = string.Join(", ", h.Value);
                if (r.code >= 400) r.error = "HTTP/1.1 " + r.code + " " + resp.ReasonPhrase;
                return r;
            }
            catch (OperationCanceledException) { return new WebReply { error = "Request timeout", networkError = true }; }
            catch (Exception) { return new WebReply { error = "Cannot connect to destination host", networkError = true }; }
        }

        static void Publish()
        {
            (Task<WebReply> task, Action<WebReply> done)[] list;
            lock (pending) { if (pending.Count == 0) return; list = pending.ToArray(); }
            Task.WaitAll(Array.ConvertAll(list, p => (Task)p.task), kReplyWaitMilliseconds);
            lock (pending) { list = pending.Where(p => p.task.IsCompleted).ToArray(); pending.RemoveAll(p => p.task.IsCompleted); }
            foreach (var p in list)
            {
                WebReply r;
                try { r = p.task.GetAwaiter().GetResult(); } catch (Exception) { r = new WebReply { error = "Cannot connect to destination host", networkError = true }; }
                p.done(r);
            }
        }
    }

    public sealed class WWWForm
    {
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
        public Dictionary<string, string> headers => new Dictionary<string, string> { ["Content-Type"] = "application/x-www-form-urlencoded" };
        public byte[] data
        {
            get
            {
                var sb = new StringBuilder();
                foreach (var kv in fields) { if (sb.Length > 0) sb.Append('&'); sb.Append(WWW.EscapeURL(kv.Key)).Append('=').Append(WWW.EscapeURL(kv.Value)); }
                return Encoding.UTF8.GetBytes(sb.ToString());
            }
        }
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        WebReply reply;
        Texture2D tex;
        public string url { get; }
        public WWW(string url) : this(url, (byte[])null, null) { }
        public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
        public WWW(string url, byte[] postData) : this(url, postData, null) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            WebTransport.Send(postData == null ? "GET" : "POST", url, headers ?? (postData == null ? new Dictionary<string, string>() : new WWWForm().headers), postData, 0, r => reply = r);
        }
        public bool isDone => reply != null;
        /// <summary>
        /// Progress jumps from 0 to 1 when the reply arrives, unlike Unity, which reports values in
        /// between while downloading.
        /// </summary>
        public float progress => isDone ? 1f : 0f;
        public string error => reply?.error;
        public byte[] bytes => reply?.data ?? new byte[0];
        public string text => Encoding.UTF8.GetString(bytes);
        public Texture2D texture { get { if (tex == null) { tex = new Texture2D(2, 2); tex.LoadImage(bytes); } return tex; } }
        public void LoadImageIntoTexture(Texture2D t) { if (t != null) t.LoadImage(bytes); }
        public void Dispose() { }
        public static string EscapeURL(string s) => s == null ? null : Uri.EscapeDataString(s).Replace("%20", "+");
        public static string UnEscapeURL(string s) => s == null ? null : WebUtility.UrlDecode(s);
        public override bool keepWaiting => !isDone;
    }

    public sealed class Ping
    {
        public Ping(string address) { ip = address; }
        public string ip { get; }
        /// <summary>
        /// No ping is sent: isDone is true whenever UNITY_SERVER_URL is set, and the time is then a
        /// fixed 1 whatever the address, unlike Unity, which measures a real round trip.
        /// </summary>
        public bool isDone => WebTransport.ServerBase != null;
        public int time => isDone ? 1 : -1;
        public void DestroyPing() { }
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler : IDisposable
    {
        internal byte[] bytes;
        public byte[] data => bytes;
        public string text => bytes == null ? null : Encoding.UTF8.GetString(bytes);
        public void Dispose() { }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler { }

    public sealed class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    public sealed class UnityWebRequest : IDisposable
    {
        public const string kHttpVerbGET = "GET", kHttpVerbPOST = "POST";
        readonly Dictionary<string, string> headers = new Dictionary<string, string>();
        byte[] body;
        WebReply reply;
        UnityWebRequestAsyncOperation op;

        public UnityWebRequest() { }
        public UnityWebRequest(string url) { this.url = url; }
        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }
        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, kHttpVerbGET) { downloadHandler = new DownloadHandlerBuffer() };
        public static UnityWebRequest Post(string uri, WWWForm form)
        {
            var r = new UnityWebRequest(uri, kHttpVerbPOST) { downloadHandler = new DownloadHandlerBuffer(), body = form.data };
            foreach (var kv in form.headers) r.headers[kv.Key] = kv.Value;
            return r;
        }

        public string url { get; set; }
        public string method { get; set; } = kHttpVerbGET;
        public int timeout { get; set; }
        public bool disposeUploadHandlerOnDispose { get; set; } = true;
        public bool disposeDownloadHandlerOnDispose { get; set; } = true;
        public DownloadHandler downloadHandler { get; set; }
        public void SetRequestHeader(string name, string value) => headers[name] = value;

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            // A second call returns the first operation, whereas Unity throws when a request is
            // sent twice.
            if (op != null) return op;
            op = new UnityWebRequestAsyncOperation { webRequest = this };
            WebTransport.Send(method, url, headers, body, timeout, r => { reply = r; if (downloadHandler != null) downloadHandler.bytes = r.data; op.Finish(); });
            return op;
        }

        public bool isDone => reply != null;
        public string error => reply?.error;
        public void Dispose() { }
    }
}
