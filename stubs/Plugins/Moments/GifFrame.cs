// Stand-in for the Moments plugin's encoder (Moments.Encoder.GifFrame); the plugin is not available here.
using UnityEngine;

namespace Moments.Encoder
{
    /// <summary>
    /// One captured frame: its size and its pixels in Unity's order (bottom row first).
    /// </summary>
    public class GifFrame
    {
        public int Width;
        public int Height;
        public Color32[] Data;
    }
}
