/*
 * Holds the newcomer-tutorial configuration as static state that other tutorial code reads
 * directly. LoadConfig reads the tutorial config text through the supplied reader into a
 * BY_ConfGameData object. ParseConfig then copies that object's values into the static fields, so
 * the statics keep their zero or null defaults until both have run, in that order. The loaded gun
 * list and hit-rate bands back the three lookup methods. NewComerGun and NewComerShotHitRate each
 * parse one config line from its split fields.
 */
using Happy_BuYu.Data;
using PokerCommon;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Happy_BuYu.NewComerTeach
{
    public class BY_NewComerTeachData : ScriptableObject
    {
        /// <summary>
        /// Gun entries in config order. ParseConfig assigns this by reference, so it is the same
        /// list object as the BY_ConfGameData's list, not a copy.
        /// </summary>
        private static List<NewComerGun> m_lisNewComerGunConfData = new List<NewComerGun>();
        /// <summary>
        /// Hit-rate bands, searched in order by GetHitRateByValue. The first entry also acts as the
        /// fallback band.
        /// </summary>
        private static List<NewComerShotHitRate> m_lisHitRateData = new List<NewComerShotHitRate>();
        //新手引导常量
        public static int initGlodNum = 0;     //初始化金币
        public static int initIntegral = 0;    //初始化积分
        public static int initVipLev = 0;    //初始化Vip等级
        public static int initInfullCount = 0;    //初始化大厅入场餐数
        public static int initDisplayPos = 0;    //初始化位置
        public static int initGunBasePropId = 0;    //高级炮台ID
        public static int initCoupon = 0;    //优惠券
        public static int[] initPropIdArr = null;    //道具ID
        public static int[] initPropNumArr = null;    //道具数量
        public static int iCertainlyHitGold = 0;  //百分百命中的金额
        //炮台配置数据常量	
        public static int initGunValue = 0;               //炮台价值
        public static int initMaxValue = 0;               //低级炮台价值
        public static int iFireSpeed = 0;                   //射击速度
        public static float fMoveSpeed = 0f;                   //移动速度
        public static float fShotMoveMaxSpeed = 0f;             //子弹最大移动速度
        public static int iShotMaxNum = 0;                //最大子弹数量
        //其他
        public static int iNeedAwardFishNum = 0;		//需要打到的随机鱼编号
        public static bool bIsNeedTax = false;       //是否需要抽水
        public static int iTollGateId = 0;
        public static int iRandSwatchId = 0;
        public static int iLineupId = 0;
        //无关
        public static bool bIsSkipTeach = false;
        /// <summary>
        /// Set by ParseConfig from LoadConfig's stopFrame_1 key.
        /// </summary>
        public static int triggerFrame = 0;
        /// <summary>
        /// Click areas for tutorial steps two to eight come from config keys ClickArea_1 to
        /// ClickArea_7, so each key number is one less than its step number.
        /// </summary>
        public static int[] stepTwoArea = null;
        public static int[] stepThreeArea = null;
        public static int[] stepFourArea = null;
        public static int[] stepFiveArea = null;
        public static int[] stepSixArea = null;
        public static int[] stepSevenArea = null;
        public static int[] stepEightArea = null;
        public static int lotteryWinningIndex = 0;

        public static List<NewComerGun> GetAllNewComerGunData()
        {
            return m_lisNewComerGunConfData;
        }

        /// <summary>
        /// Returns the first gun whose value is exactly one more than the given value, or null when
        /// none matches. For example, value 9 finds the entry with m_iValue 10. It compares against
        /// value + 1 rather than the next larger value, so a gap in the configured values gives
        /// null.
        /// </summary>
        public static NewComerGun GetGunNextValueByValue(int value)
        {
            NewComerGun gun = null;
            for (int i = 0; i < m_lisNewComerGunConfData.Count; ++i)
            {
                if (m_lisNewComerGunConfData[i].m_iValue == value + 1)
                {
                    gun = m_lisNewComerGunConfData[i];
                    break;
                }
            }
            return gun;
        }

        /// <summary>
        /// Returns m_iValue of the entry at index, or -1 when index is negative or not below the
        /// list count. The loop stops at that position, so the result equals indexing the list with
        /// a bounds check.
        /// </summary>
        public static int GetGunValuexByIndex(int index)
        {
            int value = -1;
            for (int i = 0; i < m_lisNewComerGunConfData.Count; ++i)
            {
                if (i == index)
                {
                    value = m_lisNewComerGunConfData[i].m_iValue;
                    break;
                }
            }
            return value;
        }

        /// <summary>
        /// Returns the hit rate of the first band where min &lt; value &lt;= max, divided by 10
        /// with integer division. For example, a band of (10, 50] with m_iHitRate 85 gives 8 for a
        /// value of 20. When no band matches, the first band's rate is returned, also divided by
        /// 10. An empty list gives 0.
        /// </summary>
        public static int GetHitRateByValue(int value)
        {
            int hitRate = 0;
            if (m_lisHitRateData.Count > 0)
            {
                hitRate = m_lisHitRateData[0].m_iHitRate/10;
                for (int i = 0; i < m_lisHitRateData.Count; ++i)
                {
                    // The lower bound is exclusive and the upper inclusive, so with touching bands
                    // (0,10] and (10,50] a value of 10 falls only in the first.
                    if (value > m_lisHitRateData[i].m_iMinValue && value <= m_lisHitRateData[i].m_iMaxValue)
                    {
                        hitRate = m_lisHitRateData[i].m_iHitRate/10;
                        break;
                    }
                }
            }
            return hitRate;
        }

        /// <summary>
        /// Copies every loaded value from data into the static fields and always returns true. It
        /// does not check the values, so missing config keys arrive here as LoadConfig's defaults.
        /// It also writes iIsOpenNewPlayerTeach into UI_LoginBase.isOpenNewPlayerTeach, the only
        /// value it stores outside this class.
        /// </summary>
        public static bool ParseConfig(BY_ConfGameData data)
        {
            // Both lists are taken by reference, so later changes to data's lists also show up in
            // the lookups here.
            m_lisNewComerGunConfData = data.m_listNewComerGun;
            m_lisHitRateData = data.m_ListNewComerShotHitRate;

            initGlodNum = data.initGlodNum;
            initIntegral = data.initIntegral;
            initVipLev = data.initVipLev;
            initInfullCount = data.initInfullCount;
            initDisplayPos = data.initDisplayPos;
            initGunBasePropId = data.initGunBasePropId;
            initCoupon = data.initCoupon;
            initPropIdArr = data.initPropIdArr;
            initPropNumArr = data.initPropNumArr;
            iCertainlyHitGold = data.iCertainlyHitGold;
            //炮台配置数据	
            initGunValue = data.initGunValue;
            initMaxValue = data.initMaxValue;
            iFireSpeed = data.iFireSpeed;
            fMoveSpeed = data.fMoveSpeed;
            fShotMoveMaxSpeed = data.fShotMoveMaxSpeed;
            iShotMaxNum = data.iShotMaxNum;
            //其他
            iNeedAwardFishNum = data.iNeedAwardFishNum;
            bIsNeedTax = data.bIsNeedTax;
            UI_LoginBase.isOpenNewPlayerTeach = data.iIsOpenNewPlayerTeach;
            iTollGateId = data.iTollGateId;
            iRandSwatchId = data.iRandSwatchId;
            iLineupId = data.iLineupId;

            //新手教学
            triggerFrame = data.triggerFrame;
            stepTwoArea = data.stepTwoArea;
            stepThreeArea = data.stepThreeArea;
            stepFourArea = data.stepFourArea;
            stepFiveArea = data.stepFiveArea;
            stepSixArea = data.stepSixArea;
            stepSevenArea = data.stepSevenArea;
            stepEightArea = data.stepEightArea;
            lotteryWinningIndex = data.lotteryWinningIndex;
            return true;
        }

        /// <summary>
        /// Reads the tutorial config file under Application.dataPath into the reader, then fills
        /// m_ConfGameData from the sections info, hitRate and other. Entries are appended to the
        /// data object's lists, so a second call on the same object adds every gun and band again.
        /// File.ReadAllText throws if the file does not exist.
        /// </summary>
        public static void LoadConfig(Utilities.ConfFileReader  m_pConfReader, BY_ConfGameData  m_ConfGameData)
        {


            string str = "";
            str = System.IO.File.ReadAllText(Application.dataPath + "/Games_Resource/BY/Common/config/newcomerTeach.xml");
            m_pConfReader.LoadStr(str);

            // Keys run from index_1 to index_100 because i is incremented before use. A missing or
            // empty key skips only that number, so gaps are allowed, and keys above 100 are never
            // read.
            int i = 0;
            while (i < 100)
            {
                ++i;
                string strConfNode = m_pConfReader.GetString("info", string.Format("index_{0}", i), string.Empty);
                if (string.IsNullOrEmpty(strConfNode)) continue;
                // Fields are tab-separated in the order value, diamond, reward gold, which is the
                // order NewComerGun.InitByConfig reads them.
                List<string> pListString = Sdk.Tools.SplitToStrArr(strConfNode, '\t');
                if (null == pListString)
                    continue;

                NewComerGun node = new NewComerGun();
                node.InitByConfig(pListString);

                m_ConfGameData.m_listNewComerGun.Add(node);
            }

            i = 0;
            // Hit-rate bands use the same scheme with keys index_1 to index_10, and each line
            // holds min, max and rate.
            while (i < 10)
            {
                ++i;
                string strConfNode = m_pConfReader.GetString("hitRate", string.Format("index_{0}", i), string.Empty);
                if (string.IsNullOrEmpty(strConfNode)) continue;

                List<string> pListString = Sdk.Tools.SplitToStrArr(strConfNode, '\t');
                if (null == pListString)
                    continue;

                NewComerShotHitRate node = new NewComerShotHitRate();
                node.InitByConfig(pListString);

                m_ConfGameData.m_ListNewComerShotHitRate.Add(node);
            }

            // Every scalar in section other falls back to 1 when its key is missing. The one
            // exception is triggerFrame, which falls back to 100.
            m_ConfGameData.initGlodNum = m_pConfReader.GetInt("other", "initGlodNum", 1);
            m_ConfGameData.initIntegral = m_pConfReader.GetInt("other", "initIntegral", 1);
            m_ConfGameData.initVipLev = m_pConfReader.GetInt("other", "initVipLev", 1);
            m_ConfGameData.initInfullCount = m_pConfReader.GetInt("other", "initInfullCount", 1);
            m_ConfGameData.initDisplayPos = m_pConfReader.GetInt("other", "initDisplayPos", 1);
            m_ConfGameData.initGunBasePropId = m_pConfReader.GetInt("other", "initGunBasePropId", 1);
            m_ConfGameData.initCoupon = m_pConfReader.GetInt("other", "initCoupon", 1);
            m_ConfGameData.initPropIdArr = Sdk.Tools.splitStrToIntArr(m_pConfReader.GetString("other", "initPropId", string.Empty), ",");
            m_ConfGameData.initPropNumArr = Sdk.Tools.splitStrToIntArr(m_pConfReader.GetString("other", "initPropNum", string.Empty), ",");
            m_ConfGameData.iCertainlyHitGold = m_pConfReader.GetInt("other", "iCertainlyHitGold", 1);
            m_ConfGameData.initGunValue = m_pConfReader.GetInt("other", "initGunValue", 1);
            m_ConfGameData.initMaxValue = m_pConfReader.GetInt("other", "initMaxValue", 1);
            m_ConfGameData.iFireSpeed = m_pConfReader.GetInt("other", "iFireSpeed", 1);
            m_ConfGameData.fMoveSpeed = m_pConfReader.GetFloat("other", "fMoveSpeed", 1);
            m_ConfGameData.fShotMoveMaxSpeed = m_pConfReader.GetFloat("other", "fShotMoveMaxSpeed", 1);
            m_ConfGameData.iShotMaxNum = m_pConfReader.GetInt("other", "iShotMaxNum", 1);
            m_ConfGameData.iNeedAwardFishNum = m_pConfReader.GetInt("other", "iNeedAwardFishNum", 1);
            // Any value other than 1 turns tax off. A missing key defaults to 1, which turns it
            // on.
            m_ConfGameData.bIsNeedTax = (m_pConfReader.GetInt("other", "bIsNeedTax", 1) == 1);
            m_ConfGameData.iIsOpenNewPlayerTeach = m_pConfReader.GetInt("other", "iIsOpenNewPlayerTeach", 1);
            m_ConfGameData.iRandSwatchId = m_pConfReader.GetInt("other", "iRandSwatchId", 1);
            m_ConfGameData.iLineupId = m_pConfReader.GetInt("other", "iLineupId", 1);
            m_ConfGameData.iTollGateId = m_pConfReader.GetInt("other", "iTollGateId", 1);
            m_ConfGameData.triggerFrame = m_pConfReader.GetInt("other", "stopFrame_1", 100);
            m_ConfGameData.stepTwoArea = Sdk.Tools.splitStrToIntArr(m_pConfReader.GetString("other", "ClickArea_1", string.Empty), ",");
            m_ConfGameData.stepThreeArea = Sdk.Tools.splitStrToIntArr(m_pConfReader.GetString("other", "ClickArea_2", string.Empty), ",");
            m_ConfGameData.stepFourArea = Sdk.Tools.splitStrToIntArr(m_pConfReader.GetString("other", "ClickArea_3", string.Empty), ",");
            m_ConfGameData.stepFiveArea = Sdk.Tools.splitStrToIntArr(m_pConfReader.GetString("other", "ClickArea_4", string.Empty), ",");
            m_ConfGameData.stepSixArea = Sdk.Tools.splitStrToIntArr(m_pConfReader.GetString("other", "ClickArea_5", string.Empty), ",");
            m_ConfGameData.stepSevenArea = Sdk.Tools.splitStrToIntArr(m_pConfReader.GetString("other", "ClickArea_6", string.Empty), ",");
            m_ConfGameData.stepEightArea = Sdk.Tools.splitStrToIntArr(m_pConfReader.GetString("other", "ClickArea_7", string.Empty), ",");
            m_ConfGameData.lotteryWinningIndex = m_pConfReader.GetInt("other", "lotteryWinningIndex", 1);
        }
    }

    /// <summary>
    /// One configured gun level. It is marked Serializable, which lets Unity serialize the lists
    /// that hold it.
    /// </summary>
    [Serializable]
     public class  NewComerGun
    {
        public int m_iValue;              //炮值
        public int m_iDiamond;     //需要钻石
        public int m_iRewardsGold;     //赠送的金币
        /// <summary>
        /// Returns without changes on a null or empty list. Otherwise it needs at least three
        /// numeric fields: int.Parse throws on non-numeric text, and a shorter list throws on the
        /// missing index.
        /// </summary>
        public void InitByConfig(List<string> list_Info)
        {
            if (null == list_Info || list_Info.Count <= 0)
                return;
            m_iValue = int.Parse(list_Info[0]);
            m_iDiamond = int.Parse(list_Info[1]);
            m_iRewardsGold = int.Parse(list_Info[2]);
        }
    }

    /// <summary>
    /// One hit-rate band. m_iHitRate is stored as configured and divided by 10 only when
    /// GetHitRateByValue reads it, so 85 becomes 8.
    /// </summary>
    [Serializable]
    public class NewComerShotHitRate
    {
        public int m_iMinValue;              //最小取值
        public int m_iMaxValue;              //最大取值
        public int m_iHitRate;     //命中率
        /// <summary>
        /// Follows the same parsing rules as NewComerGun.InitByConfig, with fields min, max and
        /// rate in that order.
        /// </summary>
        public void InitByConfig(List<string> list_Info)
        {
            if (null == list_Info || list_Info.Count <= 0)
                return;
            m_iMinValue = int.Parse(list_Info[0]);
            m_iMaxValue = int.Parse(list_Info[1]);
            m_iHitRate = int.Parse(list_Info[2]);
        }
    }

}
