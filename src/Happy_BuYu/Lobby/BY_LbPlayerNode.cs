using System;
using System.Collections.Generic;
using Happy_BuYu.GlobalVO;
using PokerCommon.Model.GlobalData;
using PokerCommon.Model.Msg;
using PokerCommon.Util;

namespace Happy_BuYu.Lobby
{
    /// <summary>
    /// 大厅玩家数据: the lobby's own player, filled from the lobby server's replies (login, props,
    /// gifts, forge, club dice...) and shown by the lobby panels.
    /// </summary>
    public class BY_LbPlayerNode : FactoryPlayerNode, ISyncData
    {
        private const string LEAVE_TIP_RELIEF = "您的金币已用完，领取救济金再战三百回合吧！";

        /// <summary>
        /// Gun bases whose presents count against the gun present caps.
        /// </summary>
        public static int[] havePresentCount_LimitArr = new int[] {
            GlobalVO.BY_PropManage.m_sc_iBronzeGunBase, GlobalVO.BY_PropManage.m_sc_iSliveGunBase,
            GlobalVO.BY_PropManage.m_sc_iGoldGunBase, GlobalVO.BY_PropManage.m_sc_iDiamondGunBase };

        //==============================账号=============================
        public string m_szUserName = string.Empty;
        public string m_szNickName = string.Empty;
        public int m_iGameID;                               //所在游戏, 249捕鱼
        public int m_iCenterServerID;                       //卡在的房间
        public int m_iSubServerID;
        public int m_iChosenRoomType;
        public DateTime m_dtGetRoomList;                    //上次取房间列表的时间
        public bool m_bShowChooseRoom;
        public bool m_bCanCloseWindow = true;               //可以关闭窗口(退出提示)

        //==============================数值=============================
        public TssSdtInt m_iBuYuLevel;
        public TssSdtInt m_iBuYuExperience;
        public TssSdtInt m_iGunBetValue;                    //解锁的最高炮倍
        public int m_iTotalInfullNum;                       //累计充值(分)
        public int m_iMonthCardRemainDays;
        public int fishCoin;                                //水族馆鱼币
        public bool isVipSupplementGold;
        public bool m_bShowEffFirstCharge;
        public List<EquipmentInfoDef> fishBgTexList = new List<EquipmentInfoDef>();
        public List<Bag_BagGiftData.Bag_BagGift> bagGiftList = new List<Bag_BagGiftData.Bag_BagGift>();
        public bool m_bNewPack;
        public int m_iGunSeatGuideId;
        public int m_iEquipGunSeatId;
        public int m_iSellGunSeatID;
        private int m_iEquipFishSceneBgNum;

        //==============================登录奖励=============================
        public int loginDay;
        public int m_iTodayFirstLogin;                      //1今日首次登录
        public int m_iContinousLoginDays;
        public int m_iReceiveContinousLogin;
        public byte[] everydayLoginDNumArr;
        public byte[] everydayLoginCNumArr;
        public int everydayLoginGainTopAward;
        public string everydayLoginTopDownLoadTexName = string.Empty;
        public int m_iAwardType;
        public bool m_bNewNotice;
        public string m_szNoticeTime = string.Empty;
        public long gamecenterTime;                         //游戏中心启动时间(java毫秒)

        //==============================锻造=============================
        public int m_iNextWeaponLevel = -1;                 //-1未取得锻造信息, 0已满级
        public int m_iNeedMaterial0;
        public int m_iNeedMaterial1;
        public int m_iNeedMaterial2;
        public int m_iNeedMaterial3;
        public int m_iSucNeedEssence;
        public int m_iUseEssence;
        public int m_iDecomposeMaterialId;

        //==============================赠送=============================
        public int m_iPresentPropID;
        public uint m_iPresentUUID;
        public int m_iPresentPropNum;
        public int m_iPresentUserID;
        public int haveSendGunCount;
        public int vip1_haveGunPresentCount_max;
        public int vip1_haveItemPresentCount_max;
        public int vip2Up_haveGunPresentCount_max;

        //==============================任务与活动=============================
        public int dayTaskActiveValue;
        public int weekAcitveValue;
        public bool isHaveLuckCoin;
        public List<byte> forbiddenRankTypeList = new List<byte>();

