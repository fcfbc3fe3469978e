// Stand-in for the Unity engine (UnityEngine): WWW, a real HTTP request (GET, or POST with a body and headers).
// EngineHost.WwwLoopback sends every request to a loopback address instead of the host that the code names.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IDisposable, IYieldWait
    {
        /// <summary>
        /// Unity's WWW has no timeout of its own; in this stub a request that runs past 20 seconds
        /// ends with the exception's message as its error.
        /// </summary>
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };
        readonly Task task;
        readonly int startFrame;
        byte[] body = new byte[0];
        string errorText;
        readonly Dictionary<string, string> headers = new Dictionary<string, string>();

        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, byte[] postData) : this(url, postData, null) { }
        public WWW(string url, byte[] postData, Hashtable headers)
        {
            this.url = url;
            startFrame = Time.frameCount;
            var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, Redirect(url));
            if (postData != null) request.Content = new ByteArrayContent(postData);
            if (headers != null)
                foreach (DictionaryEntry h in headers)
                {
                    string key = h.Key.ToString(), value = h.Value?.ToString() ?? "";
                    if (!request.Headers.TryAddWithoutValidation(key, value) && request.Content != null)
                    {
                        request.Content.Headers.Remove(key);
                        request.Content.Headers.TryAddWithoutValidation(key, value);
                    }
                }
            task = Send(request);
        }

        static string Redirect(string url)
        {
            if (string.IsNullOrEmpty(EngineHost.WwwLoopback)) return url;
            var u = new Uri(url);
            return EngineHost.WwwLoopback.TrimEnd('/') + u.PathAndQuery;
        }

        async Task Send(HttpRequestMessage request)
        {
            try
            {
                using (HttpResponseMessage response = await client.SendAsync(request).ConfigureAwait(false))
                {
                    body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    headers["STATUS"] = "HTTP/1.1 " + (int)response.StatusCode + " " + response.ReasonPhrase;
                    foreach (var h in response.Headers.Concat(response.Content.Headers))
                        headers[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                    if (!response.IsSuccessStatusCode) errorText = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e) { errorText = e.InnerException?.Message ?? e.Message; }
        }

        // A request is answered by the frame after the one that made it, whatever the wall clock says.
        bool Finished
        {
            get
            {
                if (Time.frameCount > startFrame) task.Wait(TimeSpan.FromSeconds(30));
                return task.IsCompleted;
            }
        }
        bool IYieldWait.Waiting { get { return !Finished; } }

        public string url { get; private set; }
        public bool isDone { get { return Finished; } }
        /// <summary>
        /// Progress jumps straight from 0 to 1 in this stub, whereas Unity's WWW reports the share
        /// downloaded so far.
        /// </summary>
        public float progress { get { return Finished ? 1f : 0f; } }
        public string error { get { return Finished ? errorText : null; } }
        public byte[] bytes { get { return Finished ? body : new byte[0]; } }
        public string text { get { return Finished ? Encoding.UTF8.GetString(body) : ""; } }
        public Dictionary<string, string> responseHeaders { get { return Finished ? headers : new Dictionary<string, string>(); } }
        /// <summary>
        /// Dispose does nothing in this stub, while Unity's WWW aborts the request and frees it.
        /// </summary>
        public void Dispose() { }
        public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
    }
}
