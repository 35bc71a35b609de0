// Stand-in for the Vuforia sample script DefaultTrackableEventHandler: shows a target's content while it is found.
using UnityEngine;
using Vuforia;

/// <summary>
/// Registers with the TrackableBehaviour on its object in Start; while enabled, a found target (DETECTED,
/// TRACKED or EXTENDED_TRACKED) turns on the renderers and colliders under it, any other status turns
/// them off.
/// </summary>
public class DefaultTrackableEventHandler : MonoBehaviour, ITrackableEventHandler
{
    protected TrackableBehaviour mTrackableBehaviour;

    protected virtual void Start()
    {
        mTrackableBehaviour = GetComponent<TrackableBehaviour>();
        if (mTrackableBehaviour)
        {
            mTrackableBehaviour.RegisterTrackableEventHandler(this);
        }
    }

    public void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus)
    {
        // Switched off (as TrackableEventHandlerForLy.PrepareForLy does), it leaves the content alone.
        if (!enabled)
        {
            return;
        }
        bool found = newStatus == TrackableBehaviour.Status.DETECTED
            || newStatus == TrackableBehaviour.Status.TRACKED
            || newStatus == TrackableBehaviour.Status.EXTENDED_TRACKED;
        foreach (Renderer component in GetComponentsInChildren<Renderer>(true))
        {
            component.enabled = found;
        }
        foreach (Collider component in GetComponentsInChildren<Collider>(true))
        {
            component.enabled = found;
        }
        Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + (found ? " found" : " lost"));
    }
}
