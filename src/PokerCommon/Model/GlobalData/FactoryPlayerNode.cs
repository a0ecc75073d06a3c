using System.Collections.Generic;
using PokerCommon.Model.Msg;

namespace PokerCommon.Model.GlobalData
{
    /// <summary>
    /// 玩家数据基类: what every scene keeps of a player. The room server's login reply (0xE8) and
    /// seat notices (0xD0) fill the seat and account fields (BaseGameLogic); each scene's player
    /// class adds its own. Money, diamonds and coupons are kept as TssSdtInt.
    /// </summary>
    public class FactoryPlayerNode
    {
        public int m_iUserID;
        public string m_strNickName = string.Empty;
        public string m_strNickName2 = string.Empty;        //第二昵称(非空时优先显示)
        public string headIconUrl = string.Empty;
        public int sexType_atFishGame;                      //0男 1女
        public int m_iVipType;
        public int m_iIconNum;
        public int m_iLoginType;
        public int m_iAreaID;
        public string m_strAreaName = string.Empty;

        public int m_iRoomNum;
        public int m_iTableNum;
        public int m_iTableNumExtra;                        //服务器座位号
        public int m_iSeeTableNumExtra;
        public int m_iIfReady;
        public int m_iIfAbandon;
        public int m_iNetSpeed;                             //服务器测得的延时

        public int m_iAmount;
        public TssSdtInt m_iMoney;                          //金币
        public TssSdtInt _m_iIntegral;                      //钻石
        public TssSdtInt coupon;                            //点券
        public uint m_iPokerMoney;
        public int m_iBankIntegral;
        public int m_iWinNum;
        public int m_iLostNum;
        public int m_iExpTime;
        public int m_iBuffA0;
        public int m_iBuffA1;
        public int m_iBuffA2;
        public int m_iBuffB0;
        public int m_iBuffB1;
        public int m_iBuffB2;

        /// <summary>
        /// End of the chat ban, in the same milliseconds as BY_GlobalData.GetServerTime().
        /// </summary>
        public long banMsgTime;

        /// <summary>
        /// The player's props by prop id.
        /// </summary>
        public Dictionary<int, PropInfoDef> m_dicUserProp = new Dictionary<int, PropInfoDef>();

        public int m_iIntegral
        {
            get { return _m_iIntegral; }
            set { _m_iIntegral = value; }
        }

        public PropInfoDef GetPropIDInfo(int iPropID)
        {
            PropInfoDef prop;
            m_dicUserProp.TryGetValue(iPropID, out prop);
            return prop;
        }

        /// <summary>
        /// Count of a prop; 0 when the player has none.
        /// </summary>
        public int GetPropNum(int iPropID)
        {
            PropInfoDef prop = GetPropIDInfo(iPropID);
            return prop == null ? 0 : prop.iPropNum;
        }

        /// <summary>
        /// Adds iPropNum of a prop: a new prop is stored, an existing one gets the count added and
        /// its use and time fields replaced.
        /// </summary>
        public void AddProp(int iPropID, int iPropNum, int iPropUsed = 0, int iLastTime = 0)
        {
            PropInfoDef prop = GetPropIDInfo(iPropID);
            if (prop == null)
            {
                prop = new PropInfoDef();
                prop.iPropID = iPropID;
                m_dicUserProp[iPropID] = prop;
            }
            prop.iPropNum += iPropNum;
            prop.iPropUsed = iPropUsed;
            prop.iLastTime = iLastTime;
        }

        /// <summary>
        /// Takes iPropNum of a prop away; the prop is dropped once none is left.
        /// </summary>
        public void UseProp(int iPropID, int iPropNum)
        {
            PropInfoDef prop = GetPropIDInfo(iPropID);
            if (prop == null)
            {
                return;
            }
            prop.iPropNum -= iPropNum;
            if (prop.iPropNum <= 0)
            {
                m_dicUserProp.Remove(iPropID);
            }
        }
    }
}
