/*
 * Serializes objects to and from FluorineFx AMF3 byte arrays by following an ordered field schema,
 * and provides a growable byte buffer for incoming data. ByteStream appends writes at the end and
 * keeps its read position, so a reader can consume from the front as data arrives. NDataObject
 * subclasses fill structDefine with DataTypeDefine entries. writeExternal and readExternal walk
 * that list in the same order, and writeSingle and readSingle convert one field each, recursing
 * for arrays and nested objects. Field keys are never written, so the byte layout depends only on
 * the order and types of the schema entries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using obtarix.framework.data.binding;

/// <summary>
/// Keeps one ByteArray whose Position acts as the read cursor; writes go to the end and leave that
/// cursor where it was.
/// </summary>
public class ByteStream
{
    protected FluorineFx.AMF3.ByteArray bytes;

    /// <summary>
    /// A supplied array is stored by reference, so its current Position becomes the read cursor.
    /// </summary>
    public ByteStream(FluorineFx.AMF3.ByteArray baseBytes = null)
    {
        if (baseBytes != null)
        {
            bytes = baseBytes;
        }
        else
        {
            bytes = new FluorineFx.AMF3.ByteArray();
        }
        init ();
    }

    protected void init()
	{
	}

    /// <summary>
    /// Copies up to count bytes from the cursor into a new array, clamped to what is available.
    /// With 3 bytes left and count 8, 3 bytes come back; with none left, an empty array is
    /// returned. When move is false the cursor is restored, so the call only peeks.
    /// </summary>
    public FluorineFx.AMF3.ByteArray read(uint count, bool move = true)
    {
        uint pos = bytes.Position;
        FluorineFx.AMF3.ByteArray ret = new FluorineFx.AMF3.ByteArray();

        if (bytes.BytesAvailable < count)
        {
            count = bytes.BytesAvailable;
        }
        if (count <= 0)
        {
            return ret;
        }

        bytes.ReadBytes(ret, 0, count);        

        if (!move)
        {
            bytes.Position = pos;
        }

        return ret;
    }

    /// <summary>
    /// Length minus Position is the number of unread bytes, so this returns everything from the
    /// cursor to the end.
    /// </summary>
    public FluorineFx.AMF3.ByteArray readOver(bool move = true)
    {
        return read(bytes.Length-bytes.Position, move);
    }


    /// <summary>
    /// Appends at the end of the buffer. count is clamped to what the source holds after offset, so
    /// a 10-byte array with offset 4 and the default count writes 6 bytes.
    /// </summary>
    public void write(byte[] byteArray, int offset = 0, int count = int.MaxValue)
    {
        if (count > byteArray.Length - offset)
        {
            count = byteArray.Length - offset;
        }
        // The cursor is saved and restored so that appending never skips or rereads unread data.
        uint pos = bytes.Position;

        bytes.Position = bytes.Length;
        bytes.WriteBytes(byteArray, offset, count);
        bytes.Position = pos;
    }

    public void clean()
    {
        // Drops all buffered data, read or unread, by replacing the array.
        bytes = new FluorineFx.AMF3.ByteArray();
        init();
    }

    public uint length()
    {
        return bytes.Length;
    }
    public uint available()
    {
        return bytes.BytesAvailable;
    }
}

/// <summary>
/// One schema entry: the field's wire type and key, the element wire type for arrays (stype), a
/// class instantiated for each array element before it is read, and an optional callback that
/// receives the read value instead of having it stored.
/// </summary>
public class DataTypeDefine
{
    public DataTypeDefine(int _type, string _key, int _stype = 0,System.Type _nArrayElemmentClass = null, PreFormatValue func = null)
    {
        type = _type;
        key = _key;
        stype = _stype;
        nArrayElemmentClass = _nArrayElemmentClass;
        preFunc = func;
    }

    public int type;
    public string key;
    public int stype;
    public System.Type nArrayElemmentClass;
    public PreFormatValue preFunc;
}

public class NDataObject : obtarix.framework.data.DependencyObject {
	/// <summary>
	/// Wire type codes used in type and stype. DEFINE_NULL and any unlisted code write nothing and
	/// read back as the seed value.
	/// </summary>
	protected const int DEFINE_NULL=0;
	protected const int DEFINE_BYTE=1;
	protected const int DEFINE_SHORT=2;
	protected const int DEFINE_INT32=3;
	protected const int DEFINE_UINT32=4;
	protected const int DEFINE_INT64=5;
	protected const int DEFINE_UINT64=6;
	protected const int DEFINE_BOOL=7;
	protected const int DEFINE_STRING=8;
	protected const int DEFINE_ARRAY=9;
	protected const int DEFINE_OBJECT=10;
	protected const int DEFINE_FLOAT=11;
	protected const int DEFINE_DOUBLE=12;
    protected const int DEFINE_AMF_OBJECT = 13;

    /// <summary>
    /// Reading and writing both follow list order, so reordering entries changes the byte layout of
    /// every message.
    /// </summary>
    protected List<DataTypeDefine> structDefine = new   List<DataTypeDefine>();

    public NDataObject(System.Object objectSrc = null)
    {
    }
	
	/// <summary>
	/// Writes the current value of each schema field, fetched with GET by key, back to back with no
	/// keys or separators.
	/// </summary>
	public void writeExternal(FluorineFx.AMF3.ByteArray bufferData){

        int cnt = structDefine.Count;

        for( int i = 0; i < cnt;i++)
        {
            int nType = structDefine[i].type;
            string key = structDefine[i].key;
            int sType = structDefine[i].stype;
            
            this.writeSingle(bufferData, nType, GET(key), sType);
        }
        
        
    }
	
    /// <summary>
    /// The current value is passed in as a seed: arrays append into it and nested objects fill
    /// themselves in place. When a preFunc is set, it receives the value and SET is skipped. Once
    /// the buffer is exhausted, readSingle returns null for every remaining field.
    /// </summary>
    public void readExternal(FluorineFx.AMF3.ByteArray _bytes) {
        int cnt = structDefine.Count;

        for( int i = 0; i < cnt;i++)
        {
            int nType = structDefine[i].type;
            string key = structDefine[i].key;
            int sType = structDefine[i].stype;
            Type elementClass = structDefine[i].nArrayElemmentClass;
            PreFormatValue preFunc = structDefine[i].preFunc;

            object data = this.readSingle(_bytes, nType, GET(key), sType, elementClass);
            if (preFunc != null)
            {
                preFunc(data);
            }
            else
            {
                SET(key, data);
            }
        }

    }
	
	
    /// <summary>
    /// Values are cast to the exact CLR type for their code, so each one must be boxed as that
    /// type; an int stored under DEFINE_BYTE fails the unboxing cast.
    /// </summary>
    private void writeSingle(FluorineFx.AMF3.ByteArray _bytes, int _type, object _data, int _stype=0)
    {
        switch (_type)
        {
            case DEFINE_BYTE:
                {
                    _bytes.WriteByte((byte)_data);
                    break;
                }
            case DEFINE_SHORT:
                {
                    _bytes.WriteShort((short)_data);
                    break;
                }
            case DEFINE_INT32:
                {
                    _bytes.WriteInt((int)_data);
                    break;
                }
            case DEFINE_UINT32:
                {
                    _bytes.WriteUnsignedInt((uint)_data);
                    break;
                }
            case DEFINE_INT64:
                {
                    // Goes through EndianBitConverter.Little, producing eight little-endian bytes
                    // whatever the ByteArray's own endian setting is.
                    _bytes.WriteBytes(obtarix.framework.Conversion.EndianBitConverter.Little.GetBytes((long)_data), 0, 8);
                    break;
                }
            case DEFINE_UINT64:
                {
                    _bytes.WriteBytes(obtarix.framework.Conversion.EndianBitConverter.Little.GetBytes((ulong)_data), 0, 8);
                    break;
                }
            case DEFINE_BOOL:
                {
                    _bytes.WriteBoolean((bool)_data);
                    break;
                }
            case DEFINE_STRING:
                {
                    _bytes.WriteUTF((string)_data);
                    break;
                }
            case DEFINE_ARRAY:
                {
                    // A null list is written as an empty array, which is only the two-byte count
                    // 0.
                    if (_data == null)
                    {
                        _data = new ArrayList();
                    }
                    var len = (_data as ArrayList).Count;
                    _bytes.WriteShort((short)len);

                    for (int i = 0; i < len; i++)
                    {
                        this.writeSingle(_bytes, _stype, (_data as ArrayList)[i]);
                    }
                    break;
                }
            case DEFINE_OBJECT:
                {
                    (_data as NDataObject).writeExternal(_bytes);
                    break;
                }
            case DEFINE_AMF_OBJECT:
                {
                    // AMF serialization writes its own type markers, unlike the other cases.
                    _bytes.WriteObject(_data);
                    break;
                }
            case DEFINE_FLOAT:
                {
                    _bytes.WriteFloat((float)_data);
                    break;
                }
            case DEFINE_DOUBLE:
                {
                    _bytes.WriteDouble((double)_data);
                    break;
                }
        }

    }

    /// <summary>
    /// Returns the value boxed. An exhausted buffer yields null before anything is read, and
    /// unhandled codes return the seed unchanged.
    /// </summary>
    private object readSingle(FluorineFx.AMF3.ByteArray _bytes,  int _type, object _data = null, int _stype=0, Type _tClass = null)
    {
        if (_bytes.BytesAvailable <= 0)
        {
            return null;
        }
        
        byte[] tempBytes = new byte[8];

        uint lastPos = _bytes.Position;

        switch (_type)
        {
            case DEFINE_BYTE:
                {
                    _data = (_bytes.ReadUnsignedByte());
                    break;
                }
            case DEFINE_SHORT:
                {
                    _data =  _bytes.ReadShort();
                    break;
                }
            case DEFINE_INT32:
                {
                    _data =  _bytes.ReadInt();

                    break;
                }
            case DEFINE_UINT32:
                {
                    _data =  _bytes.ReadUnsignedInt();
                    break;
                }
            case DEFINE_INT64:
                {
                    _data =  _bytes.ReadInt64();
                    break;
                }
            case DEFINE_UINT64:
                {
                    _data = _bytes.ReadUInt64();

                    break;
                }
            case DEFINE_BOOL:
                {
                    _data =  _bytes.ReadBoolean();

                    break;
                }
            case DEFINE_STRING:
                {
                    _data = _bytes.ReadUTF();
                    break;
                }
            case DEFINE_ARRAY:
                {
                    // Reads the two-byte count that writeSingle writes.
                    int infosLen = _bytes.ReadShort();

                    if (_data == null)
                    {
                        _data = new ArrayList();
                    }

                    // Elements are appended to any existing list, so a seeded list keeps its
                    // earlier items. When _tClass is given, a fresh instance is created for each
                    // element, which lets DEFINE_OBJECT elements read themselves in place.
                    for (uint i = 0; i < infosLen; i++)
                    {
                        (_data as ArrayList).Add(this.readSingle(_bytes, _stype, (_tClass!=null) ? Activator.CreateInstance(_tClass) : null));                        
                    } 

                    break;
                }
            case DEFINE_OBJECT:
                {
                    (_data as NDataObject).readExternal(_bytes);

                    break;
                }
            case DEFINE_AMF_OBJECT:
                {
                    try
                    {
                        if (_bytes.BytesAvailable > 0)
                        {
                            _data = _bytes.ReadObject();
                        }
                    }
                    catch (Exception)
                    {
                        // A failed AMF decode is replaced by an empty ASObject instead of
                        // propagating the exception.
                        _data =  new FluorineFx.ASObject();
                    }

                    break;
                }
            case DEFINE_FLOAT:
                {
                    _data = _bytes.ReadFloat();

                    break;
                }
            case DEFINE_DOUBLE:
                {
                    _data = _bytes.ReadDouble();

                    break;
                }

        }

        return _data;
    }
}
