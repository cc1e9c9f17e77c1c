// Stand-in for Unity's WWW: a real HTTP GET, done at once when made. STANDIN_HOSTS maps the host
// names in the code's URLs to this machine (host=127.0.0.1:port,...); a mapped https URL goes over
// plain http to that address. Nothing else changes the URLs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(3) };
        public string url { get; private set; }
        public bool isDone { get; private set; }
        public string error { get; private set; }
        public byte[] bytes { get; private set; } = new byte[0];
        public string text { get { return Encoding.UTF8.GetString(bytes); } }
        public Dictionary<string, string> responseHeaders { get; private set; } = new Dictionary<string, string>();
        /// <summary>
        /// Progress and keepWaiting read as done as soon as the object exists, since the
        /// constructor waits for the whole response; Unity's WWW downloads over later frames.
        /// </summary>
        public float progress { get { return isDone ? 1f : 0f; } }
        public override bool keepWaiting { get { return !isDone; } }

        public WWW(string url)
        {
            this.url = url;
            try
            {
                var uri = MapHost(new Uri(url));
                using (var response = client.GetAsync(uri).GetAwaiter().GetResult())
                {
                    bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                    responseHeaders["STATUS"] = "HTTP/" + response.Version + " " + (int)response.StatusCode + " " + response.ReasonPhrase;
                    foreach (var h in response.Headers.Concat(response.Content.Headers)) responseHeaders[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                    if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                error = e.InnerException != null ? e.InnerException.Message : e.Message;
            }
            Debug.Log("WWW GET " + url.Split('?')[0] + (error == null ? " -> " + responseHeaders["STATUS"] : " failed: " + error));
            isDone = true;
        }

        static Uri MapHost(Uri uri)
        {
            var setting = Environment.GetEnvironmentVariable("STANDIN_HOSTS") ?? "";
            foreach (var pair in setting.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var kv = pair.Split('=');
                if (kv.Length == 2 && string.Equals(kv[0].Trim(), uri.Host, StringComparison.OrdinalIgnoreCase))
                    return new Uri("http://" + kv[1].Trim() + uri.PathAndQuery);
            }
            return uri;
        }

        /// <summary>
        /// Does nothing, as the request has already ended; Unity's Dispose aborts a download in
        /// progress and frees it.
        /// </summary>
        public void Dispose() { }

        /// <summary>Form encoding as Unity's: space as '+', other reserved bytes as lower-case %xx.</summary>
        public static string EscapeURL(string s)
        {
            var sb = new StringBuilder();
            foreach (byte b in Encoding.UTF8.GetBytes(s))
            {
                char c = (char)b;
                if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || "-_.".IndexOf(c) >= 0) sb.Append(c);
                else if (c == ' ') sb.Append('+');
                else sb.Append('%').Append(b.ToString("x2"));
            }
            return sb.ToString();
        }
        public static string UnEscapeURL(string s) { return WebUtility.UrlDecode(s); }
    }
}
