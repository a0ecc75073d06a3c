/*
 * Shows a popup of reward items for the miner game, miner map, custom activities or aquarium
 * claims. ShowUI stores the ExParam, FindObj loads the shared award prefab on the first showing,
 * and InitAwardList lays out one icon per reward in a centered row with staggered pop-in and burst
 * effects. Aquarium claims with money get an extra leading slot. Item and effect objects live in
 * two parallel pools, are reused by index across showings, and are cloned only when a showing
 * needs more slots. Clicking OK or the mask opens any follow-up miner screen, then HideUI
 * deactivates everything and, for aquarium claims, resumes an active fish guide.
 */
namespace Happy_BuYu.Lobby
{
    using Happy_BuYu.UITool;
    using PokerCommon.Music;
    using Sdk;
    using System.Collections.Generic;
    using UnityEngine;

    public class UI_ShowAwardUI05 : BY_BasePanel {

        private const string TAG = "UI_ShowAwardUI05 ";
        /// <summary>
        /// Set in Awake and ShowUI and cleared in HideUI and DestroyUI, so other panels see it
        /// non-null only between waking or showing and the next hide.
        /// </summary>
        public static UI_ShowAwardUI05 self = null;

        /// <summary>
        /// HideUI clears only arr_Award here, so closeUI can still read the fromType of the last
        /// showing.
        /// </summary>
        public ExParam curExParam;

        public enum FromType
        {
            FromType_GolderMiner = 0,
            FromType_CustomizeActivity = 1,
            FromType_MinerMap = 2,
            FromType_Aquarium = 3 //水族馆一次性领取多个物品
        }

        /// <summary>
        /// Payload for ShowUI: each arr_Award row is [itemId, count]. arr_Money is read only on the
        /// aquarium path, as a single [id, count] pair shown in the first slot.
        /// </summary>
        public struct ExParam
        {
            public int[][] arr_Award;
            public int[] arr_Money;
            public FromType fromType;
        }

        /// <summary>
        /// Parented to this panel's parent rather than to the panel itself, so deactivating this
        /// gameObject alone does not hide it; HideUI and DestroyUI handle it separately.
        /// </summary>
        GameObject Obj_ShowAward;
        /// <summary>
        /// Hidden templates, cloned under award_Root whenever a pool is shorter than the slot
        /// count.
        /// </summary>
        GameObject Obj_Clone;
        GameObject Obj_Effect_Clone;
        public GameObject btn_Ok;

        GameObject obj_Collision;

        /// <summary>
        /// Slot pools indexed in step: entry i of each list belongs to slot i, and entries stay in
        /// the lists after hiding so the next showing can reuse them.
        /// </summary>
        List<GameObject> Obj_ItemArr;
        List<GameObject> Obj_EffectArr;

        Transform award_Root;

        public static int[][] AwardData = null;

        bool isPlayFinish = true;

        UITexture texture_Award;

        public UISprite spr_obtain, Ok_spr;

        public override void Awake()
        {
            self = this;
            base.Awake();
            Obj_ItemArr = new List<GameObject>();
            Obj_EffectArr = new List<GameObject>();
        }

        public override void HideUI()
        {
            base.HideUI();
            gameObject.SetActive(false);
            Obj_ShowAward.SetActive(false);

            curExParam.arr_Award = null;

            // Pooled objects are only deactivated, not destroyed, so the next InitAwardList can
            // reposition and reuse them.
            for (int i = 0; Obj_ItemArr != null && i < Obj_ItemArr.Count; i++)
            {
                Obj_ItemArr[i].SetActive(false);
            }
            for (int i = 0; Obj_EffectArr != null && i < Obj_EffectArr.Count; i++)
            {
                Obj_EffectArr[i].SetActive(false);
            }

            // Runs after arr_Award is cleared, which does not matter because closeUI reads only
            // fromType.
            closeUI();

            self = null;
        }

        public override void DestroyUI()
        {
            base.DestroyUI();

            // After this the pools are null, so the panel cannot be shown again until Awake has
            // recreated them.
            Object.Destroy(Obj_ShowAward);
            Obj_ShowAward = null;
            Obj_ItemArr = null;
            Obj_EffectArr = null;

            self = null;

            closeUI();
        }

