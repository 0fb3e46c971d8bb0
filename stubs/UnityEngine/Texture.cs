// Stand-in for UnityEngine.Texture and Texture2D: size and pixel data only, nothing is drawn.
using System;

namespace UnityEngine
{
    public class Texture : Object
    {
        internal int texWidth, texHeight;
        public virtual int width { get { return texWidth; } set { texWidth = value; } }
        public virtual int height { get { return texHeight; } set { texHeight = value; } }
    }

    public class Texture2D : Texture
    {
        Color32[] pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            texWidth = width;
            texHeight = height;
            this.format = format;
            pixels = new Color32[Math.Max(0, width * height)];
        }

        public TextureFormat format { get; private set; }
        public byte[] rawData { get; private set; }

        public bool Resize(int width, int height)
        {
            texWidth = width;
            texHeight = height;
            pixels = new Color32[Math.Max(0, width * height)];
            return true;
        }

        // Keeps the encoded bytes and reads the size from a PNG or JPEG header; anything else is an 8x8 placeholder, as Unity gives.
        public bool LoadImage(byte[] data) { return LoadImage(data, false); }
        /// <summary>
        /// markNonReadable is ignored here; in Unity, true drops the CPU-side copy after upload so
        /// the pixels can no longer be read back.
        /// </summary>
        public bool LoadImage(byte[] data, bool markNonReadable)
        {
            rawData = data;
            int w, h;
            bool ok = ReadSize(data, out w, out h);
            // The pixel array is only reallocated, which leaves every pixel transparent black;
            // Unity decodes the image into it.
            Resize(ok ? w : 8, ok ? h : 8);
            return ok;
        }

        static bool ReadSize(byte[] d, out int w, out int h)
        {
            w = h = 0;
            if (d == null) return false;
            if (d.Length >= 24 && d[0] == 0x89 && d[1] == (byte)'P' && d[2] == (byte)'N' && d[3] == (byte)'G')
            {
                w = (d[16] << 24) | (d[17] << 16) | (d[18] << 8) | d[19];
                h = (d[20] << 24) | (d[21] << 16) | (d[22] << 8) | d[23];
                return w > 0 && h > 0;
            }
            if (d.Length > 4 && d[0] == 0xFF && d[1] == 0xD8)
            {
                int i = 2;
                while (i + 9 < d.Length && d[i] == 0xFF)
                {
                    byte marker = d[i + 1];
                    int len = (d[i + 2] << 8) | d[i + 3];
                    if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                    {
                        h = (d[i + 5] << 8) | d[i + 6];
                        w = (d[i + 7] << 8) | d[i + 8];
                        return w > 0 && h > 0;
                    }
                    i += 2 + len;
                }
            }
            return false;
        }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { texWidth = width; texHeight = height; this.depth = depth; }
        public int depth { get; set; }
    }

    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12, BGRA32 = 14 }
}
