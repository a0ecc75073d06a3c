/*
 * Drives one seat's cannon at the fish-shooting table: it pulls barrel and base models from the
 * BY_GameContain pool, places them by display seat, and steps a small phase machine (ENTER,
 * NORMAL, CHANGE_GUN, ATTACK, DESTROY) through tick counters advanced by UpdateGun.
 * SetAssetGunPool has to come before Init, because returned models are parented under that pool
 * object; Init then builds the models, the extra effects and the seat layout in that order. For
 * the local gun, Unity's Update reads pointer input, passes each press through the CheckAttack
 * gate and keeps a held-fire flag that feeds FireSendMsg, which subclasses fill in. Fire turns the
 * barrel to the table's last shot and queues a ShotGeneralInfo, while AddStatus and RemoveStatus
 * keep status effects in m_dicStatus.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using PokerCommon.Util;
using Happy_BuYus.Util;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Game;
using Happy_BuYu.GrandPrix;
using PokerUtil;
namespace Happy_BuYu.Game
{
    /// <summary>
    /// MonoBehaviour for one seat's gun; it implements IMyTweenCallBack so ScanFish can pass itself
    /// as the completion target of the reticle zoom tween.
    /// </summary>
    public class BY_GunBase : MonoBehaviour, IMyTweenCallBack
    {
        private const string TAG = "BY_GunBase ";
        /// <summary>
        /// Phase durations are counted in UpdateGun calls and are static, so every gun instance
        /// shares them; with m_iEnterTime at 0, the first UpdateGun in ENTER already moves the gun
        /// to NORMAL.
        /// </summary>
        public static int m_iEnterTime = 0;
        /// <summary>
        /// CHANGE_GUN lasts this many ticks: UpdateChangeGunStatus acts on ticks 1 to 3 and returns
        /// the gun to NORMAL on tick 4.
        /// </summary>
        public static int m_iChangeGunTime = 4;
        /// <summary>
        /// Stays 0 until the first InitAniComponent finds the attack clip and turns its length into
        /// a tick count; every later gun then reuses that value.
        /// </summary>
        public static int m_iAttackTime = 0;
        /// <summary>
        /// Gun phases. Update handles input only in NORMAL and ATTACK, and ShowGun refuses to
        /// revive a gun that is in DESTROY.
        /// </summary>
        public enum GunStatus
        {
            ENTER,
            NORMAL,
            CHANGE_GUN,
            ATTACK,
            SPLIT,
            DESTROY
        }

        /// <summary>
        /// Inside message name sent together with the seat index when the ENTER phase ends.
        /// </summary>
        public const string ENTER_FINALY = "enterFinaly";
        public const string GUN_BASE_KEY = "Game/gunBase/prefab/gunBase";
        public static Dictionary<int, Vector2> m_dicGunLevelOffset = new Dictionary<int, Vector2>();
        #region 缓存数据
        /// <summary>
        /// True for the local player's gun; it gates input handling, the aim UI and the lock and
        /// freeze highlight children that only the self marker prefab has.
        /// </summary>
        protected bool m_bSelf;
        protected int m_iPos;
        protected int m_iDisplayPos;
        protected int m_iNowShotMainID;
        protected Dictionary<int, float> m_dicShotAngle = new Dictionary<int, float>();
        /// <summary>
        /// Held-fire flag. JudgeAttack sets it on a valid press; it is cleared on release, when
        /// JudgeLeaveGame fails, on lock statuses and when the player can no longer shoot. While it
        /// is set, ManClick runs every frame.
        /// </summary>
        protected bool m_bDown;
        /// <summary>
        /// Set by AddStatus for statuses that bLockFishStatus accepts; together with
        /// m_bAlreadyLockFish it decides what CheckNeedLockFish returns.
        /// </summary>
        protected bool m_bLockFishStatus;
        protected bool m_bAlreadyLockFish;
        protected GameObject m_parentObj;
        protected GameObject m_poolOjb;
        //pc版或者平板 竖屏和横屏都使用的
        public GameObject m_selfGunContain;
        protected int m_iBetValue;
        protected GameObject m_gunBody;
        protected GameObject m_gunBaseBody;
        protected GameObject m_gunScore;
        protected GameObject m_gunInfo;
        protected Transform m_gunEffect;

        protected GameObject fire;
        protected Vector3 m_gunPos;
        protected Vector3 m_gunStatusOffset = Vector3.zero;
        protected GunStatus m_status;
        /// <summary>
        /// Maps a status id to its spawned effect. AddStatus uses Dictionary.Add, which throws if
        /// the same id is added twice without a RemoveStatus in between.
        /// </summary>
        protected Dictionary<int, GameObject> m_dicStatus = new Dictionary<int, GameObject>();
        /// <summary>
        /// Seat marker effect. The self variant carries the hidden weizhi_kb (freeze) and weizhi_hy
        /// (lock) children; the other-player variant leaves both of those fields null.
        /// </summary>
        protected GameObject m_weizhiEff;
        protected GameObject m_weizhiKbEff;
        protected GameObject m_weizhiHyEff;

        /// <summary>
        /// Fish the lock reticle is on; a new press and CancelAutoFire clear it.
        /// </summary>
        private BY_FishBase m_aimFishBase;
        /// <summary>
        /// Lock reticle placed under the UI_NbombAim panel. m_orignAimCtrolScale keeps its prefab
        /// scale so ScanFish can zoom it from eight times that size back down.
        /// </summary>
        protected GameObject m_aim;
        /// <summary>
        /// Cursor sprite that UpdateAim swaps between the mouse and bomb variants and moves along
        /// with the pointer.
        /// </summary>
        protected GameObject m_pressBtn;
        protected Vector3 m_orignAimCtrolScale;
        protected GameObject m_selectPanel;

        /// <summary>
        /// Pool key of the current base, kept so DestroyGunRes returns the base to the same pool it
        /// came from.
        /// </summary>
        protected string m_gunBaseBodyKey = string.Empty;
        protected Vector3 m_gunBaseOffset = Vector3.zero;
        public Animation m_pAniInfo;
        /// <summary>
        /// Attack clip that PlayGunActionTake plays and InitAniComponent measures.
        /// </summary>
        string aniActName = "Take 001";
        public int m_iCurEnterTime;
        public int m_iCurChangeGunTime;
        public int m_iCurAttackTime;
        int m_iTempGunBetVale;
        private GameObject m_gunInfoEff;
        private GameObject m_changeGunEff;
        GameObject m_ruzuoGunEff;
        GameObject m_fireEff;
        private BY_SpriteAnim m_fireEffAnim;
        protected GameObject m_effSpare2;
        protected GameObject m_effSpare3;
        AutoDisappear m_autoDisappear;
        AutoDisappear m_autoruzuoDisappear;
        AutoDisappear m_autofireDisappear;
        AutoDisappear m_autoEffSpare2;
        AutoDisappear m_autoEffSpare3;
        /// <summary>
        /// Barrel type whose pool key was used to fetch m_gunBody. It is read back when the barrel
        /// is returned, so it must always change together with the barrel.
        /// </summary>
        protected int m_iLastGunType;
        public IInputControl m_inputControl = new MouseInputControl();//客户端特殊操作

        /// <summary>
        /// Counts CheckAttack calls that stopped on the network-wait reason; at 20 it asks for the
        /// player's own shots to be cleared and starts counting again.
        /// </summary>
        protected int m_iWaitShotTime;
        //输入
        protected int m_iPosition;
        /// <summary>
        /// Input slot passed to m_inputControl. UpdateAim only runs for slot 1, and Fire copies
        /// this value into each shot.
        /// </summary>
        protected int m_iVirtualPos = 1;
        BY_GamePlayerNode  player;
        BY_GameGlobalParam globalParam;
        BY_GameTableItem tableItem;
        /// <summary>
        /// The first out-of-money check sends notMoney; every later one sends tryGetMoney.
        /// </summary>
        protected bool m_bFirstNoMoney = true;
        private Vector3 m_autoAttackPos = new Vector3(600, 300, 0);
        #endregion

        #region 初始化
        //设置炮塔的对象池对象
        public virtual void SetAssetGunPool(GameObject objPool)
        {
            // Must be set before Init, because DestroyGunRes and ReInitGunBody parent returned
            // models under this object.
            m_poolOjb = objPool;
        }

        //初始化炮塔
        public virtual void Init(int iBetValue, bool bSelf, int iPos, int iDisplayPos, GameObject parentObj)
        {
            // Caches the local player and the table globals; CheckAttack fills them in again if
            // they are null. This player is GDUtil.myPlay, not necessarily the player at this
            // seat.
            player = GDUtil.myPlay as BY_GamePlayerNode;
            globalParam = GDUtil.globalParams as BY_GameGlobalParam;
            tableItem = GDUtil.tableItem as BY_GameTableItem;

            m_bSelf = bSelf;
            m_iPos = iPos;
            m_iDisplayPos = iDisplayPos;
            m_parentObj = parentObj;
            // An assigned container is kept. Otherwise the parent's child Gun_<pos> is reused, or
            // a new object is created.
            if (null == m_selfGunContain)
            {
                Transform gunContain = parentObj.transform.FindChild("Gun_" + iPos);
                if (null != gunContain)
                {
                    m_selfGunContain = gunContain.gameObject;
                }
                else
                {
                    m_selfGunContain = new GameObject("Gun");
                }

            }
            m_selfGunContain.name = ("Gun_" + iPos);

            m_selfGunContain.transform.parent = parentObj.transform;
            m_selfGunContain.transform.localPosition = Vector3.zero;

            //先销毁对象
            DestroyGunRes();


            // The call just above returned any barrel and base from an earlier Init to the pool,
            // so InitGunRes sees null fields and fetches models for the current gun type.
            m_iBetValue = iBetValue;
            InitGunRes();
            CurGunStatus = GunStatus.ENTER;
            // Must follow InitGunRes, because the seat marker is parented to the barrel's parent.
            // ChangeSeat in turn needs the barrel, the base and the entry effect that
            // AppointExtraView has found.
            InitGunExtraRes();

            ChangeSeat(m_iDisplayPos);

            m_inputControl = new MouseInputControl();
        }

        //初始化炮塔的额外资源
        protected virtual void InitGunExtraRes()
        {
            // Only the local gun gets the lock reticle and the cursor. The null checks create each
            // of them once and keep them across repeated Init calls.
            if (m_bSelf)
            {
                if (m_aim == null)
                {
                    //瞄准锁定 放在最前面UI层
                    m_aim = Instantiate(AssetUtil.GetAsset(0, "Game/uieffect/prefab/baiozhi_suoding")) as GameObject;
                    m_selectPanel = UI_NbombAim.self.gameObject;
                    m_aim.transform.parent = m_selectPanel.transform;
                    m_orignAimCtrolScale = m_aim.transform.localScale;
                }
                //瞄准 放在所有UI层最上面的一层
                if (m_pressBtn == null)
                {
                    m_pressBtn = UI_NbombAim.self.GetMouseAim();
                }

                // On Windows the cursor is shrunk to 40 percent when its x scale is above 150. For
                // example, 200 becomes 80, which is below the threshold, so later calls leave it
                // alone.
                if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
                {
                    if (m_pressBtn.transform.localScale.x > 150)
                    {
                        m_pressBtn.transform.localScale *= 0.4f;
                    }
                }
            }
            // The marker is made once per gun; Destroy clears it, so the next Init builds it
            // again.
            if (m_weizhiEff == null)
            {

                if (m_bSelf)
                {
                    m_weizhiEff = Instantiate(AssetUtil.GetAsset(0, "Game/effect/gun/prefab/eff_guninfo_weizhi")) as GameObject;
                    m_weizhiKbEff = m_weizhiEff.transform.FindChild("weizhi_kb").gameObject;
                    m_weizhiKbEff.gameObject.SetActive(false);
                    m_weizhiHyEff = m_weizhiEff.transform.FindChild("weizhi_hy").gameObject;
                    m_weizhiHyEff.gameObject.SetActive(false);
                }
                else
                {
                    m_weizhiEff = Instantiate(AssetUtil.GetAsset(0, "Game/effect/gun/prefab/eff_guninfo_weizhi_other")) as GameObject;
                    m_weizhiKbEff = null;
                    m_weizhiHyEff = null;
                }

                // Parented to the seat container next to the barrel, so rotating the barrel does
                // not turn the marker.
                m_weizhiEff.transform.parent = m_gunBody.transform.parent;
                m_weizhiEff.name = ("m_weizhiEff");
                m_weizhiEff.SetActive(true);
            }

        }

        //初始化 玩家的炮塔资源 
        void InitGunRes()
        {

            // These locals hide the cached fields. The player here is the one at this gun's seat,
            // which may differ from the local player held in the field.
            BY_GameTableItem tableItem = GDUtil.tableItem as BY_GameTableItem;
            BY_GamePlayerNode player = tableItem.m_ArrSPlayers[m_iPos] as BY_GamePlayerNode;

            #region 预设体创建
            // A barrel is only fetched when none is held; DestroyGunRes and ReInitGunBody set the
            // field to null first.
            if (null == m_gunBody)
            {
                // Records the type the barrel was fetched for, so it goes back under the matching
                // pool key.
                m_iLastGunType = player.currentGameGunNum;

                string gunKey = string.Format("Game/gunInfo/prefab/gun_barrel_{0}", player.currentGameGunNum);
                m_gunBody = BY_GameContain.Instance().GetGameObject(gunKey);
                m_gunBody.transform.parent = m_selfGunContain.transform;
                m_gunBody.transform.localScale = Vector3.one;
                m_gunBody.transform.localPosition = Vector3.zero;

                // Seats 0 and 1 keep the default heading, while seats 2 and 3 are turned 180
                // degrees about Y to face the other side. Any other value leaves the pooled
                // rotation as it is.
                switch (player.m_iDisplayPos)
                {
                    case 0:
                    case 1:
                        m_gunBody.transform.localRotation = Quaternion.identity;
                        break;
                    case 2:
                    case 3:
                        m_gunBody.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
                        break;
                }

                InitAniComponent();

                m_gunInfo = TransforUtil.GetBone("gunInfo_plane", m_gunBody.transform).gameObject;

                Transform gunInfoEff = TransforUtil.GetBone("gunInfo_eff", m_gunInfo.transform);
                // The optional gunInfo_eff child is shown only for barrel types 1202, 1203 and
                // 1204, and hidden for every other type.
                if (gunInfoEff != null)
                {
                    m_gunInfoEff = gunInfoEff.gameObject;

                    //娱乐换炮特效
                    if (m_iLastGunType == 1202 || m_iLastGunType == 1203 || m_iLastGunType == 1204)
                    {
                        gunInfoEff.gameObject.SetActive(true);
                    }
                    else
                    {
                        gunInfoEff.gameObject.SetActive(false);
                    }
                }
                // Needs m_gunBody to be set, and looks up the fire and effect bones it expects the
                // barrel prefab to contain.
                AppointExtraView();
            }

            // The base prefab is chosen by the seat player's base prop id.
            if (null == m_gunBaseBody)
            {
                m_gunBaseBodyKey = "Game/gunBase/prefab/gunBase_" + player.m_iGunBasePropId;
                m_gunBaseBody = BY_GameContain.Instance().GetGameObject(m_gunBaseBodyKey);
                m_gunBaseBody.transform.parent = m_selfGunContain.transform;
            }
            // Base scale is applied again on every call; seats 2 and 3 mirror the base with z =
            // -1.
            if (m_iDisplayPos == 0 || m_iDisplayPos == 1)
            {
                m_gunBaseBody.transform.localScale = Vector3.one;
            }
            else
            {
                m_gunBaseBody.transform.localScale = new Vector3(1, 1, -1);
            }


            #endregion
        }

        /// <summary>
        /// Public and not called from Init. Any exception is caught and only its stack trace is
        /// logged, so a missing seat or bone just leaves the gun without the effect.
        /// </summary>
        public void InitEnterEffect()
        {
            try
            {
                //vip自定义炮塔特效
                BY_GamePlayerNode player = tableItem.m_ArrSPlayers[m_iPos] as BY_GamePlayerNode;
                // Entry effect for VIP level 4 and above: level 7 or higher uses the _02 prefab,
                // and levels 4 to 6 use the _01 prefab.
                if (player.m_iVipLev >= 4)
                {
                    string ruzuoGunEffName = player.m_iVipLev >= 7 ? "m_ruzuoGunEff_02" : "m_ruzuoGunEff_01";

                    m_gunEffect = TransforUtil.GetBone(name, m_gunInfo.transform);
                    // A new effect is taken from the pool only when the lookup finds nothing.
                    if (m_gunEffect == null)
                    {
                        GameObject ruzuoGunEffect = BY_GameContain.Instance().GetGameObject("Game/effect/gun/prefab/" + ruzuoGunEffName);
                        if (ruzuoGunEffect != null)
                        {
                            ruzuoGunEffect.name = ruzuoGunEffName;
                            m_gunEffect = ruzuoGunEffect.transform;
                            m_gunEffect.transform.parent = m_gunInfo.transform;
                            m_gunEffect.transform.localScale = Vector3.one;
                            m_gunEffect.transform.localPosition = Vector3.zero;
                            ruzuoGunEffect.SetActive(true);

                            // An AutoDestroy with fLife 5 removes the effect. For the local
                            // player's own seat, a Delay component with delayTime 1 is added as
                            // well.
                            AutoDestroy autoDestroy = ruzuoGunEffect.AddComponent<AutoDestroy>();
                            autoDestroy.fLife = 5.0f;

                            if (player.m_iUserID == BY_GlobalData.m_iUserId)
                            {
                                Delay delay = ruzuoGunEffect.AddComponent<Delay>();
                                delay.delayTime = 1;
                            }

                            #region 自己座位有偏移
                            // Finds the local player's seat. If that seat is in the other pair,
                            // the effect moves to (0, -1, 0). For example, local seat 1 and this
                            // gun's seat 2 give 1/2 = 0 and 2/2 = 1, which differ.
                            for (int i = 0; i < tableItem.m_ArrSPlayers.Length; i++)
                            {
                                if (tableItem.m_ArrSPlayers[i] == null)
                                {
                                    continue;
                                }

                                if (tableItem.m_ArrSPlayers[i].m_iUserID == BY_GlobalData.m_iUserId)
                                {
                                    if (i / 2 != m_iPos / 2)
                                    {
                                        m_gunEffect.transform.localPosition = new Vector3(0, -1, 0);
                                    }
                                }
                            }
                            #endregion
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Debug.LogError("e=" + e.StackTrace);
            }
        }

        //客户端动画炮塔特殊处理的地方
        void AppointExtraView()
        {
            // Caches the muzzle bone and five effect children of the barrel. Each effect gets an
            // AutoDisappear, added if missing, with its own fLife: fire 0.1, change-gun 0.5, entry
            // 1.5, spare 2 1, spare 3 1.2. Each effect starts hidden.
            Transform fireTrans = TransforUtil.GetBone("fire", m_gunBody.transform);
            // This bone's world position becomes the spawn point of every shot in Fire.
            fire = fireTrans.gameObject;

            Transform fireEff = TransforUtil.GetBone("m_fireEff", m_gunBody.transform);
            m_fireEff = fireEff.gameObject;
            m_autofireDisappear = fireEff.GetComponent<AutoDisappear>();
            if (m_autofireDisappear == null)
                m_autofireDisappear = m_fireEff.AddComponent<AutoDisappear>();
            m_autofireDisappear.fLife = 0.1f;
            m_autofireDisappear.Rest();
            m_fireEff.SetActive(false);

            // The sprite animation sits on gunfire under the fire effect, and Fire rewinds it
            // together with that effect.
            m_fireEffAnim = TransforUtil.GetBone("gunfire", fireEff).GetComponent<BY_SpriteAnim>();
            m_fireEffAnim.Rest();

            Transform changeGunEff = TransforUtil.GetBone("m_changeGunEff", m_gunBody.transform);
            m_changeGunEff = changeGunEff.gameObject;
            m_autoDisappear = m_changeGunEff.GetComponent<AutoDisappear>();

            if (m_autoDisappear == null)
                m_autoDisappear = m_changeGunEff.AddComponent<AutoDisappear>();
            m_autoDisappear.fLife = 0.5f;
            m_autoDisappear.Rest();
            m_changeGunEff.SetActive(false);

            Transform ruzuoGunEff = TransforUtil.GetBone("m_ruzuoGunEff", m_gunBody.transform);
            m_ruzuoGunEff = ruzuoGunEff.gameObject;
            m_autoruzuoDisappear = m_ruzuoGunEff.GetComponent<AutoDisappear>();
            if (m_autoruzuoDisappear == null)
                m_autoruzuoDisappear = m_ruzuoGunEff.AddComponent<AutoDisappear>();
            m_autoruzuoDisappear.fLife = 1.5f;
            m_autoruzuoDisappear.Rest();
            m_ruzuoGunEff.SetActive(false);

            Transform effSpare2 = TransforUtil.GetBone("eff_spare_2", m_gunBody.transform);
            m_effSpare2 = effSpare2.gameObject;
            m_autoEffSpare2 = m_effSpare2.GetComponent<AutoDisappear>();
            if (m_autoEffSpare2 == null)
                m_autoEffSpare2 = m_effSpare2.AddComponent<AutoDisappear>();
            m_autoEffSpare2.fLife = 1f;
            m_autoEffSpare2.Rest();
            m_effSpare2.SetActive(false);

            Transform effSpare3 = TransforUtil.GetBone("eff_spare_3", m_gunBody.transform);
            m_effSpare3 = effSpare3.gameObject;
            m_autoEffSpare3 = effSpare3.GetComponent<AutoDisappear>();
            if (m_autoEffSpare3 == null)
                m_autoEffSpare3 = m_effSpare3.AddComponent<AutoDisappear>();
            m_autoEffSpare3.fLife = 1.2f;
            m_autoEffSpare3.Rest();
            m_effSpare3.SetActive(false);

        }
        //初始化动画组件
        private void InitAniComponent()
        {

            // Runs only when m_pAniInfo is null, which happens on first use or after DestroyGunRes
            // or ReInitGunBody has cleared it.
            if (m_pAniInfo == null)
            {
                m_pAniInfo = m_gunBody.transform.FindChild("gun_scale/gunInfo_plane").GetComponent<Animation>();
                m_pAniInfo.gameObject.SetActive(false);
                m_pAniInfo.gameObject.SetActive(true);
                // Converts the clip length to ticks once. A 0.5 clip with FRAME_TIME 50 gives 0.5
                // * 1000 / 50 = 10; the int cast drops any fraction.
                if (m_iAttackTime == 0 && m_pAniInfo[aniActName] != null && m_pAniInfo[aniActName].clip != null)
                {
                    m_iAttackTime = (int)(m_pAniInfo[aniActName].clip.length * 1000 / BY_GameGlobalParam.FRAME_TIME);
                }
                // A rebuilt barrel starts its attack count from zero.
                m_iCurAttackTime = 0;
            }
        }
        /// <summary>
        /// Restarts spare effect 2 or 3. Switching it off and on retriggers it, and Rest plus
        /// enabling restarts its AutoDisappear; any other number does nothing.
        /// </summary>
        public virtual void PlaySpareEff(int iSpareNum)
        {
            if (iSpareNum == 3)
            {
                m_effSpare3.SetActive(false);
                m_effSpare3.SetActive(true);
                m_autoEffSpare3.Rest();
                m_autoEffSpare3.enabled = true;
            }
            else if (iSpareNum == 2)
            {
                m_effSpare2.SetActive(false);
                m_effSpare2.SetActive(true);
                m_autoEffSpare2.Rest();
                m_autoEffSpare2.enabled = true;
            }
        }
        #endregion

        #region 销毁相关
        /// <summary>
        /// Full teardown: status effects are destroyed, the pooled models returned, the marker
        /// destroyed and the status set to DESTROY, which blocks ShowGun afterwards.
        /// Destroy(pair.Value) resolves to Unity's static Object.Destroy, not to this method.
        /// </summary>
        public virtual void Destroy()
        {
            foreach (var pair in m_dicStatus)
            {
                Destroy(pair.Value);
            }
            m_dicStatus.Clear();
            DestroyGunRes();

            if (m_weizhiEff != null)
            {
                Destroy(m_weizhiEff);
                m_weizhiEff = null;
            }
            CurGunStatus = GunStatus.DESTROY;
        }


        /// <summary>
        /// Returns the barrel and the base to the pool under the keys they were fetched with. Needs
        /// m_poolOjb to be set whenever a model is held.
        /// </summary>
        protected virtual void DestroyGunRes()
        {
            BY_GameTableItem tableItem = GDUtil.tableItem as BY_GameTableItem;
            if (m_gunBody != null)
            {
                // Scale is reset so a barrel returned in the middle of a change-gun step does not
                // go back to the pool at half size.
                m_gunBody.transform.localScale = new Vector3(1, 1, 1);
                m_gunBody.transform.parent = m_poolOjb.transform;
                BY_GameContain.Instance().ReturnGameObject(string.Format("Game/gunInfo/prefab/gun_barrel_{0}", m_iLastGunType), m_gunBody, true);
                m_gunBody = null;
                // Clearing the animation reference makes InitAniComponent look it up again on the
                // next barrel.
                m_pAniInfo = null;
            }

            if (m_gunBaseBody != null)
            {
                m_gunBaseBody.transform.parent = m_poolOjb.transform;
                BY_GameContain.Instance().ReturnGameObject(m_gunBaseBodyKey, m_gunBaseBody, true);
                m_gunBaseBody = null;
            }
        }
        #endregion

        #region 动画相关
        /// <summary>
        /// Angle and shot data come from the table's m_lastBaseShot; the barrel is turned to that
        /// angle before the shot is queued.
        /// </summary>
        public virtual void Fire(bool bSpe, int iVirtualPos)
        {
            LogicShotInfo info = (GDUtil.tableItem as BY_GameTableItem).m_lastBaseShot;
            float fAngle = info.fAngleValue;

            //客户端冰冻炮弹需要取客户端炮塔的角度
            if (info.iShotType == BY_GameGlobalParam.ShotClassType.SHOT_FREEZE)
            {
                // Freeze shots reuse the barrel's current Y angle, so the barrel keeps its heading
                // instead of taking the logged angle.
                fAngle = m_gunBody.transform.localRotation.eulerAngles.y;
            }

            m_gunBody.transform.localRotation = Quaternion.Euler(new Vector3(0, fAngle, 0));
            // Only NORMAL or ATTACK restart the recoil clip and the muzzle flash and reset the
            // attack counter. During ENTER or CHANGE_GUN the shot is still queued, but the phase
            // is left unchanged.
            if (CurGunStatus == GunStatus.NORMAL || CurGunStatus == GunStatus.ATTACK)
            {
                m_iCurAttackTime = 0;
                CurGunStatus = GunStatus.ATTACK;
                PlayGunActionTake();
                m_fireEff.gameObject.SetActive(false);
                m_fireEff.gameObject.SetActive(true);
                m_fireEffAnim.Rest();
                m_autofireDisappear.Rest();
                m_autofireDisappear.enabled = true;
                m_gunBody.transform.localScale = new Vector3(1, 1, 1);
            }

            // An idle ShotGeneralInfo from the pool is filled field by field and handed back
            // through AddShotGeneral; its position is the muzzle bone's world position.
            ShotGeneralInfo generalInfo = BY_GameContain.Instance().GetIdleShotGeneral();

            generalInfo.position = fire.transform.position;//炮弹发射位置
            BY_GameTableItem tableItem = GDUtil.tableItem as BY_GameTableItem;
            BY_GamePlayerNode player = tableItem.m_ArrSPlayers[m_iPos] as BY_GamePlayerNode;

            generalInfo.iPos = info.iPos;
            generalInfo.fAngle = fAngle;
            generalInfo.iBetValue = (uint)info.iBetValue;
            generalInfo.iShotID = info.iShotID;
            generalInfo.shotType = info.iShotType;
            generalInfo.iVirtualPos = m_iVirtualPos;
            generalInfo.iPenetrateNum = info.iPenetrateNum;
            generalInfo.uiExtraData = info.iExtraData;
            generalInfo.iShotLevel = info.iShotLevel;
            generalInfo.iShotBodyType = info.iShotBodyType;//炮弹大小
            BY_GameContain.Instance().AddShotGeneral(generalInfo);
        }


        /// <summary>
        /// Spawns gun_status_&lt;id&gt; at the seat marker when that prefab exists and records it,
        /// so the marker has to exist, which Init provides. The local gun also shows the lock
        /// highlight (2, 4) or the freeze highlight (1, 3, 5).
        /// </summary>
        public virtual void AddStatus(int iStatus)
        {
            BY_GameGlobalParam bgp = GDUtil.globalParams as BY_GameGlobalParam;
            BY_GamePlayerNode myPlayer = GDUtil.myPlay as BY_GamePlayerNode;

            BY_GamePlayerNode player = GDUtil.tableItem.m_ArrSPlayers[m_iPos] as BY_GamePlayerNode;
            UnityEngine.Object asset = AssetUtil.GetAsset(0, "Game/effect/gunStatus/prefab/gun_status_" + iStatus);
            if (asset != null)
            {
                GameObject effect = Instantiate(asset) as GameObject;
                effect.transform.parent = m_gunBody.transform.parent;
                effect.transform.position = m_weizhiEff.transform.position;
                effect.SetActive(true);
                m_dicStatus.Add(iStatus, effect);
            }
            switch (iStatus)
            {
                case 2:
                case 4:
                    //锁定状态
                    if (m_bSelf)
                    {
                        m_weizhiHyEff.gameObject.SetActive(true);
                        m_bDown = false;
                    }

                    break;
                case 1:
                case 3:
                case 5:
                    //冰冻状态
                    if (m_bSelf)
                    {
                        m_weizhiKbEff.gameObject.SetActive(true);
                    }
                    break;


            }
            // Lock statuses stop both auto fire and held fire and mark the lock as not yet taken.
            if (bgp.bLockFishStatus(iStatus))
            {
                m_bLockFishStatus = true;
                m_bAlreadyLockFish = false;
                CancelAutoFire();
                CancelArtificalFire();
            }

            // A local player who can no longer shoot also loses auto fire and the held flag.
            if (m_bSelf && !myPlayer.bShot())
            {
                CancelAutoFire();
                m_bDown = false;
            }
        }
        /// <summary>
        /// Hides the matching highlight and destroys the stored effect. An id that was never added,
        /// or whose prefab was missing, only hides the highlight.
        /// </summary>
        public virtual void RemoveStatus(int iStatus)
        {
            switch (iStatus)
            {
                case 2:
                case 4:
                    //锁定状态
                    if (m_bSelf)
                    {
                        m_weizhiHyEff.gameObject.SetActive(false);
                    }
                    break;
                case 1:
                case 3:
                case 5:
                    //冰冻状态
                    if (m_bSelf)
                    {
                        m_weizhiKbEff.gameObject.SetActive(false);
                    }
                    break;
            }
            if (!m_dicStatus.ContainsKey(iStatus))
            {
                return;
            }
            Destroy(m_dicStatus[iStatus]);
            m_dicStatus.Remove(iStatus);
        }

        /// <summary>
        /// Drops the locked fish and hides the reticle; held fire is left to CancelArtificalFire.
        /// </summary>
        public virtual void CancelAutoFire()
        {
            m_aimFishBase = null;
            if (m_aim != null)
                m_aim.SetActive(false);
        }
        public void CancelArtificalFire()
        {
            m_bDown = false;
        }

        /// <summary>
        /// Advances the phase machine by one tick; the caller decides how often that happens.
        /// NORMAL and DESTROY do nothing here. If m_iAttackTime stayed 0, the first tick in ATTACK
        /// already ends it.
        /// </summary>
        public virtual void UpdateGun()
        {
            if (CurGunStatus == GunStatus.ENTER)
            {
                m_iCurEnterTime++;
                if (m_iCurEnterTime >= m_iEnterTime)
                {
                    CurGunStatus = GunStatus.NORMAL;
                    // ENTER_FINALY goes out once per entry, with the seat index, on the table's
                    // fish child key.
                    InsideMsgUtil.SendInsideMsg(ENTER_FINALY, m_iPos, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
                }
                return;
            }
            if (CurGunStatus == GunStatus.CHANGE_GUN)
            {
                UpdateChangeGunStatus();
                return;
            }
            if (CurGunStatus == GunStatus.ATTACK)
            {
                m_iCurAttackTime += 1;
                if (m_iCurAttackTime >= m_iAttackTime)
                {
                    CurGunStatus = GunStatus.NORMAL;
                    // The clip is started again when the gun returns to NORMAL after an attack.
                    PlayGunActionTake();
                }
                return;
            }
        }

        private void UpdateChangeGunStatus()
        {
            m_iCurChangeGunTime++;
            // Tick 1 halves the barrel scale and refreshes the gunInfo effect for types 1202 to
            // 1204, tick 2 plays the attack clip, and tick 3 restores full scale. Tick 4 equals
            // m_iChangeGunTime, so the phase ends there.
            switch (m_iCurChangeGunTime)
            {
                case 1:
                    {
                        m_gunBody.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                        if (m_gunInfoEff != null)
                        {
                            //娱乐换炮特效
                            if (m_iLastGunType == 1202 || m_iLastGunType == 1203 || m_iLastGunType == 1204)
                            {
                                m_gunInfoEff.gameObject.SetActive(true);
                            }
                            else
                            {
                                m_gunInfoEff.gameObject.SetActive(false);
                            }
                        }
                        break;
                    }
                case 2:
                    {
                        ChangeGunLevel(false);
                        break;
                    }
                case 3:
                    {
                        m_gunBody.transform.localScale = new Vector3(1, 1, 1);
                        break;
                    }
            }
            // Any iTween left on the barrel is removed at once and the scale forced back to one,
            // so a running tween cannot leave the barrel resized.
            if (m_iCurChangeGunTime >= m_iChangeGunTime)
            {
                CurGunStatus = GunStatus.NORMAL;
                iTween myt = m_gunBody.GetComponent<iTween>();
                if (myt != null)
                {
                    DestroyImmediate(myt);
                }
                m_gunBody.transform.localScale = new Vector3(1, 1, 1);
            }
        }
        /// <summary>
        /// Restarts the change sequence from tick 0; calling it again in the middle of a change
        /// starts the sequence over.
        /// </summary>
        protected virtual void ChangeGun()
        {
            CurGunStatus = GunStatus.CHANGE_GUN;
            m_iCurChangeGunTime = 0;
        }
        /// <summary>
        /// Replays the attack clip as the level-change cue for both callers.
        /// </summary>
        private void ChangeGunLevel(bool bJustRefresh = false)
        {
            PlayGunActionTake();
        }
        #endregion


        #region 逻辑请求相关

        //玩家请求改变炮塔金币
        public virtual void ChangeBet(int iBetValue)
        {
            // Records the requested bet and starts the CHANGE_GUN animation.
            m_iTempGunBetVale = iBetValue;
            ChangeGun();

        }

        #endregion

        #region 输入相关
        /// <summary>
        /// Resets the barrel heading to the seat default used in InitGunRes, reading the display
        /// position from the seat player rather than from m_iDisplayPos.
        /// </summary>
        public void ReRotation()
        {
            BY_GamePlayerNode player = (PokerCommon.Util.GDUtil.tableItem as BY_GameTableItem).m_ArrSPlayers[m_iPos] as BY_GamePlayerNode;
            switch (player.m_iDisplayPos)
            {
                case 0:
                case 1:
                    m_gunBody.transform.localRotation = Quaternion.identity;
                    break;
                case 2:
                case 3:
                    m_gunBody.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
                    break;
            }
        }

        /// <summary>
        /// Unity's per-frame hook. The player here is the local one, and its m_bSupport decides
        /// whether the aim cursor is tracked or the UI aim is hidden. Input is handled only in
        /// NORMAL or ATTACK, and release is checked before a new press is read.
        /// </summary>
        void Update()
        {
            if (player == null)
                player = GDUtil.myPlay as BY_GamePlayerNode;
            if (player.m_bSupport)
            {
                UpdateAim();
            }
            else
            {
                if (UI_NbombAim.self != null && UI_NbombAim.self.Aim != null && UI_NbombAim.self.Aim.activeSelf)
                {
                    UI_NbombAim.self.Aim.SetActive(false);
                }
            }
            if (CurGunStatus != GunStatus.NORMAL && CurGunStatus != GunStatus.ATTACK)
            {
                return;
            }
            JudgeAutoAttack();
            JudgeCancelAttack();
            JudgeAttack();
        }


        /// <summary>
        /// Hook for subclasses; it does nothing here.
        /// </summary>
        protected virtual void JudgeAutoAttack()
        {

        }

        protected virtual void JudgeCancelAttack()
        {
            // Clears the held flag when the button goes up this frame or is no longer held. If it
            // is still held, a nonzero JudgeLeaveGame result for the local player also clears it.
            if (m_bDown)
            {
                if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
                {
                    if (m_inputControl.GetMouseButtonUp(0, m_iVirtualPos) || Input.GetMouseButton(0) == false)
                    {
                        m_bDown = false;
                        return;
                    }
                }
                else
                {
                    if (m_inputControl.GetMouseButtonUp(0, m_iVirtualPos) || Input.GetMouseButton(0) == false)
                    {
                        m_bDown = false;
                        return;
                    }
                }
            }

            //---------------------------状态切换-------------------
            if (!m_bDown)
            {
                return;
            }
            BY_GamePlayerNode player = GDUtil.myPlay as BY_GamePlayerNode;

            int syncResult = player.JudgeLeaveGame();
            if (syncResult != 0)
            {
                m_bDown = false;
                return;
            }
        }
        /// <summary>
        /// Only the local gun reacts. A press whose ray through the UI camera hits any collider
        /// counts as a UI click and is ignored. Otherwise CheckAttack must return 0 before the held
        /// flag is set.
        /// </summary>
        protected virtual void JudgeAttack()
        {
            if (!m_bSelf)
            {
                return;
            }
            if (m_inputControl.GetMouseButtonDown(0, m_iVirtualPos))
            {
                if (BY_GameContain.Instance().m_uiCamera != null)
                {
                    RaycastHit hitInfo;
                    Ray ray = BY_GameContain.Instance().m_uiCamera.ScreenPointToRay(m_inputControl.GetMousePosition(m_iVirtualPos));
                    if (Physics.Raycast(ray, out hitInfo))
                    {
                        return;
                    }
                }

                int iReason = CheckAttack();
                if (iReason != 0)
                {
                    if (CPrint.isPrint)
                    {
                        Debug.LogWarning("BY_GunBase can't shot for reason: " + iReason);
                    }
                    return;
                }
                m_aimFishBase = null;
                m_bDown = true;
            }
            // While the flag is held, ManClick runs every frame with the current pointer position,
            // so the firing pace is left to FireSendMsg.
            if (m_bDown)
            {
                ManClick(m_inputControl.GetMousePosition(m_iVirtualPos));
            }

        }

        /// <summary>
        /// Gate run before firing; 0 allows the shot. Codes 10 and 11 are local limits: no weapon,
        /// or this seat's shot count has reached m_iShotMaxNum. Any other code comes from
        /// JudgeLeaveGame and triggers its own reaction, such as a bet change, a purchase, an alert
        /// or a message.
        /// </summary>
        protected virtual int CheckAttack()
        {
            if (this.player == null) this.player = GDUtil.myPlay as BY_GamePlayerNode;
            if (globalParam == null) globalParam = GDUtil.globalParams as BY_GameGlobalParam;
            if (tableItem == null) tableItem = GDUtil.tableItem as BY_GameTableItem;
            BY_GamePlayerNode player = this.player;
            int iReason = 0;
            //任何状态下，只要在没有武器的时候都不允许发射
            if (!player.bShot())
            {
                InsideMsgUtil.SendInsideMsg("tipsShow", new object[] { TextLib.GetText("alert_173") }, globalParam.m_strFishChildKey);
                return iReason = 10;
            }
            if (tableItem.m_playerShotNumArr[m_iPos] >= globalParam.m_iShotMaxNum)
            {
                InsideMsgUtil.SendInsideMsg("tipsShow", TextLib.GetText("alert_174", globalParam.m_iShotMaxNum), globalParam.m_strFishChildKey);
                return iReason = 11;
            }
            iReason = player.JudgeLeaveGame();
            switch (iReason)
            {
                case 1://网络等待
                    // For example, 19 waits pass silently; the 20th sends clearSelfShot and resets
                    // the counter to 0.
                    m_iWaitShotTime++;
                    if (m_iWaitShotTime >= 20)
                    {
                        InsideMsgUtil.SendInsideMsg("clearSelfShot", null, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
                        m_iWaitShotTime = 0;
                    }
                    break;
                case 2://离开
                    player.ChangeBetReq(player.GetCurAvailableMaxPower());
                    break;
                case 3://破产
                    if (player.m_iIntegral >= player.m_iNextBetRedGemValue)
                    {
                        player.BuyUnlockBet();
                    }
                    else
                    {
                        BY_PlaneInfoPanel.instance.RestoreToUnlockBetValue();
                        BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_018"), null
                          , new MessageCallBack(BY_PlaneInfoPanel.instance.ShowChargeGemPanel), true);
                    }

                    break;
                case 4://自动投币
                    player.ChangeBetReq(player.GetCurAvailableMaxPower());
                    break;
                case 5://自动投币不够玩时
                    if (m_bFirstNoMoney)
                    {
                        InsideMsgUtil.SendInsideMsg("notMoney", null, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
                        m_bFirstNoMoney = false;
                    }
                    else
                    {
                        InsideMsgUtil.SendInsideMsg("tryGetMoney", null, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
                    }
                    break;
                case 6:
                    BY_UIMediator.Instance.m_awardPoolPanel.ClickMatchButton();
                    break;
                case 7:
                    if (BY_PlaneInfoPanel.instance != null)
                    {
                        BY_PlaneInfoPanel.instance.StopAutoFire();
                    }
                    InsideMsgUtil.SendInsideMsg("tipsShow", TextLib.GetText("alert_175"), globalParam.m_strFishChildKey);

                    break;
                case 8:
                    player.ChangeBetReq((uint)(player.m_iCurMaxBetValue));
                    break;
                case 10:
                    if (tableItem.m_bIsInFastMatchTurn)
                    {
                        InsideMsgUtil.SendInsideMsg("tipsShow", TextLib.GetText("alert_176"), globalParam.m_strFishChildKey);
                    }
                    else
                    {
                        InsideMsgUtil.SendInsideMsg("tipsShow", TextLib.GetText("alert_177"), globalParam.m_strFishChildKey);
                    }
                    break;

                default:
                    break;
            }
            //-------------grandprix----------
            //由于比赛的炮弹倍率只有低中高三档 
            //但玩家当前档位可能是500 1000这种
            //这会导致断网后重新连接有可能出现当前档位不允许开火的情况
            //所以单独作特殊倍率判读并切换到当前档位可用的最大倍率上
            if (globalParam.m_bIsGrandPrixRoom && player.m_iCurBetValue < player.m_iCurMaxBetValue && player.m_iCurBetValue < GrandPrixData.min_switchBet)
            {
                // Example: a bet of 100 with a max of 1000 and a min_switchBet of 500 passes the
                // test, so the bet is switched to GetCurAvailableMaxPower unless it already equals
                // that value. This runs whatever the reason code was.
                uint temp = player.GetCurAvailableMaxPower();
                if (player.m_iCurBetValue != temp)
                {
                    player.ChangeBetReq(temp);
                }
            }

            return iReason;
        }

        /// <summary>
        /// Fires once without a click, through the same CheckAttack gate, then calls FireSendMsg
        /// with a zero position and the direct flag set.
        /// </summary>
        public virtual void AttackWitoutClick()
        {
            int iReason = CheckAttack();
            if (iReason != 0)
            {
                return;
            }
            FireSendMsg(Vector3.zero, false, true);
        }
        //瞄准相关逻辑
        protected virtual void UpdateAim()
        {
            // Only the local gun on input slot 1 tracks the cursor. If the ray hits the select
            // panel, the cursor becomes the bomb aim; any other collider restores the system
            // cursor, hides the aim and stops; no hit switches to the hidden mouse aim.
            if (!m_bSelf || m_iVirtualPos != 1)
            {
                return;
            }
            if (BY_GameContain.Instance().m_uiCamera != null)
            {

                RaycastHit hitInfo;
                Ray ray = BY_GameContain.Instance().m_uiCamera.ScreenPointToRay(m_inputControl.GetMousePosition(m_iVirtualPos));
                if (Physics.Raycast(ray, out hitInfo))
                {
                    if (hitInfo.transform == m_selectPanel.transform)
                    {
                        if (m_pressBtn != null)
                        {
                            m_pressBtn = UI_NbombAim.self.GetBombAim();
                        }
                    }
                    else
                    {
                        Happy_BuYus.Util.BY_MouseChange.ShowMouseIcon();
                        if (m_pressBtn != null)
                        {
                            m_pressBtn.SetActive(false);
                            
                        }
                        return;
                    }
                }
                else
                {
                    if (m_pressBtn != null)
                    {
                        m_pressBtn = UI_NbombAim.self.GetMouseAim();
                        m_pressBtn.SetActive(false);
                    }
                }
            }

            if (m_pressBtn != null)
            {
                Vector3 position;
                // Maps screen pixels to a 1200 by 720 space centred on zero. On a 1920-wide
                // screen, x 960 gives 960 * 1200 / 1920 - 600 = 0, and x 0 gives -600.
                position.x = m_inputControl.GetMousePosition(m_iVirtualPos).x * 1200 / BY_GlobalData.w_Screen - 600;
                position.y = m_inputControl.GetMousePosition(m_iVirtualPos).y * 720 / BY_GlobalData.h_Screen - 360;
                position.z = 0;
                m_pressBtn.transform.localPosition = position;
                // The system cursor is hidden while the aim sprite follows the pointer.
                BY_MouseChange.HideMouseIcon();
            }
        }

        void ScanFish()
        {
            // Only works while fire is held. The same fish keeps its lock, and a new fish restarts
            // the reticle from eight times its base scale, shrinking back while it turns 180
            // degrees, with this gun as the completion target.
            if (!m_bDown)
            {
                return;
            }
            BY_FishBase tempFish = m_aimFishBase;
            BY_FishBase result = SelectFish();
            if (tempFish == result)
            {
                //锁定: 攻击中不重置
            }
            else
            {
                // A null result keeps the previous lock instead of clearing it.
                if (result != null)
                {
                    m_aimFishBase = result;
                    if (m_aimFishBase != null)
                    {
                        iTween[] myTweens = m_aim.GetComponents<iTween>();
                        for (int i = 0; i < myTweens.Length; i++)
                        {
                            DestroyImmediate(myTweens[i]);
                        }
                        m_aim.transform.localScale = m_orignAimCtrolScale * 8;
                        Hashtable args = new Hashtable();

                        args = new Hashtable();
                        args.Add("scale", m_orignAimCtrolScale);
                        args.Add("time", 0.5f);
                        args.Add("easetype", iTween.EaseType.linear);
                        args.Add("myoncomplete", this);
                        m_aim.SetActive(true);
                        iTween.ScaleTo(m_aim, args);


                        args = new Hashtable();
                        args.Add("amount", new Vector3(0, 0, 180));
                        args.Add("time", 0.5f);
                        args.Add("easetype", iTween.EaseType.linear);
                        iTween.RotateAdd(m_aim, args);

                    }
                }
            }
        }
        /// <summary>
        /// Completion handler for the zoom tween that ScanFish registers under myoncomplete: it
        /// removes the remaining tweens and starts a looping 360 degree turn with time 2.
        /// </summary>
        public void DoTweenCallBack(Hashtable hashParam)
        {
            iTween[] myTweens = m_aim.GetComponents<iTween>();
            for (int i = 0; i < myTweens.Length; i++)
            {
                Destroy(myTweens[i]);
            }
            Hashtable args = new Hashtable();
            args.Add("amount", new Vector3(0, 0, 360));
            args.Add("time", 2f);
            args.Add("looptype", iTween.LoopType.loop);
            args.Add("easetype", iTween.EaseType.linear);
            iTween.RotateAdd(m_aim, args);

        }

        //选择鼠标位置碰撞到的金币最高的鱼
        BY_FishBase SelectFish()
        {
            // Tests every fish's collision shape against the single pointer point and keeps the
            // fish that were hit. It then picks the one with the highest m_iGold, and because the
            // comparison is strict, ties keep the earlier fish: gold values 20, 50, 50 select the
            // first 50.
            List<BY_FishBase> allFish = BY_GameContain.Instance().GetFishs();

            CollisionPoint point = new CollisionPoint();
            point.x = (int)m_inputControl.GetMousePosition(m_iVirtualPos).x;
            point.y = (int)m_inputControl.GetMousePosition(m_iVirtualPos).y;
            List<CollisionPoint> collisionPoints = new List<CollisionPoint>();
            collisionPoints.Add(point);
            List<BY_FishBase> fishBases = new List<BY_FishBase>();
            for (int j = 0; j < allFish.Count; j++)
            {
                if (BY_FishCollision.OccurCollision(allFish[j].GetCollision(), collisionPoints))
                {
                    fishBases.Add(allFish[j]);
                }
            }
            if (fishBases.Count <= 0)
            {
                return null;
            }

            int temp = 0;
            BY_FishBase fishBase = null;
            for (int i = 0; i < fishBases.Count; i++)
            {
                if (temp < fishBases[i].m_iGold)
                {
                    temp = fishBases[i].m_iGold;
                    fishBase = fishBases[i];
                }
            }
            BY_GameGlobalParam globalParams = GDUtil.globalParams as BY_GameGlobalParam;
            // If the winning fish's type is listed in m_dicSmalllFish, no target is returned at
            // all.
            if (globalParams.m_dicSmalllFish.ContainsKey(fishBase.m_iFishType))
            {
                return null;
            }
            return fishBase;
        }
        //接收到点击消息发送炮弹处理消息
        protected virtual void ManClick(Vector3 position)
        {
            // Held-fire path: passes the screen position on with bAuto false.
            FireSendMsg(position, false);
        }

        /// <summary>
        /// True only between a lock status arriving in AddStatus and m_bAlreadyLockFish being set.
        /// </summary>
        protected bool CheckNeedLockFish()
        {
            if (m_bLockFishStatus && !m_bAlreadyLockFish)
            {
                return true;
            }
            return false;
        }

        //炮塔子类有覆盖
        protected virtual void FireSendMsg(Vector3 cursorScreenPosition, bool bAuto, bool bDirectly = false)
        {
        }
        //得到炮筒的本地位置
        public Vector3 GetGun3DPosition()
        {
            // Local position inside the seat container, or zero before a barrel exists.
            if (null != m_gunBody)
            {
                return m_gunBody.transform.localPosition;
            }
            return Vector3.zero;
        }

        #endregion

        #region 公共方法

        /// <summary>
        /// Plain wrapper over m_status with no side effects; every phase change in this class goes
        /// through it.
        /// </summary>
        public GunStatus CurGunStatus
        {
            set { m_status = value; }
            get { return m_status; }
        }
        /// <summary>
        /// Places the barrel at BY_GunContain.m_arrGunPos[iDisplayPos], shifted 0.21 left when the
        /// local player's m_iTableNumExtra is 2 or 3. The base goes at that point plus
        /// m_gunBaseOffset, and m_gunPos caches the barrel's world position.
        /// </summary>
        protected virtual void DesplaySeatPos(int iDisplayPos)
        {
            Vector3 localPositon = BY_GunContain.m_arrGunPos[iDisplayPos];
            BY_GamePlayerNode player = this.player;
            if (player.m_iTableNumExtra == 2 || player.m_iTableNumExtra == 3)
            {
                localPositon.x -= 0.21f;
            }

            //炮筒
            m_gunBody.transform.localPosition = localPositon;
            //炮台
            m_gunBaseBody.transform.localPosition = m_gunBody.transform.localPosition + m_gunBaseOffset;
            m_gunPos = m_gunBody.transform.position;
            m_iDisplayPos = iDisplayPos;
            m_gunBody.SetActive(true);
            m_gunBaseBody.SetActive(true);
        }


        /// <summary>
        /// Repositions the gun, replays the entry effect, then moves the marker 0.4 toward -z from
        /// the barrel, or 0.4 toward +z for seats 2 and 3 (-0.4 + 0.8). Every status effect is then
        /// snapped onto the marker.
        /// </summary>
        public virtual void ChangeSeat(int iDisplayPos)
        {
            DesplaySeatPos(iDisplayPos);
            m_ruzuoGunEff.SetActive(false);
            m_ruzuoGunEff.SetActive(true);
            m_autoruzuoDisappear.Rest();
            m_autoruzuoDisappear.enabled = true;

            //系统提示
            if (m_weizhiEff != null)
            {
                m_weizhiEff.transform.position = m_gunBody.transform.position - new Vector3(0, 0, 0.4f);
                BY_GamePlayerNode player = GDUtil.tableItem.m_ArrSPlayers[m_iPos] as BY_GamePlayerNode;
                if (player.m_iDisplayPos == 2 || player.m_iDisplayPos == 3)
                {
                    m_weizhiEff.transform.position += new Vector3(0, 0, 0.8f);
                }
            }
            //状态
            foreach (var pair in m_dicStatus)
            {
                pair.Value.transform.position = m_weizhiEff.transform.position;
            }
        }
        /// <summary>
        /// Deactivates the models and the marker, sets DESTROY and disables the component so Update
        /// stops. Because of DESTROY, a later ShowGun returns without showing anything unless the
        /// status is changed elsewhere first.
        /// </summary>
        public virtual void Hide()
        {
            m_gunBody.SetActive(false);
            m_gunBaseBody.SetActive(false);
            if (m_weizhiEff != null)
                m_weizhiEff.SetActive(false);
            if (m_aim != null)
            {
                m_aim.SetActive(false);
            }
            CurGunStatus = GunStatus.DESTROY;
            enabled = false;
        }

        public virtual void Show()
        {
            ShowGun();
        }
        /// <summary>
        /// Re-enables everything, looks the animation up again if needed, and returns to NORMAL
        /// unless the gun is in SPLIT.
        /// </summary>
        public void ShowGun()
        {
            if (CurGunStatus == GunStatus.DESTROY)
            {
                return;
            }
            enabled = true;
            m_gunBody.SetActive(true);
            m_gunBaseBody.SetActive(true);
            if (m_weizhiEff != null)
                m_weizhiEff.SetActive(true);
            InitAniComponent();
            if (CurGunStatus == GunStatus.SPLIT)
            {
                return;
            }
            CurGunStatus = GunStatus.NORMAL;
        }
        #endregion



        /// <summary>
        /// Needs m_pAniInfo from InitAniComponent; the attack clip is played only when the
        /// Animation holds it.
        /// </summary>
        private void PlayGunActionTake()
        {
            m_pAniInfo.playAutomatically = true;
            if (m_pAniInfo[aniActName] != null)
            {
                m_pAniInfo.Play(aniActName);
            }
        }

        /// <summary>
        /// Swaps the barrel for the seat player's current gun type while keeping its heading. The
        /// old barrel returns under m_iLastGunType, the new one is fetched and its bones are cached
        /// again, then the seat layout, entry effect and clip are rerun. Returns early if no barrel
        /// exists yet.
        /// </summary>
        public virtual void ReInitGunBody()
        {
            BY_GameTableItem tableItem = GDUtil.tableItem as BY_GameTableItem;
            BY_GamePlayerNode player = tableItem.m_ArrSPlayers[m_iPos] as BY_GamePlayerNode;

            if (null == m_gunBody)
            {
                return;
            }
            Quaternion rotation = m_gunBody.transform.localRotation;
            m_gunBody.transform.localScale = new Vector3(1, 1, 1);
            m_gunBody.transform.parent = m_poolOjb.transform;
            BY_GameContain.Instance().ReturnGameObject(string.Format("Game/gunInfo/prefab/gun_barrel_{0}", m_iLastGunType), m_gunBody, true);
            m_gunBody = null;
            m_pAniInfo = null;
            m_gunInfo = null;

            m_iLastGunType = player.currentGameGunNum;

            string gunKey = string.Format("Game/gunInfo/prefab/gun_barrel_{0}", player.currentGameGunNum);
            m_gunBody = BY_GameContain.Instance().GetGameObject(gunKey);
            m_gunBody.transform.parent = m_selfGunContain.transform;
            m_gunBody.transform.localScale = Vector3.one;
            m_gunBody.transform.localPosition = Vector3.zero;
            m_gunBody.SetActive(true);
            m_gunBody.transform.localRotation = rotation;

            InitAniComponent();

            m_gunInfo = TransforUtil.GetBone("gunInfo_plane", m_gunBody.transform).gameObject;

            Transform gunInfoEff = TransforUtil.GetBone("gunInfo_eff", m_gunInfo.transform);
            if (gunInfoEff != null)
            {
                m_gunInfoEff = gunInfoEff.gameObject;

                //娱乐换炮特效
                if (m_iLastGunType == 1202 || m_iLastGunType == 1203 || m_iLastGunType == 1204)
                {
                    gunInfoEff.gameObject.SetActive(true);
                }
                else
                {
                    gunInfoEff.gameObject.SetActive(false);
                }
            }
            AppointExtraView();
            ChangeSeat(player.m_iDisplayPos);
            ChangeGunLevel(true);
        }

        /// <summary>
        /// Empty hooks for subclasses.
        /// </summary>
        public virtual void SetPauseFire(bool bIsPause)
        {
        }
        public virtual void GunRotation(bool bIsLeft, int iAddRotation)
        {
        }

        public void RefreshSeat()
        {
            BY_GameTableItem tableItem = GDUtil.tableItem as BY_GameTableItem;
            BY_GamePlayerNode player = tableItem.m_ArrSPlayers[m_iPos] as BY_GamePlayerNode;
            //炮台
            for (int i = 1; i < 2; i++)
            {
                // The loop only covers index 1, so only gunBase_1 gets the gunBg texture for the
                // seat player's base prop id, a 0.17 z offset and a 0.9 scale.
                Transform tempTran = m_gunBaseBody.transform.FindChild("gunBase_" + i);
                if (tempTran != null)
                {
                    MeshRenderer mr = tempTran.GetComponent<MeshRenderer>();
                    // Reading material gives this renderer its own material instance, so the
                    // texture change does not touch the shared material.
                    mr.material.mainTexture = AssetUtil.GetAsset(0, "Common/texture/gunBg_" + player.m_iGunBasePropId, true) as Texture;
                    tempTran.localPosition = new Vector3(0, 0, 0.17f);
                    tempTran.localScale = new Vector3(0.9f, 0.9f, 0.9f);

                }
            }
        }
    }
}
