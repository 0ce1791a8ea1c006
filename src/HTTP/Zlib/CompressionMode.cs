namespace HTTP.Zlib
{
    /// <summary>
    /// Whether a stream compresses or decompresses.
    /// </summary>
    public enum CompressionMode
    {
        /// <summary>
        /// Specifies that stream compression is to be performed.
        /// </summary>
        Compress   = 0,
        /// <summary>
        /// Specifies that data is to be decompressed.
        /// </summary>
        Decompress = 1
    }
}
