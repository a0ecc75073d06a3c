/*
 * Holds the end-of-game extra time settings parsed from a list of strings: a count, upper and
 * lower time limits, and two comma-separated arrays.
 */
using System;
using System.Collections.Generic;
using PokerCommon.Util;
using UnityEngine;

namespace Happy_BuYu.Miner
{
	[Serializable]
	public class MinerEndAddtime
	{
		public int num;
    
    public int timeUpperLimit;
    
    public int timeLowerLimit;
    
    public byte[] AddTimeOrStep = null;
    
    public int[] BuyPrice = null;
    
    /// <summary>
    /// Returns without changes for a null or empty list. Otherwise it reads five entries by index,
    /// so a shorter list or a non-numeric entry throws.
    /// </summary>
    public void Init(List<string> list_Info)
    {
        if (list_Info == null || list_Info.Count <= 0)
        {
            return;
        }
        this.num = int.Parse(list_Info[0]);
        this.timeUpperLimit = int.Parse(list_Info[1]);
        this.timeLowerLimit = int.Parse(list_Info[2]);
        this.AddTimeOrStep = Sdk.Tools.splitStrToByteArr(list_Info[3], ",", false);
        this.BuyPrice = Sdk.Tools.splitStrToIntArr(list_Info[4], ",", false);
    }
	}
}
