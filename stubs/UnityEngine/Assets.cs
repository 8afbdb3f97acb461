// Stand-in for UnityEngine (Unity 5.4 API): TextAsset, Texture, Texture2D, RenderTexture, Shader and Material (plain holders).
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly byte[] m_bytes;
        private readonly string m_text;

        public TextAsset()
        {
            m_text = "";
            m_bytes = new byte[0];
        }

        internal TextAsset(string name, byte[] bytes)
        {
            this.name = name;
            m_bytes = bytes;
            m_text = new UTF8Encoding(false).GetString(bytes).TrimStart('\uFEFF');
        }

        public string text
        {
            get { return m_text; }
        }

        public byte[] bytes
        {
            get { return m_bytes; }
        }

        public override string ToString()
        {
            return m_text;
        }
    }

    public enum TextureFormat
    {
        Alpha8 = 1,
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5
    }

    public enum FilterMode
    {
        Point = 0,
        Bilinear = 1,
        Trilinear = 2
    }

    public enum TextureWrapMode
    {
        Repeat = 0,
        Clamp = 1
    }

    public class Texture : Object
    {
        protected int m_width;
        protected int m_height;

        public virtual int width
        {
            get { return m_width; }
            set { m_width = value; }
        }

        public virtual int height
        {
            get { return m_height; }
            set { m_height = value; }
        }

        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;

        public TextureWrapMode wrapMode { get; set; }
    }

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

        // A texture holding encoded image bytes (a download); the size is read from a PNG header.
        internal Texture2D(byte[] encoded) : this(8, 8)
        {
            LoadImage(encoded);
        }

        public TextureFormat format { get; private set; }

        public bool LoadImage(byte[] data)
        {
            if (data == null)
            {
                return false;
            }
            m_encoded = data;
            m_pixels = null;
            if (data.Length >= 24 && data[0] == 0x89 && data[1] == (byte)'P' && data[2] == (byte)'N' && data[3] == (byte)'G')
            {
                m_width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
                m_height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
            }
            return true;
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

        public Color GetPixel(int x, int y)
        {
            x = Mathf.Clamp(x, 0, m_width - 1);
            y = Mathf.Clamp(y, 0, m_height - 1);
            return Pixels[y * m_width + x];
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
            return GetPixel((int)(u * m_width), (int)(v * m_height));
        }

        public Color[] GetPixels()
        {
            return (Color[])Pixels.Clone();
        }

        public void SetPixels(Color[] colors)
        {
            if (colors != null && colors.Length == m_width * m_height)
            {
                m_pixels = (Color[])colors.Clone();
                m_encoded = null;
            }
        }

        // Nothing is rendered here, so the pixels read from the screen are left as they are.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            m_encoded = null;
        }

        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
        {
            ReadPixels(source, destX, destY);
        }

        public void Apply()
        {
        }

        public void Apply(bool updateMipmaps)
        {
        }

        public byte[] EncodeToPNG()
        {
            if (m_encoded != null)
            {
                return m_encoded;
            }
            return Png.Encode(m_width, m_height, Pixels);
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
                    Color32 c = pixels[y * width + x];
                    raw.WriteByte(c.r);
                    raw.WriteByte(c.g);
                    raw.WriteByte(c.b);
                    raw.WriteByte(c.a);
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
            this.depth = depth;
        }

        public int depth { get; set; }

        public static RenderTexture active { get; set; }

        public bool Create()
        {
            return true;
        }

        public void Release()
        {
        }
    }

    public class Shader : Object
    {
        internal Shader()
        {
        }

        public static Shader Find(string name)
        {
            Shader s = new Shader();
            s.name = name;
            return s;
        }
    }

    public class Material : Object
    {
        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(Material source)
        {
            if (source != null)
            {
                shader = source.shader;
                renderQueue = source.renderQueue;
                mainTexture = source.mainTexture;
                color = source.color;
                name = source.name;
            }
        }

        internal Material()
        {
        }

        public Shader shader { get; set; }

        public int renderQueue { get; set; } = 2000;

        public Texture mainTexture { get; set; }

        public Color color { get; set; } = Color.white;

        public void SetTextureOffset(string propertyName, Vector2 offset)
        {
        }

        public void SetColor(string propertyName, Color value)
        {
        }

        public void SetFloat(string propertyName, float value)
        {
        }
    }
}
