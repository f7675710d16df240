namespace BestHTTP.Decompression.Zlib
{
    internal enum BlockState
    {
        /// <summary>
        /// NeedMore means the compressor should be called again with more input or more output
        /// room.
        /// </summary>
        NeedMore = 0, // block not completed, need more input or more output
        BlockDone, // block flush performed
        FinishStarted, // finish started, need only more output at next deflate
        FinishDone, // finish done, accept no more input or output
    }
}
