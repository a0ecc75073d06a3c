/*
 * Declares zip compression methods, comparison operators and logical joins tagged with their
 * symbols, which timestamp to test, and a per-file compression-level callback.
 */
namespace Ionic.Zip {
    // Ionic.Zip.CompressionMethod
	public enum CompressionMethod
	{
		None = 0x0,
		/// <summary>
		/// Values match the ZIP format's method field codes: 0 for stored and 8 for deflate.
		/// </summary>
		Deflate = 0x8,
	}
}

namespace Ionic {
	// Ionic.ComparisonOperator
	internal enum ComparisonOperator 
	{
		/// <summary>
		/// Each Description attribute carries the operator's written symbol, which can be read back
		/// through reflection.
		/// </summary>
		[System.ComponentModel.Description(">")]	GreaterThan,
		[System.ComponentModel.Description(">=")] GreaterThanOrEqualTo,
		[System.ComponentModel.Description("<")]	LesserThan,
		[System.ComponentModel.Description("<=")] LesserThanOrEqualTo,
		[System.ComponentModel.Description("=")]	EqualTo,
		[System.ComponentModel.Description("!=")] NotEqualTo
	}

	// Ionic.LogicalConjunction
	internal enum LogicalConjunction
    {
        NONE,
        AND,
        OR,
        XOR
    }
    
    // Ionic.WhichTime
    internal enum WhichTime  { atime, mtime, ctime };
}

namespace Ionic.Zip {
    // Ionic.Zip.SetCompressionCallback
    public delegate Ionic.Zlib.CompressionLevel SetCompressionCallback(string localFileName, string fileNameInArchive);
}
