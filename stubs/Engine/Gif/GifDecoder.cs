// Stand-in for the Gif.Components GIF decoder: it reads a GIF's frame count and frame delays; the pixels are not decoded (every frame serves as blank).
using System.Collections.Generic;
using System.IO;

namespace Gif.Components
{
    public class GifDecoder
    {
        public const int STATUS_OK = 0;
        public const int STATUS_FORMAT_ERROR = 1;
        public const int STATUS_OPEN_ERROR = 2;

        private readonly List<int> _delays = new List<int>();

        public int Read(Stream stream)
        {
            _delays.Clear();
            if (stream == null)
            {
                return STATUS_OPEN_ERROR;
            }
            BinaryReader r = new BinaryReader(stream);
            try
            {
                string sig = new string(r.ReadChars(6));
                if (sig != "GIF87a" && sig != "GIF89a")
                {
                    return STATUS_FORMAT_ERROR;
                }
                r.ReadBytes(4);
                byte packed = r.ReadByte();
                r.ReadBytes(2);
                SkipColorTable(r, packed);
                int delay = 0;
                for (int block = r.ReadByte(); block != 0x3B; block = r.ReadByte())
                {
                    if (block == 0x21)
                    {
                        if (r.ReadByte() == 0xF9)
                        {
                            r.ReadBytes(2);
                            delay = r.ReadUInt16() * 10;
                            r.ReadBytes(1);
                        }
                        SkipSubBlocks(r);
                    }
                    else if (block == 0x2C)
                    {
                        r.ReadBytes(8);
                        SkipColorTable(r, r.ReadByte());
                        r.ReadByte();
                        SkipSubBlocks(r);
                        _delays.Add(delay);
                        delay = 0;
                    }
                    else
                    {
                        return STATUS_FORMAT_ERROR;
                    }
                }
                return STATUS_OK;
            }
            catch (EndOfStreamException)
            {
                return STATUS_FORMAT_ERROR;
            }
        }

        public int GetFrameCount()
        {
            return _delays.Count;
        }

        // Milliseconds that frame n stays up.
        public int GetDelay(int n)
        {
            // An n outside 0 to GetFrameCount() - 1 throws here, unlike the Gif.Components
            // decoder, which returns -1.
            return _delays[n];
        }

        private static void SkipColorTable(BinaryReader r, byte packed)
        {
            if ((packed & 0x80) != 0)
            {
                r.ReadBytes(3 << ((packed & 7) + 1));
            }
        }

        private static void SkipSubBlocks(BinaryReader r)
        {
            for (int n = r.ReadByte(); n != 0; n = r.ReadByte())
            {
                r.ReadBytes(n);
            }
        }
    }
}
