/*
 * Keeps the list of level objects built from BY_GoldenMinerData and finds levels by their
 * levelNum. Init fills the list from one block of up to 100 entries. The lookups scan it in order
 * and use the first match, and SetCurLevelObjByNum stores its match in curLevel. CleanAllData sets
 * the list to null, so no other method may run after it.
 */
using PokerCommon.Music;
using PokerCommon.Util;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Happy_BuYu.Miner
{
    public class BY_MinerLevelManage
    {
        private const string TAG = "BY_MinerLevelManage ";
        private static BY_MinerLevelManage self;
        public BY_MinerLevelBase curLevel;
        public List<BY_MinerLevelBase> lisLevels = new List<BY_MinerLevelBase>();

        public BY_MinerLevelManage()
        {
            
        }

        public static BY_MinerLevelManage GetInstance()
        {
            return self;
        }

        public void Init(int[] param_ScoreArr, int index)
        {
            List<MinerLevelData> lisMinerLevelData = BY_GoldenMinerData.GetAllLevelData();
            if (lisMinerLevelData.Count > 0)
            {
                // index picks entries index*100 to index*100+99 and stops early at the end of the
                // data. A level's score comes from its place in the block: with index 1, entry 137
                // takes param_ScoreArr[37]. A null or short score array leaves the score at 0.
                for (int i = (index * 100); i < ((index + 1) * 100); i++)
                {
                    if (i >= lisMinerLevelData.Count)
                    {
                        break;
                    }
                    BY_MinerLevelBase obj = new BY_MinerLevelBase();
                    int score = 0;
                    if (param_ScoreArr != null && i % 100 < param_ScoreArr.Length)
                    {
                        score = param_ScoreArr[i % 100];
                    }
                    obj.SetLevelData(lisMinerLevelData[i], score);
                    // Levels are appended without clearing, so a second Init adds duplicates, and
                    // the lookups keep returning the first copy.
                    lisLevels.Add(obj);
                }
            }
        }

        public void SetCurLevelObjByNum(int levelNum)
        {
            if (lisLevels.Count > 0)
            {
                int iCount = lisLevels.Count;
                for (int i = 0; i < iCount; i++)
                {
                    if (lisLevels[i].levelNum == levelNum)
                    {
                        curLevel = lisLevels[i];
                        break;
                    }
                }
            }
        }
        public BY_MinerLevelBase GetLevelObjByNum(int num)
        {
            if (lisLevels.Count > 0)
            {
                int iCount = lisLevels.Count;
                for (int i = 0; i < iCount; i++)
                {
                    if (lisLevels[i].levelNum == num)
                    {
                        return lisLevels[i];
                    }
                }
            }
            return null;
        }
        public void SetLevelStarByNum(int num, byte star)
        {
            if (lisLevels.Count > 0)
            {
                int iCount = lisLevels.Count;
                for (int i = 0; i < iCount; i++)
                {
                    if (lisLevels[i].levelNum == num)
                    {
                        // Marks the level as passed with the given star count. An unknown num
                        // changes nothing.
                        lisLevels[i].mLevelPassStar = star;
                        lisLevels[i].mIsPass = 1;
                        break;
                    }
                }
            }
        }

        public int GetLevelConsumePowerByNum(int num)
        {
            int power = 0;
            if (lisLevels.Count > 0)
            {
                int iCount = lisLevels.Count;
                for (int i = 0; i < iCount; i++)
                {
                    if (lisLevels[i].levelNum == num)
                    {
                        power = lisLevels[i].consumeEnergy;
                        break;
                    }
                }
            }
            // Returns 0 when no level has that number.
            return power;
        }
        public void CleanAllData()
        {
            lisLevels.Clear();
            lisLevels = null;
        }
    }
}
