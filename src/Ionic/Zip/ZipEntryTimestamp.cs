/*
 * Flags enum, so formats combine with OR; for example, DOS | Unix gives 5.
 */
namespace Ionic.Zip
{
	// Ionic.Zip.ZipEntryTimestamp
	[System.FlagsAttribute]
	public enum ZipEntryTimestamp
	{
		None = 0,
		DOS = 0x1,
		Windows = 0x2,
		Unix = 0x4,
		InfoZip1 = 0x8,
	}
}
