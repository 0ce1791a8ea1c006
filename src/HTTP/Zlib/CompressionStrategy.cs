namespace HTTP.Zlib
{
    ///
    /// <summary>
    /// The compression strategy to be used when deflating.
    /// </summary>
    /// 
    public enum CompressionStrategy
    {
        ///
        /// <summary>
        /// The default strategy is probably the best for normal data.
        /// </summary>
        /// 
        DEFAULT = 0,

        ///
        /// <summary>
        /// The FILTERED strategy is intended to be used most effectively with data produced by a
        /// filter or predictor.  By this definition, filtered data consists mostly of small
        /// values with a somewhat random distribution.  In this case, the compression algorithm
        /// is tuned to compress them better.  The effect of FILTERED is to force more Huffman
        /// coding and less string matching; it is a half-step between DEFAULT and HUFFMAN_ONLY.
        /// </summary>
        /// 
        FILTERED = 1,

        ///
        /// <summary>
        /// Using HUFFMAN_ONLY will force the compressor to do Huffman encoding only, with no
        /// string matching.
        /// </summary>
        /// 
        HUFFMAN_ONLY = 2,
    }
}
