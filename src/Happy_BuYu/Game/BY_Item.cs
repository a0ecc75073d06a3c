/*
 * Runs one dropped prop from its appearance on screen to its arrival at its aim position.
 * SetDropPropInfo places and skins a pooled object, adds a glow for the local player and arms a
 * frame-counted state machine. Update steps that machine through delayed show, a short pause and
 * automatic pickup. PickUp hands the object to MoveTarget, which flies it with BY_GoldFly; the
 * flight callback and an Update frame timeout both lead to the same arrival work, guarded by
 * m_bIsAlreadyCallBack so it runs once. For the local player, HandleLogicItem caps inventory
 * additions, shows a tip and sends the pick request.
 */
using System;
using System.Collections;
using DG.Tweening;
using Happy_BuYu.GlobalVO;
using PokerCommon.Util;
using UnityEngine;

namespace Happy_BuYu.Game
{
    public class BY_Item : BY_PropBase, IMyTweenCallBack
    {
        /// <summary>
        /// Message sent with id, count and seat position on arrival, by whichever of CallBack_tw
        /// and DoTweenCallBack runs first.
        /// </summary>
        public const string ITEM_REACH_TARGET = "itemReachTarget";
        public const string GUN_BASE_ADD = "gunBaseAdd";
        /// <summary>
        /// Frames an item may spend waiting or flying before Update forces the arrival work;
        /// AddWaitClickTime extends this in steps of m_iOtherItemMaxTime.
        /// </summary>
        private const int m_iItemMaxFrame = 100;
        private const int m_iOtherItemMaxTime = 20;
        /// <summary>
        /// Static and shared by every item: the first glow's pooled scale is captured once and
        /// reapplied to each later glow.
        /// </summary>
        protected static Vector3 m_goLightScale = Vector3.zero;
        protected GameObject m_goLight;
        protected static Vector3 m_globalScale = new Vector3(0.8f, 0.8f, 0.8f);
        protected static Vector3 m_globalGunBaseScale = new Vector3(0.8f, 0.8f, 0.8f);
        /// <summary>
        /// Frames spent in PROP_NORMAL before automatic pickup.
        /// </summary>
        private static int m_iItemJumpMaxTime = 7;
        /// <summary>
        /// Frames in DELAY_ADD before the object is shown; items without delayed show start at this
        /// value, so their first Update shows them.
        /// </summary>
        private static int m_iReadyAppearTime = 5;

        /// <summary>
        /// Set by the first arrival handler so the flight callback and the frame timeout cannot
        /// both run.
        /// </summary>
        public bool m_bIsAlreadyCallBack = false;

        private int m_iCurReadyAppearTime = 0;
        private int m_iCurJumpTime = 0;
        private int m_iCurFrame = 0;
        private int m_iCurOtherItem = 0;
        private bool m_bIsGunBase = false;
        GameObject eff_daoju_baochu_1;
        int fishNum = 0;

        /// <summary>
        /// For prop 1 these are filled in SetDropPropInfo; other props fill them in
        /// HandleLogicItem, which for prop 1 reuses the earlier values.
        /// </summary>
        private int iPropNumMax_self;   //需要自己飞的资源数量上限
        private int iCurPropNum_self;   //需要自己飞的资源当前数量

