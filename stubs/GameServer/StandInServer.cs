// Stands in for the game server, the ad server and the report server that HttpTool calls:
// an HTTP server on 127.0.0.1 answering each request from files in a data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace GameServer
{
    public class StandInServer
    {
        private readonly TcpListener listener;
        private readonly string dataDir;
        private readonly Action<string> log;

        public string Url { get; private set; }

        private StandInServer(string dataDir, int port, Action<string> log)
        {
            this.dataDir = Path.GetFullPath(dataDir);
            this.log = log ?? (line => { });
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Url = "http://127.0.0.1:" + ((IPEndPoint) listener.LocalEndpoint).Port;
            Task.Run(AcceptLoop);
        }

        /// <summary>Starts on a free loopback port.</summary>
        public static StandInServer Start(string dataDir, Action<string> log)
        {
            return new StandInServer(dataDir, 0, log);
        }

        public static StandInServer Start(string dataDir, int port, Action<string> log)
        {
            return new StandInServer(dataDir, port, log);
        }

        public void Stop()
        {
            listener.Stop();
        }

        private async Task AcceptLoop()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = await listener.AcceptTcpClientAsync();
                }
                catch (Exception)
                {
                    return; // stopped
                }
                _ = Task.Factory.StartNew(() => Serve(client), TaskCreationOptions.LongRunning);
            }
        }

        private void Serve(TcpClient client)
        {
            using (client)
            {
                try
                {
                    NetworkStream stream = client.GetStream();
                    while (ServeOne(stream))
                    {
                    }
                }
                catch (IOException)
                {
                }
                catch (Exception e)
                {
                    log("[Server] error: " + e.Message);
                }
            }
        }

        // One request on the connection; false when the connection is done.
        private bool ServeOne(NetworkStream stream)
        {
            string requestLine = ReadLine(stream);
            if (string.IsNullOrEmpty(requestLine)) return false;
            string[] parts = requestLine.Split(' ');
            if (parts.Length < 2) return false;
            string method = parts[0];
            string target = parts[1];

            var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            string line;
            while (!string.IsNullOrEmpty(line = ReadLine(stream)))
            {
                int colon = line.IndexOf(':');
                if (colon > 0) headers[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
            }

            byte[] body = ReadBody(stream, headers);

            string path = target;
            string query = "";
            int q = target.IndexOf('?');
            if (q >= 0)
            {
                path = target.Substring(0, q);
                query = target.Substring(q + 1);
            }
            path = Uri.UnescapeDataString(path);
            headers.TryGetValue("Host", out string host);

            log("[Server] " + method + " " + host + " " + path + " query=" + query + " body=" + Encoding.UTF8.GetString(body));

            string file = Find(path, query);
            if (file == null)
            {
                log("[Server] 404 " + path);
                Write(stream, 404, "Not Found", "text/plain", Encoding.UTF8.GetBytes("not found: " + path));
            }
            else
            {
                Write(stream, 200, "OK", ContentType(file), File.ReadAllBytes(file));
            }

            headers.TryGetValue("Connection", out string connection);
            return !"close".Equals(connection, StringComparison.OrdinalIgnoreCase);
        }

        // <data>/<path>/<slotName>.json where the query has slotName, else <data>/<path>.json, else <data>/<path>.
        private string Find(string path, string query)
        {
            string rel = path.Trim('/');
            if (rel.Length == 0) return null;
            string baseName = Path.GetFullPath(Path.Combine(dataDir, rel));
            if (!baseName.StartsWith(dataDir + Path.DirectorySeparatorChar)) return null;

            var candidates = new List<string>();
            string slotName = QueryValue(query, "slotName");
            if (!string.IsNullOrEmpty(slotName) && slotName.IndexOfAny(new[] {'/', '\\'}) < 0 && slotName != "..")
                candidates.Add(Path.Combine(baseName, slotName + ".json"));
            candidates.Add(baseName + ".json");
            candidates.Add(baseName);
            foreach (string c in candidates)
            {
                if (File.Exists(c)) return c;
            }
            return null;
        }

        private static string QueryValue(string query, string name)
        {
            foreach (string pair in query.Split('&'))
            {
                int eq = pair.IndexOf('=');
                if (eq > 0 && pair.Substring(0, eq) == name) return Uri.UnescapeDataString(pair.Substring(eq + 1));
            }
            return null;
        }

        private static string ContentType(string file)
        {
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".json": return "application/json; charset=utf-8";
                case ".png": return "image/png";
                case ".jpg":
                case ".jpeg": return "image/jpeg";
                default: return "application/octet-stream";
            }
        }

        private static void Write(NetworkStream stream, int status, string reason, string type, byte[] content)
        {
            string head = "HTTP/1.1 " + status + " " + reason + "\r\n" +
                          "Content-Type: " + type + "\r\n" +
                          "Content-Length: " + content.Length + "\r\n\r\n";
            byte[] h = Encoding.ASCII.GetBytes(head);
            stream.Write(h, 0, h.Length);
            stream.Write(content, 0, content.Length);
            stream.Flush();
        }

        private static byte[] ReadBody(NetworkStream stream, Dictionary<string, string> headers)
        {
            var body = new MemoryStream();
            if (headers.TryGetValue("Transfer-Encoding", out string te) &&
                te.IndexOf("chunked", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                while (true)
                {
                    string sizeLine = ReadLine(stream);
                    if (sizeLine == null) break;
                    int size = Convert.ToInt32(sizeLine.Split(';')[0].Trim(), 16);
                    if (size == 0)
                    {
                        while (!string.IsNullOrEmpty(ReadLine(stream))) { }
                        break;
                    }
                    ReadExactly(stream, body, size);
                    ReadLine(stream);
                }
            }
            else if (headers.TryGetValue("Content-Length", out string cl) && int.TryParse(cl, out int length))
            {
                ReadExactly(stream, body, length);
            }
            return body.ToArray();
        }

        private static void ReadExactly(NetworkStream stream, MemoryStream into, int count)
        {
            byte[] buffer = new byte[count];
            int read = 0;
            while (read < count)
            {
                int n = stream.Read(buffer, read, count - read);
                if (n <= 0) throw new IOException("connection closed");
                read += n;
            }
            into.Write(buffer, 0, count);
        }

        // A line ending in CRLF, read byte by byte so the body that follows stays in the stream.
        private static string ReadLine(NetworkStream stream)
        {
            var bytes = new List<byte>();
            while (true)
            {
                int b = stream.ReadByte();
                if (b < 0) return bytes.Count == 0 ? null : Encoding.UTF8.GetString(bytes.ToArray());
                if (b == '\n') break;
                bytes.Add((byte) b);
            }
            if (bytes.Count > 0 && bytes[bytes.Count - 1] == '\r') bytes.RemoveAt(bytes.Count - 1);
            return Encoding.UTF8.GetString(bytes.ToArray());
        }
    }
}
