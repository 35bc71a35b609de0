// Stand-in for Unity's UnityEngine.UI.Graphic and MaskableGraphic (engine not available here): state only, nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        private Color m_Color = new Color(1f, 1f, 1f, 1f);

        public virtual Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        public bool raycastTarget { get; set; } = true;

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }

        /// <summary>The nearest Canvas on this object or above it, or null.</summary>
        public Canvas canvas
        {
            get { return GetComponentInParent<Canvas>(); }
        }

        /// <summary>The texture drawn, when there is one.</summary>
        public virtual Texture mainTexture
        {
            get { return null; }
        }

        /// <summary>Sizes the rect to the graphic's own content; plain graphics have none.</summary>
        public virtual void SetNativeSize()
        {
        }

        // Nothing is drawn here, so there is nothing to rebuild.
        public virtual void SetAllDirty()
        {
        }

        public virtual void SetVerticesDirty()
        {
        }

        // Sets anchorMax to anchorMin and the size to the given one, as Unity's SetNativeSize does.
        internal void SizeTo(float width, float height)
        {
            RectTransform rt = rectTransform;
            if (rt == null)
            {
                return;
            }
            rt.anchorMax = rt.anchorMin;
            rt.sizeDelta = new Vector2(width, height);
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
        public bool maskable { get; set; } = true;
    }
}