        public override void SetDropPropInfo(PropGeneralInfo generalInfo, Vector3 vAimPos, GameObject parent)
        {
            base.SetDropPropInfo(generalInfo, vAimPos, parent);
            // Gems (prop 1) for the local player are credited at drop time, capped at the
            // description's iMaxNum. For example, with max 100, current 95 and a drop of 10, only
            // 5 are added; at 100, nothing is added.
            if (m_bSelf && m_iPropId == 1)
            {
                //记录达到此资源的数量上限
                iPropNumMax_self = BY_PropManage.GetPropDes(m_iPropId).iMaxNum;
                iCurPropNum_self = 0;

                BY_GamePlayerNode rgpn = GDUtil.myPlay as BY_GamePlayerNode;
                if (rgpn.GetPropIDInfo(m_iPropId) != null)
                {
                    iCurPropNum_self = rgpn.GetPropIDInfo(m_iPropId).iPropNum;
                }

                //当前数量 + 当前掉落数量
                if (iCurPropNum_self + m_iPropNum >= iPropNumMax_self && m_iPropId != 361)
                {
                    //判断是否当前数量到上限数
                    if (iCurPropNum_self < iPropNumMax_self)
                    {
                        rgpn.AddGem(iPropNumMax_self - iCurPropNum_self);
                    }
                }
                else
                {
                    rgpn.AddGem(m_iPropNum);
                }
            }
            m_iDropPropStatus = PROP_STATUS.DELAY_ADD;
            m_propFlayType = BY_GameGlobalParam.PropFlayClassType.PROP_FLAY_NORMAL;
            //修正位置
            if (m_vAppearPos.x < -550) m_vAppearPos = new Vector3(-1100 - m_vAppearPos.x, m_vAppearPos.y, m_vAppearPos.z);

            // Together with the line above and the two below, this mirrors edge positions back
            // inside a margin: x −600 becomes −500 (about −550), x 620 becomes 380 (about 500), y
            // 300 becomes 200 (about 250), and y −350 becomes −250 (about −300).
            if (m_vAppearPos.x > 500) m_vAppearPos = new Vector3(1000 - m_vAppearPos.x, m_vAppearPos.y, m_vAppearPos.z);

            if (m_vAppearPos.y > 250) m_vAppearPos = new Vector3(m_vAppearPos.x, 500 - m_vAppearPos.y, m_vAppearPos.z);

            if (m_vAppearPos.y < -300) m_vAppearPos = new Vector3(m_vAppearPos.x, -600 - m_vAppearPos.y, m_vAppearPos.z);
            m_key = GetKey();
            // The drop object is taken from BY_GameContain's pool under GetKey's key and
            // reparented under m_parent.
            m_dropPropObj = BY_GameContain.Instance().GetGameObject(m_key);
            m_dropPropObj.transform.parent = m_parent.transform;
            //修改图标
            UISprite spriteIcon = m_dropPropObj.GetComponent<UISprite>();
            if (spriteIcon == null)
            {
                // The icon sprite is on the root or, failing that, on a child named "prop"; PicLib
                // then sets it from GetSpriteName.
                spriteIcon = m_dropPropObj.transform.Find("prop").GetComponent<UISprite>();
            }
            PicLib.SetUISpriteByNum(spriteIcon, GetSpriteName(), false, 90, 90);

            //红宝石不显示背景
            Transform tran_bg = PokerUtil.TransforUtil.GetBone("spr_Bg", m_dropPropObj.transform);
            if (tran_bg != null)
            {
                UISprite spr_bg = tran_bg.GetComponent<UISprite>();
                if (spr_bg != null)
                {
                    // Only BY_RedGem items hide the background.
                    if (this is BY_RedGem)
                    {
                        spr_bg.gameObject.SetActive(false);
                    }
                    else
                    {
                        spr_bg.gameObject.SetActive(true);
                    }
                }
            }

            m_dropPropObj.transform.localPosition = m_vAppearPos;
            // The object is activated for setup and the show tween, then deactivated further down;
            // Update reactivates it after the ready delay.
            m_dropPropObj.SetActive(true);
            spriteIcon.alpha = 1f;
            m_dropPropObj.transform.localScale = Vector3.one;
            AddShowTween();
            if (m_bSelf)
            {
                m_goLight = BY_GameContain.Instance().GetGameObject(GetEffectKey());
                m_goLight.transform.parent = m_dropPropObj.transform;
                m_goLight.transform.localPosition = Vector3.zero;
                // A zero vector means no glow scale has been captured yet.
                if (m_goLightScale == Vector3.zero)
                {
                    m_goLightScale = m_goLight.transform.localScale;
                }
                m_goLight.transform.localScale = m_goLightScale;
                m_goLight.SetActive(true);
            }
            else
            {
                m_goLight = null;
            }
            // Counters and the arrival guard are reset so each drop starts its timing from zero.
            m_iCurReadyAppearTime = 0;
            m_iCurJumpTime = 0;
            m_iCurFrame = 0;
            m_iCurOtherItem = 0;
            m_bIsAlreadyCallBack = false;
            if (!generalInfo.m_bIsDelayShow)
            {
                // Starting at the threshold lets the first Update (5 to 6) show the item at once.
                m_iCurReadyAppearTime = m_iReadyAppearTime;
            }
            m_bIsGunBase = false;
            // Gun-base props whose extra data is 0 raise GUN_BASE_ADD when they become visible.
            if (BY_PropManage.CheckPropIfGunBase(m_iPropId) && generalInfo.m_iExtraData == 0)
            {
                m_bIsGunBase = true;
            }

            //在转转盘massage流程之前隐藏
            m_dropPropObj.SetActive(false);

            //掉宝箱特效
            if (generalInfo.iPropId == 606 || generalInfo.iPropId == 607 || generalInfo.iPropId == 608 || generalInfo.iPropId == 609)
            {
                // The chest effect for prop ids 606–609 is instantiated once per item and reused;
                // Destroy frees it.
                if (eff_daoju_baochu_1 == null)
                {
                    string path = "Game/uieffect/prefab/eff_daoju_baochu_1";
                    eff_daoju_baochu_1 = UnityEngine.Object.Instantiate(AssetUtil.GetAsset(0, path, true)) as GameObject;
                }

                //先隐藏 等转轮结束之后再显示
                eff_daoju_baochu_1.SetActive(false);

                eff_daoju_baochu_1.transform.parent = m_parent.transform;
                eff_daoju_baochu_1.transform.localPosition = m_vAppearPos;
                eff_daoju_baochu_1.transform.localScale = UnityEngine.Vector3.one;
                eff_daoju_baochu_1.SetActive(true);
            }

            // Sent along with GUN_BASE_ADD.
            fishNum = generalInfo.iFishType;
        }

