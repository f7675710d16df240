using System.Buffers.Binary;

namespace obtarix.framework.Conversion
{
    /// <summary>
    /// Bytes of a number in a fixed byte order, whatever the machine's order is.
    /// </summary>
    public class EndianBitConverter
    {
        public static readonly EndianBitConverter Little = new EndianBitConverter();

        public byte[] GetBytes(long value)
        {
            byte[] ret = new byte[8];
            BinaryPrimitives.WriteInt64LittleEndian(ret, value);
            return ret;
        }

        public byte[] GetBytes(ulong value)
        {
            byte[] ret = new byte[8];
            BinaryPrimitives.WriteUInt64LittleEndian(ret, value);
            return ret;
        }
    }
}
