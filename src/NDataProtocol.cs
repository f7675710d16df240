/*
 * Frames packets out of a ByteStream. exists peeks at the 8-byte header (two shorts and a uint
 * length) without consuming it and reports whether the whole packet has arrived. next then
 * consumes the header and body and wraps them in an NDataPack. Callers check exists before calling
 * next, because next reads whatever bytes are present.
 */
using System;

public class NDataProtocol{
	public NDataProtocol(){
	}

    public static uint HEADER_SIZE = 8;

    public bool exists(ByteStream buffer)
    {
        if (buffer.available() < NDataProtocol.HEADER_SIZE)
        {
            return false;
        }

        FluorineFx.AMF3.ByteArray header = buffer.read(NDataProtocol.HEADER_SIZE, false);

        header.endian = FluorineFx.AMF3.Endian.LITTLE_ENDIAN;

        byte[] s = header.ToArray();
        header.Position = 0;

        ushort type = header.ReadUnsignedShort();
        ushort result = header.ReadUnsignedShort();

        UInt32 length;



        if ((result & 2048) == 2048)
        {    //压缩标志
            length = header.ReadUnsignedInt();
        }
        else
        {
            length = header.ReadUnsignedInt();
        }

        // With 20 bytes available and a length of 15, 8 + 15 = 23 exceeds 20, so the packet is
        // still incomplete.
        if (buffer.available() < NDataProtocol.HEADER_SIZE + length)
        {
            return false;
        }

        return true;
    }

    public IDataPack next(ByteStream buffer)
    {
        FluorineFx.AMF3.ByteArray header = buffer.read(NDataProtocol.HEADER_SIZE);
        header.endian = FluorineFx.AMF3.Endian.LITTLE_ENDIAN;

        ushort type = header.ReadUnsignedShort();
        ushort result = header.ReadUnsignedShort();

        UInt32 length;
        FluorineFx.AMF3.ByteArray body;

        if ((result & 2048) == 2048)
        {    //压缩标志
            length = header.ReadUnsignedInt();
            body = buffer.read(length);
            body.Uncompress();
            // The flag is known to be set here, so XOR clears it: 0x0805 becomes 0x0005.
            result = (ushort)(result ^ 0x0800);               
        }
        else
        {
            length = header.ReadUnsignedInt();
            body = buffer.read(length);
        }

        if (body == null)
        {
            body = new FluorineFx.AMF3.ByteArray();
        }

        NDataPack pack = new NDataPack(0, 0, null);

        pack.parse(type, result, body);

        return pack;
    }
}
