/*
 * Keeps the user's server data as one JSON object, in memory and in a user_info file under the
 * runtime package path. The file holds the JSON text as UTF-8 encoded in Base64. The instance is
 * created on first access and loads the file once. FromJson and FormJson replace the whole object
 * and rewrite the file, and CleanKey removes one key. Separate helpers store plain strings in
 * PlayerPrefs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using LitJson;
using LuaInterface;
using UnityEngine;

public class ServerUserInfo
{

    private static ServerUserInfo _instance;
    /// <summary>
    /// Null until a file is loaded or data is set, and GetVal returns null while it is.
    /// </summary>
    private JsonData jsonData;
    private string path;

    private ServerUserInfo()
    {
        path = AppPlatform.GetRuntimePackagePath() + "/user_info";
        if (File.Exists(path))
        {
            string encodeText = File.ReadAllText(path);
            string content = Encoding.UTF8.GetString(Convert.FromBase64String(encodeText));
            jsonData = JsonMapper.ToObject(content);
        }
    }

    /// <summary>
    /// Replaces all data rather than merging. The file stores the given string as it is.
    /// </summary>
    public void FromJson(string json)
    {
        jsonData = JsonMapper.ToObject(json);
        string encodeText = Convert.ToBase64String(Encoding.UTF8.GetBytes(json));
        File.WriteAllText(path, encodeText);
    }

    [NoToLuaAttribute]
    public void FormJson(JsonData json)
    {
        jsonData = json;
        string encodeText = Convert.ToBase64String(Encoding.UTF8.GetBytes(json.ToJson()));
        File.WriteAllText(path, encodeText);
    }

    /// <summary>
    /// A missing key and missing data both give null, which VerifySession treats as having no
    /// token.
    /// </summary>
    public string GetVal(string key)
    {
        if (jsonData != null && jsonData.Contains(key))
        {
            return jsonData[key].ToString();
        }
        return null;
    }

    /// <summary>
    /// Created on first access, which also reads the file.
    /// </summary>
    public static ServerUserInfo Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ServerUserInfo();
            }
            return _instance;
        }
    }

    /// <summary>
    /// With saveNow false the file keeps the key until the next write. Nothing stored, nothing to do.
    /// </summary>
    public void CleanKey(string key, bool saveNow = true)
    {
        if (jsonData == null)
        {
            return;
        }
        ((IDictionary)jsonData).Remove(key);
        if (saveNow)
        {
            string encodeText = Convert.ToBase64String(Encoding.UTF8.GetBytes(jsonData.ToJson()));
            File.WriteAllText(path, encodeText);
        }
    }

    /// <summary>
    /// 设置工号
    /// </summary>
    /// <param name="workNo"></param>
    public void SetWorkNo(string workNo)
    {
        PlayerPrefs.SetString("WORKNO", workNo);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// 获取保存的工号
    /// </summary>
    /// <returns></returns>
    public string GetWorkNo()
    {
        // PlayerPrefs gives an empty string when nothing was saved.
        return PlayerPrefs.GetString("WORKNO");
    }

    /// <summary>
    /// 保存值到本机
    /// </summary>
    /// <param name="key"></param>
    /// <param name="val"></param>
    public void SetPrefs(string key, string val)
    {
        PlayerPrefs.SetString(key, val);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// 获取本机保存的值
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public string GetPrefs(string key)
    {
        return PlayerPrefs.GetString(key);
    }
}
