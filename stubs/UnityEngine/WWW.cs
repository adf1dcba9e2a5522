// Stand-in for the Unity engine: WWW. A real HTTP GET, made at once when the WWW is made (an https URL
// goes in plain HTTP to the mapped address: no TLS on this machine). A setting of the
// host (Host.MapHost) points a host name at an address of this machine; an unmapped host answers an error
// at once without touching the network, as a machine without network would.
using System;
using System.Net;
using System.Net.Http;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        public string url { get; private set; }
        public string text { get; private set; }
        public byte[] bytes { get; private set; }
        public string error { get; private set; }
        public bool isDone { get { return true; } }
        public float progress { get { return 1f; } }

        public WWW(string url)
        {
            this.url = url;
            text = "";
            bytes = new byte[0];
            Uri uri;
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri)) { error = "Malformed URL"; return; }
            string address = Host.MappedHost(uri.Host);
            if (address == null) { error = "Cannot resolve destination host"; return; }
            try
            {
                using HttpResponseMessage r = client.GetAsync("http://" + address + uri.PathAndQuery).GetAwaiter().GetResult();
                bytes = r.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                text = System.Text.Encoding.UTF8.GetString(bytes);
                if (!r.IsSuccessStatusCode) error = (int)r.StatusCode + " " + r.ReasonPhrase;
            }
            catch (Exception e) { error = e.Message; }
        }

        /// <summary>The downloaded picture, as a blank texture named by the URL.</summary>
        public Texture2D texture { get { return new Texture2D(bytes.Length > 0 ? 1 : 0, bytes.Length > 0 ? 1 : 0) { name = url }; } }

        /// <summary>Releases the downloaded data; the response was read and closed when the WWW was made.</summary>
        public void Dispose() { text = ""; bytes = new byte[0]; }

        /// <summary>Form encoding: a space becomes '+'.</summary>
        public static string EscapeURL(string s) { return WebUtility.UrlEncode(s ?? ""); }
        public static string UnEscapeURL(string s) { return WebUtility.UrlDecode(s ?? ""); }
    }
}
