/// <summary>
/// Field types of the chat bodies. The values are the DEFINE_* codes that NDataObject reads and
/// writes: a long is sent as an unsigned 64-bit value, and an object field holds an AMF3 value.
/// </summary>
public static class NDataType
{
    public const int TYPE_BYTE = 1;
    public const int TYPE_INT = 3;
    public const int TYPE_LONG = 6;
    public const int TYPE_BOOL = 7;
    public const int TYPE_STRING = 8;
    public const int TYPE_UTF = 8;
    public const int TYPE_ARRAY = 9;
    public const int TYPE_DATAOBJECT = 10;
    public const int TYPE_OBJECT = 13;
}
