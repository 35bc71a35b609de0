using System;
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Captures either the main camera alone or the whole screen, shows the result in the child
/// RawImage, and keeps one JPG byte copy that both saving and sharing write out.
/// </summary>
public class VuforiaScreenCapture : MonoBehaviour
{
    private RawImage img;
    private RenderTexture rt;
    private Texture2D texture;
    private Texture2D screenTex;

    void Awake()
    {
        img = transform.GetComponentInChildren<RawImage>();

        // Sized once from the screen at Awake; a later resolution or orientation change does not
        // resize it. The 24-bit depth buffer lets the camera render depth-test.
        rt = new RenderTexture(Screen.width, Screen.height, 24);
        texture = new Texture2D(rt.width, rt.height);
    }

    private void OnDisable()
    {
        ShareUtil.ClearShareImg();
        // Dropping the bytes means SaveImg and ShareImg need a new capture after the component is
        // enabled again.
        imgData = null;
    }

    /// <summary>
    /// 截屏
    /// </summary>
    public void CaptureMain()
    {
        StartCoroutine(CaptureMainCamera());
    }

    public void CaptureScreen()
    {
        StartCoroutine(CaptureScreenShoot());
    }

    //分享与保存公用一份截图数据
    private byte[] imgData;
    private int imgDataIndex = 0;
    System.Action saveEndCallBack;

    //保存      
    public void SaveImg(Action cb)
    {
        // The name holds the day and the time to the millisecond, e.g. Screenshot_05-03-24_101517123.jpg.
        string date = System.DateTime.Now.ToString("dd-MM-yy_HHmmssfff");
        string name = "Screenshot_" + date + ".jpg";
        string path = ShareUtil.GetSaveImgPath() + "/" + name;
        string dirpath = Path.GetDirectoryName(path);
        if (!Directory.Exists(dirpath))
        {
            Directory.CreateDirectory(dirpath);
        }
        File.WriteAllBytes(path, imgData);
        ShareUtil.SaveImgToAlbum(path);
        saveEndCallBack = cb;
        if (saveEndCallBack != null)
            saveEndCallBack();
    }

    //分享
    public void ShareImg()
    {
        string date = System.DateTime.Now.ToString("dd-MM-yy");
        string name = "Tmp_" + date + DateTime.Now.Second + ".jpg";
        string path = ShareUtil.GetSaveImgPath() + "Tmp/" + name;
        string dirpath = Path.GetDirectoryName(path);
        if (!Directory.Exists(dirpath))
        {
            Directory.CreateDirectory(dirpath);
        }
        File.WriteAllBytes(path, imgData);
        ShareUtil.ShareImg(path);
    }

    /// <summary>
    /// Invokes the callback most recently passed to SaveImg.
    /// </summary>
    private void ImageSaved() //保存的回调
    {
        if (saveEndCallBack != null)
            saveEndCallBack();
    }

    /// <summary>
    /// 虚拟场景截屏
    /// </summary>
    private IEnumerator CaptureMainCamera()
    {
        // Waits until the current frame has finished rendering before pixels are read.
        yield return new WaitForEndOfFrame();
        // The camera draws into rt instead of the screen; targetTexture and the active render
        // texture are cleared after the read so drawing and reading go to the screen again.
        Camera.main.targetTexture = rt;
        Camera.main.Render();
        RenderTexture.active = rt;
        // ReadPixels reads from RenderTexture.active, so rt must be made active first.
        texture.ReadPixels(new Rect(0, 0, rt.width, rt.height), 0, 0);
        RenderTexture.active = null;
        texture.Apply();
        img.texture = texture;
        Camera.main.targetTexture = null;

        var imgData = texture.EncodeToJPG();
        this.imgData = imgData;
        ShareUtil.PushShareImg(imgData);
    }

    /// <summary>
    /// 整屏截屏
    /// </summary>
    private IEnumerator CaptureScreenShoot()
    {
        // Child UI is hidden before the end-of-frame wait so the frame is drawn without it, and
        // shown again only after encoding.
        int count = transform.childCount; //hide ui
        for (int i = 0; i < count; i++)
        {
            transform.GetChild(i).gameObject.SetActive(false);
        }
        yield return new WaitForEndOfFrame();
        // A new texture is made for each capture, unlike the camera path, which reuses one; the
        // previous capture's texture is destroyed.
        if (screenTex != null)
            Destroy(screenTex);
        Texture2D tex = screenTex = new Texture2D(Screen.width, Screen.height);
        tex.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0, false);
        tex.Apply();
        img.texture = tex;

        var imgData = tex.EncodeToJPG();
        ShareUtil.PushShareImg(imgData);
        this.imgData = imgData;

        for (int i = 0; i < count; i++)
        {
            transform.GetChild(i).gameObject.SetActive(true);
        }
    }

    private void OnDestroy()
    {
        // Frees the GPU memory held by the render texture.
        rt.Release();
        rt = null;
    }
}
