using System.Collections.Generic;
using System.Runtime.InteropServices;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Lobby;
using PokerCommon.Model.Msg;
using PokerCommon.Music;
using PokerCommon.Util;
using Sdk;
using UnityEngine;

/// <summary>
/// 鱼缸: what the tank shows (the fish of the player's or a friend's tank, the furniture, the food
/// that falls when feeding), the fish's moods, taps on the tank, bonds between fish and
/// furniture, and the tank's own requests (a fish eats, help a friend or the guide's NPC, wipe the
/// glass, keep a furniture's new place). One instance while the aquarium is open (AQ_Load).
/// </summary>
public class AQ_Tank
{
    private const string TAG = "AQ_Tank ";
    /// <summary>
    /// The effect templates (BY/SGamePrefab/Aquarium/effect), by index: 0 shadow, 1 hungry sign,
    /// 2 sick sign, 3 sign bubble, 4 grow effect, 5 food, 6 bond effect, 7 happy, 8 sleep,
    /// 9 swim-in, 10 cured, 11 eat, 12 a friend's fish that can be taken from.
    /// </summary>
    private static readonly string[] cloneNames =
    {
        "eff_fish_shadow", "aq_state_hunger", "aq_state_ill", "aq_state_qipao", "eff_fish_uplevel", "aq_food",
        "eff_fetter", "eff_fish_happy", "eff_fish_sleep", "eff_fish_enter", "eff_fish_cure", "eff_fish_eat", "aq_state_steal",
    };
    /// <summary>Seconds a fish idles before it shows a mood.</summary>
    private const float FREE_TIME = 8f;

    public static AQ_Tank self;
    public static int Fish_MainID = 1;
    /// <summary>The furniture being moved and sized (AQ_Funiture_Option open), else null.</summary>
    public static AQ_Funiture funitureOption;

    public List<AQ_Fish> tankFishes = new List<AQ_Fish>();
    public List<AQ_Funiture> tankFunitures = new List<AQ_Funiture>();
    public GameObject[] clones = new GameObject[cloneNames.Length];
    public MeshRenderer bgRender;

    private List<FishFood> fishFoods = new List<FishFood>();
    private List<AQ_Fish> talkFishes = new List<AQ_Fish>();
    private List<AQ_Fish> sleepFishes = new List<AQ_Fish>();
    private List<AQ_Fish> activeFishes = new List<AQ_Fish>();
    private bool isFeeding;
    /// <summary>Where the edited furniture stood before, to put it back when the edit is dropped.</summary>
    private Vector3 optionOldPos;

    /// <summary>One grain of food sinking through the tank.</summary>
    public class FishFood
    {
        private const float SINK_SPEED = 0.6f;
        public Transform trans;
        public bool isAlive = true;
        private float life = 10f;

        /// <summary>Where the grain will be a tenth of a second later (within a fish's reach of it): a fish swims there to meet it.</summary>
        public Vector3 getNextPosition()
        {
            return trans.position + Vector3.down * SINK_SPEED * 0.1f;
        }

        public void Update()
        {
            life -= Time.deltaTime;
            trans.position += Vector3.down * SINK_SPEED * Time.deltaTime;
            if (life <= 0)
                Eaten();
        }

        public void Eaten()
        {
            isAlive = false;
            if (trans != null)
                PoolManager.DestroyAddPool(trans.gameObject, 10);
            trans = null;
        }
    }

    public static AQ_Tank Self()
    {
        if (self == null)
            self = new AQ_Tank();
        return self;
    }

    private AQ_Tank()
    {
        for (int i = 0; i < cloneNames.Length; i++)
            clones[i] = Tools.Load("BY/SGamePrefab/Aquarium/effect/" + cloneNames[i]) as GameObject;
    }

    public void Update()
    {
        for (int i = fishFoods.Count - 1; i >= 0; i--)
        {
            if (fishFoods[i].isAlive)
                fishFoods[i].Update();
            if (!fishFoods[i].isAlive)
                fishFoods.RemoveAt(i);
        }
        if (isFeeding && fishFoods.Count == 0)
            isFeeding = false;

        for (int i = 0; i < tankFishes.Count; i++)
        {
            AQ_Fish fish = tankFishes[i];
            fish.Update();
            if (fish.freeTime > FREE_TIME && fish.showState == AQ_Fish.SHOW_STATE_NONE)
                ShowMood(fish);
        }

        if (Input.GetMouseButtonUp(0) && funitureOption == null && !AQ_Aquarium.isUpdateAquarium && !MyRoot.IsTouchUI())
            OnClickTank(Input.mousePosition);
    }