        public void closeUI()
        {
            // Only aquarium claims touch the fish guide, and only while a guide step is in
            // progress (curGuideIndex not -1).
            if (curExParam.fromType == FromType.FromType_Aquarium)
            {
                if (AQ_FishGuideUI.self != null && AQ_FishGuideUI.curGuideIndex != -1)
                {
                    AQ_FishGuideUI.self.ShowGuide(false);
                }
            }
        }

        public override void ShowUI(object objEx)
        {
            base.ShowUI(objEx);

            curExParam = (ExParam)objEx;

            // Nothing is built or shown when the payload carries no award list.
            if (objEx == null || curExParam.arr_Award == null)
            {
                return;
            }
            // Must run before InitAwardList, which depends on the templates, award_Root and empty
            // pools it sets up.
            FindObj();

            // Panel alpha is reset and the fade tween replayed on every showing, not only the
            // first.
            UIPanel panel = transform.GetComponent<UIPanel>();
            panel.alpha = 1;

            TweenAlpha alphaTween = transform.GetComponent<TweenAlpha>();
            alphaTween.PlayForward();

            InitAwardList();

            gameObject.SetActive(true);
            Obj_ShowAward.SetActive(true);

            PlayUIOpenVClose(0);
            isPlayFinish = false;
            MusicManage.PlayMusicByNum("goldbag", -1);

            // Restores the static reference that HideUI cleared.
            self = this;
        }

        protected override void OnClick(GameObject go)
        {
            // The OK button and the mask object both close the popup.
            if (go == btn_Ok || go == obj_Collision)
            {
                if (curExParam.fromType == FromType.FromType_MinerMap)
                {
                    // A miner map source opens the next entry prompt. A miner game source opens
                    // the win screen, passing whether refreshCount equals 2, or the fail screen on
                    // time-over, based on the result panel's state. Other sources just close.
                    Miner.UI_MinerMap.self.OpenNextEntryAlert();
                }
                else if (curExParam.fromType == FromType.FromType_GolderMiner)
                {
                    if (Miner.UI_MinerResult.self.resultType == Miner.UI_MinerResult.ResultType.TYPE_SUCCESS)
                    {
                        Miner.UI_MinerWin.ShowUI(Miner.UI_MinerMap.self.refreshCount == 2);
                    }
                    else if (Miner.UI_MinerResult.self.resultType == Miner.UI_MinerResult.ResultType.TYPE_TIMEOVER)
                    {
                        Miner.UI_MinerFail.ShowUI();
                    }
                }

                // Runs for every source, after any follow-up screen has been opened.
                HideUI();
            }
        }

        private void InitAwardList()
        {
            // Aquarium claims use their own layout, which may add a money slot and chooses the
            // icon lookup per item.
            if (curExParam.fromType == FromType.FromType_Aquarium)
            {
                ShowAquariumAward();
                return;
            }

            if (curExParam.arr_Award != null)
            {
                int[][] awardtemp = null;
                for (int i = 0; i < curExParam.arr_Award.Length; i++)
                {
                    Vector3 pos = Vector3.zero;
                    // Centers the row with 160 units between slots: 3 awards give x = -160, 0 and
                    // 160, and a single award sits at 0.
                    pos.x = -80 * (curExParam.arr_Award.Length - 1) + 160 * i;
                    pos.y = 24;
                    // Each [id, count] pair is collected so the whole showing goes out in one
                    // AddAward call after the loop.
                    awardtemp = Tools.addToIntArr2(awardtemp, new int[] { curExParam.arr_Award[i][0], curExParam.arr_Award[i][1] });
                    // Reuses the pooled item at this slot when one exists. The pooled effect is
                    // reused only if its own list also reaches this index.
                    if (i < Obj_ItemArr.Count)
                    {
                        SetItemObj(Obj_ItemArr[i], curExParam.arr_Award[i], pos, i);
                        if (i < Obj_EffectArr.Count && Obj_EffectArr[i] != null &&
                            Obj_EffectArr[i].transform != null)
                        {
                            Obj_EffectArr[i].transform.localPosition = pos;
                            Delay delay = Obj_EffectArr[i].GetComponent<Delay>();
                            // Effects fire 0.1 s after their item's pop-in delay of 0.4 + 0.15 × i
                            // set in SetItemObj; for example, slot 2 pops at 0.7 s and bursts at
                            // 0.8 s.
                            delay.delayTime = 0.5f + i * 0.15f;
                            Obj_EffectArr[i].SetActive(true);
                        }
                    }
                    else
                    {
                        // With no pooled object for this slot, both templates are cloned under
                        // award_Root. The effect is appended only when its clone is non-null.
                        GameObject obj = Tools.Instantiate(Obj_Clone, award_Root, pos);
                        Obj_ItemArr.Add(obj);
                        SetItemObj(obj, curExParam.arr_Award[i], pos, i);
                        obj = Tools.Instantiate(Obj_Effect_Clone, award_Root, pos);
                        if (obj != null)
                        {
                            Delay delay = obj.GetComponent<Delay>();
                            delay.delayTime = 0.5f + i * 0.15f;
                            Obj_EffectArr.Add(obj);
                        }
                    }
                }
                // Sent once per showing with every pair collected above.
                GoodsNetSender.AddAward(awardtemp);
                MusicManage.PlayMusicByNum("goldbag1", -1);
            }
        }

