using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Lobby;
using PokerCommon.Model.Msg;
using PokerCommon.Util;
using Sdk;
using UnityEngine;

/// <summary>
/// 水族箱提醒: what the lobby's mode select shows about the aquarium (UI_ModeSelect.SetAQ_FishState),
/// the same numbers as the fish states AQ_Fish.STATE_PRODUCE and STATE_ILLNESS.
/// </summary>
public enum AquariumState
{
    NO_PUSH = 0,
    PRODUCE = 1,
    ILLNESS = 2,
}

/// <summary>
/// 玩家的水族箱: the player's tank and storage (fish, furniture, items), fish coin, level, expansions
/// and scene, and the requests that fill them. One instance lives while the aquarium is open
/// (aquarium, null in the lobby); friend says whose tank is shown (null: the player's own).
/// Times are the game's milliseconds (BY_GlobalData.GetServerTime); the server sends whole seconds.
/// </summary>
public class AQ_Aquarium
{
    private const string TAG = "AQ_Aquarium ";

    public static AQ_Aquarium aquarium;
    /// <summary>How many times the player helped friends today (the server's count).</summary>
    public static int helpFriendCount;
    /// <summary>The tanks' next feed and sick times, filled on leaving for the reminders.</summary>
    public static List<long> feedTimeList = new List<long>();
    public static List<long> illTimeList = new List<long>();
    /// <summary>Someone visited or helped since the record was last looked at.</summary>
    public static bool IsNoticeRecord;
    /// <summary>Set while the shown tank is being swapped (AQ_Friend), cleared once it is shown.</summary>
    public static bool isUpdateAquarium;

    /// <summary>The tank shown is a friend's (or the guide's NPC) when not null.</summary>
    public BYGameFriend friend;
    public int fishCoin;
    public List<AQ_Fish> fishTankList = new List<AQ_Fish>();
    public List<AQ_Fish> fishStorageList = new List<AQ_Fish>();
    public List<AQ_Funiture> funiTankList = new List<AQ_Funiture>();
    public List<AQ_Funiture> funiStorageList = new List<AQ_Funiture>();
    public List<AQ_Item> itemList = new List<AQ_Item>();
    /// <summary>The scene (background item) in use, 0 the default.</summary>
    public int sceneNum;
    public int dilatationTimes;
    /// <summary>
    /// The player's level and experience as the aquarium counts them, and its upgrade row. The lobby's
    /// player keeps them as they change (its top bar shows them, and entering again reads them).
    /// </summary>
    public int curLevel { get { return (int)(GDUtil.myPlay as BY_LbPlayerNode).m_iBuYuLevel; } set { (GDUtil.myPlay as BY_LbPlayerNode).m_iBuYuLevel = value; } }
    public int curExp { get { return (int)(GDUtil.myPlay as BY_LbPlayerNode).m_iBuYuExperience; } set { (GDUtil.myPlay as BY_LbPlayerNode).m_iBuYuExperience = value; } }
    /// <summary>The level the tank's capacity was last counted at (UpLevelAquarium announces a bigger tank).</summary>
    private int capacityLevel = (int)(GDUtil.myPlay as BY_LbPlayerNode).m_iBuYuLevel;
    public AQ_Upgrade aq_upgrade;
    public long enterTime;
    /// <summary>The tank glass is dirty and waits to be wiped (AQ_FishGuideUI.aquariumTankStain).</summary>
    public bool isStain;
    /// <summary>Bit n set: the award of type n is taken (1 the friend guide's, 2 the login streak's; 3 the streak is over).</summary>
    private int typeState;

    public AQ_Fish GetFishById(int id)
    {
        AQ_Fish fish = fishTankList.Find(f => f.id == id);
        return fish ?? fishStorageList.Find(f => f.id == id);
    }

    public AQ_Funiture GetFunitureById(int id)
    {
        AQ_Funiture funiture = funiTankList.Find(f => f.id == id);
        return funiture ?? funiStorageList.Find(f => f.id == id);
    }

    public void RemoveFishById(int id)
    {
        AQ_Fish fish = GetFishById(id);
        if (fish == null)
            return;
        if (fishTankList.Remove(fish) && AQ_Tank.self != null)
        {
            AQ_Tank.self.tankFishes.Remove(fish);
            fish.DestroyFishBody();
        }
        fishStorageList.Remove(fish);
    }

    public void RemoveFunitureById(int id)
    {
        AQ_Funiture funiture = GetFunitureById(id);
        if (funiture == null)
            return;
        funiture.HideFuniture();
        funiTankList.Remove(funiture);
        funiStorageList.Remove(funiture);
    }