    /// <summary>An idle fish talks (one at a time), sleeps, shows off or is happy.</summary>
    private void ShowMood(AQ_Fish fish)
    {
        int pick = AQ_FishTrackBase.ran.Next(0, 4);
        if (pick == 0 && talkFishes.Count == 0)
        {
            talkFishes.Add(fish);
            fish.showFishTalkUI();
        }
        else if (pick == 1 && sleepFishes.Count < 2)
        {
            sleepFishes.Add(fish);
            fish.showFishSleep();
        }
        else if (pick == 2 && activeFishes.Count < 2 && fish.m_pAnimation != null && fish.m_pAnimation["show0"] != null)
        {
            activeFishes.Add(fish);
            fish.showFishActive();
        }
        else
        {
            fish.showFishHappy();
        }
    }

    public void removeTalkFish(AQ_Fish fish)
    {
        talkFishes.Remove(fish);
    }

    public void removeSleepFish(AQ_Fish fish)
    {
        sleepFishes.Remove(fish);
    }

    public void removeActiveFish(AQ_Fish fish)
    {
        activeFishes.Remove(fish);
    }

    /// <summary>
    /// A tap on a fish: in the player's tank the fish is glad and its card opens; in a friend's
    /// tank a fish ready to produce is taken from.
    /// </summary>
    private void OnClickTank(Vector3 pos)
    {
        AQ_Fish fish = tankFishes.Find(f => f.go_FishBody_tm != null && f.CheckIsOnClickFish(pos.x, pos.y));
        if (fish == null)
            return;
        AQ_FishTopUI.OnClickEffect();
        BYGameFriend friend = AQ_Aquarium.aquarium.friend;
        if (friend == null)
        {
            if (fish.showState == AQ_Fish.SHOW_STATE_NONE)
                fish.showFishHappy();
            UIManager.OpenUI(UI_Id.UIId_AQ_FishInfo, fish);
        }
        else if (fish.state == AQ_Fish.STATE_PRODUCE && friend.friendType == BYGameFriend.BYGameFriendType.Type_Friend)
        {
            AQ_Bottom.SendStealFishs(fish, friend.userID);
        }
    }

    /// <summary>Shows these fish in the tank in place of the ones shown (a null or empty list empties it).</summary>
    public void showFishes(List<AQ_Fish> fishes)
    {
        foreach (AQ_Fish fish in tankFishes)
            fish.DestroyFishBody();
        tankFishes = new List<AQ_Fish>();
        talkFishes.Clear();
        sleepFishes.Clear();
        activeFishes.Clear();
        SetFeedState(false);
        if (fishes == null)
            return;
        foreach (AQ_Fish fish in fishes)
        {
            tankFishes.Add(fish);
            fish.Init();
        }
    }

    public AQ_Fish GetTrankFishById(int id)
    {
        return tankFishes.Find(f => f.id == id);
    }

    /// <summary>Whether a fish shown is in that state (AQ_Fish.STATE_PRODUCE hungry, STATE_ILLNESS sick).</summary>
    public bool HasStateFish(int state)
    {
        return tankFishes.Exists(f => f.state == state);
    }

    /// <summary>Shows the tank's scene (the background of item scene sceneNum, 0 the default).</summary>
    public void setBgRender(int sceneNum)
    {
        if (bgRender == null)
            return;
        GameObject sceneObj = Tools.Load("BY/SGamePrefab/Aquarium/bg/bg_aq_" + sceneNum) as GameObject;
        if (sceneObj != null)
            bgRender.material.mainTexture = sceneObj.GetComponent<MeshRenderer>().sharedMaterial.mainTexture;
    }

    //---------------------------------- 喂食 ----------------------------------

    /// <summary>Food falls where the feed box opened: a grain for each hungry fish (at least one).</summary>
    public void feedFishFood(Vector3 position)
    {
        isFeeding = true;
        int count = Mathf.Max(1, tankFishes.FindAll(f => f.state == AQ_Fish.STATE_PRODUCE).Count);
        for (int i = 0; i < count; i++)
        {
            Vector3 offset = new Vector3((float)AQ_FishTrackBase.ran.NextDouble() - 0.5f, 0, (float)AQ_FishTrackBase.ran.NextDouble() - 0.5f);
            GameObject grain = PoolManager.Instantiate(clones[5], AQ_GameMain.self.fishContain.transform, Vector3.zero);
            grain.transform.position = position + offset;
            Tools.setLayerRecursively(grain, AQ_GameMain.self.fishContain.layer);
            fishFoods.Add(new FishFood { trans = grain.transform });
        }
    }

