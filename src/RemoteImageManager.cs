/*
 * Loads images for RemoteImage components, where an image's name is the MD5 of its file. A name is
 * looked up first in the img folder under the runtime package path and otherwise downloaded from
 * the image server. A download is cached to disk and kept only when its MD5 equals the name.
 * workingReq keeps one load per name in flight, and OnReqEnd applies the result to every slot
 * listed for that name in reqDict.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Keeps one texture per image name, shared by every RemoteImage slot that asked for it. Slots stay
/// in reqDict from their request until they unrequest.
/// </summary>
public class RemoteImageManager
{
    private static RemoteImageManager _instance;
    private Dictionary<string, List<RemoteImage>> reqDict = new Dictionary<string, List<RemoteImage>>();
    private Dictionary<string, Texture2D> textureDict = new Dictionary<string, Texture2D>();
    /// <summary>
    /// Names with a load in flight; a slot requesting such a name only joins its list and is filled
    /// when that load ends.
    /// </summary>
    private List<string> workingReq = new List<string>();


    private RemoteImageManager()
    {
    }

    public static RemoteImageManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new RemoteImageManager();
            }
            return _instance;
        }
    }


    public void ReqRemoteImage(RemoteImage img)
    {
        if (img == null)
        {
            return;
        }
        // A slot without a name is logged and never listed.
        if (string.IsNullOrEmpty(img.imgName))
        {
            DebugConsole.Log(string.Format("req remote image erorr,url is null,image go name:{0}", img.gameObject.name));
            return;
        }
        List<RemoteImage> imgList = null;
        if (!reqDict.TryGetValue(img.imgName, out imgList))
        {
            imgList = new List<RemoteImage>();
            reqDict.Add(img.imgName, imgList);
        }

        // A slot is listed once however often it requests, so one UnReqRemoteImage removes it.
        if (!imgList.Contains(img))
        {
            imgList.Add(img);
        }

        // Also runs when the texture is cached, so a new slot gets it at once.
        StartReqImg(img.imgName);
    }

    public void UnReqRemoteImage(RemoteImage img)
    {
        if (img == null)
        {
            return;
        }
        string imgUrl = img.imgName;
        // A slot renamed since its request is listed under the name it asked for.
        foreach (KeyValuePair<string, List<RemoteImage>> pair in reqDict)
        {
            // Without a break, a slot listed under several names takes the last match found.
            if (pair.Value.Contains(img))
            {
                imgUrl = pair.Key;
            }
        }
        if (string.IsNullOrEmpty(imgUrl))
        {
            return;
        }

        if (!reqDict.ContainsKey(imgUrl))
        {
            return;
        }

        List<RemoteImage> imgList = reqDict[imgUrl];
        if (imgList.Contains(img))
        {
            imgList.Remove(img);
            // The texture is destroyed only when the last slot listed for this name drops out.
            if (imgList.Count == 0)
            {
                Debug.Log("[Destroy Texture]:" + imgUrl);
                if (textureDict.ContainsKey(imgUrl))
                {
                    GameObject.Destroy(textureDict[imgUrl]);
                    textureDict.Remove(imgUrl);
                }
            }
        }
    }


    private void StartReqImg(string imgName)
    {
        if (workingReq.Contains(imgName))
        {
            return;
        }

        // A cached texture goes to every listed slot without touching disk.
        if (textureDict.ContainsKey(imgName))
        {
            OnReqEnd(imgName);
            return;
        }


        workingReq.Add(imgName);
        //先尝试在本地通用图片资源目录查找,不区分区域
        string localImgPath = string.Format("{0}/img/{1}", AppPlatform.GetRuntimePackagePath(), imgName);

        string imgDir = Path.GetDirectoryName(localImgPath);

        // Created here so the file written by ReqServerImg has a folder.
        if (!Directory.Exists(imgDir))
        {
            Directory.CreateDirectory(imgDir);
        }

        if (File.Exists(localImgPath))
        {
            byte[] fileData = File.ReadAllBytes(localImgPath);
            // The 2x2 size is a placeholder; LoadImage resizes the texture to the decoded image. A
            // local file is not MD5-checked.
            Texture2D remoteImg = new Texture2D(2, 2, TextureFormat.RGBA32, false);
            remoteImg.LoadImage(fileData);
            textureDict.Add(imgName, remoteImg);
            OnReqEnd(imgName);
        }
        else
        {
            Global.TaskManager.StartCoroutine(ReqServerImg(imgName));
        }
    }



    /// <summary>
    /// 从远端服务器下载图片，并保存到本地
    /// </summary>
    /// <param name="imgName"></param>
    private IEnumerator ReqServerImg(string imgName)
    {
        string url = Global.resServerHost + AppPlatform.GetServerImagePath() + imgName;

        DebugConsole.Log(string.Format("[Remote Image]:start download {0}", url));
        WWW www = new WWW(url);
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            DebugConsole.Log(string.Format("[Remote Image]:{0},error:{1}", url, www.error));
        }
        else
        {
            Texture2D texture = www.texture;
            if (texture != null)
            {
                string md5 = Util.MD5File(www.bytes);
                // A mismatch leaves the texture uncached and the file unwritten, so OnReqEnd
                // releases the slots.
                if (md5 == imgName)
                {
                    string localRuntimeImgPath = string.Format("{0}/img/{1}", AppPlatform.GetRuntimePackagePath(), imgName);
                    File.WriteAllBytes(localRuntimeImgPath, www.bytes);
                    textureDict.Add(imgName, texture);
                }
            }
        }

        www.Dispose();
        // Runs on every outcome so the name leaves workingReq and a later request can try again.
        OnReqEnd(imgName);
    }


    private void OnReqEnd(string url)
    {
        Texture2D suitableTexture = null;
        textureDict.TryGetValue(url, out suitableTexture);
        // The list always exists: ReqRemoteImage creates it before any load, and no code removes
        // keys from reqDict.
        List<RemoteImage> needUpdateImage = reqDict[url];
        // Slots that got the texture stay listed, so that the last one to unrequest destroys it.
        // After a failed load they are released; a slot must request again to be filled.
        if (suitableTexture != null)
        {
            for (int i = 0; i < needUpdateImage.Count; i++)
            {
                needUpdateImage[i].Image.texture = suitableTexture;
            }
        }
        else
        {
            needUpdateImage.Clear();
        }
        if (workingReq.Contains(url))
        {
            workingReq.Remove(url);
        }
    }



}
