// Stand-in for UnityHTTP's Request/Response: the call runs on a worker thread, the callback on the main thread in a later frame.
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Text;
using UnityEngine;

namespace HTTP
{
    public class Request
    {
        // Null when nothing answered.
        public Response response;
        readonly string method, uri, contentType;
        readonly byte[] bytes;

        public Request(string method, string uri, Hashtable data)
            : this(method, uri, Encoding.UTF8.GetBytes(JSON.JsonEncode(data)), "application/json") { }

        public Request(string method, string uri, WWWForm form)
            : this(method, uri, form.data, form.headers["Content-Type"]) { }

        Request(string method, string uri, byte[] bytes, string contentType)
        {
            this.method = method.ToUpperInvariant();
            this.uri = uri;
            this.bytes = bytes;
            this.contentType = contentType;
        }

        public void Send(Action<Request> callback)
        {
            PlayerLoop.Background(() =>
            {
                response = Fetch();
                PlayerLoop.Post(() => callback(this));
            });
        }

        Response Fetch()
        {
            try
            {
                var req = (HttpWebRequest)WebRequest.Create(uri);
                req.Method = method;
                req.ContentType = contentType;
                using (var s = req.GetRequestStream()) s.Write(bytes, 0, bytes.Length);
                try { return new Response(req.GetResponse()); }
                catch (WebException e) when (e.Response != null) { return new Response(e.Response); }
            }
            catch (Exception e)
            {
                Debug.Log("HTTP: " + uri + " " + e.Message);
                return null;
            }
        }
    }

    public class Response
    {
        /// <summary>
        /// Only the body text is kept; UnityHTTP's Response also offers the status code, headers
        /// and raw bytes, so an error answer looks the same as a success here.
        /// </summary>
        public string Text;

        // The decoded body, null when it is not a JSON object.
        public Hashtable Object { get { return JSON.JsonDecode(Text) as Hashtable; } }

        internal Response(WebResponse r)
        {
            using (r)
            using (var s = new StreamReader(r.GetResponseStream(), Encoding.UTF8))
            {
                Text = s.ReadToEnd();
            }
        }
    }
}