    /// <summary>Feeding on (food may fall) or off (the food left is gone).</summary>
    public void SetFeedState(bool isFeed)
    {
        isFeeding = isFeed;
        if (isFeed)
            return;
        foreach (FishFood food in fishFoods)
            food.Eaten();
        fishFoods.Clear();
    }

    /// <summary>The nearest grain still falling, for a hungry fish of the player's tank.</summary>
    public FishFood GetNearFishFood(AQ_Fish fish)
    {
        if (!isFeeding || AQ_Aquarium.aquarium.friend != null)
            return null;
        FishFood near = null;
        float best = float.MaxValue;
        foreach (FishFood food in fishFoods)
        {
            if (!food.isAlive || food.trans == null)
                continue;
            float d = Vector3.Distance(food.trans.position, fish.go_FishBody_tm.position);
            if (d < best)
            {
                best = d;
                near = food;
            }
        }
        return near;
    }

    /// <summary>
    /// The fish reached the grain: it is eaten and the server is told (reply 163), forced as the steal
    /// is, since each fish waits for its own reply while another fish's may still be on its way.
    /// </summary>
    public void FishEatFood(AQ_Fish fish, FishFood food)
    {
        if (!food.isAlive || fish.isReqSending)
            return;
        ResourceManager.PlayEffectGameObject(clones[11], fish.go_FishBody_tm, Vector3.zero, 1f);
        food.Eaten();
        fish.isReqSending = true;
        BY_LbHttpMsgReq.HttpSendMsg(163, new sendFishEat { fishId = fish.id }, true, false);
    }

    /// <summary>
    /// Reply 163: the fish's id, feed count, enter, produce and sick times (seconds), then the
    /// player's fish coin and gold and the experience it gave.
    /// </summary>
    public static void HandleInfoRes(byte[] pMsg)
    {
        DataInputStream dis = new DataInputStream(pMsg, 4);
        int fishId = dis.ReadInt();
        AQ_Fish fish = AQ_Aquarium.aquarium.GetFishById(fishId);
        fish.feedCount = dis.ReadInt();
        ReadFishTimes(dis, fish);
        fish.isReqSending = false;
        int fishCoin = dis.ReadInt();
        int gold = dis.ReadInt();
        int exp = dis.ReadInt();
        ShowGains(fish, fishCoin, gold, exp);
        fish.showFishHappy();
        if (self != null)
            self.checkTankFetter(false);
    }

    private static void ReadFishTimes(DataInputStream dis, AQ_Fish fish)
    {
        fish.enterTime = Tools.JavaTimeToUnityTime(dis.ReadInt() * 1000L);
        fish.nextProduceTime = Tools.JavaTimeToUnityTime(dis.ReadInt() * 1000L);
        fish.nextSickTime = Tools.JavaTimeToUnityTime(dis.ReadInt() * 1000L);
        if (fish.go_FishBody_tm != null)
            fish.CheckFishState();
    }

    /// <summary>
    /// The server's new fish coin and gold totals: the gains (and exp) fly from the fish to the top
    /// bar and count in today's takings.
    /// </summary>
    private static void ShowGains(AQ_Fish fish, int fishCoin, int gold, int exp)
    {
        BY_LbPlayerNode player = GDUtil.myPlay as BY_LbPlayerNode;
        int addCoin = fishCoin - AQ_Aquarium.aquarium.fishCoin;
        int addGold = gold - (int)player.m_iMoney;
        AQ_Aquarium.aquarium.fishCoin = fishCoin;
        if (fish != null && fish.go_FishBody_tm == null)
            fish = null;
        if (AQ_FishTopUI.self != null)
        {
            if (addCoin > 0)
                AQ_FishTopUI.self.createFishCoin(fish, addCoin);
            if (addGold > 0)
                AQ_FishTopUI.self.createFishGold(fish, addGold);
            if (exp > 0)
                AQ_FishTopUI.self.createFishExp(fish, exp);
        }
        else if (AQ_Top.self != null)
        {
            AQ_Top.self.SetMoneyEtc(6, fishCoin);
            AQ_Top.self.SetAquariumExpLv(exp);
        }
        player.AddMoneyOrPropEtc(0, addGold, true);
        AQ_Aquarium.SaveObtainRecord(System.Math.Max(addCoin, 0), System.Math.Max(addGold, 0), exp);
    }

