// Stand-in for the ScrollSnapRect UI script (an outside scroll-snapping helper): a plain component, as nothing calls its members.
using UnityEngine;

public class ScrollSnapRect : MonoBehaviour
{
}
