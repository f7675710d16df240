/*
 * Three stream formats, ZLIB, DEFLATE and GZIP, with explicit consecutive values 1950 to 1952.
 */
namespace BestHTTP.Decompression.Zlib
{
    internal enum ZlibStreamFlavor
    {
        ZLIB = 1950,
        DEFLATE = 1951,
        GZIP = 1952
    }
}
