/*
 * Keeps the player's gun list and decides how a newly granted item joins the inventory. IDs above
 * section_FishSceneBg are handled as fish-scene backgrounds stored on the lobby player node, and
 * other IDs as guns in gunList. AddGoodsToList either extends the expiry of an owned copy or adds
 * a new entry, using server time in seconds for expiry.
 */
using System.Collections.Generic;

using UnityEngine;

using Utilities;

using Sdk;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Game;

using Happy_BuYu.Data;
using Happy_BuYu.Lobby;

public class Goods
{

    private const string TAG = "Goods";

    /// <summary>
    /// ID range starts compared with iPropID; of these, AddGoodsToList uses only
    /// section_FishSceneBg, treating IDs above 2000 as backgrounds.
    /// </summary>
    public const int section_Gift = 3000;
    public const int section_AquariumItem = 2200;
    public const int section_AquariumAdorn = 2100;
    public const int section_FishSceneBg = 2000;
    public const int section_Gun = 1000;

    public const int section_GoldenMiner = 900;//采金矿配置表goodsID
    public const int section_Common = 0;

    //枪列表
    public static List<EquipmentInfoDef> gunList = new List<EquipmentInfoDef>();
    /// <summary>
    /// Linear search by iPropID; returns null when the player does not own the gun.
    /// </summary>
    public static EquipmentInfoDef GetGunByNum(int gunNum)
    {
        for (int i = 0; i < gunList.Count; i++)
        {
            if (gunList[i].iPropID == gunNum)
            {
                return gunList[i];
            }
        }
        return null;
    }
    public static bool IsGunEquiped(int gunNum)
    {
        return gunNum == BY_GlobalData.currentGunNum;
    }

    public static int sendEquipGunNum = 0;


    //装备枪
    public static void LoadEquipGun(int gunNum)
    {
        // The global current gun is set before the bag UI is told that equipping succeeded.
        BY_GlobalData.currentGunNum = gunNum;
        Happy_BuYu.Lobby.UI_Bag_InfoUI.EquipGunSuccess();
    }

    public static EquipmentInfoDef CreateGunEquipByNum(int gunNum, int time)
    {
        EquipmentInfoDef item = new EquipmentInfoDef();
        item.iPropID = gunNum;
        item.iLevel = 0;
        item.iIsEquiped = 0;
        if (time > 0)
        {
            // Expiry in seconds: server time in Java milliseconds divided by 1000, plus time; e.g.
            // now T and time 86400 give T + 86400. Zero marks an item without a time limit.
            item.iEndTimeStamp = (int)(Tools.UnityTimeToJavaTime(BY_GlobalData.GetServerTime()) / 1000) + time;
        }
        else
        {
            item.iEndTimeStamp = 0;
        }
        return item;
    }

    //背包中添加物品
    public static bool AddGoodsToList(EquipmentInfoDef eq, int addTime)
    {
        // goon becomes true only when a grant with no added time is stored as new or meets an
        // owned timed copy; an owned copy without a time limit is left as is and returns false.
        bool goon = false;
        int timenow = (int)(Tools.UnityTimeToJavaTime(BY_GlobalData.GetServerTime()) / 1000);

        EquipmentInfoDef searchitem = null;
        if (eq.iPropID > Goods.section_FishSceneBg)
        {
            // Backgrounds are handled only in the lobby, where myPlay is a lobby player node;
            // elsewhere the call returns false and adds nothing.
            if (BY_GlobalData.GetGameState() == BY_GlobalData.State_Game.State_Lobby)
            {
                Happy_BuYu.Lobby.BY_LbPlayerNode p = (PokerCommon.Util.GDUtil.myPlay as Happy_BuYu.Lobby.BY_LbPlayerNode);
                searchitem = p.GetFishBgById(eq.iPropID);
            }
            else
            {
                return goon;
            }
        }
        else
        {
            searchitem = GetGunByNum(eq.iPropID);
        }

        if (searchitem != null)//该物品玩家已拥有
        {
            if (searchitem.iEndTimeStamp > 0)//判断该物品是否期限物品
            {
                if (eq.iEndTimeStamp > 0 || addTime > 0)//判断该物品是否带期限
                {
                    // A valid expiry is extended, and a lapsed one restarts from now; e.g. an
                    // expired item plus 3600 ends at timenow + 3600.
                    if (searchitem.iEndTimeStamp > timenow)//判断该物品期限是否有效
                    {
                        searchitem.iEndTimeStamp += addTime;
                    }
                    else
                    {
                        searchitem.iEndTimeStamp = timenow + addTime;
                    }

                }
                else
                {
                    goon = true;
                    searchitem = eq;
                }
            }


        }
        else
        {

            // A new item gets an expiry only from addTime; with addTime 0 or less, eq's own
            // iEndTimeStamp is kept.
            if (addTime > 0)//添加期限物品
            {
                eq.iEndTimeStamp = timenow + addTime;
            }
            else
            {
                goon = true;
            }

            if (eq.iPropID > Goods.section_FishSceneBg)
            {
                //背景已拥有添加
                Happy_BuYu.Lobby.BY_LbPlayerNode p = (PokerCommon.Util.GDUtil.myPlay as Happy_BuYu.Lobby.BY_LbPlayerNode);
                p.fishBgTexList.Add(eq);
            }
            else
            {
                //枪已拥有添加
                gunList.Add(eq);
            }

        }

        return goon;
    }

    public static void Clear()
    {
        // Only guns are cleared here; owned backgrounds live on the lobby player node.
        gunList.Clear();
    }
}
