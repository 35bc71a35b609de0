using UnityEngine;
using Vuforia;
using LuaInterface;


/// <summary>
/// Same show, hide and video handling as TrackableEventHandler. It also calls the Lua
/// YLVuforiaManager on find and on loss with this object's name, and turns the camera filter set up
/// by PrepareForLy on or off.
/// </summary>
public class TrackableEventHandlerForLy : MonoBehaviour,
                                     ITrackableEventHandler
{
    #region PRIVATE_MEMBER_VARIABLES

    private TrackableBehaviour mTrackableBehaviour;
	private bool mHasBeenFound = false;
	private bool mLostTracking = false;
	private float mSecondsSinceLost = 0.0f;
    private GameObject cam;
	
	#endregion // PRIVATE_MEMBER_VARIABLES

    #region UNTIY_MONOBEHAVIOUR_METHODS

    /// <summary>
    /// Set on each find; a loss pauses this video at once, apart from the delayed pause in Update.
    /// </summary>
    private VideoPlaybackBehaviour video;
    void Start()
    {
        mTrackableBehaviour = GetComponent<TrackableBehaviour>();
        if (mTrackableBehaviour)
        {
            mTrackableBehaviour.RegisterTrackableEventHandler(this);
        }

		// Runs before any find, so Lua also gets OnLostTrackable at start when the Lua state
		// exists; video is still null here, so nothing is paused.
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
			// The video is paused once, more than 2 seconds after loss, and only after a first
			// find; finding the target again within that time cancels it.
			if (mSecondsSinceLost > 2.0f)
			{
				VideoPlaybackBehaviour videoPlayer = this.GetComponentInChildren<VideoPlaybackBehaviour>();
				if (videoPlayer != null
					&& videoPlayer.CurrentState == VideoPlayerHelper.MediaState.PLAYING)
				{
					// Pause the video (directly in the video player, not through the VideoPlaybackBehaviour)
					videoPlayer.VideoPlayer.Pause();
				}
				mLostTracking = false;
			}
			mSecondsSinceLost += Time.deltaTime;
		}
	}

    #endregion // UNTIY_MONOBEHAVIOUR_METHODS

    /// <summary>
    /// Needs a DefaultTrackableEventHandler on this object and the AR/ARCamera/Camera hierarchy.
    /// Until it runs, cam is null and ControllCameraFilter does nothing. Each call adds another
    /// PlayVideo and another filter.
    /// </summary>
    public void PrepareForLy() 
    {
        //switch off Default's behaviour
        GetComponent<DefaultTrackableEventHandler>().enabled=false;
        var cameraObj=GameObject.Find("AR").transform.FindChild("ARCamera").gameObject;

        cameraObj.AddComponent<PlayVideo>();

        cam = cameraObj.transform.FindChild("Camera").gameObject;
        var filter = cam.AddComponent<CameraFilterPack_Drawing_Manga_Flash_Color>();
        // Added disabled; only a find with an autoplay video turns it on.
        filter.enabled = false;
    }

    public void ControllCameraFilter(bool isActive)
    {
        if (cam == null)
            return;
        // Toggles the first filter of this type on cam.
        var filter = cam.GetComponent<CameraFilterPack_Drawing_Manga_Flash_Color>();
        filter.enabled = isActive;
    }

    #region PUBLIC_METHODS

    /// <summary>
    /// Implementation of the ITrackableEventHandler function called when the
    /// tracking state changes.
    /// </summary>
    public void OnTrackableStateChanged(
                                    TrackableBehaviour.Status previousStatus,
                                    TrackableBehaviour.Status newStatus)
    {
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


        if (LuaClient.GetMainState() != null)
        {
            // The Lua function is fetched and disposed on every event, so no reference is held
            // between events.
            LuaFunction funcOnTrackable = LuaClient.GetMainState().GetFunction("YLVuforiaManager.OnTrackable", true);
            funcOnTrackable.Call(gameObject.name);
            funcOnTrackable.Dispose();
            funcOnTrackable = null;
        }
		
		// If the player was playing, resume playback
        video = this.GetComponentInChildren<VideoPlaybackBehaviour>();
        // The filter turns on whenever an autoplay video exists under the target, even if it
        // cannot yet play on a texture.
        if (video != null && video.AutoPlay)
		{
            if (video.VideoPlayer.IsPlayableOnTexture())
            {
                VideoPlayerHelper.MediaState state = video.VideoPlayer.GetStatus();
                if (state == VideoPlayerHelper.MediaState.PAUSED
                    || state == VideoPlayerHelper.MediaState.READY
                    || state == VideoPlayerHelper.MediaState.STOPPED)
                {
                    // Check if there's another video currently playing, if so we have to pause it because we only allow one video at a time
                    PauseOtherVideos(video);

                    // Play the video
                    video.VideoPlayer.Play(false, video.VideoPlayer.GetCurrentPosition());
                }
                else if (state == VideoPlayerHelper.MediaState.REACHED_END)
                {
                    // Check if there's another video currently playing, if so we have to pause it because we only allow one video at a time
                    PauseOtherVideos(video);

                    // Play the video
                    video.VideoPlayer.Play(false, 0);
                }
            }
            ControllCameraFilter(true);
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

        if (LuaClient.GetMainState() != null)
        {
            LuaFunction funcOnLostTrackable = LuaClient.GetMainState().GetFunction("YLVuforiaManager.OnLostTrackable", true);
            funcOnLostTrackable.Call(gameObject.name);
            funcOnLostTrackable.Dispose();
            funcOnLostTrackable = null;
        }


        // Pauses the video seen at the last find at once, whatever its AutoPlay setting, and turns
        // the filter off with it.
        if (video != null)
        {
            video.VideoPlayer.Pause();
            ControllCameraFilter(false);
        }


		mLostTracking = true;
		mSecondsSinceLost = 0;
    }
	
	
	// Pause all other video players except the one specified
	void PauseOtherVideos(VideoPlaybackBehaviour currentVideo)
	{
		// Go through all video playback behaviours
		VideoPlaybackBehaviour[] videoPlaybackBehaviours = (VideoPlaybackBehaviour[])FindObjectsOfType(typeof(VideoPlaybackBehaviour));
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