        public void ShowAquariumAward()
        {
            int[][] awardtemp = null;
            // With money, slot 0 holds arr_Money and slots 1..n hold arr_Award[i-1], so n+1 slots
            // are laid out.
            if (curExParam.arr_Money != null)
            {
                for (int i = 0; i < curExParam.arr_Award.Length + 1; i++)
                {
                    Vector3 pos = Vector3.zero;
                    // For n+1 slots the row is centered with -80 × n: 2 awards plus money give x =
                    // -160, 0 and 160.
                    pos.x = -80 * curExParam.arr_Award.Length + 160 * i; 
                    pos.y = 24;

                    if (i == 0)
                    {
                        // arr_Money must hold at least [id, count].
                        awardtemp = Tools.addToIntArr2(awardtemp, new int[] { curExParam.arr_Money[0], curExParam.arr_Money[1] });
                    }else
                    {
                        awardtemp = Tools.addToIntArr2(awardtemp, new int[] { curExParam.arr_Award[i-1][0], curExParam.arr_Award[i-1][1] });
                    }


                    if (i < Obj_ItemArr.Count)
                    {
                        if (i == 0)
                        {
                            SetItemObj(Obj_ItemArr[i], curExParam.arr_Money, pos, i); 
                        }else
                        {
                            // Every award after the money slot uses the aquarium icon lookup,
                            // whatever its id.
                            SetAquariumItemObj(Obj_ItemArr[i], curExParam.arr_Award[i-1], pos, i);
                        }

                        if (i < Obj_EffectArr.Count && Obj_EffectArr[i] != null &&
                            Obj_EffectArr[i].transform != null)
                        {
                            Obj_EffectArr[i].transform.localPosition = pos;
                            Delay delay = Obj_EffectArr[i].GetComponent<Delay>();
                            delay.delayTime = 0.5f + i * 0.15f;
                            Obj_EffectArr[i].SetActive(true);
                        }
                    }
                    else
                    {
                        GameObject obj = Tools.Instantiate(Obj_Clone, award_Root, pos);
                        Obj_ItemArr.Add(obj);
                        if (i == 0)
                        {
                            SetItemObj(obj, curExParam.arr_Money, pos, i);
                        }
                        else
                        {
                            SetAquariumItemObj(obj, curExParam.arr_Award[i-1], pos, i);
                        }

                        obj = Tools.Instantiate(Obj_Effect_Clone, award_Root, pos);
                        if (obj != null)
                        {
                            Delay delay = obj.GetComponent<Delay>();
                            delay.delayTime = 0.5f + i * 0.15f;
                            Obj_EffectArr.Add(obj);
                        }
                    }
                }
            }else
            {
                // Without money the layout matches InitAwardList; only the icon lookup changes per
                // item, split at id 10.
                for (int i = 0; i < curExParam.arr_Award.Length; i++)
                {
                    Vector3 pos = Vector3.zero;
                    pos.x = -80 * (curExParam.arr_Award.Length - 1) + 160 * i; 
                    pos.y = 24;
                    awardtemp = Tools.addToIntArr2(awardtemp, new int[] { curExParam.arr_Award[i][0], curExParam.arr_Award[i][1] });
                    if (i < Obj_ItemArr.Count)
                    {
                        if (curExParam.arr_Award[i][0] < 10)
                        {
                            // 普通物品
                            SetItemObj(Obj_ItemArr[i], curExParam.arr_Award[i], pos, i);
                        }
                        else // 水族
                        {
                            SetAquariumItemObj(Obj_ItemArr[i], curExParam.arr_Award[i], pos, i);
                        }

                        if (i < Obj_EffectArr.Count && Obj_EffectArr[i] != null &&
                            Obj_EffectArr[i].transform != null)
                        {
                            Obj_EffectArr[i].transform.localPosition = pos;
                            Delay delay = Obj_EffectArr[i].GetComponent<Delay>();
                            delay.delayTime = 0.5f + i * 0.15f;
                            Obj_EffectArr[i].SetActive(true);
                        }
                    }
                    else
                    {
                        GameObject obj = Tools.Instantiate(Obj_Clone, award_Root, pos);
                        Obj_ItemArr.Add(obj);
                        if (curExParam.arr_Award[i][0] < 10)
                        {
                            // 普通物品
                            SetItemObj(obj, curExParam.arr_Award[i], pos, i);
                        }
                        else // 水族
                        {
                            SetAquariumItemObj(obj, curExParam.arr_Award[i], pos, i);
                        }

                        obj = Tools.Instantiate(Obj_Effect_Clone, award_Root, pos);
                        if (obj != null)
                        {
                            Delay delay = obj.GetComponent<Delay>();
                            delay.delayTime = 0.5f + i * 0.15f;
                            Obj_EffectArr.Add(obj);
                        }
                    }
                }
            }
            // Here the sound plays before the awards are sent, the reverse of InitAwardList.
            MusicManage.PlayMusicByNum("goldbag1", -1);
            GoodsNetSender.AddAward(awardtemp);
        }