    /// <summary>A fish bought or moved into the tank swims in at once when the player's own tank is shown.</summary>
    public void AddFishToTank(AQ_Fish fish)
    {
        fish.fishPos_Type = 1;
        fish.m_iMainID = AQ_Tank.Fish_MainID++;
        fishStorageList.Remove(fish);
        fishTankList.Add(fish);
        if (friend == null && AQ_Tank.self != null)
        {
            AQ_Tank.self.tankFishes.Add(fish);
            fish.Init();
        }
    }

    public void AddFishToStorage(AQ_Fish fish)
    {
        fish.fishPos_Type = 2;
        if (fishTankList.Remove(fish) && AQ_Tank.self != null)
        {
            AQ_Tank.self.tankFishes.Remove(fish);
            fish.DestroyFishBody();
        }
        fishStorageList.Add(fish);
    }

    /// <summary>Position type 1 the tank, any other storage.</summary>
    public void ChangeFishPosType(AQ_Fish fish, int type)
    {
        if (type == 1)
            AddFishToTank(fish);
        else
            AddFishToStorage(fish);
        SetSpaceLabel();
    }

    public int GetItemCount(int itemNum)
    {
        AQ_Item item = itemList.Find(i => i.itemCof != null && i.itemCof.num == itemNum);
        return item == null ? 0 : item.count;
    }

    /// <summary>Sets how many of an item the player has (the server's count); none left drops it.</summary>
    public void SetAqItem(int itemNum, int count)
    {
        AQ_Item item = itemList.Find(i => i.itemCof != null && i.itemCof.num == itemNum);
        if (item == null && count > 0)
        {
            item = new AQ_Item(itemNum);
            itemList.Add(item);
        }
        if (item == null)
            return;
        item.count = count;
        if (count <= 0)
            itemList.Remove(item);
    }

    /// <summary>The population the tank's fish take.</summary>
    public int GetTankHaveCapacity()
    {
        int population = 0;
        for (int i = 0; i < fishTankList.Count; i++)
            population += fishTankList[i].fishCof.population;
        return population;
    }

    public int GetTankMaxCapacity()
    {
        return AQ_UpgradeData.GetPopulationMax(dilatationTimes, curLevel);
    }

    public bool CheckTankEnoughSpace(int population)
    {
        return GetTankHaveCapacity() + population <= GetTankMaxCapacity();
    }

    public void SetDilatationTimes(int times)
    {
        dilatationTimes = times;
        SetSpaceLabel();
    }

    /// <summary>Shows the tank's space where it is on screen.</summary>
    public void SetSpaceLabel()
    {
        if (AQ_HelperUI.self != null)
        {
            AQ_HelperUI.self.SetFishSpace();
            AQ_HelperUI.self.SetFunitureSpace();
        }
        if (AQ_Storage.self != null)
            AQ_Storage.self.RefreshStoreInfo();
    }

    public bool getTypeState(int type)
    {
        return (typeState >> type & 1) == 1;
    }

    /// <summary>Whether a fish of the player's tank is in that state (AquariumState).</summary>
    public bool HasStateFish(int state)
    {
        return fishTankList.Exists(f => f.state == state);
    }

    /// <summary>
    /// The level rose (AQ_Top.SetAquariumExpLv): the shop's level locks are looked at again, and a
    /// bigger tank is announced.
    /// </summary>
    public void UpLevelAquarium()
    {
        int oldMax = AQ_UpgradeData.GetPopulationMax(dilatationTimes, capacityLevel);
        capacityLevel = curLevel;
        AQ_ShopData.FilterShopCof();
        SetSpaceLabel();
        if (GetTankMaxCapacity() > oldMax)
            UIManager.OpenUI(UI_Id.UIId_AQ_TankUp);
    }

    /// <summary>
    /// Shows a tank: the player's own (friend null, fishes its tank list) or a friend's. The panels
    /// switch their layout, and the tank its fish and scene.
    /// </summary>
    public void updateAquariumInfo(BYGameFriend friend, List<AQ_Fish> fishes, int sceneNum)
    {
        this.friend = friend;
        AQ_Tank.self.showFishes(fishes);
        AQ_Tank.self.setBgRender(sceneNum);
        if (AQ_Top.self != null)
            AQ_Top.self.setAquariumUI(friend);
        if (AQ_Bottom.self != null)
        {
            AQ_Bottom.self.setAquariumType(friend);
            if (friend == null)
            {
                AQ_Bottom.self.SetFoodNum();
                AQ_Bottom.self.SetDrugNum();
            }
        }
        if (AQ_Right.self != null)
        {
            AQ_Right.self.setAquariumType(friend);
            if (friend == null)
                AQ_Right.self.updateMulLogin();
        }
        if (AQ_Friend.self != null)
            AQ_Friend.self.updateFriend(friend);
        isUpdateAquarium = false;
    }

