// Stand-in for the game engine's web requests: WWW makes a real HTTP request on a background task
// (through the proxy HTTP_PROXY names, HttpClient's default); WWWForm builds its POST body.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine {

public sealed class WWW {
    /// <summary>
    /// This stub gives up on a request after 30 seconds and reports the timeout through error;
    /// Unity's WWW has no timeout of its own.
    /// </summary>
    static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
    volatile bool finished;
    byte[] data = new byte[0];

    public string url { get; private set; }
    // Null on success; a message on failure or on a status other than 2xx.
    public string error { get; private set; }
    public bool isDone { get { return finished; } }
    public byte[] bytes { get { return data; } }
    public string text { get { return Encoding.UTF8.GetString(data); } }
    public Texture2D texture { get { return Texture2D.From(data, url.Split('?')[0].Substring(url.Split('?')[0].LastIndexOf('/') + 1)); } }

    public WWW(string url) : this(url, null) { }

    // A GET, or a POST of the form.
    public WWW(string url, WWWForm form) {
        this.url = url;
        Task.Run(async () => {
            try {
                HttpRequestMessage req = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, url);
                if (form != null) {
                    req.Content = new ByteArrayContent(form.data);
                    req.Content.Headers.TryAddWithoutValidation("Content-Type", form.headers["Content-Type"]);
                }
                using (HttpResponseMessage r = await client.SendAsync(req)) {
                    data = await r.Content.ReadAsByteArrayAsync();
                    if (!r.IsSuccessStatusCode) error = (int)r.StatusCode + " " + r.ReasonPhrase;
                }
            } catch (Exception e) {
                error = e.Message;
            }
            finished = true;
        });
    }

    public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
}

// Fields only: urlencoded; with binary data: multipart/form-data.
public sealed class WWWForm {
    readonly List<(string name, byte[] value, string file, string mime)> parts = new List<(string, byte[], string, string)>();
    readonly string boundary = "form-" + Guid.NewGuid().ToString("N");

    public void AddField(string fieldName, string value) { parts.Add((fieldName, Encoding.UTF8.GetBytes(value ?? ""), null, null)); }

    public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType) {
        parts.Add((fieldName, contents, fileName ?? fieldName, mimeType ?? "application/octet-stream"));
    }

    bool multipart { get { return parts.Exists(p => p.file != null); } }

    public Dictionary<string, string> headers {
        get { return new Dictionary<string, string> { { "Content-Type", multipart ? "multipart/form-data; boundary=" + boundary : "application/x-www-form-urlencoded" } }; }
    }

    public byte[] data {
        get {
            StringBuilder sb = new StringBuilder();
            if (!multipart) {
                foreach (var p in parts) sb.Append((sb.Length == 0 ? "" : "&") + WebUtility.UrlEncode(p.name) + "=" + WebUtility.UrlEncode(Encoding.UTF8.GetString(p.value)));
                return Encoding.UTF8.GetBytes(sb.ToString());
            }
            MemoryStream m = new MemoryStream();
            foreach (var p in parts) {
                m.Write(Encoding.UTF8.GetBytes("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + p.name + "\""
                    + (p.file == null ? "" : "; filename=\"" + p.file + "\"\r\nContent-Type: " + p.mime) + "\r\n\r\n"));
                m.Write(p.value);
                m.Write(Encoding.UTF8.GetBytes("\r\n"));
            }
            m.Write(Encoding.UTF8.GetBytes("--" + boundary + "--\r\n"));
            return m.ToArray();
        }
    }
}
}
