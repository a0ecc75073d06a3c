/*
 * Manages a column of up to four active-prop slots in the miner game and tallies the props used
 * and obtained during a round. Start builds four hidden slots. InitProp fills them from the chosen
 * props and spends auto-use props at once. AddActiveProp adds props granted during play, and
 * UseProp empties or updates a slot when it is tapped. After each change SortMinerProp moves
 * filled slots to the top and lays them out. The two tallies can be turned into strings, are
 * applied to goods counts and awards by HandNetResult, and are emptied by ClearActiveProp.
 */
using UnityEngine;
using System.Collections.Generic;
using Happy_BuYu.Miner;
using System.Linq;

public class UI_RightActiveProp : MonoBehaviour
{
    private const string TAG = "UI_RightActiveProp ";
    public static UI_RightActiveProp self;
    /// <summary>
    /// Props consumed this round, one entry per prop id holding its total; filled by AddUseProp.
    /// </summary>
    public List<BY_MinerNetSender.MsgGetMinerPropInfoResDef> list_UseProp = new List<BY_MinerNetSender.MsgGetMinerPropInfoResDef>();
    /// <summary>
    /// Props obtained this round, one entry per id; filled by VirtualAward.
    /// </summary>
    public List<BY_MinerNetSender.MsgGetMinerPropInfoResDef> list_ObtainProp = new List<BY_MinerNetSender.MsgGetMinerPropInfoResDef>();
    /// <summary>
    /// The slot grids in display order; SortMinerProp replaces this list with a reordered copy.
    /// </summary>
    public List<UI_GoldenMiner.Grid> list_ActiveProp = new List<UI_GoldenMiner.Grid>();
    void Awake()
    {
        self = this;
    }

    void Start()
    {
        // Exactly four slots are created, which caps how many distinct props the column can show.
        for (int i = 0; i < 4; i++)
        {
            UI_GoldenMiner.Grid g = new UI_GoldenMiner.Grid();
            g.obj = Sdk.Tools.Instantiate(((UI_GoldenMiner)UI_MinerBase.GetInstance()).clone_ActiveProp2, transform, Vector3.zero, Vector3.one);
            g.obj.SetActive(false);
            g.link = g.obj.AddComponent<UILink>();
            AddClick(g.obj);
            list_ActiveProp.Add(g);
        }
    }

    public static void InitProp()
    {
        if (self == null)
        {
            return;
        }
        List<GameObject> list = UI_MinerChoiceProp.self.GetIntoPropList();
        int shownCount = 0;
        for (int i = 0; i < self.list_ActiveProp.Count; i++)
        {
            self.list_ActiveProp[i].obj.SetActive(false);
            // Slot i takes the i-th chosen prop, so an auto-use prop at index i leaves slot i
            // empty and the sort below closes the gap. Example: [auto, A, B] fills slots 1 and 2,
            // and the sort moves A and B to the first two positions.
            if (i < list.Count)
            {
                UILink link = list[i].GetComponent<UILink>();
                if (link.BY_MinerGoodsBase != null)
                {
                    // Auto-use props never get a slot; they are spent here and counted in
                    // list_UseProp only when UseActiveProp reports success.
                    if (((BY_MinerPropGoods)link.BY_MinerGoodsBase).m_UseType == BY_MinerPropGoods.PropUseType.USETYPE_AUTOUSE)
                    {
                        if (UI_OperationProp.UseActiveProp(link.BY_MinerGoodsBase))
                        {
                            self.AddUseProp(link.BY_MinerGoodsBase);
                        }
                    }
                    else
                    {
                        if (link.BY_MinerGoodsBase.m_GoodsCount > 0 && i < self.list_ActiveProp.Count)
                        {
                            self.list_ActiveProp[i].link.BY_MinerGoodsBase = link.BY_MinerGoodsBase;
                            self.SetActivePropShow(i);
                            // Staggers the appearance of slots that are actually shown: the first
                            // gets delay 0, the second 0.2 s, the third 0.4 s.
                            self.list_ActiveProp[i].obj.GetComponent<Delay>().delayTime = shownCount * 0.2f;
                            shownCount++;
                        }
                    }

                }
            }
        }
       if (list.Count > 0)
       {
           SortMinerProp(-1); 
       }        //渐显时，先插入，再排序，避免错位
    }
    void SetActivePropShow(int index)
    {
        UISprite sprite = list_ActiveProp[index].obj.transform.FindChild("Spr_Icon").GetComponent<UISprite>();
        PicLib.SetUISpriteByNum(sprite, list_ActiveProp[index].link.BY_MinerGoodsBase.m_GoodsIcon, true);
        sprite.transform.localScale = Vector3.one*0.8f;
    }

