/*
 * Keeps session-wide values in static fields so any code can read them without holding an
 * instance. The client version, version type, game and user ids, user name, token and activity
 * chip count sit behind get/set pairs, while the table and point values are public fields written
 * directly. There is one copy per process, and setters overwrite with no checks. The strings start
 * empty and the numbers start at zero until something sets them.
 */
using UnityEngine;

namespace NetComm.GameLogic
{
    public class AppInfo
    {
        /// <summary>
        /// Public fields with no accessors. Any code may write them, and they keep their values
        /// until reassigned.
        /// </summary>
        public static int m_iVipType = 0;
        public static int m_iPlayNum = 0;
        public static int m_iMinPoint = 0;
        public static int m_iMaxPoint = 0;
        public static int m_iBasePoint = 0;
        public static int m_iMinTime = 0;
        public static int m_iMaxTime = 0;
        public static int m_iServerTime = 0;
        public static int m_iTableMoney = 0;
        public static bool m_bShowTableMoney = false;
        /// <summary>
        /// 表示当前界面可坐的人数
        /// </summary>
        public static int g_iSitTableNum = 0;

        /// <summary>
        /// 1为有, -1不固定, 0为没有
        /// </summary>
        public static sbyte g_cTableNumExtra = 0;

        public static sbyte g_cVerType = 0; //  0为免费 1为财富 2为荣耀 3为代金 4为金币 !-2为防沉迷
        /// <summary>
        /// Protected, so only the static accessors below or subclasses reach these.
        /// </summary>
        protected static string g_strToken = string.Empty;
        protected static int g_iGameID;
        protected static int g_iUserID;
        protected static string g_strUserName = string.Empty;
        protected static string g_strClientVer = string.Empty;
        protected static int g_iActCoinNum;

        #region

        public static void SetClientVer(string strVer)
        {
            g_strClientVer = strVer;
        }

        public static string GetClientVer()
        {
            return g_strClientVer;
        }
        /// <summary>
        /// Stores the code as given. The meanings listed beside g_cVerType are not enforced here.
        /// </summary>
        public static void SetVerType( sbyte cVerType )
        {
            g_cVerType = cVerType;
        }

        public static sbyte GetVerType()
        {
            return g_cVerType;
        }

        public static void SetGameID(int iGameID)
        {
            g_iGameID = iGameID;
        }

        public static int GetGameID()
        {
            return g_iGameID;
        }

        public static int GetUserID()
        {
            return g_iUserID;
        }

        public static void SetUserID(int iUserID)
        {
            g_iUserID = iUserID;
        }

        public static void SetUserName(string strUserName)
        {
            g_strUserName = strUserName;
        }
        public static string GetUserName()
        {
            return g_strUserName;
        }
        /// <summary>
        /// A null argument is stored as is, replacing the empty default.
        /// </summary>
        public static void SetToken(string strToken)
        {
            g_strToken = strToken;
        }


        public static string GetToken()
        {
            return g_strToken;
        }
        /// <summary>
        /// 获取当前的活动赠送筹码数量
        /// </summary>
        public static int GetActCoinNum()
        {
            return g_iActCoinNum;
        }
        /// <summary>
        /// Replaces the stored count rather than adding to it.
        /// </summary>
        public static void SetActCoinNum(int iActNum)
        {
            g_iActCoinNum = iActNum;
        }


        #endregion
    }
}