    /// <summary>Hides the shown tank's fish while another tank loads (AQ_Friend).</summary>
    public void clearTankInfo()
    {
        AQ_Tank.self.showFishes(new List<AQ_Fish>());
    }

    public void refreshTankInfo(BYGameFriend friend, List<AQ_Fish> tankFishes)
    {
        updateAquariumInfo(friend, tankFishes, friend == null ? sceneNum : AQ_Friend.curSceneNum);
    }

    /// <summary>Drops every fish object of the scene and the lists (on leaving; AQ_Tank.clear put the furniture shown away).</summary>
    public void clear()
    {
        foreach (AQ_Fish fish in fishTankList)
            fish.DestroyFishBody();
        fishTankList.Clear();
        fishStorageList.Clear();
        funiTankList.Clear();
        funiStorageList.Clear();
        itemList.Clear();
        friend = null;
    }

    /// <summary>On reaching the lobby after log in: nothing of an earlier account's aquarium is kept.</summary>
    public static void EnterLobby()
    {
        aquarium = null;
        helpFriendCount = 0;
        feedTimeList.Clear();
        illTimeList.Clear();
        IsNoticeRecord = false;
        isUpdateAquarium = false;
        AQ_Storage.isSendGetStorageFish = false;
    }

    /// <summary>Adds to today's takings shown by AQ_ObtainInfo (kept per user and day in PlayerPrefs).</summary>
    public static void SaveObtainRecord(int fishMoney, int gold, int exp)
    {
        string user = BY_GlobalData.m_iUserId.ToString();
        long now = BY_GlobalData.GetServerTime();
        long day = 24 * 3600 * 1000L;
        string last = PlayerPrefs.GetString("OBTAIN_TIME_RECORD" + user, "0");
        bool sameDay = Convert.ToInt64(last) / day == now / day;
        PlayerPrefs.SetString("OBTAIN_TIME_RECORD" + user, now.ToString());
        PlayerPrefs.SetInt("GOLD_OBTAIN_RECORD" + user, (sameDay ? PlayerPrefs.GetInt("GOLD_OBTAIN_RECORD" + user) : 0) + gold);
        PlayerPrefs.SetInt("FISHMONEY_OBTAIN_RECORD" + user, (sameDay ? PlayerPrefs.GetInt("FISHMONEY_OBTAIN_RECORD" + user) : 0) + fishMoney);
        PlayerPrefs.SetInt("EXP_OBTAIN_RECORD" + user, (sameDay ? PlayerPrefs.GetInt("EXP_OBTAIN_RECORD" + user) : 0) + exp);
    }

    //---------------------------------- 请求与回复 ----------------------------------

    /// <summary>The player's own aquarium (reply 160).</summary>
    public static void SendGetInfo()
    {
        CPrint.printString(TAG + "SendGetInfo --- 获取水族箱-获取信息");
        BY_LbHttpMsgReq.HttpSendMsg(160, new sendHead());
    }

