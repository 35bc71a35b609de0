// Stand-in for Unity's UnityEngine.Networking.DownloadHandler, DownloadHandlerBuffer, UploadHandler and UploadHandlerRaw (engine not available here).
using System;

namespace UnityEngine.Networking
{
    /// <summary>Receives a request's body: data, and data as UTF-8 text.</summary>
    public class DownloadHandler : IDisposable
    {
        private volatile byte[] received;

        public byte[] data
        {
            get { return received; }
        }

        public string text
        {
            get { return received == null ? string.Empty : AssetReader.DecodeText(received); }
        }

        public bool isDone { get; private set; }

        internal void Receive(byte[] bytes)
        {
            received = bytes;
            isDone = true;
        }

        public void Dispose()
        {
        }
    }

    /// <summary>Keeps the whole body in memory.</summary>
    public class DownloadHandlerBuffer : DownloadHandler
    {
    }

    /// <summary>Sends a request's body.</summary>
    public class UploadHandler : IDisposable
    {
        protected byte[] payload;

        public byte[] data
        {
            get { return payload; }
        }

        /// <summary>Sent as Content-Type unless the request sets that header itself.</summary>
        public string contentType { get; set; }

        public void Dispose()
        {
        }
    }

    /// <summary>Sends the bytes given.</summary>
    public class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data)
        {
            payload = data;
            contentType = "application/octet-stream";
        }
    }
}
