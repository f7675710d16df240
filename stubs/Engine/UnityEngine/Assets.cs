// Stand-in for Unity's asset types: Texture, Texture2D, Sprite, Material, Shader, AudioClip, TextAsset.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public sealed class Texture2D : Texture
    {
        byte[] rgba;

        public Texture2D() : this(2, 2) { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        /// <summary>
        /// Format and mipmap flags are ignored; pixels are always four bytes each, RGBA.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }

        byte[] Pixels => rgba ??= new byte[width * height * 4];
        void Resize(int w, int h) { width = w; height = h; rgba = null; }
        /// <summary>
        /// Empty: unlike Unity, nothing is uploaded to a GPU.
        /// </summary>
        public void Apply() { }
        // Nothing is rendered here, so the screen reads as black.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int y = destY; y < destY + (int)source.height && y < height; y++)
                for (int x = destX; x < destX + (int)source.width && x < width; x++)
                {
                    int i = (y * width + x) * 4;
                    Pixels[i] = Pixels[i + 1] = Pixels[i + 2] = 0;
                    Pixels[i + 3] = 255;
                }
        }

        // Reads the size from a PNG or JPEG header; the picture itself stays blank.
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length < 24) return false;
            if (data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
            {
                Resize(BigEndian(data, 16), BigEndian(data, 20));
                return true;
            }
            if (data[0] == 0xFF && data[1] == 0xD8)
                for (int i = 2; i + 9 < data.Length;)
                {
                    if (data[i] != 0xFF) { i++; continue; }
                    int marker = data[i + 1];
                    if (marker >= 0xC0 && marker <= 0xC3) { Resize((data[i + 7] << 8) | data[i + 8], (data[i + 5] << 8) | data[i + 6]); return true; }
                    i += 2 + ((data[i + 2] << 8) | data[i + 3]);
                }
            if (data[0] == 'G' && data[1] == 'I' && data[2] == 'F') { Resize(data[6] | (data[7] << 8), data[8] | (data[9] << 8)); return true; }
            return false;
        }
        static int BigEndian(byte[] b, int i) => (b[i] << 24) | (b[i + 1] << 16) | (b[i + 2] << 8) | b[i + 3];

        public byte[] EncodeToPNG()
        {
            var raw = new MemoryStream();
            for (int y = height - 1; y >= 0; y--)
            {
                raw.WriteByte(0);
                raw.Write(Pixels, y * width * 4, width * 4);
            }
            var z = new MemoryStream();
            using (var zs = new ZLibStream(z, CompressionLevel.Fastest, true)) raw.WriteTo(zs);
            var png = new MemoryStream();
            png.Write(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10 });
            var head = new byte[13];
            WriteBE(head, 0, width); WriteBE(head, 4, height);
            head[8] = 8; head[9] = 6;
            Chunk(png, "IHDR", head);
            Chunk(png, "IDAT", z.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }
        static void WriteBE(byte[] b, int i, int v) { b[i] = (byte)(v >> 24); b[i + 1] = (byte)(v >> 16); b[i + 2] = (byte)(v >> 8); b[i + 3] = (byte)v; }
        static void Chunk(Stream s, string type, byte[] data)
        {
            var buf = new byte[8 + data.Length];
            WriteBE(buf, 0, data.Length);
            Encoding.ASCII.GetBytes(type, 0, 4, buf, 4);
            Array.Copy(data, 0, buf, 8, data.Length);
            s.Write(buf);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < buf.Length; i++)
            {
                crc ^= buf[i];
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
            }
            var c = new byte[4];
            WriteBE(c, 0, (int)~crc);
            s.Write(c);
        }
    }

    public sealed class Sprite : Object
    {
        /// <summary>
        /// Always 2 by 2, unlike Unity, where it is the sprite's area in its texture.
        /// </summary>
        public Rect rect => new Rect(0, 0, 2, 2);
    }

    public sealed class Shader : Object
    {
        /// <summary>
        /// Never null here; Unity's Shader.Find gives null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        public Texture mainTexture { get; set; }
        public Material() { }
        public Material(Shader shader) { name = shader?.name ?? ""; }
        public Material(Material source) { name = source.name; mainTexture = source.mainTexture; }
    }

    public sealed class AudioClip : Object { }

    public class TextAsset : Object
    {
        internal string content = "";
        public string text => content;
        /// <summary>
        /// The text encoded as UTF-8, where Unity gives the asset's raw file bytes.
        /// </summary>
        public byte[] bytes => Encoding.UTF8.GetBytes(content);
    }
}
