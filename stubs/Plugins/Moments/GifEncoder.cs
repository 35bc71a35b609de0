// Stand-in for the Moments plugin's encoder (Moments.Encoder.GifEncoder); the encoding is done by the Sdcb.SimdCodecs.Gif package.
using System;
using System.Collections.Generic;
using System.IO;
using Sdcb.SimdCodecs.Gif;
using PackageGifEncoder = Sdcb.SimdCodecs.Gif.GifEncoder;
using UnityEngine;

namespace Moments.Encoder
{
    /// <summary>
    /// Collects frames of one size and writes them as an animated GIF file.
    /// </summary>
    public class GifEncoder
    {
        private readonly int mRepeat;
        private int mDelayMs;
        private readonly List<GifFrame> mFrames = new List<GifFrame>();

        /// <summary>
        /// repeat: -1 plays once, 0 loops for ever, n > 0 repeats n times.
        /// </summary>
        public GifEncoder(int repeat)
        {
            mRepeat = repeat;
        }

        /// <summary>
        /// Time each frame is shown, in milliseconds.
        /// </summary>
        public void SetDelay(int ms)
        {
            mDelayMs = ms;
        }

        public void AddFrame(GifFrame frame)
        {
            mFrames.Add(frame);
        }

        /// <summary>
        /// Encodes the frames and writes the file; the folder is created when missing.
        /// </summary>
        public void Finish(string path)
        {
            if (mFrames.Count == 0)
            {
                throw new InvalidOperationException("No frame to encode.");
            }

            int width = mFrames[0].Width;
            int height = mFrames[0].Height;
            TimeSpan delay = TimeSpan.FromMilliseconds(mDelayMs);
            List<GifAnimationFrame> frames = new List<GifAnimationFrame>(mFrames.Count);
            foreach (GifFrame frame in mFrames)
            {
                frames.Add(new GifAnimationFrame(ToRgbTopDown(frame), delay));
            }

            // The package counts plays: 1 plays once, 0 loops for ever, n plays n times.
            int loopCount = mRepeat < 0 ? 1 : (mRepeat == 0 ? 0 : mRepeat + 1);
            GifEncodeOptions options = new GifEncodeOptions { LoopCount = loopCount };
            byte[] bytes = PackageGifEncoder.EncodeAnimation(frames, width, height, 3, options);

            string folder = Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(folder))
            {
                Directory.CreateDirectory(folder);
            }
            File.WriteAllBytes(path, bytes);
        }

        /// <summary>
        /// Unity keeps the bottom row first; a GIF starts with the top row. Camera frames are
        /// opaque, so alpha is dropped.
        /// </summary>
        private static byte[] ToRgbTopDown(GifFrame frame)
        {
            byte[] rgb = new byte[frame.Width * frame.Height * 3];
            int i = 0;
            for (int y = frame.Height - 1; y >= 0; y--)
            {
                for (int x = 0; x < frame.Width; x++)
                {
                    Color32 c = frame.Data[y * frame.Width + x];
                    rgb[i++] = c.r;
                    rgb[i++] = c.g;
                    rgb[i++] = c.b;
                }
            }
            return rgb;
        }
    }
}