        protected virtual void AddShowTween()
        {
            // Virtual so subclasses can replace the appear animation. This version punches
            // position by (0, 0.3, 0) through iTween, and RestItem later removes the iTween
            // components.
            Hashtable hashTable = new Hashtable();
            hashTable.Add("amount", new Vector3(0, 0.3f, 0));
            hashTable.Add("time", 0f);
            hashTable.Add("easetype", iTween.EaseType.linear);
            iTween.PunchPosition(m_dropPropObj, hashTable);
        }

        /// <summary>
        /// Destroy returns the glow to its pool under a fresh call to this method, so an override
        /// must return the same key each time.
        /// </summary>
        protected virtual string GetEffectKey()
        {
            return "Game/uieffect/prefab/effect_zhiyuan_tixing";
        }

        protected virtual string GetKey()
        {
            if (m_bSelf)
            {
                return "Game/item/prefab/prop_2_1";
            }
            else
            {
                return "Game/item/prefab/prop_2_1";
            }
        }

        protected virtual string GetSpriteName()
        {
            // Props 311 and 6 take their icon name from BY_PropManage; all others use "prop_" +
            // id, e.g. 42 gives "prop_42".
            if (m_iPropId == 311) return BY_PropManage.GetPropIconName(m_iPropId);

            if (m_iPropId == 6) return BY_PropManage.GetPropIconName(m_iPropId);

            return "prop_" + m_iPropId;
        }