    //---------------------------------- 帮助好友 ----------------------------------

    /// <summary>Helps a friend: type 2 cures the fish ids given ("12,15"), reply 167.</summary>
    public static void SendHelpFriend(int friendId, int type, string fishIds)
    {
        sendHelpFriend msg = new sendHelpFriend();
        msg.friendId = friendId;
        msg.type = type;
        msg.fishIds = fishIds;
        BY_LbHttpMsgReq.HttpSendMsg(167, msg);
    }

    /// <summary>
    /// Reply 167: the help type, today's help count, the player's fish coin, then a count and per
    /// friend's fish helped its id and enter, produce and sick times (seconds).
    /// </summary>
    public static void HandleInfoRes_Friend(byte[] pMsg)
    {
        DataInputStream dis = new DataInputStream(pMsg, 4);
        int type = dis.ReadInt();
        AQ_Aquarium.helpFriendCount = dis.ReadInt();
        int fishCoin = dis.ReadInt();
        int count = dis.ReadInt();
        AQ_Fish first = null;
        for (int i = 0; i < count; i++)
        {
            AQ_Fish fish = self.GetTrankFishById(dis.ReadInt());
            if (fish == null)
            {
                dis.ReadInt();
                dis.ReadInt();
                dis.ReadInt();
                continue;
            }
            ReadFishTimes(dis, fish);
            first = first ?? fish;
        }
        if (AQ_Right.self != null)
            AQ_Right.self.SetAquariumHelpCount(AQ_Aquarium.helpFriendCount);
        ShowGains(first, fishCoin, (int)(GDUtil.myPlay as BY_LbPlayerNode).m_iMoney, 0);
        if (type == 2)
        {
            // The help took one of the player's medicines (the reply does not carry the count).
            AQ_Aquarium.aquarium.SetAqItem(2211, AQ_Aquarium.aquarium.GetItemCount(2211) - 1);
            AQ_Bottom.self.SetDrugNum();
            Task.AddTaskTimes(Task.T_AQ_Treat_times, count, null);
        }
    }

    /// <summary>Helps the guide's NPC: type 2 cures its sick fish, 3 feeds its hungry ones (reply 289).</summary>
    public static void SendHelpNpcDispose(int type)
    {
        BY_LbHttpMsgReq.HttpSendMsg(289, new sendHelpNpc { type = type });
    }

    /// <summary>
    /// Reply 289: the help type, the item used and how many are left, and the player's fish coin.
    /// The NPC's fish live only here, so they are mended locally: cured or fed for a day.
    /// </summary>
    public static void HandleInfoRes_HelpNpc(byte[] pMsg)
    {
        DataInputStream dis = new DataInputStream(pMsg, 4);
        int type = dis.ReadInt();
        int itemNum = dis.ReadInt();
        AQ_Aquarium.aquarium.SetAqItem(itemNum, dis.ReadInt());
        int fishCoin = dis.ReadInt();
        long later = BY_GlobalData.GetServerTime() + 24 * 3600 * 1000L;
        int state = type == 2 ? AQ_Fish.STATE_ILLNESS : AQ_Fish.STATE_PRODUCE;
        AQ_Fish first = null;
        foreach (AQ_Fish fish in self.tankFishes.FindAll(f => f.state == state))
        {
            if (type == 2)
                fish.nextSickTime = later;
            else
                fish.nextProduceTime = later;
            fish.CheckFishState();
            first = first ?? fish;
        }
        ShowGains(first, fishCoin, (int)(GDUtil.myPlay as BY_LbPlayerNode).m_iMoney, 0);
        AQ_Bottom.self.SetDrugNum();
        AQ_Bottom.self.SetFoodNum();
    }

    /// <summary>The glass was wiped (AQ_FishGuideUI), reply 305.</summary>
    public static void SendClearTankStain()
    {
        BY_LbHttpMsgReq.HttpSendMsg(305, new AQ_Aquarium.sendHead(), false);
    }

    /// <summary>Reply 305: the player's fish coin (wiping may give some).</summary>
    public static void HandleInfoRes_ClearStain(byte[] pMsg)
    {
        DataInputStream dis = new DataInputStream(pMsg, 4);
        ShowGains(null, dis.ReadInt(), (int)(GDUtil.myPlay as BY_LbPlayerNode).m_iMoney, 0);
    }

