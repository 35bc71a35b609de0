// Stand-in for Unity's UnityEngine.UI.Image and RawImage (engine not available here): state only, nothing is drawn.
namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }

        /// <summary>
        /// Sizes the rect to the texture's size (anchorMax set to anchorMin, as Unity does); without a
        /// texture nothing changes.
        /// </summary>
        public override void SetNativeSize()
        {
            RectTransform rt = rectTransform;
            if (texture == null || rt == null)
            {
                return;
            }
            rt.anchorMax = rt.anchorMin;
            rt.sizeDelta = new Vector2(texture.width, texture.height);
        }
    }
}
