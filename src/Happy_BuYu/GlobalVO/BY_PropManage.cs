/*
 * Holds the prop catalogue and answers lookups about single props by ID. LoadConfig reads
 * propCof.xml rows into PropDescription objects and appends them to BY_ConfGameData. ParseConfig
 * then indexes those objects by prop ID and collects each prop's first-get prompt text. The
 * getters read that index and fall back to 0, -1, false, null or an empty string for IDs not in
 * the configuration. GetPropPromptContent is the only method that also uses PlayerPrefs: it
 * records, per user, which prompts have already been returned so that each prompt is returned at
 * most once.
 */
using System;
using System.Collections.Generic;
using Happy_BuYu.Data;
using Sdk;
using UnityEngine;
using Utilities;

namespace Happy_BuYu.GlobalVO
{
    public class BY_PropManage
    {
        /// <summary>
        /// Prop IDs that code refers to directly. CheckPropIfGunBase, IsForgeMaterial,
        /// IsPhoneChargeCard, IsJdCard and GetJdCardValue switch on some of them. Their values have
        /// to match iPropID values in the loaded configuration for the configuration-based getters
        /// to return data.
        /// </summary>
        public const int g_iPookPoint = 0;
        public const int g_iRedGemID = 1;
        public const int g_Coupon    = 2;
        public const int g_ClubMoney = 3;
        public const int g_FishCoin = 6;
        public const int g_ActiveValue = 7;
        public const int g_Coupon_1 = 29;//奖金劵1点
        public const int g_Coupon_2 = 30;//奖金劵2点
        public const int g_Coupon_3= 31;
        public const int g_Coupon_4 = 32;
        public const int g_Coupon_5 = 33;
        public const int g_Coupon_6 = 34;
        public const int g_Coupon_7 = 35;
        public const int g_Gold_1 = 37;//金币1万
        public const int g_Gold_2 = 38;//金币10万
        public const int g_Gold_3 = 39;
        public const int g_Gold_4 = 40;
        public const int g_Gold_5 = 41;
        public const int g_Gold_6 = 42;
        public const int g_Diamond_1 = 43;
        public const int g_Diamond_2 = 44;
        public const int g_Diamond_3 = 45;
        public const int g_Diamond_4 = 46;
        public const int g_Diamond_5 = 47;
        public const int g_Diamond_6 = 48;
        public const int g_FirstPay = 49;
        public const int g_Month = 50;
        public const int m_sc_iLotteryTicketID = 51;
        public const int g_TiLi = 52;
        public const int g_Bean = 53;
        public const int g_LuckCoin = 54;
        public const int g_MonthGift = 55;
        public const int g_DailyMatch = 56;
        public const int g_Coupon_8 = 61;
        public const int g_Coupon_9 = 62;
        public const int g_Gold_7 = 63;
        public const int g_Gold_8 = 64;
        public const int g_Gold_9 = 65;
        public const int g_Diamond_7 = 66;
        public const int g_Diamond_8 = 67;
        public const int g_Diamond_9 = 68;
        public const int g_PhoneCard = 101;
        public const int g_QCoin = 102;
        public const int g_JingDongCard = 103;
        public const int g_iPhone6Plus = 104;
        public const int g_iActivityCoin= 299;
        public const int g_iMedicalCardID = 300;
        public const int g_iAntidoteCardID = 301;
        public const int g_iFighterCardID = 302;
        public const int g_iBomberCardID = 303;
        public const int g_iSpSuppleCardID = 304;
        public const int m_sc_iAddSpeedCardID = 305;
        public const int m_sc_iViolentCardID = 306;
        public const int m_sc_iWeakAddSpeedCardID = 307;
        public const int m_sc_iWeakViolentCardID = 308;
        public const int m_sc_iLockScreenCardID = 309;
        public const int m_sc_iLockFishCardID = 310;
        public const int g_iPearl = 311;
        public const int m_sc_iBombAllScreenCardID = 321;
        public const int m_sc_iBombHalfScreenCardID = 322;
        public const int m_sc_iElectricFishPropID = 323;

        public const int m_sc_iBlueCrystal = 350;
        public const int m_sc_iYellowCrystal = 351;
        public const int m_sc_iRedCrystal = 352;
        public const int m_sc_iPurpleCrystal = 353;
        public const int m_sc_iCrystalEssence = 354;
        public const int m_sc_niudanjiActiveCoin = 355;

