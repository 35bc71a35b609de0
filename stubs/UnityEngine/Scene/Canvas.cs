// Stand-in for Unity's UnityEngine.Canvas (engine not available here): settings only, nothing is drawn.
namespace UnityEngine
{
    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        /// <summary>The camera a camera-space or world-space canvas is seen through; null for an overlay.</summary>
        public Camera worldCamera { get; set; }

        public int sortingOrder { get; set; }
    }
}