    /// <summary>
    /// Reply 160: fish coin, expansions, scene, stain byte, award states, today's help count,
    /// visit notice byte, then the tank's fish (id, config, 32-byte name, feed count, enter,
    /// produce and sick times in seconds). Entering makes the aquarium; coming home from a friend
    /// (AQ_Bottom) refreshes it, and the night effect then shows it.
    /// </summary>
    public static void HandleInfoRes(byte[] pMsg)
    {
        DataInputStream dis = new DataInputStream(pMsg, 4);
        bool isEnter = aquarium == null;
        if (isEnter)
        {
            aquarium = new AQ_Aquarium();
            aquarium.enterTime = BY_GlobalData.GetServerTime();
        }
        aquarium.aq_upgrade = AQ_UpgradeData.GetCurUpgrade(aquarium.curLevel);
        aquarium.fishCoin = dis.ReadInt();
        aquarium.dilatationTimes = dis.ReadInt();
        aquarium.sceneNum = dis.ReadInt();
        aquarium.isStain = dis.ReadByte() == 1;
        aquarium.typeState = dis.ReadInt();
        helpFriendCount = dis.ReadInt();
        IsNoticeRecord = dis.ReadByte() == 1;
        foreach (AQ_Fish fish in aquarium.fishTankList)
            fish.DestroyFishBody();
        aquarium.fishTankList = ReadFishes(dis, 1);
        SendGetFuniture(1);
        SendGetItems();
        if (!isEnter)
            return;

        AQ_FishGuideUI.EnterInit();
        AQ_FishGuideUI.checkIsNewPlayer();
        aquarium.updateAquariumInfo(null, aquarium.fishTankList, aquarium.sceneNum);
        if (AQ_Top.self != null)
            AQ_Top.self.SetMoneyEtc(6, aquarium.fishCoin);
        if (AQ_Right.self != null)
            AQ_Right.self.SetAquariumHelpCount(helpFriendCount);
        if (AQ_Bottom.self != null)
            AQ_Bottom.self.SetVisitorRedPoint(IsNoticeRecord);
        UI_Loading.SetProgress(1f);
        UI_Loading.HideLoading();

        AQ_FishGuideUI guide = AQ_FishGuideUI.self;
        if (guide == null)
            return;
        BY_LbPlayerNode player = GDUtil.myPlay as BY_LbPlayerNode;
        string lastEnter = PlayerPrefs.GetString("ENTER_AQUARIUM_TIME_RECORD" + BY_GlobalData.m_iUserId, "0");
        long day = 24 * 3600 * 1000L;
        guide.isPopMultLoginUI = !aquarium.getTypeState(3) && player.loginDay >= 3 && Convert.ToInt64(lastEnter) / day != aquarium.enterTime / day;
        if (aquarium.isStain)
            guide.aquariumTankStain();
        else
            guide.isWaitOpenUI = true;
    }

    /// <summary>Count, then per fish: id, config, 32-byte name, feed count, enter, produce and sick times (seconds).</summary>
    static List<AQ_Fish> ReadFishes(DataInputStream dis, int posType)
    {
        List<AQ_Fish> list = new List<AQ_Fish>();
        int count = dis.ReadInt();
        for (int i = 0; i < count; i++)
        {
            int id = dis.ReadInt();
            AQ_Fish fish = new AQ_Fish(dis.ReadInt());
            fish.id = id;
            fish.fishPos_Type = posType;
            fish.fishName = dis.ReadString(32);
            fish.feedCount = dis.ReadInt();
            fish.enterTime = Tools.JavaTimeToUnityTime(dis.ReadInt() * 1000L);
            fish.nextProduceTime = Tools.JavaTimeToUnityTime(dis.ReadInt() * 1000L);
            fish.nextSickTime = Tools.JavaTimeToUnityTime(dis.ReadInt() * 1000L);
            fish.m_iMainID = AQ_Tank.Fish_MainID++;
            list.Add(fish);
        }
        return list;
    }

    /// <summary>The fish of the tank (type 1) or of the storage (type 2), reply 166.</summary>
    public static void SendGetFish(int type)
    {
        BY_LbHttpMsgReq.HttpSendMsg(166, new sendGetByType { type = type });
    }

    /// <summary>Reply 166: the type, then the fish as in reply 160.</summary>
    public static void HandleInfoRes_GetFish(byte[] pMsg)
    {
        DataInputStream dis = new DataInputStream(pMsg, 4);
        int type = dis.ReadInt();
        List<AQ_Fish> list = ReadFishes(dis, type);
        if (aquarium == null)
            return;
        if (type == 1)
        {
            aquarium.fishTankList = list;
            if (aquarium.friend == null)
                AQ_Tank.self.showFishes(list);
        }
        else
        {
            aquarium.fishStorageList = list;
            AQ_Storage.isSendGetStorageFish = true;
        }
        aquarium.SetSpaceLabel();
        if (AQ_Storage.self != null)
            AQ_Storage.self.UpdatePage(1, false);
    }

    /// <summary>The furniture of the tank (type 1) or of the storage (type 2), reply 258.</summary>
    public static void SendGetFuniture(int type)
    {
        BY_LbHttpMsgReq.HttpSendMsg(258, new sendGetByType { type = type });
    }

