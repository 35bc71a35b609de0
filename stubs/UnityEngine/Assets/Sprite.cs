// Stand-in for Unity's UnityEngine.Sprite (engine not available here).
namespace UnityEngine
{
    /// <summary>A rectangle of a texture; only its name is kept (nothing is drawn).</summary>
    public class Sprite : Object
    {
        private Sprite()
        {
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            Sprite sprite = new Sprite();
            if (texture != null)
            {
                sprite.name = texture.name;
            }
            return sprite;
        }
    }
}