    public static Vector3 AddActiveProp(BY_MinerPropGoods propGoods)
    {
        if (propGoods == null || self==null)
        {
            return Vector3.zero;
        }
        // Filled slots come first after a sort, so a slot already holding the same prop is found
        // before any empty one.
        for (var i = 0; i < self.list_ActiveProp.Count; i++)
        {
            UILink link = self.list_ActiveProp[i].obj.GetComponent<UILink>();
            if (link != null && link.BY_MinerGoodsBase!=null)
            {
                // Same prop already shown: its count goes up, it is marked as granted, and the
                // free badge appears.
                if (link.BY_MinerGoodsBase.m_GoodsNum == propGoods.m_GoodsNum)
                {
                    link.BY_MinerGoodsBase.m_GoodsCount++;
                    ((BY_MinerPropGoods)link.BY_MinerGoodsBase).tempProp = true;
                    self.list_ActiveProp[i].obj.transform.FindChild("Spr_free").gameObject.SetActive(true);
                    break;
                }
            }
            else
            {
                // First empty slot takes the prop. If all four hold other props, nothing is added
                // and the returned position is zero.
                link.BY_MinerGoodsBase = propGoods;
                ((BY_MinerPropGoods)link.BY_MinerGoodsBase).tempProp = true;
                self.SetActivePropShow(i);
                self.list_ActiveProp[i].obj.transform.FindChild("Spr_free").gameObject.SetActive(true);
                break;
            }
        }
        return SortMinerProp(propGoods.m_GoodsNum);
    }
    public static int GetSortValue(UI_GoldenMiner.Grid x)
    {
        int value = 0;
        UILink link = x.obj.GetComponent<UILink>();
        if (link != null && link.BY_MinerGoodsBase!=null)
        {
            value += 10000;
            x.obj.SetActive(true);
        }
        else
        {
            x.obj.SetActive(false);
        }
        return value;
    }
    public static Vector3 SortMinerProp(int goodsNum)
    {
        Vector3 matchPos = Vector3.zero;
        // OrderByDescending is stable, so filled slots keep their relative order ahead of the
        // empty ones.
        self.list_ActiveProp = self.list_ActiveProp.OrderByDescending<UI_GoldenMiner.Grid, int>((UI_GoldenMiner.Grid a) =>
        {
            return GetSortValue(a);
        }).ToList();       
        for (int i = 0; i < self.list_ActiveProp.Count; i++)
        {
            Vector3 propPos = Vector3.zero;
            // Slots stack downward at x 515, with y of 85, -45, -175 and -305 for positions 0 to
            // 3.
            propPos.y = 85+i * -130;
            propPos.x = 515;
            self.list_ActiveProp[i].obj.transform.localPosition = propPos;
            // With goodsNum > 0 the returned position is that of the slot holding that prop, the
            // last one if several match; -1 only re-lays out and returns zero.
            if (goodsNum > 0)
            {
                UILink link = self.list_ActiveProp[i].obj.GetComponent<UILink>();
                if (link != null && link.BY_MinerGoodsBase != null && link.BY_MinerGoodsBase.m_GoodsNum == goodsNum)
                {
                    matchPos = propPos;
                }
            }
        }
        return matchPos;
    }

    public void OnClick(GameObject go)
    {
        // Taps act only on objects named with the ActiveProp prefix, and only while the game state
        // is GAME_INGAME.
        if (go.name.StartsWith("ActiveProp") && BY_MinerGame.GetInstance().GetGameState() == BY_MinerGame.GameState.GAME_INGAME)
        {
            UseProp(go);
        }
    }
    public void TeachUseProp()
    {
        // Uses whichever slot comes first after the last sort, which is a filled slot whenever any
        // slot is filled.
        UseProp(list_ActiveProp[0].obj);
    }
    public void UseProp(GameObject go)
    {
        UILink link = go.GetComponent<UILink>();
        // The count is read before UseActiveProp, so the branch below sees how much the slot held
        // before this use.
        int count = 0;
        if (link.BY_MinerGoodsBase != null)
        {
            count = link.BY_MinerGoodsBase.m_GoodsCount;
        }
        if (UI_OperationProp.UseActiveProp(link.BY_MinerGoodsBase))
        {
            // Last unit: it is recorded in list_UseProp unless it was granted during play
            // (tempProp), and the slot is emptied. If more remain, only the granted mark and the
            // free badge are cleared.
            if (count <= 1)
            {
                if (!((BY_MinerPropGoods)link.BY_MinerGoodsBase).tempProp)
                {
                    AddUseProp(link.BY_MinerGoodsBase);
                }
                link.BY_MinerGoodsBase = null;
            }
            else
            {
                ((BY_MinerPropGoods)link.BY_MinerGoodsBase).tempProp = false;
               
                go.transform.FindChild("Spr_free").gameObject.SetActive(false);
            } 
            SortMinerProp(-1);
        }
    }

    /// <summary>
    /// Builds id,amount pairs joined by a pipe; for example, entries (3,2) and (7,1) give 3,2|7,1,
    /// and an empty list gives an empty string.
    /// </summary>
    public string UsePropListToStr()
    {
        string str = string.Empty;
        if (list_UseProp != null)
        {
            if (list_UseProp.Count > 0)
            {
                for (int i = 0; i < list_UseProp.Count; i++)
                {
                    str += list_UseProp[i].iPropId;
                    if (i == list_UseProp.Count - 1)
                    {
                        str = str + "," + list_UseProp[i].iPropAmount;
                    }
                    else
                    {
                        str = str + "," + list_UseProp[i].iPropAmount + "|";
                    }

                }
            }
        }
        CPrint.printString("消耗道具 ： " + str);
        return str;
    }

