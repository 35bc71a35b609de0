using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// The app's HTTP client. Each request runs as a coroutine on Global.TaskManager and calls back
/// with the finished UnityWebRequest. Headers set with SetHeader go with every later request;
/// cookies the server sets are kept per host and sent back to that host.
/// </summary>
public class UnityWebClientSingleton
{
    private static UnityWebClientSingleton instance;

    private readonly Dictionary<string, string> headers = new Dictionary<string, string>();

    // host -> cookie name -> value
    private readonly Dictionary<string, Dictionary<string, string>> cookies = new Dictionary<string, Dictionary<string, string>>();

    // Splits a header holding several cookies at the commas that start a new "name=" (not at
    // the comma inside an Expires date).
    private static readonly Regex CookieSplit = new Regex(@"[\r\n]+|,\s*(?=[^;,=\s]+=)");

    private UnityWebClientSingleton()
    {
    }

    public static UnityWebClientSingleton Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new UnityWebClientSingleton();
            }
            return instance;
        }
    }

    public void SetHeader(string key, string value)
    {
        headers[key] = value;
    }

    public void Get(string url, Action<UnityWebRequest> callback)
    {
        Send(url, "GET", null, null, callback);
    }

    public void Delete(string url, Action<UnityWebRequest> callback)
    {
        Send(url, "DELETE", null, null, callback);
    }

    public void Post(string url, string body, Action<UnityWebRequest> callback)
    {
        Send(url, "POST", Encoding.UTF8.GetBytes(body ?? string.Empty), "application/json", callback);
    }

    public void Post(string url, byte[] body, Action<UnityWebRequest> callback)
    {
        Send(url, "POST", body, "application/octet-stream", callback);
    }

    public void Put(string url, string body, Action<UnityWebRequest> callback)
    {
        Send(url, "PUT", Encoding.UTF8.GetBytes(body ?? string.Empty), "application/json", callback);
    }

    /// <summary>
    /// The cookies kept for the host (a host name or a URL), as a Cookie header value
    /// ("a=1; b=2"); empty when there are none.
    /// </summary>
    public string GetCookie(string host)
    {
        Dictionary<string, string> hostCookies;
        if (!cookies.TryGetValue(HostOf(host), out hostCookies) || hostCookies.Count == 0)
        {
            return string.Empty;
        }
        List<string> pairs = new List<string>();
        foreach (KeyValuePair<string, string> pair in hostCookies)
        {
            pairs.Add(pair.Key + "=" + pair.Value);
        }
        return string.Join("; ", pairs.ToArray());
    }

    private void Send(string url, string method, byte[] body, string contentType, Action<UnityWebRequest> callback)
    {
        Global.TaskManager.StartCoroutine(Request(url, method, body, contentType, callback));
    }

    private IEnumerator Request(string url, string method, byte[] body, string contentType, Action<UnityWebRequest> callback)
    {
        UnityWebRequest req = new UnityWebRequest(url, method);
        req.downloadHandler = new DownloadHandlerBuffer();
        if (body != null)
        {
            req.uploadHandler = new UploadHandlerRaw(body);
            req.SetRequestHeader("Content-Type", contentType);
        }
        foreach (KeyValuePair<string, string> header in headers)
        {
            req.SetRequestHeader(header.Key, header.Value);
        }
        string cookie = GetCookie(url);
        if (cookie.Length > 0)
        {
            req.SetRequestHeader("Cookie", cookie);
        }

        yield return req.SendWebRequest();

        KeepCookies(url, req);
        if (callback != null)
        {
            callback(req);
        }
        req.Dispose();
    }

    /// <summary>
    /// Keeps the cookies from the response's Set-Cookie headers; a cookie set to an empty value is
    /// removed.
    /// </summary>
    private void KeepCookies(string url, UnityWebRequest req)
    {
        Dictionary<string, string> responseHeaders = req.GetResponseHeaders();
        if (responseHeaders == null)
        {
            return;
        }
        foreach (KeyValuePair<string, string> header in responseHeaders)
        {
            if (!string.Equals(header.Key, "Set-Cookie", StringComparison.OrdinalIgnoreCase))
            {
                continue;
            }
            string host = HostOf(url);
            Dictionary<string, string> hostCookies;
            if (!cookies.TryGetValue(host, out hostCookies))
            {
                hostCookies = new Dictionary<string, string>();
                cookies[host] = hostCookies;
            }
            foreach (string setCookie in CookieSplit.Split(header.Value))
            {
                // Only "name=value" before the first ';' is kept; the attributes are not used.
                string pair = setCookie.Split(';')[0].Trim();
                int eq = pair.IndexOf('=');
                if (eq <= 0)
                {
                    continue;
                }
                string name = pair.Substring(0, eq).Trim();
                string value = pair.Substring(eq + 1).Trim();
                if (value.Length == 0)
                {
                    hostCookies.Remove(name);
                }
                else
                {
                    hostCookies[name] = value;
                }
            }
        }
    }

    /// <summary>
    /// The host name of a URL; any other text is taken as a host name.
    /// </summary>
    private static string HostOf(string hostOrUrl)
    {
        Uri uri;
        if (Uri.TryCreate(hostOrUrl, UriKind.Absolute, out uri) && !string.IsNullOrEmpty(uri.Host))
        {
            return uri.Host.ToLowerInvariant();
        }
        return (hostOrUrl ?? string.Empty).Trim().ToLowerInvariant();
    }
}
