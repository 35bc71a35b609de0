// Stand-in for Easy Movie Texture's MediaPlayerCtrl (no video decoding here): a player as state, advancing with time.
using System.IO;
using UnityEngine;

/// <summary>
/// Plays a video file with no picture. Nothing reads the file, so a loaded video is Duration seconds
/// long. While PLAYING the position advances by Time.deltaTime in Update; at the length the state is
/// END and OnEnd is raised.
/// </summary>
public class MediaPlayerCtrl : MonoBehaviour
{
    public enum MEDIAPLAYER_STATE
    {
        NOT_READY,
        READY,
        END,
        PLAYING,
        PAUSED,
        STOPPED,
        ERROR
    }

    public delegate void VideoEnd();

    private const float Duration = 1f;

    public static MediaPlayerCtrl Instance { get; private set; }

    /// <summary>
    /// The objects showing the video and the objects sized to it: one slot each, as the app writes slot 0.
    /// </summary>
    public GameObject[] m_TargetMaterial = new GameObject[1];
    public GameObject[] m_objResize = new GameObject[1];

    public VideoEnd OnEnd;

    private MEDIAPLAYER_STATE mState = MEDIAPLAYER_STATE.NOT_READY;
    private float mPosition;

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    /// <summary>
    /// READY when the file exists (a path, or a file:// URL), ERROR otherwise.
    /// </summary>
    public void Load(string strFileName)
    {
        UnLoad();
        string path = strFileName;
        if (path != null && path.StartsWith("file://"))
        {
            path = path.Substring("file://".Length);
        }
        if (string.IsNullOrEmpty(path) || !File.Exists(path))
        {
            mState = MEDIAPLAYER_STATE.ERROR;
            return;
        }
        mState = MEDIAPLAYER_STATE.READY;
    }

    /// <summary>
    /// Plays from where it is; a stopped or ended video plays from the start.
    /// </summary>
    public void Play()
    {
        if (mState == MEDIAPLAYER_STATE.STOPPED || mState == MEDIAPLAYER_STATE.END)
        {
            mPosition = 0f;
        }
        if (mState == MEDIAPLAYER_STATE.READY || mState == MEDIAPLAYER_STATE.PAUSED
            || mState == MEDIAPLAYER_STATE.STOPPED || mState == MEDIAPLAYER_STATE.END)
        {
            mState = MEDIAPLAYER_STATE.PLAYING;
        }
    }

    public void Stop()
    {
        if (mState == MEDIAPLAYER_STATE.PLAYING || mState == MEDIAPLAYER_STATE.PAUSED
            || mState == MEDIAPLAYER_STATE.END || mState == MEDIAPLAYER_STATE.READY)
        {
            mPosition = 0f;
            mState = MEDIAPLAYER_STATE.STOPPED;
        }
    }

    public void UnLoad()
    {
        mPosition = 0f;
        mState = MEDIAPLAYER_STATE.NOT_READY;
    }

    public MEDIAPLAYER_STATE GetCurrentState()
    {
        return mState;
    }

    void Update()
    {
        if (mState != MEDIAPLAYER_STATE.PLAYING)
        {
            return;
        }
        mPosition += Time.deltaTime;
        if (mPosition >= Duration)
        {
            mPosition = Duration;
            mState = MEDIAPLAYER_STATE.END;
            if (OnEnd != null)
            {
                OnEnd();
            }
        }
    }
}
