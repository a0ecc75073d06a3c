/*
 * Converts bytes to a string form for HTTP and back again.
 */
namespace PokerCommon.Net.Interface
{
    public interface IHttpDataPack
    {
        string Pack(byte[] bytes);

        byte[] unPack(string data);
    }
}
