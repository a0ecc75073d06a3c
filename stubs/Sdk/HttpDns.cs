// Stand-in for Tencent's HttpDns SDK: there is no HttpDns service here, so a lookup answers the host it
// was given (the game then connects to that host as it is).
using UnityEngine;

namespace com.tencent.httpdns
{
    public static class HttpDns
    {
        /// <summary>The game's switch: whether it asks HttpDns before connecting.</summary>
        public static bool isUseHttpDns;

        /// <summary>Set once the SDK is initialised; nothing initialises it here.</summary>
        public static bool isInitHttpDnsSdk;

        public static string GetHostByName(string host, string from)
        {
            Debug.Log("HttpDns GetHostByName " + host + " (" + from + ") = " + host);
            return host;
        }
    }
}
