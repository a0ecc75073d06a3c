/*
 * Default and Never both equal 0, AsNecessary is 1 and Always is 2.
 */
namespace Ionic.Zip
{
	// Ionic.Zip.ZipOption
	public enum ZipOption
	{
		Default = 0,
		Never = 0,
		AsNecessary = 1,
		Always,
	}
}
