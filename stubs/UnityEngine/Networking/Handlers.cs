// Stand-in for Unity's UnityEngine.Networking.DownloadHandler, DownloadHandlerBuffer, UploadHandler and UploadHandlerRaw (engine not available here).
namespace UnityEngine.Networking
{
    /// <summary>Receives a request's body; text is that body as UTF-8.</summary>
    public class DownloadHandler
    {
        internal volatile byte[] received;

        public string text
        {
            get { return received == null ? string.Empty : AssetReader.DecodeText(received); }
        }
    }

    /// <summary>Keeps the whole body in memory.</summary>
    public class DownloadHandlerBuffer : DownloadHandler
    {
    }

    /// <summary>Sends a request's body.</summary>
    public class UploadHandler
    {
        internal byte[] payload;
    }

    /// <summary>Sends the bytes given.</summary>
    public class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data)
        {
            payload = data;
        }
    }
}