        public const int m_sc_iSolutionBoxID = 360;
        public const int m_sc_iMedicalBubblesID = 361;
        public const int m_sc_iMedicalBoxID = 362;
        public const int m_sc_iGourdID = 364;
        public const int m_sc_iMineID = 365;
        public const int m_sc_iViolentBottle = 367;
        public const int m_sc_iNukeCardID = 368;
        public const int m_sc_iGunShot99ID = 369;
        public const int m_sc_iGunShot99NumID = 370;

        public const int m_sc_i50CallCard = 401;
        public const int m_sc_i100CallCard = 402;
        public const int m_sc_i200CallCard = 403;

        public const int m_sc_i1000JdCard = 404;
        public const int m_sc_i600JdCard = 405;
        public const int m_sc_i300JdCard = 406;

        public const int g_JoinCoupon_chu = 501;
        public const int g_JoinCoupon_zhong = 502;
        public const int g_JoinCoupon_gao = 503;
        public const int g_JoinCoupon_jingying = 504;

        public const int daily_Ticket = 511;

        public const int m_sc_iTreasureBoxID = 600;
        public const int m_sc_iBoxKeyID = 601;
        public const int m_sc_iSilverBoxID = 602;
        public const int m_sc_iSilverKeyID = 603;
        public const int m_sc_iAngelBoxID = 604;//开启此宝箱能打到所有鱼
        public const int m_sc_iAngelKeyID = 605;

        public const int m_sc_iActivttyJar = 611;

        public const int m_sc_iCallCharge = 615;

        public const int m_sc_iBronzeGunBase = 606;
        public const int m_sc_iSliveGunBase = 607;
        public const int m_sc_iGoldGunBase = 608;
        public const int m_sc_iDiamondGunBase = 609;

        /// <summary>
        /// Amounts for the card IDs handled by GetChargeCardAmount. Card ID 21 maps to index 0, so
        /// eight consecutive IDs, 21 to 28, are covered.
        /// </summary>
        private static int[] m_sc_iCallChargeMoney = {10, 20, 30, 50, 100, 200, 300, 500};

        /// <summary>
        /// Lookup keyed by iPropID. ParseConfig rebuilds it, and every getter below reads it.
        /// </summary>
        private static Dictionary<int, PropDescription> m_dicPropDes = new Dictionary<int, PropDescription>();
        /// <summary>
        /// Prompt text for props that have one and whose prompt has not yet been returned.
        /// GetPropPromptContent removes an entry once it has been shown, or once PlayerPrefs says
        /// it was shown before.
        /// </summary>
        private static Dictionary<int, string> m_dicPorpPromptMap = new Dictionary<int, string>();
        /// <summary>
        /// Prefix of the PlayerPrefs keys that mark a prompt as already shown. The prop ID and the
        /// user ID are appended to it.
        /// </summary>
        private const string PROP_PROMPT = "BY_propPrompta";
        /// <summary>
        /// Stays false until GetPropPromptContent has pruned the prompt map against PlayerPrefs.
        /// ParseConfig sets it back to false.
        /// </summary>
        private static bool m_bPropPromptInit = false;

        /// <summary>
        /// Clears both maps and rebuilds them from data.m_lisPropConfData, so the result reflects
        /// only the most recently loaded list. It always returns true unless an exception escapes.
        /// </summary>
        public static bool ParseConfig(BY_ConfGameData data)
        {
            m_dicPropDes.Clear();
            m_dicPorpPromptMap.Clear();
            foreach (var propConf in data.m_lisPropConfData)
            {
                // Dictionary.Add throws on a repeated iPropID. A duplicate row in the
                // configuration stops parsing, and the maps are left partly filled.
                m_dicPropDes.Add(propConf.iPropID, propConf);

                var strKey = propConf.GetNote_FirstGet();
                // Props whose prompt is empty after localisation get no entry, so
                // GetPropPromptContent returns an empty string for them.
                if (!string.IsNullOrEmpty(strKey))
                {
                    m_dicPorpPromptMap.Add(propConf.iPropID, strKey);
                }
            }
            // The rebuilt prompt map again contains prompts that were already shown. Resetting the
            // flag makes the next GetPropPromptContent call remove them again.
            m_bPropPromptInit = false;
            return true;
        }

