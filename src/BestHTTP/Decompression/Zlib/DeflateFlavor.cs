/*
 * Lists three deflate variants, Store, Fast and Slow, numbered 0, 1 and 2 by default.
 */
namespace BestHTTP.Decompression.Zlib
{
    internal enum DeflateFlavor
    {
        Store,
        Fast,
        Slow
    }
}
