using System.Net.Sockets;
using UnityEngine;

namespace UnityNewBase_obdelor.Utilities
{
    /// <summary>
    /// IPv6兼容
    /// </summary>
    class IPv6Support
    {

        const string TAG = "IPv6Support ";
        
        /// <summary>
		/// 获取ip的地址类型
		/// </summary>
		/// <param name="serverIp">Server ip.</param>
		/// <param name="serverPorts">Server ports.</param>
		/// <param name="newServerIp">返回转换后的ip</param>
		/// <param name="mIPType">返回转换后的ip类型</param>
        public static void getIPType(string serverIp, string serverPorts, out string newServerIp, out AddressFamily mIPType)
        {
            // The type defaults to IPv4 and follows the returned address's family when it is an IP
            // literal; a host name keeps IPv4.
            mIPType = AddressFamily.InterNetwork;
            newServerIp = serverIp;
            #region Updatge IPv6
            try
            {
                // If the platform call throws, the original address is returned.
                newServerIp = PlatformAPI.getIPv6(serverIp, serverPorts);
                System.Net.IPAddress parsedAddress;
                if (System.Net.IPAddress.TryParse(newServerIp, out parsedAddress))
                {
                    mIPType = parsedAddress.AddressFamily;
                }
            }
            catch (System.Exception e)
            {
                Debug.LogError("IPv6Support GetIPv6 Exception=" + e.ToString());
            }
            #endregion
        }
    }
}
