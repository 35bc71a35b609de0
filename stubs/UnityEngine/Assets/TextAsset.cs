// Stand-in for Unity's UnityEngine.TextAsset (engine not available here).
namespace UnityEngine
{
    /// <summary>A text or binary file from a bundle or Resources: its bytes, and those bytes as UTF-8 text.</summary>
    public class TextAsset : Object
    {
        private readonly byte[] data;

        internal TextAsset(byte[] bytes)
        {
            data = bytes ?? new byte[0];
        }

        public string text
        {
            get { return AssetReader.DecodeText(data); }
        }

        public byte[] bytes
        {
            get { return data; }
        }
    }
}
