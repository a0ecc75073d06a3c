using System;
using UnityEngine;

namespace Platform
{
    /// <summary>
    /// The platform calls of the login and charge helpers, through one shared instance; each goes to
    /// PlatformAPI, which talks to the device.
    /// </summary>
    public class CPlatformAPI
    {
        private static CPlatformAPI g_pInst = null;

        public static CPlatformAPI sharedInst()
        {
            if (g_pInst == null)
            {
                g_pInst = new CPlatformAPI();
            }
            return g_pInst;
        }

        public int GetPlatformId() { return PlatformAPI.GetPlatformId(); }
        public string GetMacAddress() { return PlatformAPI.GetMacAddress(); }
        public string GetIMSI() { return PlatformAPI.GetIMSI(); }
        public string GetCheckVersionOsTypeName() { return PlatformAPI.GetCheckVersionOsTypeName(); }
        public string GetOsVersion() { return PlatformAPI.GetOsVersion(); }
        public string GetOsName() { return PlatformAPI.GetOsName(); }
        public string GetNetMode() { return PlatformAPI.GetNetMode(); }
        public string GetPhoneNum() { return PlatformAPI.GetPhoneNum(); }
        public bool CanSendSMS() { return PlatformAPI.CanSendSMS(); }
        public bool OpenSendSMSView(String szContent, String szTarget) { return PlatformAPI.OpenSendSMSView(szContent, szTarget); }
        public void SetCallBack(String strGO, string strFunc) { PlatformAPI.SetCallBack(strGO, strFunc); }

        /// <summary>
        /// App Store charge of iMoney yuan for the product; the answer would come to the SetCallBack
        /// receiver, but only iOS has the App Store, so no charge is made here.
        /// </summary>
        public void AppStoreCharge(int iMoney, String szCardIdentifier)
        {
            Debug.LogWarning("CPlatformAPI AppStoreCharge() no App Store on this platform, " + iMoney + "," + szCardIdentifier);
        }
    }
}
