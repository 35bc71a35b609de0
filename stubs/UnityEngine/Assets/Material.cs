// Stand-in for Unity's UnityEngine.Material (engine not available here).
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A material as state: main texture, color and named float properties.</summary>
    public class Material : Object
    {
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public Material()
        {
            color = new Color(1f, 1f, 1f, 1f);
        }

        public Material(Material source) : this()
        {
            if (source != null)
            {
                name = source.name;
                mainTexture = source.mainTexture;
                color = source.color;
                foreach (KeyValuePair<string, float> pair in source.floats)
                {
                    floats[pair.Key] = pair.Value;
                }
            }
        }

        public Texture mainTexture { get; set; }

        public Color color { get; set; }

        public void SetFloat(string name, float value)
        {
            floats[name] = value;
        }

        public float GetFloat(string name)
        {
            float value;
            return floats.TryGetValue(name, out value) ? value : 0f;
        }
    }
}
