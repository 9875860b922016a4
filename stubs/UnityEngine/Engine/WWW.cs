// Stand-in for Unity's WWW and WWWForm: file:// URLs read from disk, http(s) through HttpClient with hosts mapped by Host.hostMap; runs on a Task, which the frame that first asks for the result waits for (so runs are repeatable).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient s_client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        readonly string m_Url;
        volatile bool m_Done;
        volatile float m_UploadProgress;
        byte[] m_Bytes = new byte[0];
        string m_Error;
        AssetBundle m_Bundle;
        bool m_BundleMade;

        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            m_Url = url;
            var h = headers == null ? new Dictionary<string, string>() : new Dictionary<string, string>(headers);
            m_Task = Task.Run(() => Fetch(url, postData, h));
        }

        readonly Task m_Task;

        /// <summary>
        /// Blocks the calling frame for up to ten seconds while the fetch runs, so isDone and
        /// keepWaiting usually read as finished at the first check; Unity's WWW never blocks, and
        /// its isDone turns true in a later frame.
        /// </summary>
        bool Finished() { m_Task.Wait(10000); return m_Done; }

        public override bool keepWaiting { get { return !Finished(); } }
        public bool isDone { get { return Finished(); } }
        /// <summary>
        /// Jumps from 0 to 1 when the fetch ends, with no values in between, whereas Unity's
        /// progress rises gradually during a download.
        /// </summary>
        public float progress { get { return m_Done ? 1f : 0f; } }
        public float uploadProgress { get { return m_Done ? 1f : m_UploadProgress; } }
        public string error { get { return m_Done ? m_Error : null; } }
        public byte[] bytes { get { return m_Done ? m_Bytes : new byte[0]; } }

        public string text
        {
            get
            {
                var b = bytes;
                int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(b, skip, b.Length - skip);
            }
        }

        // A new texture from the bytes; undecodable data gives Unity's 8x8 placeholder.
        public Texture2D texture
        {
            get
            {
                var t = new Texture2D(2, 2);
                if (!t.LoadImage(bytes))
                {
                    t.Resize(8, 8);
                    var red = new Color[64];
                    for (int i = 0; i < 64; i++) red[i] = Color.red;
                    t.SetPixels(red);
                }
                return t;
            }
        }

        public AssetBundle assetBundle
        {
            get
            {
                if (!m_Done) return null;
                if (!m_BundleMade)
                {
                    m_BundleMade = true;
                    if (m_Error == null && m_Bytes.Length > 0) m_Bundle = AssetBundle.Open(SourceKey());
                }
                return m_Bundle;
            }
        }

        string SourceKey()
        {
            string u = m_Url;
            int q = u.IndexOf('?');
            return q >= 0 ? u.Substring(0, q) : u;
        }

        /// <summary>
        /// Does nothing and the fetch task keeps running, whereas Unity's Dispose aborts an
        /// unfinished request and frees its data.
        /// </summary>
        public void Dispose() { }

        void Fetch(string url, byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                if (url == null) m_Error = "URL is null";
                else if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) ReadFile(url.Substring(7));
                else if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase)) ReadHttp(url, postData, headers);
                else if (File.Exists(url)) ReadFile(url);
                else m_Error = "Unsupported protocol";
            }
            catch (Exception e)
            {
                m_Error = e.InnerException != null ? e.InnerException.Message : e.Message;
            }
            finally
            {
                m_UploadProgress = 1f;
                m_Done = true;
            }
        }

        void ReadFile(string path)
        {
            string p = path;
            if (!File.Exists(p) && p.IndexOf('?') >= 0) p = p.Substring(0, p.IndexOf('?'));
            if (!File.Exists(p) && p.IndexOf('%') >= 0) p = Uri.UnescapeDataString(p);
            if (!File.Exists(p)) { m_Error = "Couldn't open file " + path; return; }
            m_Bytes = File.ReadAllBytes(p);
        }

        void ReadHttp(string url, byte[] postData, Dictionary<string, string> headers)
        {
            Uri uri = new Uri(url);
            string target;
            // A host found in neither form in Host.hostMap fails at once with an error and no
            // request is sent, whereas Unity would contact the named host itself.
            if (Host.hostMap.TryGetValue(uri.Authority, out target) || Host.hostMap.TryGetValue(uri.Host, out target))
                target = target.TrimEnd('/') + uri.PathAndQuery;
            else
            {
                m_Error = "Cannot resolve destination host";
                return;
            }
            var req = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, target);
            if (postData != null) req.Content = new ByteArrayContent(postData);
            foreach (var kv in headers)
            {
                if (string.Equals(kv.Key, "Content-Type", StringComparison.OrdinalIgnoreCase))
                {
                    if (req.Content != null) req.Content.Headers.TryAddWithoutValidation(kv.Key, kv.Value);
                }
                else req.Headers.TryAddWithoutValidation(kv.Key, kv.Value);
            }
            using (var resp = s_client.SendAsync(req).GetAwaiter().GetResult())
            {
                m_Bytes = resp.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                if (!resp.IsSuccessStatusCode) m_Error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
            }
        }
    }

    public class WWWForm
    {
        class Field { public string name; public byte[] data; public string fileName; public string mime; }

        readonly List<Field> m_Fields = new List<Field>();
        readonly string m_Boundary = "----UnityWWWForm" + Guid.NewGuid().ToString("N").Substring(0, 16);
        bool m_HasFiles;

        public void AddField(string fieldName, string value) { AddField(fieldName, value, Encoding.UTF8); }
        public void AddField(string fieldName, string value, Encoding e) { m_Fields.Add(new Field { name = fieldName, data = e.GetBytes(value ?? ""), mime = "text/plain; charset=\"utf-8\"" }); }

        public void AddBinaryData(string fieldName, byte[] contents) { AddBinaryData(fieldName, contents, null, null); }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
        {
            m_HasFiles = true;
            m_Fields.Add(new Field { name = fieldName, data = contents ?? new byte[0], fileName = fileName ?? "file.dat", mime = mimeType ?? "application/octet-stream" });
        }

        public Dictionary<string, string> headers
        {
            get
            {
                var h = new Dictionary<string, string>();
                h["Content-Type"] = m_HasFiles ? "multipart/form-data; boundary=\"" + m_Boundary + "\"" : "application/x-www-form-urlencoded";
                return h;
            }
        }

        public byte[] data
        {
            get
            {
                var ms = new MemoryStream();
                if (!m_HasFiles)
                {
                    var sb = new StringBuilder();
                    foreach (var f in m_Fields)
                    {
                        if (sb.Length > 0) sb.Append('&');
                        sb.Append(Uri.EscapeDataString(f.name)).Append('=').Append(Uri.EscapeDataString(Encoding.UTF8.GetString(f.data)));
                    }
                    return Encoding.UTF8.GetBytes(sb.ToString());
                }
                foreach (var f in m_Fields)
                {
                    var head = new StringBuilder();
                    head.Append("--").Append(m_Boundary).Append("\r\n");
                    head.Append("Content-Type: ").Append(f.mime).Append("\r\n");
                    head.Append("Content-disposition: form-data; name=\"").Append(f.name).Append('"');
                    if (f.fileName != null) head.Append("; filename=\"").Append(f.fileName).Append('"');
                    head.Append("\r\n\r\n");
                    var hb = Encoding.UTF8.GetBytes(head.ToString());
                    ms.Write(hb, 0, hb.Length);
                    ms.Write(f.data, 0, f.data.Length);
                    ms.Write(new byte[] { 13, 10 }, 0, 2);
                }
                var end = Encoding.UTF8.GetBytes("--" + m_Boundary + "--\r\n");
                ms.Write(end, 0, end.Length);
                return ms.ToArray();
            }
        }
    }
}
