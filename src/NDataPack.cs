/// <summary>
/// Holds one message as a type code, a result code and an AMF3 body, and produces its wire form.
/// That form is an 8-byte little-endian header (type, result, body length) followed by the body.
/// Bit 11 of the result marks a compressed body. NDataProtocol reads this format back and fills a
/// pack through parse.
/// </summary>
public class NDataPack : IDataPack {
	private short _type;
	private short _result;
    private FluorineFx.AMF3.ByteArray _body;

	public  string  _infostr;

    public NDataPack(short msgType = 0,short msgResult = 0 ,NDataObject msgBody = null):base() {
		_type = msgType;
		_result = msgResult;
        _body = new FluorineFx.AMF3.ByteArray();
        _body.ObjectEncoding = FluorineFx.ObjectEncoding.AMF3;

        if (msgBody != null)
		{
            msgBody.writeExternal(_body);
        }

	}

    public string infostr()
    {
		return _infostr;
	}

    public void parse(params object[] _args)
    {
    }

    /// <summary>
    /// Adopts the received values as they are; the body array is stored by reference.
    /// </summary>
    public void parse(ushort msgType = 0, ushort msgResult = 0, FluorineFx.AMF3.ByteArray msgBody = null)
    {
        _type = (short)msgType;
        _result = (short)msgResult;
        _body = msgBody;
    }
	
    /// <summary>
    /// Setting bit 11 (1 &lt;&lt; 11 = 2048) flags compression. Compress is called on the stored
    /// body, and the length written is taken after that call.
    /// </summary>
    public byte[] generate(bool _compress = false)
    {
        FluorineFx.AMF3.ByteArray bytes = new FluorineFx.AMF3.ByteArray();
        bytes.endian = FluorineFx.AMF3.Endian.LITTLE_ENDIAN;

        bytes.WriteShort(_type);
        if (_compress)
        {
            bytes.WriteShort(( short ) (_result | (1 << 11)));
            _body.Compress();
            bytes.WriteUnsignedInt(_body.Length);
        }
        else
        {
            bytes.WriteShort(_result);
            bytes.WriteUnsignedInt(_body.Length);
        }


        bytes.WriteBytes(_body.ToArray(), 0, (int)_body.Length);

        bytes.Position = 0;

        byte[] strBytes = bytes.ToArray();

        return strBytes;
    }


    public string tostring()
    {
        return "[DataPack type = 0x" + System.Convert.ToString(type(), 16) + " , body = " + _body.Length + " bytes:" + _body;
    }

    public short type()
    {
        return _type;
    }

    public short result()
    {
        return _result;
    }

    public FluorineFx.AMF3.ByteArray body()
    {
        return _body;
    }


}
