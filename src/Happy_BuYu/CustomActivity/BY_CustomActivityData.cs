/*
 * Two serializable records for activity config, each filled by Init from one tab-split config line
 * that LoadConfig in BY_CustomizeActivityData reads from its index entries. Init leaves the
 * defaults in place when the list is null or empty.
 */
using System;
using System.Collections.Generic;
using Happy_BuYu.GlobalVO;
using Sdk;
using Happy_BuYu.Game;
using UnityEngine;

namespace Happy_BuYu.CustomActivity
{
    [System.Serializable]
    public class ActivityFastMatchRankAward
    {
        public int        iUpperLimit;   //排名上限
        public int        iLowerLimit;   //排名下限
        public string sAwardIcon; //奖励图片code
        public string sAwardNote; // 奖励描述

        public ActivityFastMatchRankAward(){}
        public void Init(List<String> list_Info)
        {     
            if (list_Info == null || list_Info.Count <= 0)
            {
                return;
            }
            // Needs at least four entries, and the first two must be integers or Int32.Parse
            // throws. The upper limit is the smaller rank number, since GetRankAwardDataByRank
            // checks upper <= rank <= lower.
            iUpperLimit = Int32.Parse(list_Info[0]);
            iLowerLimit = Int32.Parse(list_Info[1]);
            sAwardIcon = list_Info[2];
            sAwardNote = list_Info[3];
        }
    }

    [System.Serializable]
    public class SpecialActivityCof
    {
        public string sName;     //活动名称
        public int iType;       //活动类型 0进入游戏的 需要输入表情游戏的1
        public string sIconCode;        //活动的iconcode
        public string sNote;        //活动的介绍
        public string sShowTime;   //活动显示时间 此段时间活动显示活动入口
        public string sStartTime;  //开始时间
        public string sEndTime;      //结束时间
        public int[] platformArr; //渠道列表

        public SpecialActivityCof() { }
        public void Init(List<String> list_Info)
        {
            if (list_Info == null || list_Info.Count <= 0)
            {
                return;
            }
            sName = list_Info[0];
            iType = Int32.Parse(list_Info[1]);
            sIconCode = list_Info[2];
            // Needs eight entries; a note of "0" is stored as empty, and the last entry is a
            // comma-separated list of ints.
            sNote = list_Info[3].Equals("0") ? string.Empty : list_Info[3];
            sShowTime = list_Info[4];
            sStartTime = list_Info[5];
            sEndTime = list_Info[6];
            platformArr = Sdk.Tools.splitStrToIntArr(list_Info[7], ",", false);
        }
    }
}
