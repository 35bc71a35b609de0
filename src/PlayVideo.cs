using UnityEngine;

// Marker component that TrackableEventHandlerForLy adds to its camera object; it does nothing itself.
public class PlayVideo : MonoBehaviour
{
}
