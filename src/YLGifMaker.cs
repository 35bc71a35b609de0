/*
 * Lazily creates one shared instance that attaches an ARRecord component to a given camera's
 * GameObject and forwards start and stop requests to it. Init must succeed before StartRecord or
 * StopRecord, which otherwise log an error and return. Release destroys the component so a later
 * Init can attach a new one.
 */
using UnityEngine;

public class YLGifMaker
{
    public int width = 360;
    public int height;
    public bool autoHeight = true;

    public int compressQuality = 10;
    public int repeat;
    public int frameRate;

    /// <summary>
    /// Created on first access of Instance; the private constructor keeps other code from making
    /// more.
    /// </summary>
    private static YLGifMaker _instance;

    private string savePath;

    private bool init;
    private ARRecord arRecord;
    private Camera sourceCamera;

    private YLGifMaker()
    {
    }

    public static YLGifMaker Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new YLGifMaker();
            }
            return _instance;
        }
    }

    //初始化
    public bool Init(Camera sourceCamera)
    {
        if (sourceCamera == null)
        {
            Debug.Log("target camera cannot be null!!");
            return false;
        }
        // A second Init while initialized keeps the first camera and component, yet still returns
        // true.
        if (!init)
        {
            this.sourceCamera = sourceCamera;
            arRecord = sourceCamera.gameObject.AddComponent<ARRecord>();
    
            init = true;
        }
        return true;
    }

    //释放
    public void Release()
    {
        if (!init)
        {
            return;
        }
        // DestroyImmediate removes the component at once, so a following Init can add a fresh one.
        GameObject.DestroyImmediate(arRecord);
        arRecord = null;
        init = false;
    }

    //开始录制
    public void StartRecord()
    {
        if (!init)
        {
            Debug.LogError("maker is not init!!");
            return;
        }

        arRecord.RecordeGif();
    }

    //结束录制
    public void StopRecord()
    {
        if (!init)
        {
            Debug.LogError("maker is not init!!");
            return;
        }

        arRecord.PrematureEnding();
    }

    //清除录制
    public void ClearRecord()
    {
    }

    //保存GIF
    public void SaveGif(string watermark, int offsetX, int offsetY)
    {
        if (!string.IsNullOrEmpty(watermark))
        {
        }
    }

    //保存GIF
    public string GifSavePath
    {
        set
        {
            savePath = value;
        }
        get
        {
            return savePath;
        }
    }

    private string GetDefaultSavePath()
    {
        // Persistent data folder with a trailing slash.
        return Application.persistentDataPath + "/";
    }
}
