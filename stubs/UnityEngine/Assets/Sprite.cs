// Stand-in for Unity's UnityEngine.Sprite (engine not available here).
namespace UnityEngine
{
    /// <summary>A rectangle of a texture with a pivot.</summary>
    public class Sprite : Object
    {
        private Sprite()
        {
        }

        public Texture2D texture { get; private set; }

        public Rect rect { get; private set; }

        public Vector2 pivot { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            Sprite sprite = new Sprite();
            sprite.texture = texture;
            sprite.rect = rect;
            sprite.pivot = pivot;
            if (texture != null)
            {
                sprite.name = texture.name;
            }
            return sprite;
        }
    }
}
