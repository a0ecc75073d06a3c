/*
 * Gives room settings looked up by room ID. LoadConfig parses up to 100 roomCof.xml rows into
 * RoomAttribute objects and appends them to BY_ConfGameData, and ParseConfig then indexes them by
 * m_iRoomID. The getters return -1, false, null or an empty string for unknown rooms.
 * GetEnterMinGunBet checks BY_SpeedMatchProfile before the room table, and GetMaxGunBet reads
 * BY_GlobalData instead of room data.
 */
using System.Collections.Generic;
using Happy_BuYu.Data;
using Sdk;
using UnityEngine;
using Utilities;

namespace Happy_BuYu.GlobalVO
{
    public class BY_RoomProfiles
    {
        private static Dictionary<int, RoomAttribute> m_dicRoomAttri = new Dictionary<int, RoomAttribute>();
        private const string TAG = "BY_RoomProfiles ";

        /// <summary>
        /// Rebuilds the index from data.m_lisRoomConfData. A repeated room ID makes Dictionary.Add
        /// throw and leaves the index partly filled.
        /// </summary>
        public static bool ParseConfig(BY_ConfGameData data)
        {
            m_dicRoomAttri.Clear();
            foreach (var roomAttri in data.m_lisRoomConfData)
            {
                m_dicRoomAttri.Add(roomAttri.m_iRoomID, roomAttri);
            }
            return true;
        }

        public static RoomAttribute GetRoomAttri(int iRoomID)
        {
            if (m_dicRoomAttri.ContainsKey(iRoomID))
            {
                return m_dicRoomAttri[iRoomID];
            }
            return null;
        }

        public static int GetMinGunBet(int iRoomID)
        {
            if (m_dicRoomAttri.ContainsKey(iRoomID))
            {
                return m_dicRoomAttri[iRoomID].m_minBet;
            }
            return -1;
        }

        /// <summary>
        /// A speed-match entry for this ID takes priority and supplies iGunMinBet. Only when there
        /// is none does the room's m_minBet apply. If neither exists, the result is -1.
        /// </summary>
        public static int GetEnterMinGunBet(int iRoomID)
        {
            speedMatchAttri speedMatchAttri = BY_SpeedMatchProfile.GetSpeedMatchAttrByRoomType(iRoomID);
            if (speedMatchAttri == null)
            {
                if (m_dicRoomAttri.ContainsKey(iRoomID))
                {
                    return m_dicRoomAttri[iRoomID].m_minBet;
                }
            }
            else
            {
                return speedMatchAttri.iGunMinBet;
            }
            return -1;
        }

        /// <summary>
        /// The room ID is not consulted. The result is the last element of BY_GlobalData.m_allBet,
        /// and indexing it throws if that array is empty.
        /// </summary>
        public static int GetMaxGunBet(int iRoomID)
        {
            return BY_GlobalData.m_allBet[BY_GlobalData.m_allBet.Length - 1];
        }

        public static int GetRecommendationGoldMin(int iRoomID)
        {
            if (m_dicRoomAttri.ContainsKey(iRoomID))
            {
                return m_dicRoomAttri[iRoomID].m_iRecommendationGoldMin;
            }
            return -1;
        }

        public static int GetInitiativeGoldMin(int iRoomID)
        {
            if (m_dicRoomAttri.ContainsKey(iRoomID))
            {
                return m_dicRoomAttri[iRoomID].m_iInitiativeGoldMin;
            }
            return -1;
        }

        public static int GetInitiativeGoldMax(int iRoomID)
        {
            if (m_dicRoomAttri.ContainsKey(iRoomID))
            {
                return m_dicRoomAttri[iRoomID].m_iInitiativeGoldMax;
            }
            return -1;
        }

        //房间Name
        public static string GetRoomName(int iRoomID)
        {
            if (m_dicRoomAttri.ContainsKey(iRoomID))
            {
                return TextLib.GetText(m_dicRoomAttri[iRoomID].m_strRoomName);
            }
            return string.Empty;
        }