        //==============================俱乐部骰子=============================
        public int diceLen;
        public List<int> list_DiceNum = new List<int>();
        public int rollTime;
        public int changeThisTime;
        public int changetotleTime;
        public long nextResetTime;                          //下次重置(java毫秒)

        /// <summary>
        /// GDUtil.init as the lobby comes in: back from the fishing room, the player takes the totals
        /// the room handed back (BY_GameMain.ReturnLobbyNew) in place of those of the log in.
        /// </summary>
        public void SyncData(string lastSceneName)
        {
            if (lastSceneName != BY_GlobalData.unitySceneNameArr[2])
            {
                return;
            }
            m_iMoney = BY_GlobalData.g_iMoney;
            m_iIntegral = BY_GlobalData.g_iIntegral;
            coupon = BY_GlobalData.coupon;
            m_iBuYuLevel = BY_GlobalData.g_iBuYuLevel;
            m_iBuYuExperience = BY_GlobalData.g_iBuYuExperience;
            m_iGunBetValue = BY_GlobalData.g_iCurMaxBetValue;
            m_iBankIntegral = BY_GlobalData.g_iBankIntegral;
            m_iPokerMoney = (uint)BY_GlobalData.g_iPokerMoney;
            m_iTotalInfullNum = BY_GlobalData.g_iTotalInfullNum;
            m_dicUserProp = new Dictionary<int, PropInfoDef>(BY_GlobalData.g_dicUserProp);
        }

        public void AddMoney(int iAddNum)
        {
            m_iMoney = m_iMoney + iAddNum;
        }

        /// <summary>
        /// Sets gold (0), diamonds (1), coupons (2) or the count of a prop.
        /// </summary>
        public void SetMoneyOrPropEtc(int iPropId, int iCount)
        {
            AddMoneyOrPropEtc(iPropId, iCount - GetMoneyOrPropEtc(iPropId), false);
        }

        /// <summary>
        /// Adds to gold (0), diamonds (1), coupons (2) or a prop; with isRefreshUI the lobby's top
        /// bar shows the new amount.
        /// </summary>
        public void AddMoneyOrPropEtc(int iPropId, int iCount, bool isRefreshUI)
        {
            if (iPropId == 0)
            {
                m_iMoney = m_iMoney + iCount;
            }
            else if (iPropId == 1)
            {
                m_iIntegral += iCount;
            }
            else if (iPropId == 2)
            {
                coupon = coupon + iCount;
            }
            else if (iCount >= 0)
            {
                AddProp(iPropId, iCount, 0, 0);
            }
            else
            {
                UseProp(iPropId, -iCount);
            }
            if (isRefreshUI && UI_Lb_Top.self != null)
            {
                UI_Lb_Top.self.SetMoneyEtc(iPropId, GetMoneyOrPropEtc(iPropId));
            }
        }

        private int GetMoneyOrPropEtc(int iPropId)
        {
            switch (iPropId)
            {
                case 0:
                    return m_iMoney;
                case 1:
                    return m_iIntegral;
                case 2:
                    return coupon;
            }
            return GetPropNum(iPropId);
        }

        public int GetPropCount(int iPropId)
        {
            return GetPropNum(iPropId);
        }

        public EquipmentInfoDef GetFishBgById(int iPropId)
        {
            return fishBgTexList.Find(bg => bg.iPropID == iPropId);
        }

        /// <summary>
        /// The fishing-room background the player has put on (its prop id), 0 for the room's own.
        /// </summary>
        public int GetEquipFishSceneBgNum()
        {
            return m_iEquipFishSceneBgNum;
        }

        public void SetEquipFishSceneBgNum(int iBgNum)
        {
            m_iEquipFishSceneBgNum = iBgNum;
        }

        /// <summary>
        /// Text of the leave-the-game alert: a player out of gold who still has relief to claim is
        /// told so (the alert then offers the claim), anyone else gets the plain question.
        /// </summary>
        public string GetLeaveGameTip()
        {
            if (m_iMoney <= 0 && GameRedPointAndReSendAct.getReliefCount > 0)
            {
                return LEAVE_TIP_RELIEF;
            }
            return TextLib.GetText("alert_030");
        }
    }
}
