// Stand-in for Unity's UnityEngine.UI.ScrollRect (engine not available here): settings and the content's scroll position, no inertia.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// The normalized positions are read from and written to content's anchoredPosition, taking the
    /// content as anchored at the view's top-left (as a scroll view's content is made): 0 is the left or
    /// bottom end, 1 the right or top end. Content no larger than the view reads 0.
    /// </summary>
    public class ScrollRect : UIBehaviour
    {
        public RectTransform content { get; set; }

        public RectTransform viewport { get; set; }

        public bool horizontal { get; set; } = true;

        public bool vertical { get; set; } = true;

        public Vector2 normalizedPosition
        {
            get { return new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition); }
            set
            {
                horizontalNormalizedPosition = value.x;
                verticalNormalizedPosition = value.y;
            }
        }

        public float horizontalNormalizedPosition
        {
            get
            {
                float hidden = Hidden(0);
                return hidden > 0f ? -content.anchoredPosition.x / hidden : 0f;
            }
            set
            {
                float hidden = Hidden(0);
                if (hidden > 0f)
                {
                    content.anchoredPosition = new Vector2(-value * hidden, content.anchoredPosition.y);
                }
            }
        }

        public float verticalNormalizedPosition
        {
            get
            {
                float hidden = Hidden(1);
                return hidden > 0f ? 1f - content.anchoredPosition.y / hidden : 0f;
            }
            set
            {
                float hidden = Hidden(1);
                if (hidden > 0f)
                {
                    content.anchoredPosition = new Vector2(content.anchoredPosition.x, (1f - value) * hidden);
                }
            }
        }

        // How much of the content lies outside the view along an axis (0 = x, 1 = y).
        private float Hidden(int axis)
        {
            RectTransform view = viewport != null ? viewport : transform as RectTransform;
            if (content == null || view == null)
            {
                return 0f;
            }
            Rect c = content.rect;
            Rect v = view.rect;
            return axis == 0 ? c.width - v.width : c.height - v.height;
        }
    }
}
