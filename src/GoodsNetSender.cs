using System.Collections.Generic;
using Happy_BuYu.Lobby;
using PokerCommon.Model.Msg;
using PokerCommon.Util;
using PokerUtil;

/// <summary>
/// 物品: asks the lobby server for the player's goods by type (GoodsType / GoodTabType, -1 for
/// all), remembers which types have arrived, and credits awards to the lobby player. The reply is
/// handed to HandleInfoRes by the lobby mediator.
/// </summary>
public class GoodsNetSender
{
    private const string TAG = "GoodsNetSender ";
    public const short MSG_GET_GOODS_DATA = 339;
    public const int TYPE_ALL = -1;

    // Types whose goods have arrived; TYPE_ALL once everything has.
    static HashSet<int> gotTypes = new HashSet<int>();
    // The types of each request still waiting for its reply, oldest first.
    static Queue<int[]> waitingTypes = new Queue<int[]>();

    /// <summary>True once the goods of that type (or all of them, for -1) have arrived.</summary>
    public static bool IsHaveSendGoodsSender(int iType)
    {
        return gotTypes.Contains(TYPE_ALL) || gotTypes.Contains(iType);
    }

    public static void SendGetGoodsDataAll()
    {
        SendGetGoodsDataByType(new int[] { TYPE_ALL });
    }

    public static void SendGetGoodsDataByType(int[] types)
    {
        GetGoodsDataReqDef req = new GetGoodsDataReqDef();
        req.szTypes = string.Join(",", types);
        waitingTypes.Enqueue(types);
        CPrint.printString(TAG + "SendGetGoodsDataByType types=" + req.szTypes);
        BY_LbHttpMsgReq.HttpSendMsg(MSG_GET_GOODS_DATA, req, true, true);
    }

    /// <summary>Forgets what has arrived (leaving the room, logging out), so the next look asks the server again.</summary>
    public static void Clear()
    {
        gotTypes.Clear();
        waitingTypes.Clear();
    }

    /// <summary>
    /// The reply: GetGoodsDataResDef, then its props (ids 0, 1, 2 are gold, diamonds and coupons),
    /// guns, fish-scene backgrounds and gift packs, with what is equipped (the gun seat in use, the
    /// gun and background marked equipped). A panel that waits for them goes on.
    /// </summary>
    public static void HandleInfoRes(byte[] pMsg)
    {
        int[] types = waitingTypes.Count > 0 ? waitingTypes.Dequeue() : new int[0];
        int offset = 0;
        GetGoodsDataResDef res = XConvert.ToObject<GetGoodsDataResDef>(pMsg, ref offset);
        if (res.iResult != 0)
        {
            CPrint.printError(TAG + "HandleInfoRes iResult=" + res.iResult);
            return;
        }
        BY_LbPlayerNode player = GDUtil.myPlay as BY_LbPlayerNode;
        // The list of all goods marks the gun seat in use and the background equipped, if any: with none
        // marked no seat is in use (0) and the background is the room's own (0). It holds all the
        // account's gift packs.
        if (System.Array.IndexOf(types, TYPE_ALL) >= 0)
        {
            player.m_iEquipGunSeatId = 0;
            player.SetEquipFishSceneBgNum(0);
            player.bagGiftList.Clear();
        }
        for (int i = 0; i < res.iPropNum; i++)
        {
            PropInfoDef prop = XConvert.ToObject<PropInfoDef>(pMsg, ref offset);
            if (prop.iPropID <= (int)GoodsType.Coupons)
            {
                player.SetMoneyOrPropEtc(prop.iPropID, prop.iPropNum);
                if (UI_Lb_Top.self != null)
                {
                    UI_Lb_Top.self.SetMoneyEtc(prop.iPropID, prop.iPropNum);
                }
            }
            else
            {
                player.m_dicUserProp[prop.iPropID] = prop;
                // The gun seat in use is the one equipped.
                if (prop.iPropUsed > 0)
                {
                    player.m_iEquipGunSeatId = prop.iPropID;
                }
            }
        }
        for (int i = 0; i < res.iEquipmentNum + res.iFishBgNum; i++)
        {
            EquipmentInfoDef equipment = XConvert.ToObject<EquipmentInfoDef>(pMsg, ref offset);
            Goods.AddGoodsToList(equipment, 0);
            if (equipment.iIsEquiped == 1 && equipment.iPropID > Goods.section_FishSceneBg)
            {
                player.SetEquipFishSceneBgNum(equipment.iPropID);
            }
            else if (equipment.iIsEquiped == 1)
            {
                Happy_BuYu.GlobalVO.BY_GlobalData.currentGunNum = equipment.iPropID;
            }
        }
        for (int i = 0; i < res.iBagGiftNum; i++)
        {
            BagGiftInfoDef info = XConvert.ToObject<BagGiftInfoDef>(pMsg, ref offset);
            Bag_BagGiftData.Bag_BagGift gift = Bag_BagGiftData.CreateBag_BagGift(info.num);
            if (gift == null)
            {
                continue;
            }
            gift.id = info.id;
            gift.lastOpenTime = Sdk.Tools.JavaTimeToUnityTime(info.lastOpenTime);
            gift.haveOpenTimes = info.haveOpenTimes;
            player.bagGiftList.RemoveAll(g => g.id == info.id);
            player.bagGiftList.Add(gift);
        }
        foreach (int type in types)
        {
            gotTypes.Add(type);
        }

        if (UI_Bag.self != null && UI_Bag.self.openStep == 1 && IsHaveSendGoodsSender(TYPE_ALL))
        {
            UI_Bag.self.ShowGoodsUI();
        }
        if (UI_Forge.self != null && System.Array.IndexOf(types, (int)GoodTabType.task) >= 0
            && IsHaveSendGoodsSender((int)GoodTabType.consume) && IsHaveSendGoodsSender((int)GoodTabType.task))
        {
            UI_Forge.self.ShowSecondUI();
        }
    }

    /// <summary>
    /// Credits rewards (or, with negative counts, costs) the server has granted, each {goods id,
    /// count}: gold, diamonds, coupons and props by count; the day's task activity (id 7, a daily
    /// task's award); a gun or fish-scene background (ids
    /// 1000..2099) for count hours (0: for ever); a gift pack (3000..) is left to the server, and
    /// the bag asks for the packs again. isRefreshUI shows the new amounts in the top bar.
    /// awardFrom tells the log where the award came from (0 tasks and sign-in, 1 packs, shop and
    /// costs, 2 sign-in without the member bonus).
    /// </summary>
    public static void AddAward(int[][] awardArr, byte awardFrom = 0, bool isRefreshUI = true)
    {
        BY_LbPlayerNode player = GDUtil.myPlay as BY_LbPlayerNode;
        if (awardArr == null || player == null)
        {
            return;
        }
        foreach (int[] award in awardArr)
        {
            if (award == null || award.Length < 2)
            {
                continue;
            }
            CPrint.printString(TAG + "AddAward from=" + awardFrom + ",id=" + award[0] + ",count=" + award[1]);
            if (award[0] >= Goods.section_Gift)
            {
                gotTypes.Remove(TYPE_ALL);
            }
            else if (award[0] == 7)
            {
                player.dayTaskActiveValue += award[1];
            }
            else if (award[0] >= Goods.section_Gun && award[0] < Goods.section_AquariumAdorn)
            {
                Goods.AddGoodsToList(Goods.CreateGunEquipByNum(award[0], 0), award[1] * 3600);
            }
            else
            {
                player.AddMoneyOrPropEtc(award[0], award[1], isRefreshUI);
            }
        }
    }
}
