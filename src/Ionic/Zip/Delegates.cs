using System.IO;

namespace Ionic.Zip
{
	// Ionic.Zip.OpenDelegate
	public delegate Stream OpenDelegate(string entryName);

	// Ionic.Zip.CloseDelegate
	public delegate void CloseDelegate(string entryName, Stream stream);

	// Ionic.Zip.WriteDelegate
	public delegate void WriteDelegate(string entryName, Stream stream);
}
