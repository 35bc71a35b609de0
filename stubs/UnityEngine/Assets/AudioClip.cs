// Stand-in for Unity's UnityEngine.AudioClip (engine not available here).
namespace UnityEngine
{
    /// <summary>A silent clip: its name and length; no sound is decoded or played.</summary>
    public class AudioClip : Object
    {
        private AudioClip()
        {
        }

        /// <summary>Length in seconds.</summary>
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            AudioClip clip = new AudioClip();
            clip.name = name;
            clip.length = frequency > 0 ? (float)lengthSamples / frequency : 0f;
            return clip;
        }
    }
}
