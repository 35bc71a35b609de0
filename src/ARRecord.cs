/*
 * Captures frames from the camera on the same object into a list while the state is Recording,
 * then encodes them as a GIF file on request. Update takes at most one frame per call, spaced by
 * frameRate, and ends the recording once round(maxTime * frameRate) frames are held;
 * PrematureEnding or SaveGif can end it sooner. The state field is shared by every entry point:
 * RecordeGif and SaveGif refuse to run while a save is in progress. SaveGif resizes every frame to
 * one output size, encodes them with the Moments GifEncoder and then raises its events. Capture
 * size is fixed when RecordeGif starts, so size settings must be made before that call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Moments;
using Moments.Encoder;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// GIF recorder on its camera: RecordeGif captures frames at frameRate until the maximum time is
/// full or PrematureEnding; SaveGif writes them as a GIF under persistentDataPath.
/// </summary>
public class ARRecord : MonoBehaviour
{
    private const int DefaultFrameRate = 15;
    private const int DefaultWidth = 360;
    private const float DefaultMaxTime = 3f;

    public List<GifFrame> frames = new List<GifFrame>();
    public GifImage gifImage;
    public Text waterMarkSrouceText;

    public int frameRate = DefaultFrameRate;
    // Capture size; with autoAsspect (or no height) the height follows the screen's aspect.
    public int width = DefaultWidth;
    public int height;
    public bool autoAsspect = true;
    // -1 plays once, 0 loops for ever, n > 0 repeats n times.
    public int repeat;
    // Kept for the callers; the GIF package picks its palette itself.
    public int compressQuality = 10;

    public event Action RecordDoneEvent;
    public event Action PreprocessingEvent;
    public event Action FileSavedEvent;
    public event Action<int> FileSaveProcessEvent;

    /// <summary>
    /// Seconds of recording; with the defaults, 3 s at 15 fps gives 45 frames.
    /// </summary>
    private float maxTime = DefaultMaxTime;
    private float scale = 1f;
    /// <summary>
    /// PreProcessing lasts only for the body of SaveGif, so it can be seen only from an event
    /// handler that runs during a save.
    /// </summary>
    private RecorderState state = RecorderState.Paused;
    /// <summary>
    /// Time gathered since the last capture; the remainder carries over to the next Update.
    /// </summary>
    private float elapsed;
    private int frameWidth;
    private int frameHeight;
    /// <summary>
    /// Reused across captures and rebuilt only when the frame size changes; OnDestroy releases the
    /// render texture.
    /// </summary>
    private RenderTexture renderTexture;
    private Texture2D readTexture;
    private string lastFilePath;

    /// <summary>
    /// Starts a new recording; the buffer is emptied first.
    /// </summary>
    public void RecordeGif()
    {
        if (state == RecorderState.PreProcessing)
        {
            Debug.LogWarning("ARRecord: still saving, recording refused");
            return;
        }

        // Earlier frames may have another size, and SaveGif takes its base size from frames[0], so
        // they are dropped before a new recording.
        frames.Clear();
        // Size is read once here, so changes to width, height or scale wait until the next
        // recording.
        ComputeFrameSize();
        elapsed = 0f;
        state = RecorderState.Recording;
    }

    /// <summary>
    /// Ends the recording before the maximum time is reached.
    /// </summary>
    public void PrematureEnding()
    {
        if (state != RecorderState.Recording)
        {
            return;
        }
        state = RecorderState.PrematureEnding;
        // EndRecording sets the state back to Paused before it raises RecordDoneEvent.
        EndRecording();
    }

    public void SetMaxTime(float time)
    {
        maxTime = time;
    }

    /// <summary>
    /// frameRate and maxTime are read on every Update, so they affect a recording already running;
    /// the size values apply at the next RecordeGif.
    /// </summary>
    public void SetupRecord(bool autoFixSize, int maxTime, int fps, int repeat, float scale, int width, int height)
    {
        autoAsspect = autoFixSize;
        this.maxTime = maxTime;
        frameRate = fps;
        this.repeat = repeat;
        this.scale = scale;
        this.width = width;
        this.height = height;
    }

    public void ResetParames()
    {
        frameRate = DefaultFrameRate;
        width = DefaultWidth;
        height = 0;
        autoAsspect = true;
        repeat = 0;
        compressQuality = 10;
        maxTime = DefaultMaxTime;
        scale = 1f;
    }

    public void ClearBuffer()
    {
        frames.Clear();
    }

    public string GetLastFilePath()
    {
        return lastFilePath;
    }

    /// <summary>
    /// Lays the watermark's pixels over the frame with their alpha, its lower left corner at x, y
    /// (pixels from the frame's lower left); the part outside the frame is cut off.
    /// </summary>
    public Texture2D AddWatermark(Texture2D frameImage, Texture2D watermarkImage, int x, int y)
    {
        // Both arrays are row by row from the bottom row, so a pixel at column tx, row ty is at
        // index ty * width + tx.
        Color32[] dst = frameImage.GetPixels32();
        Color32[] src = watermarkImage.GetPixels32();
        int fw = frameImage.width;
        int fh = frameImage.height;
        int ww = watermarkImage.width;
        int wh = watermarkImage.height;

        for (int j = 0; j < wh; j++)
        {
            int ty = y + j;
            if (ty < 0 || ty >= fh)
            {
                continue;
            }
            for (int i = 0; i < ww; i++)
            {
                int tx = x + i;
                if (tx < 0 || tx >= fw)
                {
                    continue;
                }
                Color32 s = src[j * ww + i];
                Color32 d = dst[ty * fw + tx];
                // Source alpha weights the mix; for a = 128, s.r = 255 and d.r = 0 the result is
                // 255 * 128 / 255 = 128, and the frame keeps the larger alpha.
                int a = s.a;
                dst[ty * fw + tx] = new Color32(
                    (byte)((s.r * a + d.r * (255 - a)) / 255),
                    (byte)((s.g * a + d.g * (255 - a)) / 255),
                    (byte)((s.b * a + d.b * (255 - a)) / 255),
                    (byte)Math.Max((int)d.a, a));
            }
        }

        frameImage.SetPixels32(dst);
        frameImage.Apply();
        return frameImage;
    }

    /// <summary>
    /// Writes the frames as a GIF of width x height (0 for a side: see below). Raises
    /// PreprocessingEvent once the frames are ready, FileSaveProcessEvent with the percentage, then
    /// FileSavedEvent; autoPlay shows the file in gifImage.
    /// </summary>
    public void SaveGif(bool autoPlay, int width, int height)
    {
        if (state == RecorderState.PreProcessing)
        {
            Debug.LogWarning("ARRecord: already saving");
            return;
        }
        // Saving while recording stops the capture, raises RecordDoneEvent and keeps the frames
        // taken so far.
        if (state == RecorderState.Recording)
        {
            EndRecording();
        }
        if (frames.Count == 0)
        {
            Debug.LogError("ARRecord: no frame to save");
            return;
        }

        // The finally block restores Paused even if encoding throws; the events after it then do
        // not run.
        state = RecorderState.PreProcessing;
        try
        {
            // A missing side follows the frames' aspect; neither given keeps the captured size.
            int outWidth = frames[0].Width;
            int outHeight = frames[0].Height;
            if (width > 0 && height > 0)
            {
                outWidth = width;
                outHeight = height;
            }
            else if (width > 0)
            {
                // Example: frames of 360x640 with width 180 give height round(180 * 640 / 360) =
                // 320.
                outHeight = Math.Max(1, (int)Math.Round((float)width * outHeight / outWidth));
                outWidth = width;
            }
            else if (height > 0)
            {
                outWidth = Math.Max(1, (int)Math.Round((float)height * outWidth / outHeight));
                outHeight = height;
            }
            List<GifFrame> prepared = new List<GifFrame>(frames.Count);
            foreach (GifFrame frame in frames)
            {
                prepared.Add(Resize(frame, outWidth, outHeight));
            }
            if (PreprocessingEvent != null)
            {
                PreprocessingEvent();
            }

            GifEncoder encoder = new GifEncoder(repeat);
            // Delay in milliseconds per frame; 15 fps gives round(66.67) = 67.
            encoder.SetDelay((int)Math.Round(1000f / Math.Max(1, frameRate)));
            for (int i = 0; i < prepared.Count; i++)
            {
                if (FileSaveProcessEvent != null)
                {
                    // Reports the share done before each frame, so 45 frames report 0 to 97; 100
                    // follows once the file is written.
                    FileSaveProcessEvent(i * 100 / prepared.Count);
                }
                encoder.AddFrame(prepared[i]);
            }

            // The millisecond timestamp makes each save a new file.
            string path = Path.Combine(Application.persistentDataPath, "GIF_" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".gif");
            encoder.Finish(path);
            lastFilePath = path;
        }
        finally
        {
            state = RecorderState.Paused;
        }

        if (FileSaveProcessEvent != null)
        {
            FileSaveProcessEvent(100);
        }
        if (FileSavedEvent != null)
        {
            FileSavedEvent();
        }
        if (autoPlay && gifImage != null)
        {
            gifImage.Play(lastFilePath);
        }
    }

    private void Update()
    {
        if (state != RecorderState.Recording)
        {
            return;
        }

        // Example: 15 fps gives an interval of about 0.067 s. Only one interval is taken per
        // Update, so when frames run slower than that, the remainder grows and every Update
        // captures.
        float interval = 1f / Math.Max(1, frameRate);
        elapsed += Time.deltaTime;
        if (elapsed < interval)
        {
            return;
        }
        elapsed -= interval;

        CaptureFrame();
        if (frames.Count >= MaxFrames())
        {
            EndRecording();
        }
    }

    private void OnDestroy()
    {
        if (renderTexture != null)
        {
            renderTexture.Release();
        }
    }

    private int MaxFrames()
    {
        // Never below one frame, so even a zero maxTime records once.
        return Math.Max(1, (int)Math.Round(maxTime * frameRate));
    }

    private void EndRecording()
    {
        state = RecorderState.Paused;
        if (RecordDoneEvent != null)
        {
            RecordDoneEvent();
        }
    }

    private void ComputeFrameSize()
    {
        // Example: width 360 on a 1080x1920 screen gives height round(360 * 1920 / 1080) = 640;
        // scale 0.5 then gives 180x320.
        int w = width > 0 ? width : Screen.width;
        int h = height;
        if (autoAsspect || h <= 0)
        {
            h = (int)Math.Round(w * (float)Screen.height / Screen.width);
        }
        // A scale of zero or below leaves the size unscaled.
        if (scale > 0f)
        {
            w = (int)Math.Round(w * scale);
            h = (int)Math.Round(h * scale);
        }
        frameWidth = Math.Max(1, w);
        frameHeight = Math.Max(1, h);
    }

    /// <summary>
    /// Renders the camera into a texture of the frame's size and keeps its pixels.
    /// </summary>
    private void CaptureFrame()
    {
        Camera cam = GetComponent<Camera>();
        if (cam == null)
        {
            Debug.LogError("ARRecord: no camera on " + name);
            // Without a camera the recording stops without raising RecordDoneEvent.
            state = RecorderState.Paused;
            return;
        }

        // renderTexture is null on the first capture, so readTexture is not touched until both
        // exist.
        if (renderTexture == null || readTexture.width != frameWidth || readTexture.height != frameHeight)
        {
            if (renderTexture != null)
            {
                renderTexture.Release();
            }
            renderTexture = new RenderTexture(frameWidth, frameHeight, 24);
            readTexture = new Texture2D(frameWidth, frameHeight);
        }

        // The camera renders into the texture, ReadPixels copies from the active render texture,
        // and then both the camera target and the active texture are restored.
        RenderTexture previous = RenderTexture.active;
        cam.targetTexture = renderTexture;
        cam.Render();
        RenderTexture.active = renderTexture;
        readTexture.ReadPixels(new Rect(0, 0, frameWidth, frameHeight), 0, 0);
        cam.targetTexture = null;
        RenderTexture.active = previous;

        GifFrame frame = new GifFrame();
        frame.Width = frameWidth;
        frame.Height = frameHeight;
        frame.Data = readTexture.GetPixels32();
        frames.Add(frame);
    }

    /// <summary>
    /// Nearest-pixel resize; the frame itself when the size already matches.
    /// </summary>
    private static GifFrame Resize(GifFrame frame, int w, int h)
    {
        if (frame.Width == w && frame.Height == h)
        {
            // The same frame object is returned, not a copy.
            return frame;
        }

        Color32[] data = new Color32[w * h];
        for (int y = 0; y < h; y++)
        {
            // Integer division maps each output pixel to a source pixel; halving 360 wide sends x
            // = 1 to source column 2.
            int sy = y * frame.Height / h;
            for (int x = 0; x < w; x++)
            {
                int sx = x * frame.Width / w;
                data[y * w + x] = frame.Data[sy * frame.Width + sx];
            }
        }

        GifFrame result = new GifFrame();
        result.Width = w;
        result.Height = h;
        result.Data = data;
        return result;
    }
}
