// Stand-in for the Vuforia SDK's trackable behaviours (no image recognition): the host reports each target's status.
using System.Collections.Generic;
using UnityEngine;

namespace Vuforia
{
    public interface ITrackableEventHandler
    {
        void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus);
    }

    /// <summary>
    /// A target in the scene. Nothing recognises images here: the host calls SetStatus with what the camera
    /// would see, and every registered handler hears of the change.
    /// </summary>
    public abstract class TrackableBehaviour : MonoBehaviour
    {
        public enum Status
        {
            NOT_FOUND = -1,
            UNKNOWN = 0,
            UNDEFINED = 1,
            DETECTED = 2,
            TRACKED = 3,
            EXTENDED_TRACKED = 4,
            LIMITED = 5
        }

        private readonly List<ITrackableEventHandler> mHandlers = new List<ITrackableEventHandler>();

        public string TrackableName { get; private set; } = string.Empty;

        public Status CurrentStatus { get; private set; } = Status.UNKNOWN;

        public void RegisterTrackableEventHandler(ITrackableEventHandler trackableEventHandler)
        {
            if (trackableEventHandler != null && !mHandlers.Contains(trackableEventHandler))
            {
                mHandlers.Add(trackableEventHandler);
            }
        }

        public bool UnregisterTrackableEventHandler(ITrackableEventHandler trackableEventHandler)
        {
            return mHandlers.Remove(trackableEventHandler);
        }

        /// <summary>
        /// Host stand-in call: the target's new status, passed as (previous, new) to every registered
        /// handler in the order they registered. Handlers that are destroyed components are skipped.
        /// </summary>
        public void SetStatus(Status newStatus)
        {
            Status previousStatus = CurrentStatus;
            CurrentStatus = newStatus;
            foreach (ITrackableEventHandler handler in mHandlers.ToArray())
            {
                Object handlerObject = handler as Object;
                if (!ReferenceEquals(handlerObject, null) && handlerObject == null)
                {
                    continue;
                }
                handler.OnTrackableStateChanged(previousStatus, newStatus);
            }
        }

        internal void SetTrackableName(string trackableName)
        {
            TrackableName = trackableName ?? string.Empty;
        }
    }

    public abstract class DataSetTrackableBehaviour : TrackableBehaviour
    {
        /// <summary>
        /// The dataset file this target came from.
        /// </summary>
        public string DataSetPath { get; private set; } = string.Empty;

        internal void Init(string trackableName, string dataSetPath)
        {
            SetTrackableName(trackableName);
            DataSetPath = dataSetPath ?? string.Empty;
        }
    }

    public class ImageTargetBehaviour : DataSetTrackableBehaviour
    {
        private Vector2 mSize;

        /// <summary>
        /// Width and height from the dataset's size attribute.
        /// </summary>
        public Vector2 GetSize()
        {
            return mSize;
        }

        internal void SetSize(Vector2 size)
        {
            mSize = size;
        }
    }

    public abstract class CylinderTargetAbstractBehaviour : DataSetTrackableBehaviour
    {
        public float TopDiameter { get; private set; }
        public float BottomDiameter { get; private set; }
        public float SideLength { get; private set; }

        internal void SetSizes(float topDiameter, float bottomDiameter, float sideLength)
        {
            TopDiameter = topDiameter;
            BottomDiameter = bottomDiameter;
            SideLength = sideLength;
        }
    }

    public class CylinderTargetBehaviour : CylinderTargetAbstractBehaviour
    {
    }

    /// <summary>
    /// Base of the app's WordBehaviour. No word recognition here, so it adds nothing.
    /// </summary>
    public class WordAbstractBehaviour : TrackableBehaviour
    {
    }
}
