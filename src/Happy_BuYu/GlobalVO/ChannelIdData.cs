/*
 * Loads a channel name/ID list and an isOpenDianjing flag from ChannelIdInfo.xml into
 * BY_ConfGameData. ParseConfig then publishes both through static fields, and GetAllChannelIdData
 * exposes the list. LoadConfig has to run first, since ParseConfig only takes what the data object
 * holds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Happy_BuYu.Data;
using Happy_BuYu.GlobalVO;
using UnityEngine;
using Utilities;

namespace Happy_BuYu.GlobalVO
{
    public class ChannelIdData
    {
        private const string TAG = "ChannelIdData ";

        public static List<ChannelInfo> list_ChannelData = new List<ChannelInfo>();

        public static int isOpenDianjing;

        public static bool ParseConfig(Data.BY_ConfGameData data)
        {

            // Reference assignment: the static list and data.m_listChannelID are the same list.
            ChannelIdData.list_ChannelData = data.m_listChannelID;
            ChannelIdData.isOpenDianjing = data.isOpenDianJing;

            return true;
        }

        public static void LoadConfig(ConfFileReader m_pConfReader, Data.BY_ConfGameData m_ConfGameData)
        {
            string text = string.Empty;

            text = File.ReadAllText(Application.dataPath + "/Games_Resource/BY/Common/config/ChannelIdInfo.xml");

            m_pConfReader.LoadStr(text);

            int index = 0;
            // Scans keys index_1 to index_200 in ChannelIdMainInfo, skipping blank ones.
            while (index < 200)
            {
                index++;
                string str = m_pConfReader.GetString("ChannelIdMainInfo", string.Format("index_{0}", index), string.Empty);

                if (string.IsNullOrEmpty(str))
                {
                    
                }
                else
                {
                    List<string> list_Info = Sdk.Tools.SplitToStrArr(str, '\t');

                    if (list_Info == null)
                    {
                        continue;
                    }

                    ChannelInfo channelInfo = new ChannelInfo();
                    channelInfo.Init(list_Info);
                    m_ConfGameData.m_listChannelID.Add(channelInfo);
                }
            }

            string isOpenStr = m_pConfReader.GetString("ChannelIdOtherInfo", "isOpenDianjing", string.Empty);
            // int.Parse throws FormatException when the key is absent and the empty default comes
            // back.
            m_ConfGameData.isOpenDianJing = int.Parse(isOpenStr);
        }

        public static List<ChannelInfo> GetAllChannelIdData()
        {
            // Returns the stored list itself, so a caller that modifies it changes the shared
            // data.
            return ChannelIdData.list_ChannelData;
        }
    }

    [Serializable]
    public class ChannelInfo
    {
        public string channelName;
        public string channelID;

        public void Init(List<string> list_Info)
        {
            if ((list_Info == null) || (list_Info.Count <= 0))
            {
                return;
            }

            // Column 0 is the channel name and column 1 the ID.
            this.channelName = list_Info[0];
            this.channelID = list_Info[1];
        }
    }
}
