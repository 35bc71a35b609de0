/*
 * Keeps a lazily created, single shared map from resource name to MD5 string, and a name counts
 * for IsDWNRes exactly when it has an entry. Adding an existing name overwrites its hash, and
 * removing an absent name does nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class DWNResourceManager
{
    private static DWNResourceManager _instance;

    private Dictionary<string, string> resMD5Dict = new Dictionary<string, string>();

    private DWNResourceManager()
    {
    }

    public static DWNResourceManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new DWNResourceManager();
            }
            return _instance;
        }
    }

    public void AddResourceMD5(string res, string md5)
    {
        if (resMD5Dict.ContainsKey(res))
        {
            resMD5Dict[res] = md5;
        }
        else
        {
            resMD5Dict.Add(res, md5);
        }
    }

    public void RemoveResourceMD5(string res)
    {
        if (resMD5Dict.ContainsKey(res))
        {
            resMD5Dict.Remove(res);
        }
    }

    /// <summary>
    /// An unknown name yields null rather than the empty string, because TryGetValue sets its out
    /// value to the default on a miss.
    /// </summary>
    public string GetResMD5(string res)
    {
        string md5 = string.Empty;
        resMD5Dict.TryGetValue(res, out md5);
        return md5;
    }

    public bool IsDWNRes(string res)
    {
        return resMD5Dict.ContainsKey(res);
    }
}
