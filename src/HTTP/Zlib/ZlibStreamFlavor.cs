/*
 * Stream format flavors for the Zlib code: zlib, raw deflate or gzip.
 */
namespace HTTP.Zlib
{
    internal enum ZlibStreamFlavor { ZLIB = 1950, DEFLATE = 1951, GZIP = 1952 }
}
