/*
 * Sorts the shortage-task rows from the game data into three static lists by belongToType: gold,
 * diamond and fish coin. ParseConfig builds new lists on every call, and a row whose category
 * matches none of the three codes is dropped. INeedTask reads only its number, category, name and
 * description text keys, and go type from its row.
 */
using System;
using System.Collections.Generic;
using Happy_BuYu.Data;
using PokerCommon;

namespace Happy_BuYu.GlobalVO
{
    public class INeedCoin
    {
        public static List<INeedTask> m_listINeed_money = new List<INeedTask>();                //缺金币任务列表
        public static List<INeedTask> m_listINeed_diamond = new List<INeedTask>();                //缺钻石任务列表
        public static List<INeedTask> m_listINeed_fishCoin = new List<INeedTask>();                //缺渔币任务列表
        /// <summary>
        /// 初始化表数据
        /// </summary>
        /// <returns></returns>
        public static bool ParseConfig(BY_ConfGameData data)
        {
            // New lists are made on each parse, so calling ParseConfig again does not stack
            // entries from an earlier config.
            m_listINeed_money = new List<INeedTask>();
            m_listINeed_diamond = new List<INeedTask>();
            m_listINeed_fishCoin = new List<INeedTask>();
            for (int i = 0; i < data.m_listINeedTaskAttri.Count; i++)
            {
                INeedTask t = data.m_listINeedTaskAttri[i];
                if (t.belongToType == INeedTask.belongT_money)
                {
                    m_listINeed_money.Add(t);
                }
                else if (t.belongToType == INeedTask.belongT_diamond)
                {
                    m_listINeed_diamond.Add(t);
                }
                else if (t.belongToType == INeedTask.belongT_fishCoin)
                {
                    m_listINeed_fishCoin.Add(t);
                }
            }
            return true;
        }
    }


    [Serializable]
    public class INeedTask : Task
    {
        /// <summary>
        /// Category codes compared with column 1 of the row; fish coin is 2 and diamond is 3.
        /// </summary>
        public const int belongT_money = 1;
        public const int belongT_fishCoin = 2;
        public const int belongT_diamond = 3;
        public string nameNumStr;                 //任务名字编号字符串
        public int belongToType;            //属于哪个分类
        /// <summary>
        /// 初始化表数据
        /// </summary>
        /// <returns></returns>
        public void Init(List<string> list_Info)
        {
            if (list_Info == null || list_Info.Count <= 0)
            {
                return;
            }
            // Reads five columns; every other Task field keeps its default value.
            num = int.Parse(list_Info[0]);
            belongToType = int.Parse(list_Info[1]);
            nameNumStr = list_Info[2];
            infoStrNum = list_Info[3];

            goType = int.Parse(list_Info[4]);
        }
        public string GetName()
        {
            return TextLib.GetText(nameNumStr);
        }
        public override string GetInfo()
        {
            return TextLib.GetText(infoStrNum);
        }
    }
}