    //---------------------------------- 成长 ----------------------------------

    /// <summary>param: the fish and its break count (AQ_Storage); the fish takes its next stage's look.</summary>
    public void fishUpLevel(object[] param)
    {
        AQ_Fish fish = (AQ_Fish)param[0];
        AQ_FishCof next = AQ_FishData.GetAQ_FishCofByNum(fish.fishCof.nextNum);
        if (next == null)
            return;
        fish.curScale = next.scale;
        if (fish.go_FishBody_tm != null)
            fish.FishGrowUpdate();
        else
            fish.fishCof = next;
        checkTankFetter(true);
    }

    public void createFishUpLevelEffect(AQ_Fish fish)
    {
        if (fish.go_FishBody_tm != null)
            ResourceManager.PlayEffectGameObject(clones[4], fish.go_FishBody_tm, Vector3.zero, 1.5f);
    }

    //---------------------------------- 物件 ----------------------------------

    /// <summary>A copy of effect template index under parent (the hungry, sick or take-from sign).</summary>
    public GameObject creatStateObj(int index, Transform parent)
    {
        GameObject obj = PoolManager.Instantiate(clones[index], parent, new Vector3(0f, 0.4f, -0.1f));
        Tools.setLayerRecursively(obj, parent.gameObject.layer);
        return obj;
    }

    public GameObject creatStateQiPaoObj(Transform parent, Vector3 position)
    {
        GameObject obj = PoolManager.Instantiate(clones[3], parent, position);
        Tools.setLayerRecursively(obj, parent.gameObject.layer);
        return obj;
    }

    /// <summary>A shadow under parent, named as the prefabs name theirs (its first child the quad).</summary>
    public Transform creaShadowObj(Transform parent, Vector3 position, Vector3 scale)
    {
        GameObject obj = Tools.Instantiate(clones[0], parent, position, scale);
        obj.name = "eff_fish_shadow";
        Tools.setLayerRecursively(obj, parent.gameObject.layer);
        return obj.transform;
    }

    //---------------------------------- 家具 ----------------------------------

    /// <summary>
    /// Shows these furniture in the tank in place of the ones shown. The list itself is kept: at home it is
    /// the aquarium's funiTankList, to which the shop and the storage add and from which they take.
    /// </summary>
    public void updateTankFunitures(List<AQ_Funiture> funitures)
    {
        foreach (AQ_Funiture funiture in tankFunitures)
            funiture.HideFuniture();
        tankFunitures = funitures;
        foreach (AQ_Funiture funiture in tankFunitures)
            funiture.Init(funiture.position);
    }

    /// <summary>A long press on a furniture of the player's tank: it can be moved, sized, turned or put away.</summary>
    public void openFunitureOption(AQ_Funiture funiture)
    {
        if (funitureOption != null)
            return;
        funitureOption = funiture;
        optionOldPos = funiture.funitureTrans.localPosition;
        setFocusFuniture(funiture);
        UIManager.OpenUI(UI_Id.UIId_AQ_Funiture_Option, funiture);
    }

    /// <summary>Lights the furniture being edited and dims the others.</summary>
    public void setFocusFuniture(AQ_Funiture funiture)
    {
        if (funitureOption != null && funitureOption != funiture)
            return;
        foreach (AQ_Funiture f in tankFunitures)
        {
            if (f.sMeshRender != null)
                f.sMeshRender.material.SetFloat("_LightDensity", f == funiture ? f.defaultLightDensity * 1.5f : f.defaultLightDensity);
        }
    }

    /// <summary>
    /// Ends the edit: kept, the furniture's place, size and turn go to the server (reply 257) or,
    /// when put away, it goes to storage; dropped, it goes back as it was.
    /// </summary>
    public void confirmFunitures(bool isConfirm)
    {
        AQ_Funiture funiture = funitureOption;
        funitureOption = null;
        if (funiture == null)
            return;
        setFocusFuniture(null);
        if (isConfirm && funiture.isReback)
        {
            AQ_Storage.SendChangeFuniturePos(funiture, 2);
        }
        else if (isConfirm)
        {
            sendFunitureOption msg = new sendFunitureOption();
            msg.funitureId = funiture.id;
            msg.x = funiture.funitureTrans.localPosition.x;
            msg.depth = funiture.funitureTrans.localPosition.z;
            msg.scale = funiture.scaleOption;
            msg.turn = (byte)(funiture.isHorizontalTurnOption ? 1 : 0);
            BY_LbHttpMsgReq.HttpSendMsg(257, msg);
        }
        else
        {
            funiture.isReback = false;
            funiture.funitureObj.SetActive(true);
            funiture.funitureTrans.localPosition = optionOldPos;
            funiture.scaleOption = funiture.scaleRate;
            funiture.isHorizontalTurnOption = funiture.isHorizontalTurn;
            funiture.ChangeScale(0);
        }
    }

