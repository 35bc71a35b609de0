using UnityEngine;

// Page-dot component that FullPageDrag holds (dotctrl); no member of it is called.
public class DotInstanceControl : MonoBehaviour
{
}
