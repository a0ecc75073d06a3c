/*
 * Contracts for writing a type into a TLV byte buffer, or reading it from one, with a ref count of
 * bytes used.
 */
namespace GCloudTdr
{
	public interface IPackable
	{
		TdrError.ErrorType packTLV(ref byte[] buffer, int size, ref int used, bool useVarInt);
	}

	public interface IUnpackable
	{
		TdrError.ErrorType unpackTLV(ref byte[] buffer, int size, ref int used);
	}
}
