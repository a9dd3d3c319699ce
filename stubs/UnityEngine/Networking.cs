// Stand-in for the Unity engine's web requests (UnityEngine.Networking): UnityWebRequest (Get, Post,
// headers, timeout, handlers, SendWebRequest, the error flags), UploadHandlerRaw, DownloadHandlerBuffer,
// UnityWebRequestTexture and DownloadHandlerTexture. Real HTTP through one HttpClient as a Task; the
// frame loop makes a finished request visible. With env STANDIN_SERVER set, every request goes to that
// origin with its path, query, body and original Host header, so the URL's own host is never contacted.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };

        readonly Dictionary<string, string> headers = new Dictionary<string, string>();
        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        UnityWebRequestAsyncOperation operation;
        internal Task<Result> task;

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public string url { get; set; }
        public string method { get; set; }
        /// <summary>Seconds; 0 means none.</summary>
        public int timeout { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public string error { get; private set; }
        public bool isHttpError { get; private set; }
        public bool isNetworkError { get; private set; }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri, "GET") { downloadHandler = new DownloadHandlerBuffer() };
        }

        /// <summary>The string is sent URL-escaped as a form body, as the engine does.</summary>
        public static UnityWebRequest Post(string uri, string postData)
        {
            var upload = new UploadHandlerRaw(Encoding.UTF8.GetBytes(Uri.EscapeDataString(postData ?? "")))
            {
                contentType = "application/x-www-form-urlencoded"
            };
            return new UnityWebRequest(uri, "POST") { uploadHandler = upload, downloadHandler = new DownloadHandlerBuffer() };
        }

        public void SetRequestHeader(string name, string value)
        {
            headers[name] = value;
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            // Calling this a second time starts a new send and replaces the operation. The engine
            // instead throws InvalidOperationException for a request that has already been sent.
            operation = new UnityWebRequestAsyncOperation();
            HttpRequestMessage message;
            try { message = BuildMessage(); }
            catch (UriFormatException) { message = null; }
            task = message == null
                ? Task.FromResult(new Result { error = "Malformed URL" })
                : Task.Run(() => Send(message, timeout, cancel.Token));
            EngineHost.requests.Add(this);
            return operation;
        }

        HttpRequestMessage BuildMessage()
        {
            var original = new Uri(url);
            string server = Environment.GetEnvironmentVariable("STANDIN_SERVER");
            var message = new HttpRequestMessage(new HttpMethod(method),
                string.IsNullOrEmpty(server) ? original : new Uri(new Uri(server), original.PathAndQuery));
            if (!string.IsNullOrEmpty(server)) message.Headers.Host = original.Authority;
            if (uploadHandler != null)
            {
                message.Content = new ByteArrayContent(uploadHandler.data ?? new byte[0]);
                message.Content.Headers.ContentType = MediaTypeHeaderValue.Parse(uploadHandler.contentType ?? "application/octet-stream");
            }
            foreach (var h in headers)
            {
                if (message.Headers.TryAddWithoutValidation(h.Key, h.Value)) continue;
                if (message.Content == null) continue;
                message.Content.Headers.Remove(h.Key);
                message.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
            }
            return message;
        }

        static async Task<Result> Send(HttpRequestMessage message, int timeoutSeconds, CancellationToken token)
        {
            using (var limit = CancellationTokenSource.CreateLinkedTokenSource(token))
            {
                if (timeoutSeconds > 0) limit.CancelAfter(TimeSpan.FromSeconds(timeoutSeconds));
                try
                {
                    using (HttpResponseMessage response = await client.SendAsync(message, limit.Token))
                        return new Result
                        {
                            code = (int)response.StatusCode,
                            reason = response.ReasonPhrase,
                            body = await response.Content.ReadAsByteArrayAsync(limit.Token)
                        };
                }
                catch (OperationCanceledException)
                {
                    return new Result { error = token.IsCancellationRequested ? "Request aborted" : "Request timeout" };
                }
                catch (HttpRequestException e)
                {
                    bool unresolved = e.InnerException is SocketException s && s.SocketErrorCode == SocketError.HostNotFound;
                    return new Result { error = unresolved ? "Cannot resolve destination host" : "Cannot connect to destination host" };
                }
                catch (Exception e)
                {
                    return new Result { error = e.Message };
                }
            }
        }

        /// <summary>Called by the frame loop once the request's task has finished.</summary>
        internal void Complete()
        {
            Result r = task.Result;
            if (r.error != null)
            {
                isNetworkError = true;
                error = r.error;
            }
            else if (r.code >= 400)
            {
                isHttpError = true;
                error = "HTTP/1.1 " + r.code + " " + r.reason;
            }
            downloadHandler?.Receive(r.body, this);
            operation.isDone = true;
        }

        public void Dispose()
        {
            cancel.Cancel();
        }

        internal sealed class Result
        {
            public int code;
            public string reason;
            public byte[] body;
            public string error;
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
    }

    public abstract class UploadHandler
    {
        public byte[] data { get; protected set; }
        public string contentType { get; set; }
    }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data)
        {
            this.data = data;
        }
    }

    public abstract class DownloadHandler
    {
        public byte[] data { get; private set; }

        public string text => data == null ? "" : Encoding.UTF8.GetString(data);

        internal virtual void Receive(byte[] body, UnityWebRequest request)
        {
            data = body;
        }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler
    {
    }

    public sealed class DownloadHandlerTexture : DownloadHandler
    {
        /// <summary>The texture is named after the URL it came from (the stand-in does not decode images).</summary>
        public Texture2D texture { get; private set; }

        internal override void Receive(byte[] body, UnityWebRequest request)
        {
            base.Receive(body, request);
            if (body != null && request.error == null) texture = new Texture2D { name = request.url };
        }

        public static Texture2D GetContent(UnityWebRequest www)
        {
            return ((DownloadHandlerTexture)www.downloadHandler).texture;
        }
    }

    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string uri)
        {
            return new UnityWebRequest(uri, "GET") { downloadHandler = new DownloadHandlerTexture() };
        }
    }
}
