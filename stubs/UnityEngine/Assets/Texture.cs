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
        ARGB32 = 5,
    }

    /// <summary>Base of the textures: a size and a name, nothing drawn.</summary>
    public class Texture : Object
    {
        public virtual int width { get; set; }

        public virtual int height { get; set; }
    }

    /// <summary>
    /// Pixels kept as RGBA bytes, rows from the bottom up as in Unity (GetPixel(0, 0) is the lower
    /// left corner). PNG and JPG are decoded with StbImageSharp and encoded with StbImageWriteSharp.
    /// </summary>
    public class Texture2D : Texture
    {
        private Color32[] pixels;
        private int w;
        private int h;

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
            w = width;
            h = height;
            pixels = new Color32[width * height];
            // Unity leaves a new texture's contents unset; here they start opaque when there is no alpha.
            if (format == TextureFormat.RGB24)
            {
                Fill(new Color32(0, 0, 0, 255));
            }
        }

        public TextureFormat format { get; private set; }

        public override int width
        {
            get { return w; }
            set { throw new NotSupportedException("Texture2D.width can't be set; use LoadImage or a new texture."); }
        }

        public override int height
        {
            get { return h; }
            set { throw new NotSupportedException("Texture2D.height can't be set; use LoadImage or a new texture."); }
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
            w = image.Width;
            h = image.Height;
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
                new ImageWriter().WritePng(TopDownBytes(alpha), w, h,
                    alpha ? StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha : StbImageWriteSharp.ColorComponents.RedGreenBlue, ms);
                return ms.ToArray();
            }
        }

        public byte[] EncodeToJPG()
        {
            return EncodeToJPG(75);
        }

        public byte[] EncodeToJPG(int quality)
        {
            quality = Math.Max(1, Math.Min(100, quality));
            using (MemoryStream ms = new MemoryStream())
            {
                new ImageWriter().WriteJpg(TopDownBytes(false), w, h, StbImageWriteSharp.ColorComponents.RedGreenBlue, ms, quality);
                return ms.ToArray();
            }
        }

        // Pixels as bytes with rows from the top down, as image files store them.
        private byte[] TopDownBytes(bool alpha)
        {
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
            for (int i = 0; i < colors.Length; i++)
            {
                pixels[i] = Fix(colors[i]);
            }
        }

        public Color GetPixel(int x, int y)
        {
            // Coordinates outside the texture are clamped.
            x = Math.Max(0, Math.Min(w - 1, x));
            y = Math.Max(0, Math.Min(h - 1, y));
            return ToColor(pixels[y * w + x]);
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= w || y >= h)
            {
                return;
            }
            pixels[y * w + x] = Fix(ToColor32(color));
        }

        public Color[] GetPixels()
        {
            Color[] colors = new Color[pixels.Length];
            for (int i = 0; i < pixels.Length; i++)
            {
                colors[i] = ToColor(pixels[i]);
            }
            return colors;
        }

        public void SetPixels(Color[] colors)
        {
            if (colors == null || colors.Length != pixels.Length)
            {
                throw new ArgumentException("SetPixels: the array must hold width * height colors.");
            }
            for (int i = 0; i < colors.Length; i++)
            {
                pixels[i] = Fix(ToColor32(colors[i]));
            }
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
            for (int y = Math.Max(0, destY); y < Math.Min(h, destY + rh); y++)
            {
                for (int x = Math.Max(0, destX); x < Math.Min(w, destX + rw); x++)
                {
                    pixels[y * w + x] = blank;
                }
            }
        }

        /// <summary>Uploads to the GPU in Unity; nothing to do here.</summary>
        public void Apply()
        {
        }

        private void Fill(Color32 c)
        {
            for (int i = 0; i < pixels.Length; i++)
            {
                pixels[i] = c;
            }
        }

        // A texture without alpha keeps every pixel opaque.
        private Color32 Fix(Color32 c)
        {
            if (format == TextureFormat.RGB24)
            {
                c.a = 255;
            }
            return c;
        }

        private static Color ToColor(Color32 c)
        {
            return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
        }

        private static Color32 ToColor32(Color c)
        {
            return new Color32(ToByte(c.r), ToByte(c.g), ToByte(c.b), ToByte(c.a));
        }

        private static byte ToByte(float v)
        {
            return (byte)Math.Round(Math.Max(0f, Math.Min(1f, v)) * 255f);
        }
    }

    /// <summary>A render target of a size; nothing is drawn into it.</summary>
    public class RenderTexture : Texture
    {
        private bool created;

        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
            this.depth = depth;
        }

        /// <summary>The target ReadPixels reads from (null = the screen).</summary>
        public static RenderTexture active { get; set; }

        public int depth { get; set; }

        public bool Create()
        {
            created = true;
            return true;
        }

        public bool IsCreated()
        {
            return created;
        }

        public void Release()
        {
            created = false;
        }
    }
}