    /// <summary>
    /// Reply 258: the type and a count, then per furniture: id, config, and in the tank its x,
    /// depth, scale and a flip byte (1 flipped).
    /// </summary>
    public static void HandleInfoRes_GetFuniture(byte[] pMsg)
    {
        DataInputStream dis = new DataInputStream(pMsg, 4);
        int type = dis.ReadInt();
        int count = dis.ReadInt();
        List<AQ_Funiture> list = new List<AQ_Funiture>();
        for (int i = 0; i < count; i++)
        {
            int id = dis.ReadInt();
            AQ_Funiture funiture = new AQ_Funiture(id, dis.ReadInt());
            funiture.posType = type;
            if (type == 1)
            {
                float x = dis.ReadFloat();
                float depth = dis.ReadFloat();
                funiture.scaleRate = dis.ReadFloat();
                funiture.isHorizontalTurn = dis.ReadByte() == 1;
                funiture.position = funiture.GetPosition(x, depth);
            }
            list.Add(funiture);
        }
        if (aquarium == null)
            return;
        if (type == 1)
        {
            aquarium.funiTankList = list;
            if (aquarium.friend == null)
            {
                AQ_Tank.self.updateTankFunitures(list);
                AQ_Tank.self.checkTankFetter(false);
            }
        }
        else
        {
            aquarium.funiStorageList = list;
        }
        aquarium.SetSpaceLabel();
        if (AQ_Storage.self != null)
            AQ_Storage.self.UpdatePage(2, false);
    }

    /// <summary>The player's items (food, medicine, scenes...), reply 259.</summary>
    public static void SendGetItems()
    {
        BY_LbHttpMsgReq.HttpSendMsg(259, new sendHead());
    }

    /// <summary>Reply 259: a count, then per item its number and how many.</summary>
    public static void HandleInfoRes_GetItems(byte[] pMsg)
    {
        DataInputStream dis = new DataInputStream(pMsg, 4);
        int count = dis.ReadInt();
        List<AQ_Item> list = new List<AQ_Item>();
        for (int i = 0; i < count; i++)
        {
            AQ_Item item = new AQ_Item(dis.ReadInt());
            item.count = dis.ReadInt();
            if (item.itemCof != null)
                list.Add(item);
        }
        if (aquarium == null)
            return;
        aquarium.itemList = list;
        if (AQ_Bottom.self != null)
        {
            AQ_Bottom.self.SetFoodNum();
            AQ_Bottom.self.SetDrugNum();
        }
    }

    /// <summary>Takes an award: 1 the friend guide's, 2 the login streak's (reply 290).</summary>
    public static void SendGetAward(int type)
    {
        BY_LbHttpMsgReq.HttpSendMsg(290, new sendGetByType { type = type });
    }

    /// <summary>Reply 290: the type, the award states, a count, then per award its goods id and count (6 fish coin).</summary>
    public static void HandleInfoRes_GetAward(byte[] pMsg)
    {
        DataInputStream dis = new DataInputStream(pMsg, 4);
        dis.ReadInt();
        int state = dis.ReadInt();
        int count = dis.ReadInt();
        int[][] awards = new int[count][];
        for (int i = 0; i < count; i++)
            awards[i] = new int[] { dis.ReadInt(), dis.ReadInt() };
        if (aquarium == null)
            return;
        aquarium.typeState = state;
        List<int[]> goods = new List<int[]>();
        foreach (int[] award in awards)
        {
            if (award[0] == 6)
                aquarium.fishCoin += award[1];
            else
                goods.Add(award);
        }
        GoodsNetSender.AddAward(goods.ToArray(), 0, true);
        if (AQ_Top.self != null)
            AQ_Top.self.SetMoneyEtc(6, aquarium.fishCoin);
        if (AQ_Right.self != null && aquarium.friend == null)
            AQ_Right.self.updateMulLogin();
        UI_ShowAwardUI04.ExParam param = new UI_ShowAwardUI04.ExParam();
        param.list_Award = awards;
        param.fromType = UI_ShowAwardUI04.FromType.FromType_GameShareAward;
        UIManager.OpenUI(UI_Id.UIId_Lb_ShowAwardUI04, param);
    }

    /// <summary>Leaving: how long the player stayed, in seconds (reply 304).</summary>
    public static void SendExitAquarium(int time)
    {
        BY_LbHttpMsgReq.HttpSendMsg(304, new sendExitAquarium { time = time }, false);
    }

    public static void HandleInfoRes_Exit(byte[] pMsg)
    {
        CPrint.printString(TAG + "HandleInfoRes_Exit --- 退出水族箱");
    }

    [StructLayout(LayoutKind.Sequential)]
    public class sendHead
    {
        public LBMsgHeadDef msgHead = new LBMsgHeadDef();
    }

    [StructLayout(LayoutKind.Sequential)]
    public class sendGetByType
    {
        public LBMsgHeadDef msgHead = new LBMsgHeadDef();
        public int type;
    }

    [StructLayout(LayoutKind.Sequential)]
    public class sendExitAquarium
    {
        public LBMsgHeadDef msgHead = new LBMsgHeadDef();
        public int time;
    }
}
