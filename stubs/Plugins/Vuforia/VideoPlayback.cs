// Stand-in for the Vuforia sample scripts VideoPlaybackBehaviour and VideoPlayerHelper (no video decoding): a player as state and time.
using System.IO;
using UnityEngine;

/// <summary>
/// A video player with no picture. A loaded video has the length the caller gives (nothing is decoded
/// here); while PLAYING its position advances with Time.time and at the length it is REACHED_END.
/// </summary>
public class VideoPlayerHelper
{
    public enum MediaState
    {
        REACHED_END,
        PAUSED,
        STOPPED,
        PLAYING,
        READY,
        NOT_READY,
        ERROR
    }

    private MediaState mState = MediaState.NOT_READY;
    private float mDuration;
    private float mPosition;
    private float mPlayStartTime;
    private float mPlayStartPosition;

    /// <summary>
    /// Stand-in load: READY when the file exists, ERROR otherwise. The length is given, as nothing reads
    /// the file.
    /// </summary>
    public bool Load(string filename, float duration)
    {
        mDuration = Mathf.Max(0f, duration);
        mPosition = 0f;
        if (string.IsNullOrEmpty(filename) || !File.Exists(filename))
        {
            mState = MediaState.ERROR;
            return false;
        }
        mState = MediaState.READY;
        return true;
    }

    public bool IsPlayableOnTexture()
    {
        return mState != MediaState.NOT_READY && mState != MediaState.ERROR;
    }

    public MediaState GetStatus()
    {
        if (mState == MediaState.PLAYING && GetCurrentPosition() >= mDuration)
        {
            mPosition = mDuration;
            mState = MediaState.REACHED_END;
        }
        return mState;
    }

    public float GetCurrentPosition()
    {
        if (mState == MediaState.PLAYING)
        {
            return Mathf.Min(mPlayStartPosition + (Time.time - mPlayStartTime), mDuration);
        }
        return mPosition;
    }

    /// <summary>
    /// Plays from seekPosition (within the length); there is no separate full-screen player here.
    /// </summary>
    public bool Play(bool fullScreen, float seekPosition)
    {
        if (!IsPlayableOnTexture())
        {
            return false;
        }
        mPlayStartPosition = Mathf.Clamp(seekPosition, 0f, mDuration);
        mPlayStartTime = Time.time;
        mState = MediaState.PLAYING;
        return true;
    }

    public bool Pause()
    {
        if (GetStatus() != MediaState.PLAYING)
        {
            return false;
        }
        mPosition = GetCurrentPosition();
        mState = MediaState.PAUSED;
        return true;
    }

    public bool Stop()
    {
        if (!IsPlayableOnTexture())
        {
            return false;
        }
        mPosition = 0f;
        mState = MediaState.STOPPED;
        return true;
    }
}

/// <summary>
/// A video on a target. Start loads m_path (under streamingAssetsPath unless rooted) with m_duration
/// seconds of length; set them before Start. The trackable handlers play and pause it through VideoPlayer.
/// </summary>
public class VideoPlaybackBehaviour : MonoBehaviour
{
    public string m_path = string.Empty;
    public float m_duration;
    public bool AutoPlay = true;

    private VideoPlayerHelper mVideoPlayer;

    public VideoPlayerHelper VideoPlayer
    {
        get
        {
            if (mVideoPlayer == null)
            {
                mVideoPlayer = new VideoPlayerHelper();
            }
            return mVideoPlayer;
        }
    }

    public VideoPlayerHelper.MediaState CurrentState
    {
        get { return VideoPlayer.GetStatus(); }
    }

    void Start()
    {
        if (!string.IsNullOrEmpty(m_path) && VideoPlayer.GetStatus() == VideoPlayerHelper.MediaState.NOT_READY)
        {
            string path = Path.IsPathRooted(m_path) ? m_path : Path.Combine(Application.streamingAssetsPath, m_path);
            VideoPlayer.Load(path, m_duration);
        }
    }
}