        public static PropDescription GetPropDes(int iPropId)
        {
            if (m_dicPropDes.ContainsKey(iPropId))
            {
                return m_dicPropDes[iPropId];
            }
            return null;
        }

        public static int GetPropMaxNum(int iPropId)
        {
            if (m_dicPropDes.ContainsKey(iPropId))
            {
                return m_dicPropDes[iPropId].iMaxNum;
            }
            return 0;
        }

        /// <summary>
        /// Joins the localised notes of every prop in dictionary enumeration order, with no
        /// separator. Returns an empty string when nothing is loaded.
        /// </summary>
        public static string GetPropManageUseAllText()
        {
            string propUse = string.Empty;
            foreach (var pair in m_dicPropDes)
            {
                propUse += pair.Value.GetAllNote();
            }

            return propUse;
        }

        public static int GetPropUseCDTime(int iPropId)
        {
            if (m_dicPropDes.ContainsKey(iPropId))
            {
                return m_dicPropDes[iPropId].iUseCDTime;
            }
            return 0;
        }

        /// <summary>
        /// True only when the prop is configured and its iInPack column is greater than 0.
        /// </summary>
        public static bool CheckPropIfInPack(int iPropID)
        {
            if (m_dicPropDes.ContainsKey(iPropID) && m_dicPropDes[iPropID].iInPack > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// For an unknown ID this returns a fresh one-element array holding 0, not null. Callers
        /// can therefore index element 0 without a check.
        /// </summary>
        public static int[] GetBtnTypeArr(int iPropID)
        {
            if (m_dicPropDes.ContainsKey(iPropID))
            {
                return m_dicPropDes[iPropID].btnTypeArr;
            }
            return new int[1];
        }

        /// <summary>
        /// Worked example: card ID 25 gives index 25 - 21 = 4, so the result is 100. IDs below 21
        /// or above 28 return -1.
        /// </summary>
        public static int GetChargeCardAmount(int iCardID)
        {
            if (iCardID >= 21 && iCardID < (m_sc_iCallChargeMoney.Length + 21))
            {
                return m_sc_iCallChargeMoney[iCardID - 21];
            }
            return -1;
        }

        //查询道具提示
        public static string GetPropPromptContent(int iPropID)
        {
            // On the first call after a parse, drops every prompt that the current user has
            // already seen, based on the PlayerPrefs keys. The user ID used is whichever one is
            // set at the time of this call.
            if (!m_bPropPromptInit)
            {
                m_bPropPromptInit = true;
                // The keys are copied first because removing entries from a Dictionary while
                // enumerating its Keys would throw InvalidOperationException.
                var keyLst = new List<int>(m_dicPorpPromptMap.Keys);
                foreach (var i in keyLst)
                {
                    // The key is built by plain concatenation. For example, prop 300 and user ID
                    // 12345 give "BY_propPrompta" followed by "30012345".
                    var key = PROP_PROMPT + i + BY_GlobalData.m_iUserId;
                    if (PlayerPrefs.HasKey(key))
                    {
                        m_dicPorpPromptMap.Remove(i);
                    }
                }
            }
            // Returns a prompt once and then forgets it. A second call for the same ID returns an
            // empty string.
            if (m_dicPorpPromptMap.ContainsKey(iPropID))
            {
                var content = m_dicPorpPromptMap[iPropID];
                m_dicPorpPromptMap.Remove(iPropID);
                var key = PROP_PROMPT + iPropID + BY_GlobalData.m_iUserId;
                // Persisting the mark means the prompt stays suppressed in later sessions for the
                // same user. Save forces it to storage immediately.
                PlayerPrefs.SetInt(key, 1);
                PlayerPrefs.Save();
                return content;
            }
            return string.Empty;
        }

        public static bool CheckPropIfGunBase(int iPropID)
        {
            switch (iPropID)
            {
                case m_sc_iBronzeGunBase:
                case m_sc_iSliveGunBase:
                case m_sc_iGoldGunBase:
                case m_sc_iDiamondGunBase:
                    return true;
            }
            return false;
        }
        //是否为锻造材料
        public static bool IsForgeMaterial(int iPropID)
        {
            switch (iPropID)
            {
                case m_sc_iBlueCrystal:
                case m_sc_iYellowCrystal:
                case m_sc_iRedCrystal:
                case m_sc_iPurpleCrystal:
                case m_sc_iCrystalEssence:
                    return true;
            }
            return false;
        }

        public static bool IsPhoneChargeCard(int iPropID)
        {
            switch (iPropID)
            {
                case m_sc_i50CallCard:
                case m_sc_i100CallCard:
                case m_sc_i200CallCard:
                    return true;
            }
            return false;
        }

        public static bool IsJdCard(int iPropID)
        {
            switch (iPropID)
            {
                case m_sc_i1000JdCard:
                case m_sc_i600JdCard:
                case m_sc_i300JdCard:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Any ID other than the three card constants yields 0.
        /// </summary>
        public static int GetJdCardValue(int iPropID)
        {
            switch (iPropID)
            {
                case m_sc_i1000JdCard:
                    return 1000;
                case m_sc_i600JdCard:
                    return 600;
                case m_sc_i300JdCard:
                    return 300;
                default:
                    return 0;
            }
        }

        public static string GetPropName(int iPropId)
        {
            if (m_dicPropDes.ContainsKey(iPropId))
            {
                return m_dicPropDes[iPropId].GetPropName();
            }
            return string.Empty;
        }

        public static string GetPropIconName(int iPropId)
        {
            if (m_dicPropDes.ContainsKey(iPropId))
            {
                return m_dicPropDes[iPropId].iconName;
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns -1 for an unknown ID. PropType values start at 0, so -1 cannot be mistaken for a
        /// real type.
        /// </summary>
        public static int GetPropType(int iPropId)
        {
            if (m_dicPropDes.ContainsKey(iPropId))
            {
                return (int) m_dicPropDes[iPropId].iPropType;
            }
            return -1;
        }

        public static int GetPropSellPrice(int iPropId)
        {
            if (m_dicPropDes.ContainsKey(iPropId))
            {
                return m_dicPropDes[iPropId].sellPrice;
            }
            return 0;
        }

        public static bool GetIsBinding(int iPropId)
        {
            if (m_dicPropDes.ContainsKey(iPropId))
            {
                return m_dicPropDes[iPropId].isBinding;
            }
            return false;
        }

        /// <summary>
        /// True only for a configured prop whose type is Type_GameOutVirAward. IsGameOutRealAward
        /// below does the same test for Type_GameOutRealAward.
        /// </summary>
        public static bool IsGameOutVirAward(int iPropId)
        {
            if (m_dicPropDes.ContainsKey(iPropId) && m_dicPropDes[iPropId].iPropType == PropDescription.PropType.Type_GameOutVirAward)
            {
                return true;
            }
            return false;
        }

        public static bool IsGameOutRealAward(int iPropId)
        {
            if (m_dicPropDes.ContainsKey(iPropId) && m_dicPropDes[iPropId].iPropType == PropDescription.PropType.Type_GameOutRealAward)
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// Reads propCof.xml from under Application.dataPath with System.IO.File, so a missing file
        /// throws. Each non-empty "index_N" value in the "info" section is split on tabs and parsed
        /// into a PropDescription.
        /// </summary>
        public static void LoadConfig(ConfFileReader m_pConfReader, BY_ConfGameData m_ConfGameData)
        {
            string fileStr = string.Empty;
            fileStr = System.IO.File.ReadAllText(Application.dataPath + "/Games_Resource/BY/Common/config/propCof.xml");
            m_pConfReader.LoadStr(fileStr);
            int index = 0;
            while (true)
            {
                index++;
                // Only keys index_1 to index_500 are examined. Rows numbered above 500 are never
                // read.
                if (index > 500)
                {
                    break;
                }
                string tmpStr = m_pConfReader.GetString("info", string.Format("index_{0}", index), string.Empty);
                // Missing or empty indices are skipped rather than ending the loop, so the
                // numbering may have gaps.
                if (string.IsNullOrEmpty(tmpStr))
                {
                    continue;
                }
                List<string> list = Tools.SplitToStrArr(tmpStr, '\t');
                if (null == list)
                {
                    continue;
                }
                PropDescription propDes = new PropDescription();
                propDes.InitByConfig(list);

                // The list is appended to, never cleared. Loading twice into the same data object
                // duplicates every ID, and ParseConfig's Add would then throw.
                m_ConfGameData.m_lisPropConfData.Add(propDes);
            }
        }
    }

    /// <summary>
    /// One prop's configuration row. Its text fields hold text keys, which the getters below
    /// resolve through TextLib.GetText.
    /// </summary>
    [Serializable]
    public class PropDescription
    {
        public enum PropType
        {
            Type_Common = 0,
            Type_Gun = 1,
            Type_ForgeMaterial = 2,
            Type_CrystalEssence = 3,//水晶精华
            Type_MatchTicket = 4,
            Type_FishCard = 5,
            Type_GameOutVirAward = 6,
            Type_GameOutRealAward = 7,
        }
        public int iPropID;
        public PropType iPropType;
        public int iMaxNum;
        public int iInPack;
        public int[] btnTypeArr;
        public int iUseCDTime;
        public int iUseLevelLimit;
        public string strPropPrompt;
        public string iconName;
        /// <summary>
        /// Five description keys. Slot 0 is used as the name key by GetPropName, and all five are
        /// joined by GetAllNote.
        /// </summary>
        public string[] strPropDepict = { string.Empty, string.Empty, string.Empty, string.Empty, string.Empty };
        public int sellPrice;   //出售单价
        public bool isBinding;  //是否绑定
        
        /// <summary>
        /// The row must have at least 20 columns (indices 0 to 19), or indexing throws. Numeric
        /// columns go through int.Parse, which throws on non-numeric text. Columns 7 to 12 are not
        /// read.
        /// </summary>
        public void InitByConfig(List<string> list_Info)
        {
            if (null == list_Info || list_Info.Count <= 0)
            {
                return;
            }
            iPropID = int.Parse(list_Info[0]);
            iPropType = (PropType)int.Parse(list_Info[1]);
            iMaxNum = int.Parse(list_Info[2]);
            iInPack = int.Parse(list_Info[3]);
            btnTypeArr = Tools.splitStrToIntArr(list_Info[4], ",", false);
            // The configured value is multiplied by 1000, so a column value of 3 is stored as
            // 3000.
            iUseCDTime = int.Parse(list_Info[5])*1000;
            iUseLevelLimit = int.Parse(list_Info[6]);
            iconName = list_Info[13];
            // A column holding exactly "0" means no text and is stored as an empty string.
            strPropDepict[0] = list_Info[14].Equals("0") ? string.Empty : list_Info[14];
            strPropDepict[1] = list_Info[15].Equals("0") ? string.Empty : list_Info[15];
            strPropDepict[2] = list_Info[16].Equals("0") ? string.Empty : list_Info[16];
            strPropDepict[3] = list_Info[17].Equals("0") ? string.Empty : list_Info[17];
            strPropDepict[4] = list_Info[18].Equals("0") ? string.Empty : list_Info[18];

            strPropPrompt = list_Info[19].Equals("0") ? string.Empty : list_Info[19];
            // Columns 20 and 21 are optional. Shorter rows keep sellPrice at 0 and isBinding at
            // false.
            if (list_Info.Count > 20)
            {
                sellPrice = int.Parse(list_Info[20]);
            }
            if (list_Info.Count > 21)
            {
                // Only a parsed value of exactly 1 marks the prop as bound.
                isBinding = int.Parse(list_Info[21]) == 1;
            }
        }

        /// <summary>
        /// Localises description slot 0. An empty key is passed to TextLib as is.
        /// </summary>
        public string GetPropName()
        {
            return TextLib.GetText(strPropDepict[0]);
        }

        /// <summary>
        /// Concatenates all five localised description slots in order, with no separator.
        /// </summary>
        public string GetAllNote()
        {
            string text = string.Empty;
            for (int i = 0; i < strPropDepict.Length; i++)
            {
                text += TextLib.GetText(strPropDepict[i]);
            }
            return text;
        }
        public string GetNote_FirstGet()
        {
            return TextLib.GetText(strPropPrompt);
        }
        /// <summary>
        /// The index must be between 0 and 4, or the array access throws.
        /// </summary>
        public string GetNoteByIndex(int index)
        {
            return TextLib.GetText(strPropDepict[index]);
        }
    }
}
