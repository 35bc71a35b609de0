// Stand-in for Unity's UnityEngine.UI.Image and RawImage (engine not available here): state only, nothing is drawn.
namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
        public enum Type
        {
            Simple = 0,
            Sliced = 1,
            Tiled = 2,
            Filled = 3,
        }

        private float m_FillAmount = 1f;

        public Sprite sprite { get; set; }

        private Sprite m_OverrideSprite;

        /// <summary>Shown instead of sprite when set; reads back the sprite shown.</summary>
        public Sprite overrideSprite
        {
            get { return m_OverrideSprite != null ? m_OverrideSprite : sprite; }
            set { m_OverrideSprite = value; }
        }

        public Type type { get; set; } = Type.Simple;

        public bool preserveAspect { get; set; }

        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp(value, 0f, 1f); }
        }

        public override Texture mainTexture
        {
            get
            {
                Sprite shown = overrideSprite;
                return shown != null ? shown.texture : null;
            }
        }

        /// <summary>Sizes the rect to the shown sprite's pixel size; without a sprite nothing changes.</summary>
        public override void SetNativeSize()
        {
            Sprite shown = overrideSprite;
            if (shown == null)
            {
                return;
            }
            SizeTo(shown.rect.width, shown.rect.height);
        }
    }

    public class RawImage : MaskableGraphic
    {
        private Texture m_Texture;

        public Texture texture
        {
            get { return m_Texture; }
            set { m_Texture = value; }
        }

        public Rect uvRect { get; set; } = new Rect(0f, 0f, 1f, 1f);

        public override Texture mainTexture
        {
            get { return m_Texture; }
        }

        /// <summary>Sizes the rect to the part of the texture shown (its size times uvRect's); without a texture nothing changes.</summary>
        public override void SetNativeSize()
        {
            if (m_Texture == null)
            {
                return;
            }
            Rect uv = uvRect;
            SizeTo(Mathf.Round(m_Texture.width * uv.width), Mathf.Round(m_Texture.height * uv.height));
        }
    }
}
