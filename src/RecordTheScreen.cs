/*
 * Records the screen through ShareREC, plays the latest recording through MediaPlayerCtrl, and
 * shows or hides a UniWebView. The static scrMedia is set by StartRecord and then used by Play,
 * Stop, UnLoad, LoadingREC and GetPlayState, so StartRecord has to run first. Init toggles a
 * ShareREC component on the object named "Camera", so StartRecord followed by StopRecord adds it
 * and then removes it. UniWebAspect fits a web view to a UI rectangle by turning the rectangle's
 * corners into screen-edge insets.
 */
using UnityEngine;
using UnityEngine.UI;
using cn.sharerec;

public static class RecordTheScreen {

    private static MediaPlayerCtrl scrMedia = null;
    /// <summary>
    /// Set to true by OnEnd when playback ends; Play, Stop and LoadingREC set it back to false.
    /// </summary>
    private static bool m_bFinish = false;
    private static GameObject viedoImg;

    private static MediaPlayerCtrl.VideoEnd fv;

    public static void StartRecord(GameObject videoManager, GameObject viedoImage)
    {
        Init();
        viedoImg = viedoImage;
        ShareREC.StartRecorder();

        scrMedia = videoManager.GetComponent<MediaPlayerCtrl>();

        // Slot 0 of the player singleton's target and resize arrays is pointed at the image that
        // shows the video.
        MediaPlayerCtrl.Instance.m_TargetMaterial[0] = viedoImage;
        MediaPlayerCtrl.Instance.m_objResize[0] = viedoImage;

        // Each call adds another OnEnd subscription to the player.
        scrMedia.OnEnd += OnEnd;
    }

    /// <summary>
    /// 开启vidohori 包括来显示（预览和分享显示）
    /// </summary>
    /// <param name="image"></param>
    public static void SetMediaPlayer(GameObject image)
    {
        MediaPlayerCtrl.Instance.m_TargetMaterial[0] = image;
        MediaPlayerCtrl.Instance.m_objResize[0] = image;
    }

    public static void StopRecord() {
        ShareREC.StopRecorder();
        Init();
    }

    public static void PushVideo() {
        string path = GetLastViedo()+".mp4";
    }

    /// <summary>
    /// Adds ShareREC to "Camera" when it is missing and destroys it when it is present, so each
    /// call flips that state.
    /// </summary>
    private static void Init() {
        GameObject camera = GameObject.Find("Camera");
        ShareREC rec = camera.GetComponent<ShareREC>();
        if (null == rec)
        {
            camera.AddComponent<ShareREC>();
        }
        else
        {
            GameObject.Destroy(rec);
        }
    }

    public static void Play() {
        scrMedia.Play();
        m_bFinish = false;
    }

    public static void Stop()
    {
        
        scrMedia.Stop();
        m_bFinish = false; 
    }

    public static void UnLoad()
    {
        scrMedia.UnLoad();
    }

    static void OnEnd()
    {
        m_bFinish = true;
    }

    public static long GetLastViedo()
    {
        long id = 0;
        // The last id in the local list is used as the latest video; 0 is returned when the list
        // is empty.
        long[] ids = ShareREC.ListLocalVideos();
        if (ids.Length > 0)
            id = ids[ids.Length - 1];
        return id;
    }

    public static string GetLastVideoPath() {
        long id = GetLastViedo();
        return ShareREC.GetLocalVideoPath(id);
    }

    public static void SaveVideo()
    {
        string path = GetLastVideoPath();
        ShareUtil.SaveImgToAlbum(path);
    }

    public static void LoadingREC()
    {
        // Loads the latest recording's file path into the player and clears the finished flag.
        scrMedia.Load(ShareREC.GetLocalVideoPath(GetLastViedo()));
        m_bFinish = false;
    }

    public static void DeleteLastVideo()
    {
    }

    public static void ClearMediaPlayer()
    {
        MediaPlayerCtrl.Instance.m_TargetMaterial[0] = null;
        MediaPlayerCtrl.Instance.m_objResize[0] = null;
    }

    static void recordFinishedHandler(System.Exception ex)
    {
       
    }

    /// <summary>
    /// Returns 1 when the player is in END state and 0 in every other state.
    /// </summary>
    public static int GetPlayState()
    {
        MediaPlayerCtrl.MEDIAPLAYER_STATE state = scrMedia.GetCurrentState();
        if (state == MediaPlayerCtrl.MEDIAPLAYER_STATE.END)
            return 1;
        return 0;
    }

    /// <summary>
    /// 控制uniWeb
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="show"></param>
    public static void HideOrShowUniWebView(GameObject obj, bool show)
    {
        UniWebView uniWebView = obj.GetComponent<UniWebView>();
        // Hiding an inactive object returns at once; both show and hide use no transition edge and
        // a 0.4 duration.
        if (!show && !obj.activeSelf) return;

        if (show)
        {
            uniWebView.Show(false, UniWebViewTransitionEdge.None, 0.4f, null);
        }
        else
        {
            uniWebView.Hide(false, UniWebViewTransitionEdge.None, 0.4f, null);
        }
    }

}

/// <summary>
/// Sets up the UniWebView on the same object and sizes it to match aspectUITarget, on Start when
/// applyOnStart is true or whenever ApplyAspect is called.
/// </summary>
public class UniWebAspect : MonoBehaviour
{
    public bool applyOnStart = true;
    public RectTransform aspectUITarget;

    UniWebView webView;

    void Start()
    {
        webView = GetComponent<UniWebView>();
        webView.immersiveMode = false;
        webView.toolBarShow = false;
        webView.backButtonEnable = false;

        if (applyOnStart)
        {
            ApplyAspect();
        }
    }

    public void ApplyAspect()
    {
        // Does nothing before Start has found the web view or while no target is set.
        if (aspectUITarget == null || webView == null)
        {
            return;
        }

        Vector3[] corners = new Vector3[4];
        // GetWorldCorners fills bottom-left, top-left, top-right and bottom-right, in that order.
        aspectUITarget.GetWorldCorners(corners);

        Canvas canvas = GetUICanvas(aspectUITarget.gameObject);
        if (canvas != null)
        {
            Camera camera = canvas.worldCamera;
            if (camera != null)
            {
                for (var i = 0; i < corners.Length; i++)
                {
                    // A canvas with a camera has its corners projected into screen pixels; without
                    // a camera, as on an overlay canvas, the world corners are already screen
                    // pixels.
                    corners[i] = camera.WorldToScreenPoint(corners[i]);
                    print(corners[i]);
                }
            }
            else
            {
                for (var i = 0; i < corners.Length; i++)
                {
                    print(corners[i]);
                }
            }

            // Screen y grows upward, so bottom holds the gap above the rect and top holds the gap
            // below it. Example: on a 1080x1920 screen with a rect from (100,200) to (980,1700),
            // left is 100, right 80, bottom 220 and top 200.
            var left = Mathf.FloorToInt(corners[0].x);
            var right = Screen.width - Mathf.FloorToInt(corners[2].x);
            var bottom = Screen.height - Mathf.FloorToInt(corners[2].y);
            var top = Mathf.FloorToInt(corners[0].y);


            var insets = new UniWebViewEdgeInsets(bottom, left, top, right);
            webView.insets = insets;
        }
    }

    Canvas GetUICanvas(GameObject go)
    {
        // Walks up from go, starting with go itself, to the first object that has a Canvas.
        Canvas canvas = go.GetComponent<Canvas>();
        if (canvas != null)
        {
            return canvas;
        }

        return GetUICanvas(go.transform.parent.gameObject);
    }
}
