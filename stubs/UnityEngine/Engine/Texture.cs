// Stand-in for Unity's Texture, Texture2D and Cubemap: textures keep their pixels (bottom row first); PNG/JPG through StbImageSharp/StbImageWriteSharp.
using System;
using System.IO;

namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, R16 = 9, DXT1 = 10, DXT5 = 12, RGBA4444 = 13, BGRA32 = 14, RHalf = 15, RGHalf = 16, RGBAHalf = 17, RFloat = 18, RGFloat = 19, RGBAFloat = 20, PVRTC_RGB2 = 30, PVRTC_RGBA2 = 31, PVRTC_RGB4 = 32, PVRTC_RGBA4 = 33, ETC_RGB4 = 34, ETC2_RGB = 45, ETC2_RGBA8 = 47 }
    public enum TextureWrapMode { Repeat = 0, Clamp = 1 }
    public enum CubemapFace { Unknown = -1, PositiveX = 0, NegativeX = 1, PositiveY = 2, NegativeY = 3, PositiveZ = 4, NegativeZ = 5 }

    public class Texture : Object
    {
        internal int m_Width, m_Height;
        public virtual int width { get { return m_Width; } set { m_Width = value; } }
        public virtual int height { get { return m_Height; } set { m_Height = value; } }
        public TextureWrapMode wrapMode = TextureWrapMode.Repeat;
    }

    public class Texture2D : Texture
    {
        internal Color32[] m_Pixels;
        TextureFormat m_Format;
        bool m_Mipmap;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height, format, mipmap, false) { }
        /// <summary>
        /// linear is ignored and mipmap is only stored: a single level of pixels exists, whereas
        /// Unity allocates a full mip chain when mipmap is true.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipmap, bool linear)
        {
            m_Format = format;
            m_Mipmap = mipmap;
            Allocate(width, height);
        }

        void Allocate(int w, int h)
        {
            if (w < 0 || h < 0) throw new ArgumentException("Texture dimensions must be positive");
            m_Width = w;
            m_Height = h;
            m_Pixels = new Color32[w * h];
            if (!HasAlpha) for (int i = 0; i < m_Pixels.Length; i++) m_Pixels[i].a = 255;
        }

        bool HasAlpha { get { return m_Format != TextureFormat.RGB24 && m_Format != TextureFormat.RGB565 && m_Format != TextureFormat.DXT1 && m_Format != TextureFormat.ETC_RGB4 && m_Format != TextureFormat.ETC2_RGB && m_Format != TextureFormat.PVRTC_RGB2 && m_Format != TextureFormat.PVRTC_RGB4; } }

        Color32 Store(Color32 c) { if (!HasAlpha) c.a = 255; return c; }

        int Wrap(int v, int size)
        {
            if (size <= 0) return 0;
            if (wrapMode == TextureWrapMode.Clamp) return v < 0 ? 0 : (v >= size ? size - 1 : v);
            v %= size;
            return v < 0 ? v + size : v;
        }

        public Color GetPixel(int x, int y)
        {
            if (m_Pixels.Length == 0) return Color.clear;
            return m_Pixels[Wrap(y, m_Height) * m_Width + Wrap(x, m_Width)];
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= m_Width || y >= m_Height) return;
            m_Pixels[y * m_Width + x] = Store(color);
        }

        public Color[] GetPixels() { return GetPixels(0, 0, m_Width, m_Height); }

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            if (x < 0 || y < 0 || blockWidth < 0 || blockHeight < 0 || x + blockWidth > m_Width || y + blockHeight > m_Height)
                throw new ArgumentException("Texture rectangle is out of bounds (" + x + " + " + blockWidth + " > " + m_Width + ")");
            var result = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++)
                    result[j * blockWidth + i] = m_Pixels[(y + j) * m_Width + x + i];
            return result;
        }

        public void SetPixels(Color[] colors) { SetPixels(0, 0, m_Width, m_Height, colors); }

        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            SetPixels32(x, y, blockWidth, blockHeight, colors == null ? null : Array.ConvertAll(colors, c => (Color32)c));
        }

        public Color32[] GetPixels32() { return (Color32[])m_Pixels.Clone(); }

        public void SetPixels32(Color32[] colors) { SetPixels32(0, 0, m_Width, m_Height, colors); }

        public void SetPixels32(int x, int y, int blockWidth, int blockHeight, Color32[] colors)
        {
            if (colors == null || colors.Length < blockWidth * blockHeight) throw new ArgumentException("Array size must be at least width*height");
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++)
                {
                    int px = x + i, py = y + j;
                    if (px < 0 || py < 0 || px >= m_Width || py >= m_Height) continue;
                    m_Pixels[py * m_Width + px] = Store(colors[j * blockWidth + i]);
                }
        }

        /// <summary>
        /// Does nothing: pixel writes already go straight into m_Pixels and there is no GPU copy,
        /// whereas Unity's Apply uploads the changed pixels to the GPU.
        /// </summary>
        public void Apply() { }

        public bool Resize(int width, int height) { Allocate(width, height); return true; }

        // The screen is blank: the block read is opaque black.
        public void ReadPixels(Rect source, int destX, int destY) { ReadPixels(source, destX, destY, true); }

        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
        {
            int sx = (int)source.x, sy = (int)source.y, w = (int)source.width, h = (int)source.height;
            for (int j = 0; j < h; j++)
                for (int i = 0; i < w; i++)
                {
                    if (sx + i < 0 || sy + j < 0 || sx + i >= Screen.width || sy + j >= Screen.height) continue;
                    int px = destX + i, py = destY + j;
                    if (px < 0 || py < 0 || px >= m_Width || py >= m_Height) continue;
                    m_Pixels[py * m_Width + px] = new Color32(0, 0, 0, 255);
                }
        }

        public bool LoadImage(byte[] data) { return LoadImage(data, false); }

        /// <summary>
        /// markNonReadable is ignored and the pixels stay readable, whereas Unity, given true,
        /// frees the CPU copy so that later pixel reads fail.
        /// </summary>
        public bool LoadImage(byte[] data, bool markNonReadable)
        {
            if (data == null || data.Length == 0) return false;
            StbImageSharp.ImageResult img;
            try { img = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha); }
            catch (Exception) { return false; }
            if (img == null || img.Data == null) return false;
            bool jpg = data.Length > 2 && data[0] == 0xFF && data[1] == 0xD8;
            m_Format = jpg ? TextureFormat.RGB24 : TextureFormat.ARGB32;
            Allocate(img.Width, img.Height);
            for (int y = 0; y < img.Height; y++)
            {
                int src = (img.Height - 1 - y) * img.Width * 4;
                for (int x = 0; x < img.Width; x++, src += 4)
                    m_Pixels[y * img.Width + x] = new Color32(img.Data[src], img.Data[src + 1], img.Data[src + 2], jpg ? (byte)255 : img.Data[src + 3]);
            }
            return true;
        }

        // Rows top first, as the encoders want them.
        byte[] TopFirst(int comps)
        {
            var buf = new byte[m_Width * m_Height * comps];
            int k = 0;
            for (int y = m_Height - 1; y >= 0; y--)
                for (int x = 0; x < m_Width; x++)
                {
                    Color32 c = m_Pixels[y * m_Width + x];
                    buf[k++] = c.r; buf[k++] = c.g; buf[k++] = c.b;
                    if (comps == 4) buf[k++] = c.a;
                }
            return buf;
        }

        public byte[] EncodeToPNG()
        {
            int comps = HasAlpha ? 4 : 3;
            using (var ms = new MemoryStream())
            {
                new StbImageWriteSharp.ImageWriter().WritePng(TopFirst(comps), m_Width, m_Height,
                    comps == 4 ? StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha : StbImageWriteSharp.ColorComponents.RedGreenBlue, ms);
                return ms.ToArray();
            }
        }

        public byte[] EncodeToJPG() { return EncodeToJPG(75); }

        public byte[] EncodeToJPG(int quality)
        {
            using (var ms = new MemoryStream())
            {
                new StbImageWriteSharp.ImageWriter().WriteJpg(TopFirst(3), m_Width, m_Height, StbImageWriteSharp.ColorComponents.RedGreenBlue, ms, Mathf.Clamp(quality, 1, 100));
                return ms.ToArray();
            }
        }
    }

    public class Cubemap : Texture
    {
        readonly Color[][] m_Faces = new Color[6][];
        TextureFormat m_Format;

        public Cubemap(int size, TextureFormat format, bool mipmap)
        {
            m_Width = m_Height = size;
            m_Format = format;
            for (int i = 0; i < 6; i++) m_Faces[i] = new Color[size * size];
        }

        Color[] Face(CubemapFace face)
        {
            if (face < CubemapFace.PositiveX || face > CubemapFace.NegativeZ) throw new ArgumentException("Invalid cubemap face");
            return m_Faces[(int)face];
        }

        public void SetPixels(Color[] colors, CubemapFace face) { SetPixels(colors, face, 0); }

        /// <summary>
        /// miplevel is ignored and every call writes the one stored face, whereas Unity writes the
        /// given mip level of that face.
        /// </summary>
        public void SetPixels(Color[] colors, CubemapFace face, int miplevel)
        {
            var f = Face(face);
            if (colors == null || colors.Length < f.Length) throw new ArgumentException("Array size must be at least width*height");
            Array.Copy(colors, f, f.Length);
        }

        public Color[] GetPixels(CubemapFace face) { return (Color[])Face(face).Clone(); }

        public Color GetPixel(CubemapFace face, int x, int y)
        {
            x = Mathf.Clamp(x, 0, m_Width - 1); y = Mathf.Clamp(y, 0, m_Height - 1);
            return Face(face)[y * m_Width + x];
        }

        public void Apply() { }
    }
}
