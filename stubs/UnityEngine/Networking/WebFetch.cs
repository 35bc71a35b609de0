// Stand-in for the transfer layer under Unity's WWW and UnityWebRequest (engine not available here).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    /// <summary>What a fetch gives back: the status, the headers, the body, or the error that stopped it.</summary>
    internal sealed class WebResult
    {
        public long code;
        public string reason;
        public Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public byte[] data = new byte[0];
        public string networkError;     // null unless the transfer itself failed
    }

    /// <summary>
    /// http(s) through one shared HttpClient (no cookie container: cookies come back as Set-Cookie
    /// headers; no proxy); `file://` URLs and plain paths read from disk.
    /// </summary>
    internal static class WebFetch
    {
        private static readonly HttpClient client = new HttpClient(new HttpClientHandler
        {
            UseCookies = false,
            UseProxy = false,
            AllowAutoRedirect = true,
        })
        {
            Timeout = Timeout.InfiniteTimeSpan,
        };

        private static bool IsHttp(string url)
        {
            return url != null && (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase)
                || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>The disk path of a file:// URL or a plain path.</summary>
        private static string LocalPath(string url)
        {
            if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
            {
                string path = url.Substring("file://".Length);
                // "file:///C:/x" on Windows; "file:///x" is "/x" elsewhere.
                if (path.Length > 2 && path[0] == '/' && path[2] == ':')
                {
                    path = path.Substring(1);
                }
                return path;
            }
            return url;
        }

        /// <summary>
        /// Fetches url; never throws (errors go in the result). progress (if any) gets the share of
        /// the body read so far when the length is known.
        /// </summary>
        public static async Task<WebResult> Fetch(string url, string method, byte[] body,
            IEnumerable<KeyValuePair<string, string>> headers, Action<float> progress, CancellationToken token)
        {
            WebResult result = new WebResult();
            if (string.IsNullOrEmpty(url))
            {
                result.networkError = "Cannot resolve destination host";
                return result;
            }
            if (!IsHttp(url))
            {
                string path = LocalPath(url);
                try
                {
                    result.data = File.ReadAllBytes(path);   // at once, so a local read is done when made
                    result.code = 200;
                    result.reason = "OK";
                }
                catch (Exception)
                {
                    result.networkError = "Couldn't open file " + path;
                }
                return result;
            }

            try
            {
                using (HttpRequestMessage request = new HttpRequestMessage(new HttpMethod(method), url))
                {
                    if (body != null)
                    {
                        request.Content = new ByteArrayContent(body);
                    }
                    foreach (KeyValuePair<string, string> header in headers ?? Enumerable.Empty<KeyValuePair<string, string>>())
                    {
                        // Content-Type and the like are not request headers: they go on the body.
                        if (!request.Headers.TryAddWithoutValidation(header.Key, header.Value) && request.Content != null)
                        {
                            request.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                        }
                    }

                    using (HttpResponseMessage response = await client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, token).ConfigureAwait(false))
                    {
                        result.code = (int)response.StatusCode;
                        result.reason = response.ReasonPhrase ?? string.Empty;
                        // Every header, a repeated one (Set-Cookie) joined with ", ".
                        foreach (KeyValuePair<string, IEnumerable<string>> h in response.Headers.Concat(response.Content.Headers))
                        {
                            string joined = string.Join(", ", h.Value);
                            string old;
                            result.headers[h.Key] = result.headers.TryGetValue(h.Key, out old) ? old + ", " + joined : joined;
                        }
                        long? length = response.Content.Headers.ContentLength;
                        using (Stream stream = await response.Content.ReadAsStreamAsync(token).ConfigureAwait(false))
                        using (MemoryStream ms = new MemoryStream())
                        {
                            byte[] buffer = new byte[81920];
                            int read;
                            while ((read = await stream.ReadAsync(buffer, 0, buffer.Length, token).ConfigureAwait(false)) > 0)
                            {
                                ms.Write(buffer, 0, read);
                                if (progress != null && length.HasValue && length.Value > 0)
                                {
                                    progress(Math.Min(1f, (float)ms.Length / length.Value));
                                }
                            }
                            result.data = ms.ToArray();
                        }
                    }
                }
            }
            catch (OperationCanceledException)
            {
                result.networkError = "Request aborted";
            }
            catch (Exception e)
            {
                result.networkError = e.Message;
            }
            return result;
        }
    }
}
