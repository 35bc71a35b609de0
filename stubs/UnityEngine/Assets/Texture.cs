// Stand-in for Unity's UnityEngine.Texture, Texture2D, TextureFormat and RenderTexture (engine not available here).
using System;
using System.IO;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
    public enum TextureFormat
    {
        RGB24 = 3,
        RGBA32 = 4,
    }

    /// <summary>Base of the textures: a size and a name, nothing drawn.</summary>
    public class Texture : Object
    {
        public int width { get; protected set; }

        public int height { get; protected set; }
    }

    /// <summary>
    /// Pixels kept as RGBA bytes, rows from the bottom up as in Unity (the first pixel is the lower
    /// left corner). PNG and JPG are decoded with StbImageSharp and encoded with StbImageWriteSharp.
    /// </summary>
    public class Texture2D : Texture
    {
        private Color32[] pixels;
        private TextureFormat format;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            if (width <= 0 || height <= 0)
            {
                throw new ArgumentException("Texture2D: width and height must be greater than zero.");
            }
            format = textureFormat;
            this.width = width;
            this.height = height;
            pixels = new Color32[width * height];
        }

        /// <summary>Decodes PNG or JPG bytes; the texture takes the image's size. False for bad data.</summary>
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length == 0)
            {
                return false;
            }
            ImageResult image;
            try
            {
                image = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
            }
            catch (Exception)
            {
                return false;
            }
            if (image == null || image.Data == null || image.Width <= 0 || image.Height <= 0)
            {
                return false;
            }
            int w = width = image.Width;
            int h = height = image.Height;
            format = TextureFormat.RGBA32;
            pixels = new Color32[w * h];
            for (int y = 0; y < h; y++)
            {
                int src = (h - 1 - y) * w * 4;   // decoded rows run top down
                for (int x = 0; x < w; x++)
                {
                    int i = src + x * 4;
                    pixels[y * w + x] = new Color32(image.Data[i], image.Data[i + 1], image.Data[i + 2], image.Data[i + 3]);
                }
            }
            return true;
        }

        public byte[] EncodeToPNG()
        {
            bool alpha = format != TextureFormat.RGB24;
            using (MemoryStream ms = new MemoryStream())
            {
                new ImageWriter().WritePng(TopDownBytes(alpha), width, height,
                    alpha ? StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha : StbImageWriteSharp.ColorComponents.RedGreenBlue, ms);
                return ms.ToArray();
            }
        }

        /// <summary>At Unity's default quality, 75.</summary>
        public byte[] EncodeToJPG()
        {
            using (MemoryStream ms = new MemoryStream())
            {
                new ImageWriter().WriteJpg(TopDownBytes(false), width, height, StbImageWriteSharp.ColorComponents.RedGreenBlue, ms, 75);
                return ms.ToArray();
            }
        }

        // Pixels as bytes with rows from the top down, as image files store them.
        private byte[] TopDownBytes(bool alpha)
        {
            int w = width;
            int h = height;
            int comp = alpha ? 4 : 3;
            byte[] bytes = new byte[w * h * comp];
            for (int y = 0; y < h; y++)
            {
                int dst = (h - 1 - y) * w * comp;
                for (int x = 0; x < w; x++)
                {
                    Color32 c = pixels[y * w + x];
                    int i = dst + x * comp;
                    bytes[i] = c.r;
                    bytes[i + 1] = c.g;
                    bytes[i + 2] = c.b;
                    if (alpha)
                    {
                        bytes[i + 3] = c.a;
                    }
                }
            }
            return bytes;
        }

        public Color32[] GetPixels32()
        {
            return (Color32[])pixels.Clone();
        }

        public void SetPixels32(Color32[] colors)
        {
            if (colors == null || colors.Length != pixels.Length)
            {
                throw new ArgumentException("SetPixels32: the array must hold width * height colors.");
            }
            colors.CopyTo(pixels, 0);
        }

        /// <summary>
        /// Reads the rectangle from the active render target into this texture at destX, destY.
        /// Nothing is rendered here, so the pixels read are black and opaque.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            ReadPixels(source, destX, destY, true);
        }

        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
        {
            int rw = (int)source.width;
            int rh = (int)source.height;
            Color32 blank = new Color32(0, 0, 0, 255);
            for (int y = Math.Max(0, destY); y < Math.Min(height, destY + rh); y++)
            {
                for (int x = Math.Max(0, destX); x < Math.Min(width, destX + rw); x++)
                {
                    pixels[y * width + x] = blank;
                }
            }
        }

        /// <summary>Uploads to the GPU in Unity; nothing to do here.</summary>
        public void Apply()
        {
        }
    }

    /// <summary>A render target of a size; nothing is drawn into it.</summary>
    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>The target ReadPixels reads from (null = the screen).</summary>
        public static RenderTexture active { get; set; }

        /// <summary>Frees the GPU memory in Unity; nothing is held here.</summary>
        public void Release()
        {
        }
    }
}
