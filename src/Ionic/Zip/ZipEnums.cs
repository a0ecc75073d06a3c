/*
 * Option enums for zip64 use, add or update, crypto direction, entry sources, error handling,
 * encryption and extraction conflicts.
 */
namespace Ionic.Zip
{
	// Ionic.Zip.Zip64Option
	public enum Zip64Option
	{
		Default = 0,
		/// <summary>
		/// Never and Default are both 0, so they compare equal.
		/// </summary>
		Never = 0,
		AsNecessary = 1,
		/// <summary>
		/// Always follows AsNecessary = 1 and so is 2.
		/// </summary>
		Always,
	}
	// Ionic.Zip.AddOrUpdateAction
	internal enum AddOrUpdateAction { AddOnly, AddOrUpdate };

	// Ionic.Zip.CryptoMode
	internal enum CryptoMode { Encrypt, Decrypt };

	// Ionic.Zip.ZipEntrySource
	public enum ZipEntrySource
	{
		None = 0,
		FileSystem,
		Stream,
		ZipFile,
		WriteDelegate,
		JitStream,
		ZipOutputStream,
	}

	// Ionic.Zip.ZipErrorAction
	public enum ZipErrorAction
	{
		Throw,
		Skip,
		Retry,
		InvokeErrorEvent,
	}
	
	// Ionic.Zip.EncryptionAlgorithm
	public enum EncryptionAlgorithm
	{
		None = 0,
		PkzipWeak,
		/// <summary>
		/// PkzipWeak is 1 implicitly, and Unsupported jumps to 4, leaving 2 and 3 unnamed.
		/// </summary>
		Unsupported = 4
	}

	// Ionic.Zip.ExtractExistingFileAction
	public enum ExtractExistingFileAction
    {
        Throw,
        OverwriteSilently,
        DoNotOverwrite,
        InvokeExtractProgressEvent,
    }
}
