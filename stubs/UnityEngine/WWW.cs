// Stand-in for Unity's WWW, WWWForm and AssetBundle: real HTTP and file:// reads on a worker thread.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction
    {
        public readonly string url;
        volatile bool done;
        byte[] result;
        string err;
        long got, total;
        AssetBundle bundle;

        public WWW(string url) : this(url, null, null) { }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            PlayerLoop.Background(() => Fetch(postData, headers));
        }

        /// <summary>No cache: a plain download.</summary>
        public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }

        void Fetch(byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                // "jar:file://<dataPath>!/assets/x" (Android's StreamingAssets) reads Application.streamingAssetsPath/x.
                var u = url.StartsWith("jar:") ? url.Substring(4).Replace("!/assets", "/StreamingAssets") : url;
                if (u.StartsWith("file://")) { result = File.ReadAllBytes(u.Substring(7)); got = result.Length; return; }
                var req = (HttpWebRequest)WebRequest.Create(u);
                req.Proxy = null;
                if (postData != null)
                {
                    req.Method = "POST";
                    foreach (var h in headers ?? new Dictionary<string, string>())
                        if (h.Key == "Content-Type") req.ContentType = h.Value; else req.Headers[h.Key] = h.Value;
                    using (var s = req.GetRequestStream()) s.Write(postData, 0, postData.Length);
                }
                using (var resp = req.GetResponse())
                using (var s = resp.GetResponseStream())
                {
                    total = resp.ContentLength;
                    var ms = new MemoryStream();
                    var buf = new byte[16384];
                    for (int n; (n = s.Read(buf, 0, buf.Length)) > 0; got += n) ms.Write(buf, 0, n);
                    result = ms.ToArray();
                }
            }
            catch (WebException e)
            {
                var r = e.Response as HttpWebResponse;
                err = r != null ? (int)r.StatusCode + " " + r.StatusDescription : e.Message;
            }
            catch (Exception e) { err = e.Message; }
            finally { done = true; }
        }

        public override bool keepWaiting { get { return !done; } }

        public bool isDone { get { return done; } }

        public string error { get { return done ? err : null; } }

        public float progress { get { return done ? 1f : total > 0 ? (float)got / total : 0f; } }

        public int size { get { return (int)got; } }

        public string text { get { return Encoding.UTF8.GetString(bytes); } }

        public byte[] bytes { get { return done && result != null ? result : new byte[0]; } }

        public Texture2D texture
        {
            get
            {
                var t = new Texture2D(2, 2);
                t.LoadImage(bytes);
                return t;
            }
        }

        /// <summary>
        /// The bundle comes from the URL's file name, not the downloaded bytes, unlike Unity, which
        /// reads it from the data.
        /// </summary>
        public AssetBundle assetBundle { get { return bundle ?? (bundle = AssetBundle.For(url)); } }

        /// <summary>Drops the downloaded bytes.</summary>
        public void Dispose() { result = null; }
    }

    /// <summary>A multipart/form-data body.</summary>
    public class WWWForm
    {
        readonly string boundary = "----UnityForm" + Guid.NewGuid().ToString("N");
        readonly MemoryStream body = new MemoryStream();

        public void AddField(string fieldName, string value) { Part(fieldName, null, null, Encoding.UTF8.GetBytes(value ?? "")); }

        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName = "file.dat", string mimeType = "application/octet-stream")
        {
            Part(fieldName, fileName, mimeType, contents);
        }

        void Part(string name, string fileName, string mime, byte[] content)
        {
            var head = "--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + name + "\""
                + (fileName == null ? "" : "; filename=\"" + fileName + "\"\r\nContent-Type: " + mime) + "\r\n\r\n";
            Write(Encoding.UTF8.GetBytes(head));
            Write(content);
            Write(Encoding.UTF8.GetBytes("\r\n"));
        }

        void Write(byte[] b) { body.Write(b, 0, b.Length); }

        public byte[] data { get { return body.ToArray().Concat(Encoding.UTF8.GetBytes("--" + boundary + "--\r\n")).ToArray(); } }

        public Dictionary<string, string> headers
        {
            // Multipart is sent even with text fields only, unlike Unity, which uses
            // application/x-www-form-urlencoded until binary data is added.
            get { return new Dictionary<string, string> { { "Content-Type", "multipart/form-data; boundary=" + boundary } }; }
        }
    }

    public class AssetBundle : Object
    {
        internal static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();

        /// <summary>The main asset of every bundle whose file name starts with the given name (e.g. "RoomEXO").</summary>
        public static void Register(string name, Object mainAsset) { registered[name] = mainAsset; }

        /// <summary>What a test registered for this bundle, else a blank placeholder GameObject outside the scene.</summary>
        public Object mainAsset { get; private set; }

        internal static AssetBundle For(string url)
        {
            var file = url.Substring(url.LastIndexOf('/') + 1);
            var key = registered.Keys.FirstOrDefault(file.StartsWith);
            return new AssetBundle { name = file, mainAsset = key != null ? registered[key] : PlayerLoop.NewAsset(file) };
        }

        /// <summary>
        /// Nothing is freed here, whatever the argument, unlike Unity, which unloads the bundle
        /// and, with true, the objects loaded from it.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) { }
    }
}
