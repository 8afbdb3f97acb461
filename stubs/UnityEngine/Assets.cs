// Stand-in for UnityEngine (Unity 5.4 API): TextAsset, Texture, Texture2D, RenderTexture, Shader and Material (plain holders; nothing is drawn).
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly string m_text;

        internal TextAsset(string name, byte[] bytes)
        {
            this.name = name;
            m_text = new UTF8Encoding(false).GetString(bytes).TrimStart('\uFEFF');
        }

        public string text
        {
            get { return m_text; }
        }

        public override string ToString()
        {
            return m_text;
        }
    }

    public enum TextureFormat
    {
        RGB24 = 3,
        RGBA32 = 4
    }

    public class Texture : Object
    {
        internal int m_width;
        internal int m_height;

        public virtual int width
        {
            get { return m_width; }
        }

        public virtual int height
        {
            get { return m_height; }
        }
    }

    // Pixels are kept as set (nothing renders into them); a texture made from downloaded or
    // loaded image bytes keeps those bytes and reads its size from a PNG header.
    public class Texture2D : Texture
    {
        private Color[] m_pixels;
        private byte[] m_encoded;

        internal Texture2D() : this(2, 2)
        {
        }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            m_width = Math.Max(1, width);
            m_height = Math.Max(1, height);
            this.format = format;
        }

        internal Texture2D(byte[] encoded) : this(8, 8)
        {
            LoadImage(encoded);
        }

        public TextureFormat format { get; private set; }

        internal void LoadImage(byte[] data)
        {
            m_encoded = data;
            m_pixels = null;
            if (data.Length >= 24 && data[0] == 0x89 && data[1] == (byte)'P' && data[2] == (byte)'N' && data[3] == (byte)'G')
            {
                m_width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
                m_height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
            }
        }

        private Color[] Pixels
        {
            get
            {
                if (m_pixels == null || m_pixels.Length != m_width * m_height)
                {
                    m_pixels = new Color[m_width * m_height];
                }
                return m_pixels;
            }
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= m_width || y >= m_height)
            {
                return;
            }
            Pixels[y * m_width + x] = color;
            m_encoded = null;
        }

        public Color GetPixelBilinear(float u, float v)
        {
            int x = Mathf.Clamp((int)(u * m_width), 0, m_width - 1);
            int y = Mathf.Clamp((int)(v * m_height), 0, m_height - 1);
            return Pixels[y * m_width + x];
        }

        // Nothing is rendered here, so the pixels read from the screen are left as they are.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            m_encoded = null;
        }

        public void Apply()
        {
        }

        public byte[] EncodeToPNG()
        {
            return m_encoded ?? Png.Encode(m_width, m_height, Pixels);
        }
    }

    // A minimal PNG writer (8-bit RGBA, no filtering) for Texture2D.EncodeToPNG.
    internal static class Png
    {
        private static uint[] s_crcTable;

        public static byte[] Encode(int width, int height, Color[] pixels)
        {
            MemoryStream raw = new MemoryStream();
            for (int y = height - 1; y >= 0; y--)
            {
                raw.WriteByte(0);
                for (int x = 0; x < width; x++)
                {
                    Color c = pixels[y * width + x];
                    raw.WriteByte(ToByte(c.r));
                    raw.WriteByte(ToByte(c.g));
                    raw.WriteByte(ToByte(c.b));
                    raw.WriteByte(ToByte(c.a));
                }
            }
            MemoryStream packed = new MemoryStream();
            using (ZLibStream z = new ZLibStream(packed, CompressionLevel.Fastest, true))
            {
                raw.Position = 0;
                raw.CopyTo(z);
            }
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
            byte[] header = new byte[13];
            WriteInt(header, 0, width);
            WriteInt(header, 4, height);
            header[8] = 8;
            header[9] = 6;
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", packed.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private static byte ToByte(float f)
        {
            return (byte)Math.Round(Mathf.Clamp01(f) * 255f);
        }

        private static void WriteInt(byte[] b, int at, int v)
        {
            b[at] = (byte)(v >> 24);
            b[at + 1] = (byte)(v >> 16);
            b[at + 2] = (byte)(v >> 8);
            b[at + 3] = (byte)v;
        }

        private static void Chunk(Stream s, string type, byte[] data)
        {
            byte[] len = new byte[4];
            WriteInt(len, 0, data.Length);
            s.Write(len, 0, 4);
            byte[] typeAndData = new byte[4 + data.Length];
            Encoding.ASCII.GetBytes(type).CopyTo(typeAndData, 0);
            data.CopyTo(typeAndData, 4);
            s.Write(typeAndData, 0, typeAndData.Length);
            byte[] crc = new byte[4];
            WriteInt(crc, 0, (int)Crc(typeAndData));
            s.Write(crc, 0, 4);
        }

        private static uint Crc(byte[] data)
        {
            if (s_crcTable == null)
            {
                uint[] table = new uint[256];
                for (uint n = 0; n < 256; n++)
                {
                    uint c = n;
                    for (int k = 0; k < 8; k++)
                    {
                        c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                    }
                    table[n] = c;
                }
                s_crcTable = table;
            }
            uint crc = 0xFFFFFFFFu;
            foreach (byte b in data)
            {
                crc = s_crcTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
            }
            return crc ^ 0xFFFFFFFFu;
        }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth)
        {
            m_width = width;
            m_height = height;
        }

        public static RenderTexture active { get; set; }
    }

    public class Shader : Object
    {
        internal Shader()
        {
        }
    }

    public class Material : Object
    {
        internal Material()
        {
        }

        public Shader shader { get; set; }

        public int renderQueue { get; set; } = 2000;

        public void SetTextureOffset(string propertyName, Vector2 offset)
        {
        }
    }
}
