// Stand-in for FluorineFx's FluorineFx.AMF3.ByteArray, with the AS3 ByteArray members the chat protocol calls (endian, uint positions, zlib, AMF3 objects).
using System;
using System.Buffers.Binary;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace FluorineFx.AMF3
{
    public enum Endian
    {
        BIG_ENDIAN,
        LITTLE_ENDIAN,
    }

    public class ByteArray
    {
        private byte[] _buf = new byte[32];
        private uint _len;
        private uint _pos;

        // Little-endian unless set otherwise: the chat frames and bodies are little-endian and NDataProtocol.next reads without setting it.
        public Endian endian = Endian.LITTLE_ENDIAN;

        /// <summary>
        /// WriteObject and ReadObject always use AMF3 and never read this setting, unlike
        /// FluorineFx, where it chooses between AMF0 and AMF3.
        /// </summary>
        public ObjectEncoding ObjectEncoding { get; set; } = ObjectEncoding.AMF3;

        public uint Position { get { return _pos; } set { _pos = value; } }

        public uint Length { get { return _len; } }

        public uint BytesAvailable { get { return _pos < _len ? _len - _pos : 0; } }

        internal void Put(ReadOnlySpan<byte> src)
        {
            uint end = _pos + (uint)src.Length;
            if (end > _buf.Length)
            {
                Array.Resize(ref _buf, (int)Math.Max(end, (uint)_buf.Length * 2));
            }
            src.CopyTo(_buf.AsSpan((int)_pos));
            _pos = end;
            if (end > _len)
            {
                _len = end;
            }
        }

        internal ReadOnlySpan<byte> Take(int count)
        {
            if (BytesAvailable < count)
            {
                throw new EndOfStreamException("ByteArray: " + count + " bytes wanted, " + BytesAvailable + " available");
            }
            ReadOnlySpan<byte> s = new ReadOnlySpan<byte>(_buf, (int)_pos, count);
            _pos += (uint)count;
            return s;
        }

        // Numbers are built little-endian and turned round for a big-endian buffer.
        private void PutNumber(Span<byte> little)
        {
            if (endian == Endian.BIG_ENDIAN)
            {
                little.Reverse();
            }
            Put(little);
        }

        private ReadOnlySpan<byte> TakeNumber(int count)
        {
            ReadOnlySpan<byte> s = Take(count);
            if (endian == Endian.LITTLE_ENDIAN)
            {
                return s;
            }
            byte[] r = s.ToArray();
            Array.Reverse(r);
            return r;
        }

        public void WriteByte(byte value) { Put(new byte[] { value }); }
        public void WriteBoolean(bool value) { WriteByte(value ? (byte)1 : (byte)0); }
        public void WriteShort(short value) { Span<byte> b = stackalloc byte[2]; BinaryPrimitives.WriteInt16LittleEndian(b, value); PutNumber(b); }
        public void WriteInt(int value) { Span<byte> b = stackalloc byte[4]; BinaryPrimitives.WriteInt32LittleEndian(b, value); PutNumber(b); }
        public void WriteUnsignedInt(uint value) { Span<byte> b = stackalloc byte[4]; BinaryPrimitives.WriteUInt32LittleEndian(b, value); PutNumber(b); }
        public void WriteFloat(float value) { Span<byte> b = stackalloc byte[4]; BinaryPrimitives.WriteSingleLittleEndian(b, value); PutNumber(b); }
        public void WriteDouble(double value) { Span<byte> b = stackalloc byte[8]; BinaryPrimitives.WriteDoubleLittleEndian(b, value); PutNumber(b); }

        public void WriteUTF(string value)
        {
            byte[] utf = Encoding.UTF8.GetBytes(value ?? string.Empty);
            Span<byte> b = stackalloc byte[2];
            BinaryPrimitives.WriteUInt16LittleEndian(b, (ushort)utf.Length);
            PutNumber(b);
            Put(utf);
        }

        public void WriteBytes(byte[] bytes, int offset, int length) { Put(new ReadOnlySpan<byte>(bytes, offset, length)); }

        public void WriteObject(object value) { new Amf3Writer(this).Write(value); }

        public byte ReadUnsignedByte() { return Take(1)[0]; }
        public bool ReadBoolean() { return Take(1)[0] != 0; }
        public short ReadShort() { return BinaryPrimitives.ReadInt16LittleEndian(TakeNumber(2)); }
        public ushort ReadUnsignedShort() { return BinaryPrimitives.ReadUInt16LittleEndian(TakeNumber(2)); }
        public int ReadInt() { return BinaryPrimitives.ReadInt32LittleEndian(TakeNumber(4)); }
        public uint ReadUnsignedInt() { return BinaryPrimitives.ReadUInt32LittleEndian(TakeNumber(4)); }
        public long ReadInt64() { return BinaryPrimitives.ReadInt64LittleEndian(TakeNumber(8)); }
        public ulong ReadUInt64() { return BinaryPrimitives.ReadUInt64LittleEndian(TakeNumber(8)); }
        public float ReadFloat() { return BinaryPrimitives.ReadSingleLittleEndian(TakeNumber(4)); }
        public double ReadDouble() { return BinaryPrimitives.ReadDoubleLittleEndian(TakeNumber(8)); }
        public string ReadUTF() { return Encoding.UTF8.GetString(Take(ReadUnsignedShort())); }

        public object ReadObject() { return new Amf3Reader(this).Read(); }

        // As in AS3: the bytes go to bytes[offset..], whose Position is left where it was.
        public void ReadBytes(ByteArray bytes, uint offset, uint length)
        {
            ReadOnlySpan<byte> src = Take((int)length);
            uint keep = bytes._pos;
            bytes._pos = offset;
            bytes.Put(src);
            bytes._pos = keep;
        }

        public byte[] ToArray()
        {
            return new ReadOnlySpan<byte>(_buf, 0, (int)_len).ToArray();
        }

        // zlib over the whole buffer, as AS3's compress(); Position ends at the end.
        public void Compress()
        {
            MemoryStream ms = new MemoryStream();
            using (ZLibStream z = new ZLibStream(ms, CompressionLevel.Optimal, true))
            {
                z.Write(_buf, 0, (int)_len);
            }
            Replace(ms.ToArray());
            _pos = _len;
        }

        // Inflates the whole buffer; Position goes back to 0.
        public void Uncompress()
        {
            MemoryStream ms = new MemoryStream();
            using (ZLibStream z = new ZLibStream(new MemoryStream(_buf, 0, (int)_len), CompressionMode.Decompress))
            {
                z.CopyTo(ms);
            }
            Replace(ms.ToArray());
            _pos = 0;
        }

        private void Replace(byte[] data)
        {
            _buf = data.Length > 0 ? data : new byte[32];
            _len = (uint)data.Length;
        }
    }
}
