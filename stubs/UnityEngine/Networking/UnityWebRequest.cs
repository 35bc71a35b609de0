// Stand-in for Unity's UnityEngine.Networking.UnityWebRequest and UnityWebRequestAsyncOperation (engine not available here).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    /// <summary>
    /// An HTTP request sent for real (http(s) through HttpClient in the background; `file://` URLs
    /// and plain paths read from disk). Cookies are not kept: they come back as Set-Cookie headers.
    /// </summary>
    public class UnityWebRequest : IDisposable
    {
        private const string kHttpVerbGET = "GET";
        private const string kHttpVerbPOST = "POST";
        private const string kHttpVerbPUT = "PUT";

        private readonly List<KeyValuePair<string, string>> requestHeaders = new List<KeyValuePair<string, string>>();
        private readonly CancellationTokenSource cancel = new CancellationTokenSource();
        private UnityWebRequestAsyncOperation operation;
        private volatile bool done;
        private volatile float progressValue;
        private WebResult result;

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler)
        {
            this.url = url;
            this.method = method;
            this.downloadHandler = downloadHandler;
            this.uploadHandler = uploadHandler;
        }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerBuffer(), null);
        }

        /// <summary>As Unity: the string is URL-encoded and sent as application/x-www-form-urlencoded.</summary>
        public static UnityWebRequest Post(string uri, string postData)
        {
            byte[] payload = string.IsNullOrEmpty(postData) ? null : Encoding.UTF8.GetBytes(Uri.EscapeDataString(postData));
            UploadHandlerRaw upload = new UploadHandlerRaw(payload);
            upload.contentType = "application/x-www-form-urlencoded";
            return new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), upload);
        }

        public static UnityWebRequest Put(string uri, byte[] bodyData)
        {
            return new UnityWebRequest(uri, kHttpVerbPUT, new DownloadHandlerBuffer(), new UploadHandlerRaw(bodyData));
        }

        public static UnityWebRequest Put(string uri, string bodyData)
        {
            return Put(uri, Encoding.UTF8.GetBytes(bodyData ?? string.Empty));
        }

        public string url { get; set; }

        public string method { get; set; }

        public DownloadHandler downloadHandler { get; set; }

        public UploadHandler uploadHandler { get; set; }

        /// <summary>Seconds before the request is given up; 0 = no limit.</summary>
        public int timeout { get; set; }

        public bool isDone
        {
            get { return done; }
        }

        public float downloadProgress
        {
            get { return progressValue; }
        }

        /// <summary>The HTTP status; 0 until a response arrives (200 for a file read).</summary>
        public long responseCode
        {
            get { return done ? result.code : 0; }
        }

        /// <summary>The transfer failed: no host, refused, timed out, aborted, or the file can't be read.</summary>
        public bool isNetworkError
        {
            get { return done && result.networkError != null; }
        }

        public bool isHttpError
        {
            get { return done && result.networkError == null && result.code >= 400; }
        }

        /// <summary>Null on success; the transfer's error, or "HTTP/1.1 404 Not Found" for HTTP errors.</summary>
        public string error
        {
            get
            {
                if (!done)
                {
                    return null;
                }
                if (result.networkError != null)
                {
                    return result.networkError;
                }
                return result.code >= 400 ? "HTTP/1.1 " + result.code + " " + result.reason : null;
            }
        }

        public void SetRequestHeader(string name, string value)
        {
            if (operation != null)
            {
                throw new InvalidOperationException("UnityWebRequest has already been sent; its request headers cannot be altered");
            }
            requestHeaders.RemoveAll(h => string.Equals(h.Key, name, StringComparison.OrdinalIgnoreCase));
            requestHeaders.Add(new KeyValuePair<string, string>(name, value));
        }

        public string GetRequestHeader(string name)
        {
            return requestHeaders.Where(h => string.Equals(h.Key, name, StringComparison.OrdinalIgnoreCase))
                .Select(h => h.Value).FirstOrDefault();
        }

        public string GetResponseHeader(string name)
        {
            string value;
            return done && result.headers.TryGetValue(name, out value) ? value : null;
        }

        /// <summary>Every response header; a repeated one (Set-Cookie) has its values joined with ", ".</summary>
        public Dictionary<string, string> GetResponseHeaders()
        {
            if (!done || result.networkError != null)
            {
                return null;
            }
            return new Dictionary<string, string>(result.headers, StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>Starts the request; the operation is done when the request is.</summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (operation != null)
            {
                throw new InvalidOperationException("UnityWebRequest has already been sent. You cannot send it again");
            }
            operation = new UnityWebRequestAsyncOperation(this);
            byte[] body = uploadHandler == null ? null : uploadHandler.data ?? new byte[0];
            string contentType = uploadHandler == null ? null : uploadHandler.contentType;
            Task<WebResult> task = WebFetch.Fetch(url, method, body, contentType, requestHeaders.ToArray(), timeout,
                p => progressValue = p, cancel.Token);
            task.ContinueWith(t =>
            {
                result = t.Result;
                if (downloadHandler != null)
                {
                    downloadHandler.Receive(result.data);
                }
                progressValue = 1f;
                done = true;
                operation.Finish();
            }, TaskContinuationOptions.ExecuteSynchronously);
            return operation;
        }

        /// <summary>The old name of SendWebRequest.</summary>
        public UnityWebRequestAsyncOperation Send()
        {
            return SendWebRequest();
        }

        public void Dispose()
        {
            if (operation != null && !done)
            {
                cancel.Cancel();
            }
        }
    }

    /// <summary>The operation of a sent request; done when the request is.</summary>
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequestAsyncOperation(UnityWebRequest request)
        {
            webRequest = request;
        }

        public UnityWebRequest webRequest { get; private set; }

        internal void Finish()
        {
            IsDone = true;
            Progress = 1f;
        }
    }
}
