using UnityEngine;
using Vuforia;

/// <summary>
/// Shows renderers and colliders under this target when Vuforia reports it detected or tracked,
/// hides them otherwise, and resumes or pauses the video under it.
/// </summary>
public class TrackableEventHandler : MonoBehaviour,
                                     ITrackableEventHandler
{
    #region PRIVATE_MEMBER_VARIABLES
 
    private TrackableBehaviour mTrackableBehaviour;
	private bool mHasBeenFound = false;
	private bool mLostTracking = false;
	private float mSecondsSinceLost = 0.0f;
	
	#endregion // PRIVATE_MEMBER_VARIABLES

    #region UNTIY_MONOBEHAVIOUR_METHODS

    void Start()
    {
        mTrackableBehaviour = GetComponent<TrackableBehaviour>();
        if (mTrackableBehaviour)
        {
            mTrackableBehaviour.RegisterTrackableEventHandler(this);
        }

		// Hides the content until the first found event. The log inside needs a TrackableBehaviour
		// on this object.
		OnTrackingLost();
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Pause a video directly after it was lost although still displaying a target
		// This is to handle an edge case where tracking is lost after pausing fullscreen playback
		// The result would be that the video was still displayed (because old target was visible)
		// But in reality video was already paused
		
		if (mHasBeenFound && mLostTracking)
		{	
			// The video is paused once, more than 2 seconds after loss, and only if the target was
			// found before. Finding it again within that time clears mLostTracking, so playback
			// goes on. The timer grows after the check, so the pause lands on the frame after it
			// passes 2.
			if (mSecondsSinceLost > 2.0f)
			{
				VideoPlaybackBehaviour videoPlayer = this.GetComponentInChildren<VideoPlaybackBehaviour>();
				if (videoPlayer != null
					&& videoPlayer.CurrentState == VideoPlayerHelper.MediaState.PLAYING)
				{
					// Pause the video (directly in the video player, not through the VideoPlaybackBehaviour)
					videoPlayer.VideoPlayer.Pause();
				}
				// Stops further checks until the next loss.
				mLostTracking = false;
			}
			mSecondsSinceLost += Time.deltaTime;
		}
	}
	
    #endregion // UNTIY_MONOBEHAVIOUR_METHODS

    #region PUBLIC_METHODS

    /// <summary>
    /// Implementation of the ITrackableEventHandler function called when the
    /// tracking state changes.
    /// </summary>
    public void OnTrackableStateChanged(
                                    TrackableBehaviour.Status previousStatus,
                                    TrackableBehaviour.Status newStatus)
    {
        // Every other status counts as lost.
        if (newStatus == TrackableBehaviour.Status.DETECTED ||
            newStatus == TrackableBehaviour.Status.TRACKED ||
            newStatus == TrackableBehaviour.Status.EXTENDED_TRACKED)
        {
            OnTrackingFound();
        }
        else
        {
            OnTrackingLost();
        }
    }

    #endregion // PUBLIC_METHODS

    #region PRIVATE_METHODS

    private void OnTrackingFound()
    {
        Renderer[] rendererComponents = GetComponentsInChildren<Renderer>();
        Collider[] colliderComponents = GetComponentsInChildren<Collider>();

        // Enable rendering:
        foreach (Renderer component in rendererComponents)
        {
            component.enabled = true;
        }

        // Enable colliders:
        foreach (Collider component in colliderComponents)
        {
            component.enabled = true;
        }

        Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " found");
		
		// If the player was playing, resume playback
        VideoPlaybackBehaviour videoPlayer = this.GetComponentInChildren<VideoPlaybackBehaviour>();
        // Only autoplay videos that can render to a texture resume here.
        if (videoPlayer != null
		    && videoPlayer.AutoPlay && videoPlayer.VideoPlayer.IsPlayableOnTexture())
		{
		    // PAUSED, READY and STOPPED resume from the current position, REACHED_END restarts
		    // from 0, and any other state is left as it is.
		    VideoPlayerHelper.MediaState state = videoPlayer.VideoPlayer.GetStatus();
		    if (state == VideoPlayerHelper.MediaState.PAUSED
			    || state == VideoPlayerHelper.MediaState.READY
				|| state == VideoPlayerHelper.MediaState.STOPPED)
			{
				// Check if there's another video currently playing, if so we have to pause it because we only allow one video at a time
				PauseOtherVideos(videoPlayer);
				
				// Play the video
		        videoPlayer.VideoPlayer.Play(false, videoPlayer.VideoPlayer.GetCurrentPosition());
		    }
			else if (state == VideoPlayerHelper.MediaState.REACHED_END)
			{
				// Check if there's another video currently playing, if so we have to pause it because we only allow one video at a time
				PauseOtherVideos(videoPlayer);
				
				// Play the video
				videoPlayer.VideoPlayer.Play(false, 0);
			}
		}
		
		// Arms the delayed pause in Update only after a first find.
		mHasBeenFound = true;
		mLostTracking = false;
    }

    private void OnTrackingLost()
    {
        Renderer[] rendererComponents = GetComponentsInChildren<Renderer>();
        Collider[] colliderComponents = GetComponentsInChildren<Collider>();

        // Disable rendering:
        foreach (Renderer component in rendererComponents)
        {
            component.enabled = false;
        }

        // Disable colliders:
        foreach (Collider component in colliderComponents)
        {
            component.enabled = false;
        }
		
        Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " lost");
		
		mLostTracking = true;
		mSecondsSinceLost = 0;
    }
	
	
	// Pause all other video players except the one specified
	void PauseOtherVideos(VideoPlaybackBehaviour currentVideo)
	{
		// Go through all video playback behaviours
		VideoPlaybackBehaviour[] videoPlaybackBehaviours = (VideoPlaybackBehaviour[])FindObjectsOfType(typeof(VideoPlaybackBehaviour));
		// Checks every active playback behaviour in the scene on each find.
		foreach (VideoPlaybackBehaviour video in videoPlaybackBehaviours)
		{
			if (video != currentVideo && video.CurrentState == VideoPlayerHelper.MediaState.PLAYING)
			{
				// Pause the video (directly in the video player, not through the VideoPlaybackBehaviour)
				video.VideoPlayer.Pause();
			}
		}
	}
	
    #endregion // PRIVATE_METHODS
}   
