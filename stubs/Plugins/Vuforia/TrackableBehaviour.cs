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

        // Set in the scene for a target placed there, and by the dataset that binds or makes it.
        [SerializeField]
        protected string mTrackableName = string.Empty;

        public string TrackableName { get { return mTrackableName; } internal set { mTrackableName = value; } }

        internal bool IsBound { get; set; }

        private Status mStatus = Status.UNKNOWN;

        public void RegisterTrackableEventHandler(ITrackableEventHandler trackableEventHandler)
        {
            if (trackableEventHandler != null && !mHandlers.Contains(trackableEventHandler))
            {
                mHandlers.Add(trackableEventHandler);
            }
        }

        /// <summary>
        /// Host stand-in call: the target's new status, passed as (previous, new) to every registered
        /// handler in the order they registered. Handlers that are destroyed components are skipped.
        /// </summary>
        public void SetStatus(Status newStatus)
        {
            Status previousStatus = mStatus;
            mStatus = newStatus;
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
    }

    public abstract class DataSetTrackableBehaviour : TrackableBehaviour
    {
    }

    public class ImageTargetBehaviour : DataSetTrackableBehaviour
    {
    }

    public abstract class CylinderTargetAbstractBehaviour : DataSetTrackableBehaviour
    {
        public float TopDiameter { get; internal set; }
        public float BottomDiameter { get; internal set; }
        public float SideLength { get; internal set; }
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