        public override void Update()
        {
            // Counting is in frames, not seconds: 5 frames of delayed show, 7 of pause, then up to
            // 100 of waiting or flying before the forced arrival.
            if (m_iDropPropStatus == PROP_STATUS.DELAY_ADD)
            {
                m_iCurReadyAppearTime++;
                if (m_iCurReadyAppearTime >= m_iReadyAppearTime)
                {
                    m_dropPropObj.SetActive(true);
                    m_iDropPropStatus = PROP_STATUS.PROP_NORMAL;
                    if (m_bIsGunBase)
                    {
                        //添加炮塔基座
                        InsideMsgUtil.SendInsideMsg(GUN_BASE_ADD, new object[]
                        {
                            m_iPropId,
                            m_iPropNum,
                            m_iPos,
                            fishNum
                        }, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
                    }
                }
            }
            else if (m_iDropPropStatus == PROP_STATUS.PROP_NORMAL)
            {
                m_iCurJumpTime++;
                if (m_iCurJumpTime >= m_iItemJumpMaxTime)
                {
                    m_iDropPropStatus = PROP_STATUS.PROP_WAIT_CLICK;
                    // Pickup fires automatically after the pause; the status is set first because
                    // PickUp accepts only PROP_WAIT_CLICK.
                    PickUp(m_dropPropObj);
                }
            }
            else if (m_iDropPropStatus == PROP_STATUS.PROP_WAIT_CLICK || m_iDropPropStatus == PROP_STATUS.PROP_MOVE_TARGET)
            {
                m_iCurFrame++;
                if (m_iCurFrame >= m_iItemMaxFrame)
                {
                    // Timeout path: if the BY_GoldFly callback has not come within the frame
                    // limit, arrival is handled here instead.
                    DoTweenCallBack(null);
                }
            }
        }

        public override void PickUp(GameObject go)
        {
            // The status guard allows only one pickup per item, and the object check rejects
            // clicks on another item's object.
            if (m_iDropPropStatus != PROP_STATUS.PROP_WAIT_CLICK) return;

            if (m_dropPropObj != go) return;

            m_iDropPropStatus = PROP_STATUS.PROP_MOVE_TARGET;
            // The flight runs for every player's item, but inventory and request handling only for
            // the local player's.
            MoveTarget(0f);
            //提示
            if (!m_bSelf) return;

            HandleLogicItem(go);
        }

        protected virtual void HandleLogicItem(GameObject go)
        {
            BY_GamePlayerNode rgpn = GDUtil.myPlay as BY_GamePlayerNode;
            BY_GameGlobalParam rgp = GDUtil.globalParams as BY_GameGlobalParam;

            string itemName = BY_PropManage.GetPropDes(m_iPropId).GetPropName();
            if (m_iPropId != 1)
            {
                //记录达到此资源的数量上限
                iPropNumMax_self = BY_PropManage.GetPropDes(m_iPropId).iMaxNum;
                iCurPropNum_self = 0;

                if (rgpn.GetPropIDInfo(m_iPropId) != null)
                {
                    iCurPropNum_self = rgpn.GetPropIDInfo(m_iPropId).iPropNum;
                }
            }

            //当前数量 + 当前掉落数量
            bool bUseProp = true;
            // Reaching or passing iMaxNum shows the limit tip, with x clamped to ±280, and adds
            // only the remainder: max 50, current 48 and a drop of 5 add 2. At 50, nothing is
            // added and bUseProp blocks the pick request. Prop 361 skips this cap, and prop 1 is
            // never added here because SetDropPropInfo credited it.
            if (iCurPropNum_self + m_iPropNum >= iPropNumMax_self && m_iPropId != 361)
            {
                Vector3 vTips = go.transform.localPosition + new Vector3(0, 30, 0);
                if (vTips.x < -280) vTips = new Vector3(-280, vTips.y, vTips.z);
                else if (vTips.x > 280) vTips = new Vector3(280, vTips.y, vTips.z);

                InsideMsgUtil.SendInsideMsg("subTipsShow", new object[]
                                            {
                                                     itemName + TextLib.GetText("alert_638"),
                                                     vTips
                                                 }, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);

                //判断是否当前数量到上限数
                if (iCurPropNum_self < iPropNumMax_self)
                {
                    if (m_iPropId != 1)
                    {
                        rgpn.AddProp(m_iPropId, iPropNumMax_self - iCurPropNum_self, 0, 0);
                    }
                }
                else
                {
                    bUseProp = false;
                }
            }
            else
            {
                InsideMsgUtil.SendInsideMsg("subTipsShow", new object[]
                                            {
                                                     itemName + " ×" + m_iPropNum,
                                                     go.transform.localPosition + new Vector3(0, 70, 0)
                                                 }, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);

                if (m_iPropId != 1)
                {
                    // Prop 299 only sets the activity-coin flag and is not added as a prop.
                    if (m_iPropId == 299)
                    {
                        BY_GlobalData.g_bIsGetActivityCoin = true;
                    }
                    else
                    {
                        rgpn.AddProp(m_iPropId, m_iPropNum, 0, 0);
                    }
                }
            }

            //发包
            if (m_iClickId == 0)
            {
                UnityEngine.Debug.Log("prop click id = 0, Type: " + m_iPropId + " Num: " + m_iPropNum);
            }
            // The pick request (message type 25) is sent only for a positive click id; seat and
            // click id are cast to bytes.
            if (bUseProp && m_iClickId > 0)
            {
                PickPropReq ppr = new PickPropReq();
                ppr.cMsgType = 25;
                ppr.cPos = (byte)m_iPos;
                ppr.iClickId = (byte)m_iClickId;
                DispatcherUtil.SendMsg(25, ppr, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
            }
        }

        /// <summary>
        /// Only the second scale call uses fAddDelay; the BY_GoldFly flight always waits 0.3 s
        /// before moving 35 units per frame with dir 1, and reports arrival through CallBack_tw.
        /// </summary>
        public virtual void MoveTarget(float fAddDelay)
        {
            m_iDropPropStatus = PROP_STATUS.PROP_MOVE_TARGET;

            DoTweenTools.DOLocalScale(m_dropPropObj, Vector3.one * 1.2f, 0.3f, 0f, Ease.Linear, null);

            //飞到指定位置 插件
            BY_GoldFly.UseBy_GoldFly(
                m_dropPropObj,
                m_vAimPos,
                0.3f,
                0f,
                35f,
                1,
                CallBack_tw);

            DoTweenTools.DOLocalScale(m_dropPropObj, Vector3.one * 0.5f, 0.8f, 0.3f + fAddDelay, Ease.Linear, null);
        }

        /// <summary>
        /// Flight-finished callback from BY_GoldFly. It does the same arrival work as
        /// DoTweenCallBack, and the shared flag makes whichever comes second return at once.
        /// </summary>
        void CallBack_tw(GameObject obj)
        {
            if(m_bIsAlreadyCallBack)
            {
                return;
            }
            m_bIsAlreadyCallBack = true;

            InsideMsgUtil.SendInsideMsg(ITEM_REACH_TARGET, new object[]
                {
                    m_iPropId,
                    m_iPropNum,
                    m_iPos
                }, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);

            if (m_bSelf)
            {
                HandleOtherTweenCallBack(null);
            }
            // When PropFlyToCountEff returns false, the drop panel plays its collect effect for
            // this item instead.
            if (!BY_OperationPanel.instance.PropFlyToCountEff(m_iPropId))
            {
                BY_UIMediator.Instance.m_dropPanel.Eff_DropGet(this);
            }
            Destroy();
        }

        public virtual void DoTweenCallBack(Hashtable hashParam)
        {
            if (m_bIsAlreadyCallBack)
            {
                return;
            }
            m_bIsAlreadyCallBack = true;

            InsideMsgUtil.SendInsideMsg(ITEM_REACH_TARGET, new object[]
                {
                    m_iPropId,
                    m_iPropNum,
                    m_iPos
                }, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);

            if (m_bSelf)
            {
                HandleOtherTweenCallBack(hashParam);
            }
            if (!BY_OperationPanel.instance.PropFlyToCountEff(m_iPropId))
            {
                BY_UIMediator.Instance.m_dropPanel.Eff_DropGet(this);
            }
            Destroy();
        }

        /// <summary>
        /// For the local player, prop 361 is passed to UseProp as soon as it arrives.
        /// </summary>
        protected virtual void HandleOtherTweenCallBack(Hashtable hashParam)
        {
            if (m_iPropId == 361)
            {
                (GDUtil.myPlay as BY_GamePlayerNode).UseProp(m_iPropId);
            }
        }

        public override void Destroy()
        {
            if (m_bSelf)
            {
                // m_goLight is set whenever m_bSelf is true, so it exists here; it is detached
                // from the drop object before going back to its own pool.
                m_goLight.transform.parent = m_dropPropObj.transform.parent;
                BY_GameContain.Instance().ReturnGameObject(GetEffectKey(), m_goLight, true);
                m_goLight = null;
            }
            //掉宝箱特效
            if (eff_daoju_baochu_1 != null)
            {
                UnityEngine.Object.DestroyImmediate(eff_daoju_baochu_1);
                eff_daoju_baochu_1 = null;
            }
            // The drop object's tweens and scale are reset before base.Destroy runs.
            RestItem(m_dropPropObj);
            base.Destroy();
        }

        protected void RestItem(GameObject go)
        {
            // Removes every iTween on go and its children, first restoring any renderer's material
            // colour to opaque white, then sets the scale to m_globalScale (0.8).
            iTween[] tweens = go.GetComponentsInChildren<iTween>();
            for (int i = 0; i < tweens.Length; i++)
            {
                Renderer _rd = tweens[i].gameObject.GetComponent<Renderer>();
                if (_rd != null && _rd.material != null)
                {
                    _rd.material.color = new Color(1, 1, 1, 1);
                }
                UnityEngine.Object.Destroy(tweens[i]);
            }
            go.transform.localScale = m_globalScale;
        }

        public override void AddWaitClickTime(int delay)
        {
            // Extends the timeout by delay × 20 frames; a delay of 2 gives 40 extra frames, so 140
            // in all before Update forces arrival.
            m_iCurFrame -= delay * m_iOtherItemMaxTime;
        }
    }
}
