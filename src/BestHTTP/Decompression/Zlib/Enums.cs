namespace BestHTTP.Decompression.Zlib
{
    /// <summary>
    /// Describes how to flush the current deflate operation.
    /// </summary>
    /// <remarks>
    /// The different FlushType values are useful when using a Deflate in a streaming application.
    /// </remarks>
    public enum FlushType
    {
        /// <summary>No flush at all.</summary>
        None = 0,

        /// <summary>Closes the current block, but doesn't flush it to
        /// the output. Used internally only in hypothetical
        /// scenarios.  This was supposed to be removed by Zlib, but it is
        /// still in use in some edge cases.
        /// </summary>
        Partial,

        /// <summary>
        /// Use this during compression to specify that all pending output should be
        /// flushed to the output buffer and the output should be aligned on a byte
        /// boundary.  You might use this in a streaming communication scenario, so that
        /// the decompressor can get all input data available so far. When using this
        /// with a ZlibCodec, <c>AvailableBytesIn</c> will be zero after the call if
        /// enough output space has been provided before the call.  Flushing will
        /// degrade compression and should be used only when necessary.
        /// </summary>
        Sync,

        /// <summary>
        /// Use this during compression to specify that all output should be flushed, as
        /// with <c>FlushType.Sync</c>, but also, the compression state should be reset
        /// so that decompression can restart from this point if previous compressed
        /// data has been damaged or if random access is desired.  Using 
        /// <c>FlushType.Full</c> too often can significantly degrade the compression.
        /// </summary>
        Full,

        /// <summary>Signals the end of the compression/decompression stream.</summary>
        Finish,
    }

    /// <summary>
    /// The compression strategy to be used when using deflate.
    /// </summary>
    /// <remarks>
    /// <para>
    ///   The best matching compression strategy for textual data is Default. 
    ///   For binary files that are already compressed (such as jpg, png or docx files), Default works 
    ///   the best. For other binary files, Filtered or HuffmanOnly may be better. 
    /// </para>
    /// <para>
    ///   Your mileage may vary, so do try the various options with your files, to see which strategy 
    ///   yields the best compression.
    /// </para>
    /// </remarks>
    public enum CompressionStrategy
    {
        /// <summary>
        /// The default strategy is probably the best for normal data.
        /// </summary>
        Default = 0,

        /// <summary>
        /// The <c>Filtered</c> strategy is intended to be used for data created from a filter or predictor. 
        /// Such a filter produces output with a Probability distribution towards the low end of the 
        /// window range. This strategy causes the compressor to use more Huffman coding and less 
        /// string matching as compared to <c>CompressionStrategy.Default</c>.
        /// </summary>
        Filtered = 1,

        /// <summary>
        /// Using <c>HuffmanOnly</c> will force the compressor to do Huffman encoding only, with no string matching.
        /// </summary>
        HuffmanOnly = 2,
    }

    /// <summary>
    /// An enum to specify the direction of transcoding - whether to compress or decompress.
    /// </summary>
    public enum CompressionMode
    {
        /// <summary>Used to specify that the stream should compress the data.</summary>
        Compress = 0,

        /// <summary>Used to specify that the stream should decompress the data.</summary>
        Decompress = 1,
    }
}