        /// <summary>
        /// Replays one slot's pop-in, then fills its icon and count label from propInfo [id,
        /// count]. The item starts at scale 0.001, and its TweenScale grows it over 0.8 s after 0.4
        /// + 0.15 × index seconds, so slot 0 starts at 0.4 s and slot 3 at 0.85 s. A null object or
        /// null propInfo leaves the slot untouched.
        /// </summary>
        private void SetItemObj(GameObject ItemObj, int[] propInfo, Vector3 pos, int index)
        {
            if (ItemObj == null || propInfo == null)
            {
                return;
            }

            Delay delay = ItemObj.GetComponent<Delay>();
            delay.delayTime = 0.4f + index * 0.15f;
            ItemObj.transform.localScale = Vector3.one * 0.001f;
            TweenScale scale = ItemObj.GetComponent<TweenScale>();
            scale.duration = 0.8f;
            scale.delay = 0.4f + index * 0.15f;
            scale.PlayForward();
            // The frame effect's alpha and scale are reset to 1 and 1.45 before its tweens replay,
            // so a reused slot animates from the same start state each time.
            Transform eff_kuang = ItemObj.transform.FindChild("eff_kuang");
            eff_kuang.GetComponent<UISprite>().alpha = 1;
            eff_kuang.localScale = Vector3.one * 1.45f;
            TweenScale _scale = eff_kuang.GetComponent<TweenScale>();
            _scale.PlayForward();
            TweenAlpha alpha = eff_kuang.GetComponent<TweenAlpha>();
            alpha.PlayForward();
            ItemObj.SetActive(true);
            ItemObj.transform.localPosition = pos;
            GameTools.SetGoodsIconUISprite(ItemObj.transform.FindChild("spr_Icon").GetComponent<UISprite>(), propInfo[0], true);
            ItemObj.transform.FindChild("lab_Count").GetComponent<UILabel>().text = propInfo[1].ToString();
        }

