// Stand-in for the app's server: the console start and the small HTTP/1.1 host on 127.0.0.1:7070, 8084 and 3001.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Server
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            ServerMain.Start(args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("SERVER_DATA") ?? "server-data");
            Console.WriteLine("[server] listening on 127.0.0.1:7070, 8084, 3001; data in " + ServerMain.State.DataDir);
            Thread.Sleep(Timeout.Infinite);
        }
    }

    public static class ServerMain
    {
        static readonly List<TcpListener> listeners = new List<TcpListener>();

        public static State State { get; private set; }

        /// <summary>Binds the ports once; a call with another dataDir loads that folder's state behind the same ports.</summary>
        public static void Start(string dataDir)
        {
            lock (listeners)
            {
                dataDir = Path.GetFullPath(dataDir ?? "server-data");
                if (State == null || State.DataDir != dataDir) State = State.Load(dataDir);
                if (listeners.Count > 0) return;
                foreach (int port in new[] { 7070, 8084, 3001 })
                {
                    var l = new TcpListener(IPAddress.Loopback, port);
                    l.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
                    l.Start();
                    listeners.Add(l);
                    new Thread(() => Accept(l)) { IsBackground = true, Name = "server:" + port }.Start();
                }
            }
        }

        static void Accept(TcpListener l)
        {
            while (true)
            {
                TcpClient c;
                try { c = l.AcceptTcpClient(); }
                catch { return; }
                ThreadPool.QueueUserWorkItem(_ => Serve(c));
            }
        }

        static void Serve(TcpClient c)
        {
            try
            {
                using (c)
                using (var ns = c.GetStream())
                {
                    ns.ReadTimeout = 15000;
                    var rs = new BufferedStream(ns);
                    var head = new StringBuilder();
                    while (!head.ToString().EndsWith("\r\n\r\n", StringComparison.Ordinal))
                    {
                        int b = rs.ReadByte();
                        if (b < 0) return;
                        head.Append((char)b);
                    }
                    var lines = head.ToString().Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                    var rl = lines[0].Split(' ');
                    var hs = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                    for (int i = 1; i < lines.Length; i++)
                    {
                        int k = lines[i].IndexOf(':');
                        if (k > 0) hs[lines[i].Substring(0, k).Trim()] = lines[i].Substring(k + 1).Trim();
                    }
                    string v;
                    if (hs.TryGetValue("Expect", out v) && v.ToLowerInvariant().Contains("100-continue"))
                        Send(ns, "HTTP/1.1 100 Continue\r\n\r\n", null);
                    byte[] body = hs.TryGetValue("Transfer-Encoding", out v) && v.ToLowerInvariant().Contains("chunked")
                        ? Chunked(rs) : ReadN(rs, hs.TryGetValue("Content-Length", out v) ? int.Parse(v) : 0);
                    string ctype = "application/json; charset=utf-8";
                    int status = 200;
                    byte[] reply = Route(rl[0].ToUpperInvariant(), rl[1].Split('?')[0], hs, body, ref status, ref ctype);
                    Send(ns, "HTTP/1.1 " + status + (status == 200 ? " OK" : " Not Found") + "\r\nContent-Type: " + ctype +
                        "\r\nContent-Length: " + reply.Length + "\r\nConnection: close\r\n\r\n", reply);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("[server] connection failed: " + e.Message);
            }
        }

        static void Send(Stream s, string head, byte[] body)
        {
            var h = Encoding.ASCII.GetBytes(head);
            s.Write(h, 0, h.Length);
            if (body != null) s.Write(body, 0, body.Length);
            s.Flush();
        }

        static byte[] ReadN(Stream s, int n)
        {
            var buf = new byte[n];
            for (int got = 0, r; got < n; got += r)
                if ((r = s.Read(buf, got, n - got)) <= 0) throw new EndOfStreamException();
            return buf;
        }

        static byte[] Chunked(Stream s)
        {
            var ms = new MemoryStream();
            while (true)
            {
                var line = new StringBuilder();
                for (int b; (b = s.ReadByte()) != '\n';) if (b < 0) throw new EndOfStreamException(); else if (b != '\r') line.Append((char)b);
                int n = Convert.ToInt32(line.ToString().Split(';')[0].Trim(), 16);
                if (n == 0) return ms.ToArray();
                ms.Write(ReadN(s, n), 0, n);
                ReadN(s, 2);
            }
        }

        static byte[] Route(string method, string path, Dictionary<string, string> hs, byte[] body, ref int status, ref string ctype)
        {
            var st = State;
            if (method == "GET" && path.StartsWith("/img/"))
            {
                byte[] img = st.Image(path.Substring(5));
                if (img != null) { ctype = "image/jpeg"; return img; }
            }
            else if (method == "POST" && path == "/family.resource/headUrl/doUploadImg")
            {
                string ct;
                hs.TryGetValue("Content-Type", out ct);
                string text = st.Upload(Multipart(ct ?? "", body));
                if (!text.StartsWith("{")) ctype = "text/plain; charset=utf-8";
                return Encoding.UTF8.GetBytes(text);
            }
            else if (method == "POST" && State.Paths.Contains(path))
                return Encoding.UTF8.GetBytes(st.Rpc(path, Encoding.UTF8.GetString(body)));
            status = 404;
            ctype = "text/plain";
            return Encoding.ASCII.GetBytes("not found");
        }

        /// <summary>Fields of a multipart/form-data body as raw bytes by name.</summary>
        static Dictionary<string, byte[]> Multipart(string ctype, byte[] body)
        {
            var parts = new Dictionary<string, byte[]>();
            int bi = ctype.IndexOf("boundary=", StringComparison.OrdinalIgnoreCase);
            if (bi < 0) return parts;
            string boundary = ctype.Substring(bi + 9).Split(';')[0].Trim().Trim('"');
            var latin = Encoding.GetEncoding(28591);
            foreach (string part in latin.GetString(body).Split(new[] { "--" + boundary }, StringSplitOptions.None))
            {
                int hEnd = part.IndexOf("\r\n\r\n");
                if (hEnd < 0) continue;
                string head = part.Substring(0, hEnd);
                int ni = head.IndexOf("name=\"");
                if (ni < 0) continue;
                string name = head.Substring(ni + 6, head.IndexOf('"', ni + 6) - ni - 6);
                string content = part.Substring(hEnd + 4);
                if (content.EndsWith("\r\n", StringComparison.Ordinal)) content = content.Substring(0, content.Length - 2);
                parts[name] = latin.GetBytes(content);
            }
            return parts;
        }
    }
}
