/*
 * Wraps a shared web client with the app's HTTP conventions and reports the results to Lua.
 * SetHttpHost fixes the base URL that every request is built on. SendHttpRequest turns a JSON body
 * into a URL through JointHttpUrl and sends it with the matching verb. OnHttpReponse then strips
 * the host and any trailing path parameter, so the Lua handlers NetWork.OnHttpSuccees and
 * NetWork.OnHttpFail receive the bare API name plus the body or status code. The list of APIs
 * called without parameters is shared between those two methods, which tells the response side not
 * to strip a segment. VerifySession posts the stored access token, updates the session flag and
 * the saved user info, and can show a Lua waiting layer around the call.
 */
using UnityEngine;
using UnityEngine.Networking;
using System.Collections.Generic;
using System.Text;
using System;
using LitJson;
using System.Net.Security;
using LuaInterface;
using System.Security.Cryptography.X509Certificates;

/// <summary>
/// 游戏网络管理器
/// </summary>
public class NetWorkMananger : TSingleton<NetWorkMananger>
{
    private enum PLATFORM_HEADER
    {
        Android,
        Ios,
        Windows
    }

    private string httpHost;

    /// <summary>
    /// APIs that JointHttpUrl saw with GET or DELETE and no parameters. OnHttpReponse checks this
    /// list so it keeps their last path segment instead of treating it as a parameter. Each API is
    /// added once and none is removed.
    /// </summary>
    private List<string> noneParamsGetAPIList;

    /// <summary>
    /// Set true after a token-less or answered VerifySession and false when the verify request
    /// fails. SessionKeeper also clears it after a long pause.
    /// </summary>
    private bool sessionFresh;

    /// <summary>
    /// The host is set before any request can be made, since every URL is httpHost plus the API.
    /// The headers are registered once on the shared web client.
    /// </summary>
    private NetWorkMananger()
    {
        noneParamsGetAPIList = new List<string>();

        string defaultHost = Global.serverHost;
        SetHttpHost(defaultHost);
        InitHeaders();

    }

    private static bool TrustCertificate(object sender, X509Certificate x509Certificate, X509Chain x509Chain, SslPolicyErrors sslPolicyErrors)
    {
        // Accepts a certificate only when no SSL policy error was reported.
        return sslPolicyErrors == SslPolicyErrors.None;
    }

    /// <summary>
    /// Gets a channel ID from the current Android activity when there is one, and passes it the
    /// version and device ID. It then sets the X- headers sent with later requests. channelID stays
    /// empty if no activity is found.
    /// </summary>
    private void InitHeaders()
    {

        string channelID = string.Empty;

        PLATFORM_HEADER platform = PLATFORM_HEADER.Windows;
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        if (jo != null)
            channelID = jo.Call<string>("getChannelValue");
        UnityEngine.Debug.LogError("调用????????????????????????????????????????????????????????");
        if (jo != null)
            jo.Call("setRequestHeaders", Global.clientVersion, SystemInfo.deviceUniqueIdentifier);
        platform = PLATFORM_HEADER.Android;
        // The header carries the enum's integer value, so Android is sent as "0".
        UnityWebClientSingleton.Instance.SetHeader("X-PLATFORM", ((int)platform).ToString());
        UnityWebClientSingleton.Instance.SetHeader("X-CHANNEL-ID", channelID);
        UnityWebClientSingleton.Instance.SetHeader("X-CLIENT-VERSION", Global.clientVersion);
        UnityWebClientSingleton.Instance.SetHeader("X-MACHINE-ID", SystemInfo.deviceUniqueIdentifier);

    }

