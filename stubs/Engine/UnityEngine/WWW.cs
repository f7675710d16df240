// Stand-in for Unity's yield instructions and UnityEngine.WWW: HTTP through HttpClient, which takes the proxy from HTTP_PROXY.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public class WWW : CustomYieldInstruction
    {
        static HttpClient client;
        internal static HttpClient Client
        {
            get
            {
                if (client != null) return client;
                var handler = new HttpClientHandler();
                string proxy = Environment.GetEnvironmentVariable("HTTP_PROXY") ?? Environment.GetEnvironmentVariable("http_proxy");
                if (!string.IsNullOrEmpty(proxy)) { handler.Proxy = new WebProxy(proxy); handler.UseProxy = true; }
                // Requests in this stub give up after 30 seconds and come back with an error,
                // while Unity's WWW sets no timeout of its own.
                return client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(30) };
            }
        }

        volatile bool done;
        byte[] body = new byte[0];
        string failure;
        Texture2D tex;

        public string url { get; }

        public WWW(string url) : this(url, (byte[])null, null) { }
        public WWW(string url, byte[] postData) : this(url, postData, null) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            var req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
            if (postData != null)
            {
                req.Content = new ByteArrayContent(postData);
                req.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
            }
            if (headers != null)
                foreach (var h in headers)
                    if (!req.Headers.TryAddWithoutValidation(h.Key, h.Value) && req.Content != null)
                    {
                        req.Content.Headers.Remove(h.Key);
                        req.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    }
            Task.Run(() => Fetch(req));
        }

        async Task Fetch(HttpRequestMessage req)
        {
            try
            {
                using (var resp = await Client.SendAsync(req))
                {
                    body = await resp.Content.ReadAsByteArrayAsync();
                    if (!resp.IsSuccessStatusCode) failure = (int)resp.StatusCode + " " + resp.ReasonPhrase;
                }
            }
            catch (Exception e) { failure = e.InnerException?.Message ?? e.Message; }
            done = true;
        }

        public override bool keepWaiting => !done;
        public bool isDone => done;
        public string error => done ? failure : null;
        public byte[] bytes => done ? body : new byte[0];
        public string text
        {
            get
            {
                if (!done) return "";
                int skip = body.Length >= 3 && body[0] == 0xEF && body[1] == 0xBB && body[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(body, skip, body.Length - skip);
            }
        }
        public Texture2D texture
        {
            get
            {
                if (tex == null) { tex = new Texture2D(); if (done) tex.LoadImage(body); }
                return tex;
            }
        }

        public static string EscapeURL(string s) => s == null ? null : WebUtility.UrlEncode(s);
        public static string UnEscapeURL(string s) => s == null ? null : WebUtility.UrlDecode(s);
    }
}
