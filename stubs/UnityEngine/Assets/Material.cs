// Stand-in for Unity's UnityEngine.Material (engine not available here).
namespace UnityEngine
{
    /// <summary>A material as state: its main texture; shader properties have no effect here.</summary>
    public class Material : Object
    {
        public Material()
        {
        }

        public Material(Material source)
        {
            if (source != null)
            {
                name = source.name;
                mainTexture = source.mainTexture;
            }
        }

        public Texture mainTexture { get; set; }

        public void SetFloat(string name, float value)
        {
        }
    }
}