    /// <summary>
    /// Same format as UsePropListToStr, over the obtained list.
    /// </summary>
    public string ObtainPropListToStr()
    {
        string str = string.Empty;
        if (list_ObtainProp != null)
        {
            if (list_ObtainProp.Count > 0)
            {
                for (int i = 0; i < list_ObtainProp.Count; i++)
                {
                    str += list_ObtainProp[i].iPropId;
                    if (i == list_ObtainProp.Count - 1)
                    {
                        str = str + "," + list_ObtainProp[i].iPropAmount;
                    }
                    else
                    {
                        str = str + "," + list_ObtainProp[i].iPropAmount + "|";
                    }

                }
            }
        }
        CPrint.printString("获得道具 ： " + str);
        return str;
    }
    public void AddUseProp(BY_MinerGoodsBase minerGoods)
    {
        if (minerGoods == null)
            return;
        bool haveProp = false;
        // An entry is added only when no entry has the id, so ids stay unique and at most one
        // entry is incremented.
        for (int i = 0; i < list_UseProp.Count; i++)
        {
            if (list_UseProp[i].iPropId == minerGoods.m_GoodsNum)
            {
                list_UseProp[i].iPropAmount++;
                haveProp = true;
            }
        }
        if (!haveProp)
        {
            BY_MinerNetSender.MsgGetMinerPropInfoResDef prop = new BY_MinerNetSender.MsgGetMinerPropInfoResDef();
            prop.iPropId = minerGoods.m_GoodsNum;
            prop.iPropAmount = 1;
            list_UseProp.Add(prop);
        }
    }
    // 网络通知获得，处理消息用。
    public void HandNetResult()
    {
        //先扣除使用过的道具
        for (int i = 0; i < list_UseProp.Count; i++)
        {
            // Amounts are negated so ChangeCountByTypeAndNum takes away what was used.
            UI_MinerMap.self.goodsManage.ChangeCountByTypeAndNum(BY_MinerGoodsBase.MinerGoodsType.MINER_GOODSTYPE_PROP, list_UseProp[i].iPropId, -(list_UseProp[i].iPropAmount));
        }
        //增加获得的道具
        int[][] sum = null;
        for (int i = 0; i < list_ObtainProp.Count; i++)
        { 
            // Each obtained prop becomes an [id, amount] pair; with no obtained props, sum is
            // still null when it is passed to AddAward.
            sum=Sdk. Tools.addToIntArr2(sum, new int[] { list_ObtainProp[i].iPropId,list_ObtainProp[i].iPropAmount});
        }
        GoodsNetSender.AddAward(sum, 1, true);
    }
    //记录所获得的道具。
    public void VirtualAward(int awardType, int count, BY_GunsightBase gunBase)
    {
        // Adds count to the entry for awardType or creates one, the same merge as AddUseProp but
        // by an arbitrary amount.
        bool haveProp = false;
        for (int i = 0; i < list_ObtainProp.Count; i++)
        {
            if (list_ObtainProp[i].iPropId == awardType)
            {
                list_ObtainProp[i].iPropAmount += count;
                haveProp = true;
            }
        }
        if (!haveProp)
        {
            BY_MinerNetSender.MsgGetMinerPropInfoResDef prop = new BY_MinerNetSender.MsgGetMinerPropInfoResDef();
            prop.iPropId = awardType;
            prop.iPropAmount = count;
            list_ObtainProp.Add(prop);
        }
        // The gunsight, when one is given, is told which award it produced.
        if (gunBase != null)
        {
            gunBase.SetAwardType(awardType);
        }
    }
    public void AddClick(GameObject gameObject)
    {
        if (gameObject.GetComponent<UIEventListener>() == null)
        {
            gameObject.AddComponent<UIEventListener>();
        }
        // Assigning onClick replaces any earlier handler instead of adding another.
        UIEventListener.Get(gameObject).onClick = OnClick;
    }

    /// <summary>
    /// Resets for a new round: hides every slot and its free badge, drops the goods each slot held,
    /// and empties both tallies.
    /// </summary>
    public void ClearActiveProp()
    {
        for (int i = 0; i < list_ActiveProp.Count; i++)
        {
           list_ActiveProp[i].obj.SetActive(false);
           self.list_ActiveProp[i].obj.transform.FindChild("Spr_free").gameObject.SetActive(false);
           UILink link = list_ActiveProp[i].obj.GetComponent<UILink>();
           if (link.BY_MinerGoodsBase != null)
           {
               link.BY_MinerGoodsBase = null;
           }
        }
        list_UseProp.Clear();
        list_ObtainProp.Clear();
    }
    

}
