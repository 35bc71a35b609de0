// Stand-in for Unity's UnityEngine.TextAsset (engine not available here).
using System.Text;

namespace UnityEngine
{
    /// <summary>A text or binary file from a bundle or Resources: its bytes, and those bytes as UTF-8 text.</summary>
    public class TextAsset : Object
    {
        private readonly byte[] data;

        public TextAsset() : this(string.Empty)
        {
        }

        public TextAsset(string text)
        {
            data = Encoding.UTF8.GetBytes(text ?? string.Empty);
        }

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

        public override string ToString()
        {
            return text;
        }
    }
}
