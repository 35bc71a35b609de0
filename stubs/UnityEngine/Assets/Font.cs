// Stand-in for Unity's UnityEngine.Font (engine not available here).
namespace UnityEngine
{
    /// <summary>A font placeholder: only its name; text is not drawn here.</summary>
    public class Font : Object
    {
        public Font(string name)
        {
            this.name = name;
        }
    }
}
