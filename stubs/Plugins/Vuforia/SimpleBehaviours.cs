// Stand-in for the Vuforia SDK's TurnOffBehaviour, MaskOutBehaviour and WireframeBehaviour (nothing is rendered here): plain components.
using UnityEngine;

namespace Vuforia
{
    /// <summary>
    /// Marks a target whose own mesh is not drawn at run time.
    /// </summary>
    public class TurnOffBehaviour : MonoBehaviour
    {
    }

    /// <summary>
    /// Marks a target's mesh as a mask hiding what lies behind it.
    /// </summary>
    public class MaskOutBehaviour : MonoBehaviour
    {
    }

    /// <summary>
    /// Draws a target's mesh as lines while enabled; only its enabled state matters here.
    /// </summary>
    public class WireframeBehaviour : MonoBehaviour
    {
    }
}