        /// <summary>
        /// Joins every room's localised name in dictionary enumeration order. Returns an empty
        /// string when no rooms are loaded.
        /// </summary>
        public static string GetRoomProUseAllText()
        {
            string roomProUse = string.Empty;
            foreach (var pair in m_dicRoomAttri)
            {
                roomProUse += TextLib.GetText(pair.Value.m_strRoomName);
            }

            return roomProUse;
        }


        public static string GetNamePicNum(int iRoomID)
        {
            if (m_dicRoomAttri.ContainsKey(iRoomID))
            {
                return m_dicRoomAttri[iRoomID].namePicNum;
            }
            return string.Empty;
        }

        /// <summary>
        /// Only an m_isOpen value of exactly 1 counts as open. Unknown rooms count as closed.
        /// </summary>
        public static bool IsOpen(int iRoomID)
        {
            if (m_dicRoomAttri.ContainsKey(iRoomID))
            {
                return m_dicRoomAttri[iRoomID].m_isOpen == 1;
            }
            return false;
        }

        /// <summary>
        /// Reads roomCof.xml under Application.dataPath and splits each non-empty "index_N" value
        /// of the "info" section on tabs. Keys index_1 to index_100 are examined and gaps are
        /// skipped. Results are appended without clearing, so loading twice duplicates room IDs.
        /// </summary>
        public static void LoadConfig(ConfFileReader m_pConfReader, BY_ConfGameData m_ConfGameData)
        {
            string fileStr = string.Empty;
            fileStr = System.IO.File.ReadAllText(Application.dataPath + "/Games_Resource/BY/Common/config/roomCof.xml");
            m_pConfReader.LoadStr(fileStr);
            int index = 0;
            while (true)
            {
                index++;
                if (index > 100)
                {
                    break;
                }
                string tmpStr = m_pConfReader.GetString("info", string.Format("index_{0}", index), string.Empty);
                if (string.IsNullOrEmpty(tmpStr))
                {
                    continue;
                }
                List<string> list = Tools.SplitToStrArr(tmpStr, '\t');
                if (null == list)
                {
                    continue;
                }
                RoomAttribute roomCof = new RoomAttribute();
                roomCof.InitByConfig(list);

                m_ConfGameData.m_lisRoomConfData.Add(roomCof);
            }
        }
    }

    [System.Serializable]
    public class RoomAttribute
    {
        public int m_iRoomID;           //房间ID
        public string m_strRoomName;    //房间名称
        public int m_minBet;            //倍率不足以进入房间
        public int m_iRecommendationGoldMin;//推荐携带金币
        public int m_iInitiativeGoldMin;//携带金钱最小数
        public int m_iInitiativeGoldMax;//携带金钱最大数
        public List<int> m_lisRoomFishID = new List<int>();//含鱼ID
        public List<int> m_listAwardFishID = new List<int>();//必奖鱼ID
        public int m_isOpen;
        public string namePicNum;//房间名字编号
        /// <summary>
        /// Needs at least 11 columns, and column 1 is not read. Columns 6 and 7 are '|'-separated
        /// integer lists copied into the fish ID lists through ext&lt;int&gt;.ArrToList. Column 10,
        /// not column 1, supplies the name key.
        /// </summary>
        public void InitByConfig(List<string> list_Info)
        {
            if (null == list_Info || list_Info.Count <= 0)
            {
                return;
            }
            m_iRoomID = int.Parse(list_Info[0]);
            m_minBet = int.Parse(list_Info[2]);
            m_iRecommendationGoldMin = int.Parse(list_Info[3]);
            m_iInitiativeGoldMin = int.Parse(list_Info[4]);
            m_iInitiativeGoldMax = int.Parse(list_Info[5]);
            ext<int>.ArrToList(Tools.splitStrToIntArr(list_Info[6], "|", true), ref m_lisRoomFishID);
            ext<int>.ArrToList(Tools.splitStrToIntArr(list_Info[7], "|", true), ref m_listAwardFishID);
            m_isOpen = int.Parse(list_Info[8]);
            namePicNum = list_Info[9];
            m_strRoomName = list_Info[10];
        }
    }
}
