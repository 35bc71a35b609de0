// Stand-in for Unity's legacy UnityEngine.WWW (engine not available here).
using System;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine.Networking;

namespace UnityEngine
{
    /// <summary>
    /// Starts fetching when made: http(s) in the background, `file://` URLs and plain paths from disk.
    /// A coroutine waits for it with `yield return www` (keepWaiting until isDone).
    /// </summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        private readonly string url;
        private readonly CancellationTokenSource cancel = new CancellationTokenSource();
        private volatile bool done;
        private volatile float progressValue;
        private WebResult result;
        private AssetBundle bundle;

        public WWW(string url)
        {
            this.url = url;
            Task<WebResult> task = WebFetch.Fetch(url, "GET", null, null, p => progressValue = p, cancel.Token);
            task.ContinueWith(t =>
            {
                result = t.Result;
                progressValue = 1f;
                done = true;
            }, TaskContinuationOptions.ExecuteSynchronously);
        }

        public bool isDone
        {
            get { return done; }
        }

        public override bool keepWaiting
        {
            get { return !done; }
        }

        public float progress
        {
            get { return progressValue; }
        }

        /// <summary>Null on success; "404 Not Found" style text for HTTP errors, or the transfer's error.</summary>
        public string error
        {
            get
            {
                if (!done)
                {
                    return null;
                }
                if (result.networkError != null)
                {
                    return result.networkError;
                }
                return result.code >= 400 ? result.code + " " + result.reason : null;
            }
        }

        public byte[] bytes
        {
            get { return done ? result.data : new byte[0]; }
        }

        public string text
        {
            get { return done ? AssetReader.DecodeText(result.data) : string.Empty; }
        }

        /// <summary>A new texture decoded from the bytes (as Unity, each read makes a new one).</summary>
        public Texture2D texture
        {
            get
            {
                Texture2D tex = new Texture2D(2, 2);
                if (!tex.LoadImage(bytes))
                {
                    // Unity gives an 8x8 placeholder when the bytes are not an image.
                    Debug.LogError("WWW.texture: the data from " + url + " is not a PNG or JPG image.");
                    tex = new Texture2D(8, 8);
                }
                return tex;
            }
        }

        /// <summary>The bytes loaded as a bundle, once.</summary>
        public AssetBundle assetBundle
        {
            get
            {
                if (bundle == null && done)
                {
                    bundle = AssetBundle.LoadFromMemory(result.data);
                }
                return bundle;
            }
        }

        public void Dispose()
        {
            cancel.Cancel();
        }
    }
}
