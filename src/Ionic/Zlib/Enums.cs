/*
 * Enums for the zlib framing flavor, block state, deflate flavor, direction, flush kind and
 * strategy.
 */
namespace Ionic.Zlib {
	// Ionic.Zlib.ZlibStreamFlavor
	internal enum ZlibStreamFlavor : int { ZLIB = 1950, DEFLATE = 1951, GZIP = 1952 }
	internal enum BlockState { NeedMore, BlockDone, FinishStarted, FinishDone }
	internal enum DeflateFlavor { Store, Fast, Slow }
	public enum CompressionMode { Compress, Decompress }

	// Ionic.Zlib.FlushType
	public enum FlushType { None, Partial, Sync, Full, Finish }

	// Ionic.Zlib.CompressionStrategy
	public enum CompressionStrategy
	{
		/// <summary>
		/// Values 0 to 2 match zlib's own default, filtered and Huffman-only strategy numbers.
		/// </summary>
		Default = 0,
		Filtered = 1,
		HuffmanOnly = 2,
	}
}
