/*
 * Holds one player's profile and table state as decoded from the server. CopyFrom fills it from a
 * PlayerInfoResExtraDef, converting multi-byte integers from network byte order and deriving the
 * experience level and money level text. Clear resets every field, using -1 to mark the seat
 * fields as unset. GetUserMoneyLevel can also be used on its own to turn a money amount into a
 * tier label.
 */
using System;
using System.Net;

using NetComm.CTcpBaseMsg;

namespace NetComm.GameLogic
{
    public class PlayerNodeBase
    {
        public int iUserID;
        public String szNickName;
        public int iAmount;
        public int iMoney;
        public sbyte cTableNum;
        public sbyte cTableNumExtra;
        public int iWinNum;
        public int iLostNum;
        public int iDisNum;
        public sbyte cVipType;
        public sbyte cSeeTableNumExtra;
        public sbyte cIconNum;
        public sbyte cIfReady;
        public int iLastResult;
        public int iHistoryResult;
        public int iIntegral;
        public int iAreaID;
        public String szAreaName;
        public int iExpTime;
        public int iBuffA0;
        public int iBuffA1;
        public int iBuffA2;
        public int iBuffB0;
        public int iBuffB1;
        public int iBuffB2;
        public int iCompeteAmount;
        public String szMoneyLevel;
        public sbyte cLoginType;
        public int iBankIntergral;
        public string szNickName2;

        public PlayerNodeBase()
        {
        }

        public virtual void Clear()
        {
            iUserID = 0;
            szNickName = String.Empty;
            iAmount = 0;
            iMoney = 0;
            cTableNum = 0;
            // -1 means no seat; TableItemBase also writes -1 here when the local player's slot is
            // cleared.
            cTableNumExtra = -1;
            iWinNum = 0;
            iLostNum = 0;
            iDisNum = 0;
            cVipType = 0;
            cSeeTableNumExtra = -1;
            cIconNum = 0;
            cIfReady = 0;
            iLastResult = 0;
            iHistoryResult = 0;
            iIntegral = 0;
            iAreaID = 0;
            szAreaName = String.Empty;
            iExpTime = 0;
            iBuffA0 = 0; iBuffA1 = 0; iBuffA2 = 0; iBuffB0 = 0; iBuffB1 = 0; iBuffB2 = 0;
            iCompeteAmount = 0;
			szMoneyLevel = string.Empty;
            cLoginType = 0;
            iBankIntergral = 0;
            szNickName2 = String.Empty;
        }

        /// <summary>
        /// Only fields present in the message are set. iDisNum, iLastResult, iHistoryResult and
        /// cLoginType keep whatever they held before, so call Clear first when reusing a node.
        /// </summary>
        public void CopyFrom(PlayerInfoResExtraDef playerInfo)
        {
            // 32-bit values arrive big-endian and are swapped to host order. The sbyte fields are
            // copied directly, since single bytes have no byte order.
            iUserID = IPAddress.NetworkToHostOrder(playerInfo.iUserID);
            iAmount = IPAddress.NetworkToHostOrder(playerInfo.iAmount);
            iMoney = IPAddress.NetworkToHostOrder(playerInfo.iMoney);
            iWinNum = IPAddress.NetworkToHostOrder(playerInfo.iWinNum);
            iLostNum = IPAddress.NetworkToHostOrder(playerInfo.iLostNum);
            cTableNum = playerInfo.cTableNum;
            cTableNumExtra = playerInfo.cTableNumExtra;
            cIconNum = playerInfo.cIconNum;
            szNickName = Utilities.StringUtils.EraseZeroTail(playerInfo.szNickName);
            cVipType = playerInfo.cVipType;
            cSeeTableNumExtra = playerInfo.cSeeTableNumExtra;
            cIfReady = playerInfo.cIfReady;
            iIntegral = IPAddress.NetworkToHostOrder(playerInfo.iIntegral);
            iAreaID = IPAddress.NetworkToHostOrder(playerInfo.iAreaID);
            szAreaName = Utilities.StringUtils.EraseZeroTail(playerInfo.szAreaName);
            szNickName2 = Utilities.StringUtils.EraseZeroTail(playerInfo.szNickName2);
            // The stored value is what GameLogicBase.GetUserExpLevel returns for the converted raw
            // value, not the raw value itself.
            iExpTime = GameLogicBase.GetUserExpLevel(IPAddress.NetworkToHostOrder(playerInfo.iExpTime));
            iCompeteAmount = IPAddress.NetworkToHostOrder(playerInfo.iCompeteAmount);
            iBuffA0 = IPAddress.NetworkToHostOrder(playerInfo.iBuffA0);
            iBuffA1 = IPAddress.NetworkToHostOrder(playerInfo.iBuffA1);
            iBuffA2 = IPAddress.NetworkToHostOrder(playerInfo.iBuffA2);
            iBuffB0 = IPAddress.NetworkToHostOrder(playerInfo.iBuffB0);
            iBuffB1 = IPAddress.NetworkToHostOrder(playerInfo.iBuffB1);
            iBuffB2 = IPAddress.NetworkToHostOrder(playerInfo.iBuffB2);
			// This must come after iMoney is converted, because it reads the host-order value.
			szMoneyLevel = GetUserMoneyLevel(iMoney, cVipType);
            iBankIntergral = IPAddress.NetworkToHostOrder(playerInfo.iBankIntergral);
        }

		/// <summary>
		/// Checks ascending thresholds and returns the label for the first one the amount falls
		/// below. For example, 25000 fails the 1000, 6000 and 20000 checks and gets the fourth
		/// label. Amounts under 1000, including negatives, get the first label, and 2000000 or more
		/// gets the last.
		/// </summary>
		public static string GetUserMoneyLevel( int iMoney, int iVipType )
		{
            if (iMoney < 1000)
            {
                return "脚踏车";
            }

            if (iMoney < 6000)
            {
                return "摩托车";
            }

            if (iMoney < 20000)
            {
                return "别克君威";
            }

            if (iMoney < 50000)
            {
                return "奥迪A4";
            }

            if (iMoney < 100000)
            {
                return "凯迪拉克";
            }

            if (iMoney < 300000)
            {
                return "奔驰S级";
            }

            if (iMoney < 500000)
            {
                return "保时捷911";
            }

            if (iMoney < 1000000)
            {
                return "法拉利430";
            }

            if (iMoney < 2000000)
            {
                return "劳斯莱斯";
            }

            return "布加迪威航";
		}
    }
}
