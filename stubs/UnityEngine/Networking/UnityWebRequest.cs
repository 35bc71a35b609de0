// Stand-in for Unity's UnityEngine.Networking.UnityWebRequest and UnityWebRequestAsyncOperation (engine not available here).
using System;
using System.Collections.Generic;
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
        private readonly Dictionary<string, string> requestHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private readonly CancellationTokenSource cancel = new CancellationTokenSource();
        private volatile bool done;
        private WebResult result;

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public string url { get; set; }

        public string method { get; set; }

        public DownloadHandler downloadHandler { get; set; }

        public UploadHandler uploadHandler { get; set; }

        /// <summary>The HTTP status; 0 until a response arrives (200 for a file read).</summary>
        public long responseCode
        {
            get { return done ? result.code : 0; }
        }

        public void SetRequestHeader(string name, string value)
        {
            requestHeaders[name] = value;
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
            UnityWebRequestAsyncOperation operation = new UnityWebRequestAsyncOperation();
            byte[] body = uploadHandler == null ? null : uploadHandler.payload ?? new byte[0];
            Task<WebResult> task = WebFetch.Fetch(url, method, body, requestHeaders, null, cancel.Token);
            task.ContinueWith(t =>
            {
                result = t.Result;
                if (downloadHandler != null)
                {
                    downloadHandler.received = result.data;
                }
                done = true;
                operation.IsDone = true;
            }, TaskContinuationOptions.ExecuteSynchronously);
            return operation;
        }

        /// <summary>Aborts the request if it is still running.</summary>
        public void Dispose()
        {
            cancel.Cancel();
        }
    }

    /// <summary>The operation of a sent request; done when the request is.</summary>
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
    }
}