    /// <summary>
    /// Returns an int, 1 on the iPhone player and 0 on any other platform.
    /// </summary>
    public int JudgeRuntimePlatformIsIOS()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            return 1;
        }
        else
        {
            return 0;
        }
    }
    
    public string GetMachineID()
    {
        return SystemInfo.deviceUniqueIdentifier;
    }

    public void SetGuideMsg(int msg)
    {
        PlayerPrefs.SetInt("GuideMsg", msg);
        PlayerPrefs.Save();
    }

    public int GetGuideMsg()
    {
        // PlayerPrefs gives 0 when the key was never set.
        return PlayerPrefs.GetInt("GuideMsg");
    }

    ///<summary>
    ///判别网络是否可用
    ///</summary>
    public bool NetWorkAvailable()
    {
        return Application.internetReachability != NetworkReachability.NotReachable;
    }

    [NoToLuaAttribute]
    public void SetVersionHeader()
    {
        UnityWebClientSingleton.Instance.SetHeader("X-CLIENT-VERSION", Global.clientVersion);
    }

    /// <summary>
    /// A null uid gives 1. Otherwise the uid itself is the PlayerPrefs key, and a missing key gives
    /// 0.
    /// </summary>
    public int GetLastSelectFairyID( string uid ) {
        if ( uid == null )
            return 1;
        return PlayerPrefs.GetInt(uid);
    }


    /// <summary>
    /// Adds a slash when it is missing, so host "h" becomes "h/" and appending "user/x" gives
    /// "h/user/x".
    /// </summary>
    public void SetHttpHost(string host)
    {
        httpHost = host;
        if (!httpHost.EndsWith("/"))
        {
            httpHost += "/";
        }
    }
    /// <summary>
    /// The body is parsed as a JSON object only to build the URL; the result is null if the body is
    /// not an object. POST and PUT still send the raw body string. Results go through OnHttpReponse
    /// to Lua. An unknown verb is only logged and no callback runs.
    /// </summary>
    public void SendHttpRequest(string api, string method, string body)
    {
        Dictionary<string, object> data = LitJson.MiniJSONS.Deserialize(body) as Dictionary<string, object>;
        string url = JointHttpUrl(api, method, data);
        Debug.Log(url);
        if (method == "GET")
        {
            UnityWebClientSingleton.Instance.Get(url, OnHttpReponse);
        }
        else if (method == "DELETE")
        {
            UnityWebClientSingleton.Instance.Delete(url, OnHttpReponse);
        }
        else if (method == "POST")
        {
            UnityWebClientSingleton.Instance.Post(url, body, OnHttpReponse);
        }
        else if (method == "PUT")
        {
            UnityWebClientSingleton.Instance.Put(url, body, OnHttpReponse);
        }
        else
        {
            Debug.Log(string.Format("can not find request method:{0}", method));
        }
    }

    /// <summary>
    /// Uses the api as it is, with no parameter handling, and reports to C# callbacks. A status
    /// from 200 to 299 passes the response text; any other status passes the code.
    /// </summary>
    [NoToLuaAttribute]
    public void SendHttpGetRequest(string api, Action<string> onSuccees = null, Action<long> onFail = null)
    {
        string url = httpHost + api;
        UnityWebClientSingleton.Instance.Get(url, (req) =>
        {
            long code = req.responseCode;
            if (code >= 200 && code < 300)
            {
                string rep = req.downloadHandler.text;
                if (onSuccees != null)
                {
                    onSuccees(rep);
                }
            }
            else
            {
                if (onFail != null)
                {
                    onFail(code);
                }
            }
        });
    }

    /// <summary>
    /// Sends a byte body. The failure callback gets no status code.
    /// </summary>
    [NoToLuaAttribute]
    public void SendHttpPostRequest(string api, byte[] data, Action<string> onSuccees = null, Action onFail = null)
    {
        string url = httpHost + api;
        UnityWebClientSingleton.Instance.Post(url, data, (req) =>
        {
            long code = req.responseCode;
            if (code >= 200 && code < 300)
            {
                string rep = req.downloadHandler.text;
                if (onSuccees != null)
                {
                    onSuccees(rep);
                }
            }
            else
            {
                if (onFail != null)
                {
                    onFail();
                }
            }
        });
    }

    /// <summary>
    /// Same flow with a string body. VerifySession uses this overload.
    /// </summary>
    [NoToLuaAttribute]
    public void SendHttpPostRequest(string api, string json, Action<string> onSuccees = null, Action onFail = null)
    {
        string url = httpHost + api;
        UnityWebClientSingleton.Instance.Post(url, json, (req) =>
        {
            long code = req.responseCode;
            if (code >= 200 && code < 300)
            {
                string rep = req.downloadHandler.text;
                if (onSuccees != null)
                {
                    onSuccees(rep);
                }
            }
            else
            {
                if (onFail != null)
                {
                    onFail();
                }
            }
        });
    }

    /// <summary>
    /// Recovers the API name from the URL so Lua can match the answer to its request. For GET and
    /// DELETE the last path segment is dropped unless the API is listed as parameterless. Example:
    /// with host "h/", GET "user/7" leaves "user/7", which is cut to "user". A query such as
    /// "user/?a=x&amp;" is also cut at its slash, leaving "user".
    /// </summary>
    private void OnHttpReponse(UnityWebRequest req)
    {
        long code = req.responseCode;
        string api = req.url;
        api = api.Replace(httpHost, string.Empty);
        if (req.method == "GET" || req.method == "DELETE")
        {
            if (!noneParamsGetAPIList.Contains(api))
            {
                int index = api.LastIndexOf('/');
                if (index >= 0)
                {
                    api = api.Substring(0, index);
                }
            }
        }
        Debug.Log("api:"+api+",code:"+code);
        if (code >= 200 && code < 300)
        {
            string rep = req.downloadHandler.text;
            // The Lua function is looked up for each response and disposed after the call.
            LuaFunction func = LuaClient.GetMainState().GetFunction("NetWork.OnHttpSuccees", true);
            func.Call(api, rep);
            func.Dispose();
        }
        else
        {
            LuaFunction func = LuaClient.GetMainState().GetFunction("NetWork.OnHttpFail", true);
            func.Call(api, (int)code);
            func.Dispose();
        }
    }

    /// <summary>
    /// Only GET and DELETE put parameters into the URL. A single entry becomes a path segment:
    /// {"id":7} on api "user" gives "h/user/7". Several entries become a query after a slash:
    /// {"a":"x","b":2} gives "h/user/?a=x&amp;", ending with an ampersand. A null or empty
    /// dictionary marks the api as parameterless.
    /// </summary>
    private string JointHttpUrl(string api, string method, Dictionary<string, object> bodyDict)
    {
        StringBuilder sBuilder = new StringBuilder(httpHost);
        sBuilder.AppendFormat("{0}", api);
        if (method == "GET" || method == "DELETE")
        {
            if (bodyDict != null && bodyDict.Count > 0)
            {
                sBuilder.Append("/");
                Dictionary<string, object>.Enumerator iter = bodyDict.GetEnumerator();
                if (bodyDict.Count == 1)
                {
                    while (iter.MoveNext())
                    {
                        sBuilder.Append(iter.Current.Value);
                    }
                }
                else
                {
                    sBuilder.Append('?');
                    while (iter.MoveNext())
                    {
                        // Non-string values are skipped only in the query form. A single entry is
                        // appended whatever its type.
                        if (iter.Current.Value.GetType() != typeof(string))
                            continue;

                        sBuilder.AppendFormat("{0}={1}&", iter.Current.Key, iter.Current.Value.ToString());
                    }

                }
            }
            else
            {
                if (!noneParamsGetAPIList.Contains(api))
                {
                    noneParamsGetAPIList.Add(api);
                }
            }
        }
        return sBuilder.ToString();
    }

    /// <summary>
    /// With no stored token the session counts as fresh, and callback(true) runs at once without a
    /// request. Otherwise the token is posted. A success response saves its data field as the new
    /// user info, and an unsuccessful one deletes the token; both report true. Only an HTTP failure
    /// reports false.
    /// </summary>
    public void VerifySession(Action<bool> callback, bool addLock = true)
    {
        string token = ServerUserInfo.Instance.GetVal("accessToken");
        if (String.IsNullOrEmpty(token))
        {
            sessionFresh = true;
            callback(true);
            return;
        }

        // Shown only once a request is made, as only its answer hides it again.
        if (addLock)
        {
            LuaFunction func = LuaClient.GetMainState().GetFunction("LuaBridge.ShowWaitingLayer", true);
            func.Call();
            func.Dispose();
        }

        JsonData reqData = new JsonData();
        reqData["accessToken"] = token;

        SendHttpPostRequest("user/accessToken.html", reqData.ToJson(), ( string res ) => {
            JsonData rspData =  JsonMapper.ToObject(res);

            // The cast expects the response to hold a boolean success field.
            if ((bool)rspData["success"])
            {
                ServerUserInfo.Instance.FormJson(rspData["data"]);
            }
            else
            {
                ServerUserInfo.Instance.CleanKey("accessToken");
            }

            Debug.Log("Refres token suc!!");
            sessionFresh = true;
            callback(true);

            if (addLock)
            {
                LuaFunction func = LuaClient.GetMainState().GetFunction("LuaBridge.HideWaitingLayer", true);
                func.Call();
                func.Dispose();
            }
            
        }, ( ) => {
            Debug.Log("Refres token fail!!");
            sessionFresh = false;
            callback(false);
            if (addLock)
            {
                LuaFunction func = LuaClient.GetMainState().GetFunction("LuaBridge.HideWaitingLayer", true);
                func.Call();
                func.Dispose();
            }
        } );
    }

    /// <summary>
    /// Lets SessionKeeper mark the session stale without making a request.
    /// </summary>
    public bool IsSessionFresh
    {
        set
        {
            sessionFresh = value;
        }

        get
        {
            return sessionFresh;
        }
    }
    [NoToLuaAttribute]
    public void BeHeart()
    {
        // No callbacks are passed, so the heartbeat's response is ignored.
        SendHttpGetRequest("sys/heartbeat.html");
    }

    /// <summary>
    /// Adds a SessionKeeper to the main tick object, which starts the heartbeats and pause checks.
    /// cb then runs right away.
    /// </summary>
    public void InitEnv( Action cb)
    {
        Global.MainTick.gameObject.AddComponent<SessionKeeper>();

        cb();
    }

    public string GetCookie()
    {
        // The cookie is read for Global.serverHost, even if a different host was set later through
        // SetHttpHost.
        return UnityWebClientSingleton.Instance.GetCookie(Global.serverHost);
    }
}
