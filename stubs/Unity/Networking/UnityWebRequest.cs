// Stand-in for the Unity engine: UnityWebRequest does real HTTP through HttpClient. A GET may
// carry the upload handler's bytes as its body; timeout is in seconds; error is null on 2xx,
// "HTTP/1.1 <code> <reason>" with result ProtocolError on an HTTP error, and a connection message
// with result ConnectionError and isNetworkError when the server cannot be reached. The answer is
// taken over on the main thread when the script's coroutine looks at the operation.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal Func<bool> poll = () => true;

        public bool isDone => poll();
    }
}

namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    public class DownloadHandler : IDisposable
    {
        public byte[] data { get; internal set; }

        public string text => data == null ? null : Encoding.UTF8.GetString(data);

        public void Dispose()
        {
        }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler
    {
    }

    public class UploadHandler : IDisposable
    {
        public byte[] data { get; protected set; }

        public string contentType { get; set; }

        public void Dispose()
        {
        }
    }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data)
        {
            this.data = data;
        }
    }

    public class CertificateHandler : IDisposable
    {
        protected virtual bool ValidateCertificate(byte[] certificateData) => false;

        public void Dispose()
        {
        }
    }

    public class UnityWebRequest : IDisposable
    {
        public enum Result
        {
            InProgress,
            Success,
            ConnectionError,
            ProtocolError,
            DataProcessingError
        }

        private static readonly HttpClient client = new HttpClient { Timeout = System.Threading.Timeout.InfiniteTimeSpan };

        private readonly Dictionary<string, string> headers = new Dictionary<string, string>();
        private Task<(int code, string reason, byte[] body, string failure)> task;

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public string url { get; set; }

        public string method { get; set; }

        public int timeout { get; set; }

        public DownloadHandler downloadHandler { get; set; }

        public UploadHandler uploadHandler { get; set; }

        /// <summary>
        /// SendWebRequest never reads this handler, so it takes no part in the connection. In
        /// Unity, a handler that is set has ValidateCertificate decide each HTTPS certificate.
        /// </summary>
        public CertificateHandler certificateHandler { get; set; }

        public string error { get; private set; }

        public Result result { get; private set; } = Result.InProgress;

        public long responseCode { get; private set; }

        /// <summary>
        /// This, like result, responseCode and error, is set only when the operation's isDone is
        /// read after the task ends. In Unity it turns true when the request finishes, polled or
        /// not.
        /// </summary>
        public bool isDone { get; private set; }

        [Obsolete("Use result instead")]
        public bool isNetworkError => result == Result.ConnectionError;

        [Obsolete("Use result instead")]
        public bool isHttpError => result == Result.ProtocolError;

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, "GET") { downloadHandler = new DownloadHandlerBuffer() };

        public static UnityWebRequest Post(string uri, string postData) => new UnityWebRequest(uri, "POST")
        {
            downloadHandler = new DownloadHandlerBuffer(),
            uploadHandler = new UploadHandlerRaw(Encoding.UTF8.GetBytes(postData)) { contentType = "application/x-www-form-urlencoded" }
        };

        public void SetRequestHeader(string name, string value) => headers[name] = value;

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var request = new HttpRequestMessage(new HttpMethod(method), url);
            string contentType = uploadHandler?.contentType;
            foreach (var h in headers)
            {
                if (h.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase))
                {
                    contentType = h.Value;
                }
                else
                {
                    request.Headers.TryAddWithoutValidation(h.Key, h.Value);
                }
            }
            if (uploadHandler?.data != null)
            {
                request.Content = new ByteArrayContent(uploadHandler.data);
                if (contentType != null)
                {
                    request.Content.Headers.ContentType = MediaTypeHeaderValue.Parse(contentType);
                }
            }
            var cts = timeout > 0 ? new CancellationTokenSource(TimeSpan.FromSeconds(timeout)) : new CancellationTokenSource();
            task = Send(request, cts.Token);
            return new UnityWebRequestAsyncOperation { webRequest = this, poll = Poll };
        }

        private static async Task<(int, string, byte[], string)> Send(HttpRequestMessage request, CancellationToken token)
        {
            try
            {
                using (var response = await client.SendAsync(request, token).ConfigureAwait(false))
                {
                    var body = await response.Content.ReadAsByteArrayAsync(token).ConfigureAwait(false);
                    return ((int)response.StatusCode, response.ReasonPhrase, body, null);
                }
            }
            catch (OperationCanceledException)
            {
                return (0, null, null, "Request timeout");
            }
            catch (HttpRequestException e)
            {
                return (0, null, null, "Cannot connect to destination host: " + e.Message);
            }
        }

        private bool Poll()
        {
            if (isDone)
            {
                return true;
            }
            if (!task.IsCompleted)
            {
                return false;
            }
            var (code, reason, body, failure) = task.Result;
            isDone = true;
            responseCode = code;
            if (failure != null)
            {
                error = failure;
                result = Result.ConnectionError;
                return true;
            }
            if (downloadHandler != null)
            {
                downloadHandler.data = body;
            }
            if (code >= 200 && code < 300)
            {
                result = Result.Success;
            }
            else
            {
                error = "HTTP/1.1 " + code + " " + reason;
                result = Result.ProtocolError;
            }
            return true;
        }

        /// <summary>
        /// Empty here. Unity's Dispose frees the request's native side and, by default, disposes
        /// its handlers.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
