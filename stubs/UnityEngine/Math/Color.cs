// Stand-in for Unity's UnityEngine.Color (engine not available here).
namespace UnityEngine
{
    /// <summary>
    /// Defines only clear and red, while Unity's Color has many more named colors and arithmetic
    /// operators.
    /// </summary>
    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color clear { get { return new Color(0f, 0f, 0f, 0f); } }
        public static Color red { get { return new Color(1f, 0f, 0f, 1f); } }
    }
}
