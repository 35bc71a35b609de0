using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Sharing helpers: the shared-image buffer, the save folders, and the phone's share, album,
/// upload, camera UI and drawing calls, made on the current activity under these names.
/// </summary>
public static class ShareUtil
{
    private static readonly List<byte[]> shareImgs = new List<byte[]>();

    /// <summary>
    /// The images pushed since the last ClearShareImg.
    /// </summary>
    public static IList<byte[]> ShareImgs
    {
        get { return shareImgs.AsReadOnly(); }
    }

    public static void PushShareImg(byte[] img)
    {
        shareImgs.Add(img);
    }

    public static void ClearShareImg()
    {
        shareImgs.Clear();
    }

    /// <summary>
    /// Folder for saved pictures, ending with a slash (callers append "Tmp/" or "/name").
    /// </summary>
    public static string GetSaveImgPath()
    {
        return MakeFolder("ScreenShot");
    }

    /// <summary>
    /// Folder for saved videos, ending with a slash.
    /// </summary>
    public static string GetSaveVideoPath()
    {
        return MakeFolder("Video");
    }

    public static void SaveImgToAlbum(string path)
    {
        CallActivity("SaveImgToAlbum", path);
    }

    public static void ShareImg(string path)
    {
        CallActivity("ShareImg", path);
    }

    public static void ShareHtml()
    {
        CallActivity("ShareHtml");
    }

    public static void ShareFairyImg(int a, string b, string c, string d, string e, string f)
    {
        CallActivity("ShareFairyImg", a, b, c, d, e, f);
    }

    public static void ShareSGResult(string a, string b, string c, long d, int e, long f, string g)
    {
        CallActivity("ShareSGResult", a, b, c, d, e, f, g);
    }

    public static void videoShare(string a, string b, string c, long d, int packageid)
    {
        CallActivity("videoShare", a, b, c, d, packageid);
    }

    public static void shareEmoji(string image)
    {
        CallActivity("shareEmoji", image);
    }

    public static void PushShareName(string a, string b, int c)
    {
        CallActivity("PushShareName", a, b, c);
    }

    /// <summary>
    /// Uploads through the phone and calls back with the phone's answer.
    /// </summary>
    public static void UploadImg(string path, Action<string> callback)
    {
        string answer = GetActivity().Call<string>("UploadImg", path);
        if (callback != null)
        {
            callback(answer);
        }
    }

    public static void ShowCameraUI()
    {
        CallActivity("ShowCameraUI");
    }

    public static void HideCameraUI()
    {
        CallActivity("HideCameraUI");
    }

    public static void openDraw()
    {
        CallActivity("openDraw");
    }

    /// <summary>
    /// Tells the phone, then deletes the local file if it is there.
    /// </summary>
    public static void DeleteVideo(string path)
    {
        CallActivity("DeleteVideo", path);
        if (File.Exists(path))
        {
            File.Delete(path);
        }
    }

    private static string MakeFolder(string name)
    {
        string path = Application.persistentDataPath + "/" + name + "/";
        Directory.CreateDirectory(path);
        return path;
    }

    private static AndroidJavaObject GetActivity()
    {
        AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        return player.GetStatic<AndroidJavaObject>("currentActivity");
    }

    private static void CallActivity(string method, params object[] args)
    {
        GetActivity().Call(method, args);
    }
}
