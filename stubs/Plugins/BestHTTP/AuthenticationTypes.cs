// Stand-in for the BestHTTP plug-in: the kinds of HTTP authentication its Credentials name (the
// plug-in's Credentials class itself is in src/BestHTTP).
namespace BestHTTP.Authentication
{
    public enum AuthenticationTypes
    {
        Unknown,        // chosen from the server's challenge
        Basic,
        Digest
    }
}