    /// <summary>Reply 257: the furniture's id, x, depth, scale and flip byte as the server keeps them.</summary>
    public static void HandleInfoRes_Funiture(byte[] pMsg)
    {
        DataInputStream dis = new DataInputStream(pMsg, 4);
        AQ_Funiture funiture = AQ_Aquarium.aquarium.GetFunitureById(dis.ReadInt());
        float x = dis.ReadFloat();
        float depth = dis.ReadFloat();
        funiture.scaleRate = dis.ReadFloat();
        funiture.isHorizontalTurn = dis.ReadByte() == 1;
        funiture.position = funiture.GetPosition(x, depth);
        funiture.funitureTrans.localPosition = funiture.position;
        funiture.scaleOption = funiture.scaleRate;
        funiture.isHorizontalTurnOption = funiture.isHorizontalTurn;
        funiture.ChangeScale(0);
        self.checkTankFetter(true);
    }

    //---------------------------------- 羁绊 ----------------------------------

    /// <summary>Looks again which bonds the tank's fish and furniture make (isShow: a new one is shown).</summary>
    public void checkTankFetter(bool isShow)
    {
        foreach (AQ_Funiture funiture in tankFunitures)
            funiture.isShowFetter = false;
        foreach (AQ_Fish fish in tankFishes)
        {
            fish.isShowFetter = false;
            AQ_FetterData.checkFetter(fish);
            if (isShow && fish.isShowFetter && fish.go_FishBody_tm != null)
                ResourceManager.PlayEffectGameObject(self.clones[6], fish.go_FishBody_tm, Vector3.zero, 1.5f);
        }
    }

    /// <summary>Whether every fish and furniture a bond asks for is in the tank shown.</summary>
    public static bool satisfyFetterCondition(AQ_FetterCof fetterCof)
    {
        foreach (int[] condition in fetterCof.actCondition)
        {
            if (condition[0] == 1 && !self.tankFishes.Exists(f => f.fishCof.fishNum == condition[1]))
                return false;
            if (condition[0] == 2 && !self.tankFunitures.Exists(f => f.funitureCof.num == condition[1]))
                return false;
        }
        return true;
    }

    /// <summary>The bond holds: its fish and furniture show it.</summary>
    public static void triggerFetter(AQ_FetterCof fetterCof)
    {
        foreach (AQ_Fish fish in self.tankFishes)
        {
            if (fetterCof.isTarget(fish.fishCof))
                fish.isShowFetter = true;
        }
        foreach (AQ_Funiture funiture in self.tankFunitures)
        {
            if (fetterCof.isCondition(funiture.funitureCof))
                funiture.showFetterEffect();
        }
    }

    /// <summary>Leaving the aquarium: the tank's objects go (the scene object itself is destroyed by AQ_GameMain).</summary>
    public void clear()
    {
        showFishes(null);
        foreach (AQ_Funiture funiture in tankFunitures)
            funiture.HideFuniture();
        tankFunitures.Clear();
        funitureOption = null;
        self = null;
    }

    [StructLayout(LayoutKind.Sequential)]
    public class sendFishEat
    {
        public LBMsgHeadDef msgHead = new LBMsgHeadDef();
        public int fishId;
    }

    [StructLayout(LayoutKind.Sequential)]
    public class sendHelpFriend
    {
        public LBMsgHeadDef msgHead = new LBMsgHeadDef();
        public int friendId;
        public int type;
        [My(128)]
        public string fishIds;
    }

    [StructLayout(LayoutKind.Sequential)]
    public class sendHelpNpc
    {
        public LBMsgHeadDef msgHead = new LBMsgHeadDef();
        public int type;
    }

    [StructLayout(LayoutKind.Sequential)]
    public class sendFunitureOption
    {
        public LBMsgHeadDef msgHead = new LBMsgHeadDef();
        public int funitureId;
        public float x;
        public float depth;
        public float scale;
        public byte turn;
    }
}
