// Stand-in for the Vuforia SDK's VuforiaBehaviour and VideoBackgroundManager (no camera picture): starts the device stand-ins and calls back.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Vuforia
{
    /// <summary>
    /// Vuforia on the AR camera. Instance is the live one, or, when there is none yet, one added to the
    /// main camera's object (as NativeBridge.InitVuforia reads it right after activating the AR camera).
    /// Vuforia starts in Start, that is once the behaviour is active and enabled: the camera is
    /// initialised and started, the ObjectTracker made and started, then the started callbacks run.
    /// Disabling it stops the camera and enabling it starts it again; a pause does the same and calls the
    /// pause callbacks.
    /// </summary>
    public class VuforiaBehaviour : MonoBehaviour
    {
        private static VuforiaBehaviour sInstance;

        public static VuforiaBehaviour Instance
        {
            get
            {
                if (sInstance == null)
                {
                    sInstance = FindObjectOfType<VuforiaBehaviour>();
                }
                if (sInstance == null)
                {
                    Camera mainCamera = Camera.main;
                    if (mainCamera != null)
                    {
                        sInstance = mainCamera.gameObject.AddComponent<VuforiaBehaviour>();
                    }
                }
                return sInstance;
            }
        }

        private readonly List<Action> mStartedCallbacks = new List<Action>();
        private readonly List<Action<bool>> mPauseCallbacks = new List<Action<bool>>();
        private bool mStarted;

        /// <summary>
        /// True once Vuforia has started.
        /// </summary>
        public bool IsStarted
        {
            get { return mStarted; }
        }

        /// <summary>
        /// Called once Vuforia has started; at once when it already has.
        /// </summary>
        public void RegisterVuforiaStartedCallback(Action callback)
        {
            if (callback == null)
            {
                return;
            }
            if (mStarted)
            {
                callback();
            }
            else
            {
                mStartedCallbacks.Add(callback);
            }
        }

        /// <summary>
        /// Called with true when the application pauses and false when it resumes.
        /// </summary>
        public void RegisterOnPauseCallback(Action<bool> callback)
        {
            if (callback != null)
            {
                mPauseCallbacks.Add(callback);
            }
        }

        void Awake()
        {
            if (sInstance == null)
            {
                sInstance = this;
            }
        }

        void Start()
        {
            CameraDevice.Instance.Init(CameraDevice.CameraDirection.CAMERA_DEFAULT);
            CameraDevice.Instance.Start();
            TrackerManager.Instance.InitTracker<ObjectTracker>().Start();
            mStarted = true;

            Action[] callbacks = mStartedCallbacks.ToArray();
            mStartedCallbacks.Clear();
            foreach (Action callback in callbacks)
            {
                callback();
            }
        }

        void OnEnable()
        {
            if (mStarted)
            {
                CameraDevice.Instance.Start();
            }
        }

        void OnDisable()
        {
            if (mStarted)
            {
                CameraDevice.Instance.Stop();
            }
        }

        void OnApplicationPause(bool pause)
        {
            if (mStarted && isActiveAndEnabled)
            {
                if (pause)
                {
                    CameraDevice.Instance.Stop();
                }
                else
                {
                    CameraDevice.Instance.Start();
                }
            }
            foreach (Action<bool> callback in mPauseCallbacks.ToArray())
            {
                callback(pause);
            }
        }

        /// <summary>
        /// Vuforia ends with its behaviour: the tracker and its datasets go, and the camera is deinitialised.
        /// </summary>
        void OnDestroy()
        {
            if (sInstance == this)
            {
                sInstance = null;
            }
            if (mStarted)
            {
                TrackerManager.Instance.DeinitTracker<ObjectTracker>();
                CameraDevice.Instance.Deinit();
            }
        }
    }

    /// <summary>
    /// Draws the camera picture behind the scene while enabled; no picture here, so only its enabled state
    /// matters. Instance is the live one or one added beside VuforiaBehaviour.Instance.
    /// </summary>
    public class VideoBackgroundManager : MonoBehaviour
    {
        private static VideoBackgroundManager sInstance;

        public static VideoBackgroundManager Instance
        {
            get
            {
                if (sInstance == null)
                {
                    sInstance = FindObjectOfType<VideoBackgroundManager>();
                }
                if (sInstance == null)
                {
                    VuforiaBehaviour vuforia = VuforiaBehaviour.Instance;
                    if (vuforia != null)
                    {
                        sInstance = vuforia.gameObject.GetComponent<VideoBackgroundManager>();
                        if (sInstance == null)
                        {
                            sInstance = vuforia.gameObject.AddComponent<VideoBackgroundManager>();
                        }
                    }
                }
                return sInstance;
            }
        }
    }
}