        /// <summary>
        /// Same animation as SetItemObj; only the icon differs, taken from the aquarium item config
        /// for propInfo[0] and set through PicLib.
        /// </summary>
        private void SetAquariumItemObj(GameObject ItemObj, int[] propInfo, Vector3 pos, int index)
        {
            if (ItemObj == null || propInfo == null)
            {
                return;
            }

            Delay delay = ItemObj.GetComponent<Delay>();
            delay.delayTime = 0.4f + index * 0.15f;
            ItemObj.transform.localScale = Vector3.one * 0.001f;
            TweenScale scale = ItemObj.GetComponent<TweenScale>();
            scale.duration = 0.8f;
            scale.delay = 0.4f + index * 0.15f;
            scale.PlayForward();
            Transform eff_kuang = ItemObj.transform.FindChild("eff_kuang");
            eff_kuang.GetComponent<UISprite>().alpha = 1;
            eff_kuang.localScale = Vector3.one * 1.45f;
            TweenScale _scale = eff_kuang.GetComponent<TweenScale>();
            _scale.PlayForward();
            TweenAlpha alpha = eff_kuang.GetComponent<TweenAlpha>();
            alpha.PlayForward();
            ItemObj.SetActive(true);
            ItemObj.transform.localPosition = pos;
            GlobalVO.AQ_ItemCof cof = GlobalVO.AQ_ItemData.getItemCof(propInfo[0]);
            PicLib.SetUISpriteByNum(ItemObj.transform.FindChild("spr_Icon").GetComponent<UISprite>(), cof.icon, true, 0, 0);
            ItemObj.transform.FindChild("lab_Count").GetComponent<UILabel>().text = propInfo[1].ToString();
        }

        /// <summary>
        /// Builds the shared prefab and finds its parts on the first showing only; later calls
        /// return at once because Obj_ShowAward is already set.
        /// </summary>
        private void FindObj()
        {
            if (Obj_ShowAward != null)
            {
                return;
            }

            texture_Award = transform.FindChild("BY_lihe_eff/lihe").GetComponent<UITexture>();
            // Because of the guard above, the chest texture is set only on the first call. It is
            // applied when that first showing is not an aquarium claim and is kept for later
            // showings.
            if (curExParam.fromType != FromType.FromType_Aquarium)
            {
                if (texture_Award != null)
                {
                    texture_Award.mainTexture = PokerCommon.Util.AssetUtil.GetAsset(0, "Common/texture/chest_2", true) as Texture;
                    texture_Award.MakePixelPerfect();
                }
            }

            Obj_ShowAward = PokerCommon.Util.AssetUtil.GetAsset(0, "UIPrefab/ShowAwardUI/UI_ShowBoxAward", true) as GameObject;
            Obj_ShowAward.transform.parent = transform.parent;
            Obj_ShowAward.transform.localPosition = Vector3.zero;
            Obj_ShowAward.transform.localScale = Vector3.one;
            Obj_ShowAward.SetActive(true);

            obj_Collision = Obj_ShowAward.transform.FindChild("mask").gameObject;
            AddClick(obj_Collision);

            // The Clone container is deactivated so the SingleGoods and eff_baodian templates
            // never show themselves; their clones go under award_Root.
            GameObject obj_clone = Obj_ShowAward.transform.FindChild("Clone").gameObject;
            obj_clone.SetActive(false);
            Obj_Clone = obj_clone.transform.FindChild("SingleGoods").gameObject;
            Obj_Effect_Clone = obj_clone.transform.FindChild("eff_baodian").gameObject;

            award_Root = Obj_ShowAward.transform.FindChild("LbFirstPackage");
            btn_Ok = award_Root.FindChild("popup").FindChild("confirm_btn").gameObject;
            // The OK button, like the mask, is routed through OnClick.
            AddClick(btn_Ok);
            Ok_spr = btn_Ok.transform.FindChild("spr_confirm_libpic").GetComponent<UISprite>();

            spr_obtain = award_Root.FindChild("QHLB").FindChild("spr_firstpackage_libpic").GetComponent<UISprite>();
            LabReadMoreFormLib();

            // The pools start empty for the freshly built prefab, so slot indices begin at 0.
            Obj_ItemArr.Clear();
            Obj_EffectArr.Clear();
        }

        /// <summary>
        /// When isReadFromLib is set, the title and OK sprites are replaced with named library
        /// pictures; otherwise the prefab's own art stays.
        /// </summary>
        private void LabReadMoreFormLib()
        {
            if(!isReadFromLib) return;

            GameTools.SetPicUISprite(spr_obtain, "by_gxnhd");
            GameTools.SetPicUISprite(Ok_spr, "zs_ui_queding");
        }
    }
}
