/*
 * Runs one cannon in the newcomer tutorial as a Unity component. Init takes a barrel and a base
 * from the Teach_GameContain pool, attaches the effects and places them at a seat. UpdateGun then
 * moves a tick-counted state machine (ENTER, CHANGE_GUN and ATTACK back to NORMAL). Unity's Update
 * moves the aim cursor and, in NORMAL or ATTACK, turns a held press into shot attempts that go
 * through CheckAttack and then FireSendMsg. Fire turns the table's last base shot into a queued
 * shot record, and status effects stay keyed by status id until they are removed or Destroy runs.
 * Init must come first, because most members dereference m_gunBody, m_gunBaseBody and the cached
 * player.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PokerUtil;
using Happy_BuYu.Game;
using Happy_BuYus.Util;
using Happy_BuYu.GlobalVO;
using UnityEngine;
using PokerCommon.Util;
using DG.Tweening;

namespace Happy_BuYu.NewComerTeach
{
    public class Teach_GunBase : MonoBehaviour, IMyTweenCallBack
    {
        private const string TAG = "Teach_GunBase ";
        public const string ENTER_FINALY = "enterFinaly";
        /// <summary>
        /// Starts at 1, the only value UpdateAim acts on. It is also passed to every m_inputControl
        /// query and is copied into each fired shot's iVirtualPos instead of the logic shot's
        /// value.
        /// </summary>
        protected int m_iVirtualPos = 1;                                                    //0：左控制器 1:右控制器
        /// <summary>
        /// Init sets ENTER, and UpdateGun returns ENTER, CHANGE_GUN and ATTACK to NORMAL. Update
        /// reads input only in NORMAL or ATTACK. Destroy and Hide set DESTROY, which makes ShowGun
        /// return early. SPLIT is tested only in ShowGun, where it keeps the status from becoming
        /// NORMAL.
        /// </summary>
        public enum GunStatus
        {
            ENTER = 0,
            NORMAL,
            CHANGE_GUN,  //换炮台
            ATTACK,
            SPLIT, //离场
            DESTROY
        }
        public GunStatus CurGunStatus
        {
            get { return m_status; }
            set { m_status = value; }
        }

        /// <summary>
        /// InitGunRes builds the base pool key by appending "_" and the player's base prop id. The
        /// full key is kept in m_gunBaseBodyKey so DestroyGunRes returns the base under the same
        /// key it was fetched with.
        /// </summary>
        public const string GUN_BASE_KEY = "Game/gunBase/prefab/gunBase";
        protected string m_gunBaseBodyKey = string.Empty;
        protected bool m_bSelf;
        protected int m_iPos;
        /// <summary>
        /// Written by Init and DesplaySeatPos. In InitGunRes, values 0 and 1 give the base unit
        /// scale and any other value mirrors it on z.
        /// </summary>
        protected int m_iDisplayPos;                                //自己座位请求的位置和桌面上看到的位置，1234表示
        protected int m_iNowShotMainID = 0;
        protected Dictionary<int,float> m_dicShotAngle = new Dictionary<int, float>();  //定义角度对应的枪id
        /// <summary>
        /// Set by JudgeAttack once a press passes CheckAttack, and while it stays true every Update
        /// calls ManClick. It is cleared on release, on a nonzero leave-game result, and whenever a
        /// status is added.
        /// </summary>
        protected bool m_bDown = false;                                                 //是否点击发射炮弹   
        protected bool m_bLockFishStatus = false;                                       //是否被锁鱼
        protected bool m_bAlreadyLockFish;                                              //是否已锁鱼,避免重复锁
        protected GameObject m_parentObj;                                                      //玩家node节点（左，右，02，02）
        protected GameObject m_poolOjb;                                                        //对象池   
        public GameObject m_selfGunContain;                                             //炮台的父节点（左，右，02，02）  
        protected int m_iBetValue;                                                  //炮台对应的档位
        protected GameObject m_gunBody;                                                 //炮台
        protected GameObject m_gunBaseBody;                                             //炮台底座    
        protected GameObject m_gunScore;                                                //炮台上显示分数        
        protected GameObject fire;
        protected Vector3 m_gunPos;                                                 //位置
        protected GameObject m_gunInfo;                                                 //炮台显示状态background    
        protected Vector3 m_gunStatusOffset = Vector3.zero;                             //状态相对于炮台背景图片的偏移
        /// <summary>
        /// Maps a status id to its instantiated effect object. AddStatus uses Dictionary.Add, so
        /// adding an id that is already present throws, and RemoveStatus or Destroy must clear it
        /// first.
        /// </summary>
        protected Dictionary<int, GameObject> m_dicStatus = new Dictionary<int, GameObject>();
        protected Vector3 m_gunBaseOffset = Vector3.zero;                               //炮台偏移值
        protected GunStatus m_status = GunStatus.ENTER;
        protected GameObject m_weizhiEff;                                               //炮台位置光效
        protected GameObject m_weizhiKbEff;                                             //被控制光效
        protected GameObject m_weizhiHyEff;                                             //冰冻光效
        protected bool m_bFirstNoMoney = true;                                          //预防可发射状态没有金币的情况，一次有效
        //自动瞄准
        private Happy_BuYu.Game.BY_FishBase m_aimFishBase;
        protected GameObject m_aim;
        private Vector3 m_autoAttackPos = new Vector3(600f, 300f, 0f);
        protected GameObject m_pressBtn;
        protected Vector3 m_orignAimCtrolScale;
        protected GameObject m_selectPanel;
        //enter
        public static int m_iEnterTime = 0;            //出场时间
        public int m_iCurEnterTime = 0;                //已出场时间

        //炮台表情动画
        public static int m_iChangeGunTime = 4;       //动画时间
        public int m_iCurChangeGunTime = 0;        //已播放动画时间
        //开炮动画
        public Animation m_pAniInfo;//开炮时播放的动画
        /// <summary>
        /// Static, so only the first InitAniComponent that finds it at 0 computes it, and later
        /// guns reuse that value. It holds the fire animation length in UpdateGun ticks.
        /// </summary>
        public static int m_iAttackTime = 0;//炮弹发射后动画播放时间
        public int m_iCurAttackTime = 0;//已播放时间   
        private int m_iTempGunBetVale = 0;        //换档位隐藏后显示的档位值                     
        private GameObject m_gunInfoEff;            //换炮台特效
        private GameObject m_changeGunEff;          //换炮台光效(手右上方)
        private GameObject m_ruzuoGunEff;           //入座炮台光效(炮台位置)
        private GameObject m_fireEff;               //发炮特效
        private BY_SpriteAnim m_fireEffAnim;
        protected GameObject m_effSpare2;           //双倍积分光效
        protected GameObject m_effSpare3;           //三倍积分光效
        private AutoDisappear m_autoDisappear;//自动关闭节点组件
        private AutoDisappear m_autoruzuoDisappear;//入座光效自动关闭节点组件
        private AutoDisappear m_autofireDisappear;//发炮光效自动关闭节点组件
        private AutoDisappear m_autoEffSpare2;//积分光效自动关闭节点组件
        private AutoDisappear m_autoEffSpare3;//积分光效自动关闭节点组件  
        /// <summary>
        /// Prop id the current barrel was fetched with. DestroyGunRes and ReInitGunBody rebuild the
        /// pool key from it, so it must change together with every barrel swap.
        /// </summary>
        protected int m_iLastGunType;               //记录上一次炮台
        //发炮射击时间间隔
        protected int m_iWaitShotTime = 0;
        private Teach_PlayerNode player;
        public static Dictionary<int, Vector2> m_dicGunLevelOffset = new Dictionary<int, Vector2>();        //等级不同导致炮台出现拉伸现象，调节缩放
        private BY_GameGlobalParam globalParam;
        private BY_GameTableItem tableItem;
        /// <summary>
        /// Init replaces this with a new MouseInputControl on every call.
        /// </summary>
        public IInputControl m_inputControl = new MouseInputControl();              //输入控制

        /// <summary>
        /// Returned barrels and bases are reparented under this object. It must be set before
        /// Destroy, ReInitGunBody or a second Init returns anything to the pool; on the first Init
        /// both bodies are still null and nothing is returned.
        /// </summary>
        public virtual void SetAssetGunPool(GameObject objPool)
        {
            m_poolOjb = objPool;
        }

        //初始化炮台
        public virtual void Init(int iBetValue, bool bSelf, int iPos, int iDisplayPos, GameObject parentObj)
        {
            player = Teach_PlayerNode.m_instance;
            globalParam = GDUtil.globalParams as BY_GameGlobalParam;
            tableItem = GDUtil.tableItem as BY_GameTableItem;
            this.m_bSelf = bSelf;
            this.m_iPos = iPos;
            this.m_iDisplayPos = iDisplayPos;
            this.m_parentObj = parentObj;
            if (m_selfGunContain == null)
            {
                m_selfGunContain = new GameObject("Gun");
            }
            m_selfGunContain.name = "Gun_" + iPos;
            this.m_selfGunContain.transform.parent = parentObj.transform;
            this.m_selfGunContain.transform.localPosition = Vector3.zero;
            // Clearing m_gunBody and m_gunBaseBody here is what makes InitGunRes fetch fresh
            // objects on a re-init.
            DestroyGunRes();
            this.m_iBetValue = iBetValue;
            InitGunRes();
            CurGunStatus = GunStatus.ENTER;
            InitGunExtraRes();  //初始化额外资源           
            ChangeSeat(m_iDisplayPos);
            m_inputControl = new MouseInputControl();
        }

        //初始化额外的显示资源
        protected virtual void InitGunExtraRes()
        {
            if (m_bSelf)
            {
                if (null == m_aim)
                {
                    m_aim = GameObject.Instantiate(AssetUtil.GetAsset(0,
                               "Game/uieffect/prefab/baiozhi_suoding", true)) as GameObject;
                    m_selectPanel = UI_NbombAim.self.gameObject;
                    m_aim.transform.parent = m_selectPanel.transform;
                    // ScanFish scales the marker from 8 times this scale back down to it, so the
                    // scale is captured before any tween touches it.
                    m_orignAimCtrolScale = m_aim.transform.localScale;
                }

                if (m_pressBtn == null)
                {
                    m_pressBtn = UI_NbombAim.self.GetMouseAim();
                }
                if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
                {
                    // On the Windows player or editor, a button whose x scale is over 150 is
                    // shrunk to 40%. For example, 200 becomes 80, which is under the threshold, so
                    // repeated Init calls do not shrink it again.
                    if (m_pressBtn.transform.localScale.x > 150)
                    {
                        m_pressBtn.transform.localScale = m_pressBtn.transform.localScale * 0.4f;
                    }
                }
            }

            //炮台光效
            if (m_weizhiEff == null)
            {
                if (m_bSelf)
                {
                    m_weizhiEff = GameObject.Instantiate(AssetUtil.GetAsset(0,
                           "Game/effect/gun/prefab/eff_guninfo_weizhi", true)) as GameObject;
                    m_weizhiKbEff = m_weizhiEff.transform.FindChild("weizhi_kb").gameObject;
                    m_weizhiKbEff.gameObject.SetActive(false);
                    m_weizhiHyEff = m_weizhiEff.transform.FindChild("weizhi_hy").gameObject;
                    m_weizhiHyEff.gameObject.SetActive(false);
                }
                else
                {
                    m_weizhiEff = GameObject.Instantiate(AssetUtil.GetAsset(0,
                            "Game/effect/gun/prefab/eff_guninfo_weizhi_other", true)) as GameObject;
                    m_weizhiKbEff = null;
                    m_weizhiHyEff = null;
                }
                // Parented beside the barrel under the gun container. This needs m_gunBody, which
                // is why Init runs InitGunRes first.
                m_weizhiEff.transform.parent = m_gunBody.transform.parent;
                m_weizhiEff.name = "m_weizhiEff";
                m_weizhiEff.SetActive(true);
            }
        }

        //初始化炮台资源
        private void InitGunRes()
        {
            if (m_gunBody == null)
            {
                //初始化炮台
                m_iLastGunType = player.m_equipmentWeapons[0].sPropID;
                string sKeyGun = string.Format("Game/gunInfo/prefab/gun_barrel_{0}", player.m_equipmentWeapons[0].sPropID);
                m_gunBody = Teach_GameContain.Instance().GetGameObject(sKeyGun);
                m_gunBody.transform.parent = m_selfGunContain.transform;
                m_gunBody.transform.localScale = Vector3.one;
                m_gunBody.transform.localPosition = Vector3.zero;
                // Switches on the player node's display position, not this gun's m_iDisplayPos.
                // Seats 0 and 1 get identity rotation, seats 2 and 3 are turned 180 degrees about
                // y, and any other value keeps the rotation the pooled object had.
                switch (player.m_iDisplayPos)
                {
                    case 0:
                        m_gunBody.transform.localRotation = Quaternion.identity;
                        break;
                    case 1:
                        m_gunBody.transform.localRotation = Quaternion.identity;
                        break;
                    case 2:
                        m_gunBody.transform.localRotation = Quaternion.Euler(new Vector3(0f, 180f, 0f));
                        break;
                    case 3:
                        m_gunBody.transform.localRotation = Quaternion.Euler(new Vector3(0f, 180f, 0f));
                        break;
                }
                InitAniComponent();//开炮动画
                // The "gunInfo_plane" bone must exist, but "gunInfo_eff" may be missing, which
                // leaves m_gunInfoEff unchanged.
                m_gunInfo = TransforUtil.GetBone("gunInfo_plane", m_gunBody.transform).gameObject;//换炮台动画用

                Transform tran = TransforUtil.GetBone("gunInfo_eff", m_gunInfo.transform);
                if (tran != null)
                {
                    m_gunInfoEff = tran.gameObject;
                    tran.gameObject.SetActive(false);
                }
                AppointExtraView();     //获取自定义引用
            }
            if (m_gunBaseBody == null)
            {
                //初始化底座
                m_gunBaseBodyKey = GUN_BASE_KEY + "_" + player.m_iGunBasePropId;
                m_gunBaseBody = Teach_GameContain.Instance().GetGameObject(m_gunBaseBodyKey);
                m_gunBaseBody.transform.parent = m_selfGunContain.transform;
            }
            if (m_iDisplayPos == 0 || m_iDisplayPos == 1)
                m_gunBaseBody.transform.localScale = Vector3.one;
            else
                m_gunBaseBody.transform.localScale = new Vector3(1, 1, -1);
        }

        //炮台需要用的动画，游戏中实时播放
        private void AppointExtraView()
        {
            Transform t = TransforUtil.GetBone("fire", m_gunBody.transform);
            this.fire = t.gameObject;
            Transform mt = TransforUtil.GetBone("m_fireEff", m_gunBody.transform);
            m_fireEff = mt.gameObject;
            m_autofireDisappear = mt.GetComponent<AutoDisappear>();
            if (m_autofireDisappear == null)
            {
                m_autofireDisappear = m_fireEff.AddComponent<AutoDisappear>();
            }
            m_autofireDisappear.fLife = 0.1f;
            m_autofireDisappear.Rest();
            m_fireEff.SetActive(false);
            // Sprite animation under the "gunfire" bone of the fire effect. Fire resets it so each
            // shot starts it from the beginning.
            m_fireEffAnim = TransforUtil.GetBone("gunfire", mt).GetComponent<BY_SpriteAnim>();
            m_fireEffAnim.Rest();

            Transform m_changetemp = TransforUtil.GetBone("m_changeGunEff", m_gunBody.transform);
            m_changeGunEff = m_changetemp.gameObject;
            m_autoDisappear = m_changeGunEff.GetComponent<AutoDisappear>();
            if (m_autoDisappear == null)
            {
                m_autoDisappear = m_changeGunEff.AddComponent<AutoDisappear>();
            }
            m_autoDisappear.fLife = 0.5f;
            m_autoDisappear.Rest();
            m_changeGunEff.SetActive(false);

            Transform m_ruzuotemp = TransforUtil.GetBone("m_ruzuoGunEff", m_gunBody.transform);
            m_ruzuoGunEff= m_ruzuotemp.gameObject;
            m_autoruzuoDisappear = m_ruzuoGunEff.GetComponent<AutoDisappear>();
            if (m_autoruzuoDisappear == null)
            {
                m_autoruzuoDisappear = m_ruzuoGunEff.AddComponent<AutoDisappear>();
            }
            m_autoruzuoDisappear.fLife = 1.5f;
            m_autoruzuoDisappear.Rest();
            m_ruzuoGunEff.SetActive(false);

            Transform t2 = TransforUtil.GetBone("eff_spare_2", m_gunBody.transform);
            m_effSpare2 = t2.gameObject;
            m_autoEffSpare2 = m_effSpare2.GetComponent<AutoDisappear>();
            if (m_autoEffSpare2 == null)
            {
                m_autoEffSpare2 = m_effSpare2.AddComponent<AutoDisappear>();
            }
            m_autoEffSpare2.fLife = 1f;
            m_autoEffSpare2.Rest();
            m_effSpare2.SetActive(false);

            Transform t3 = TransforUtil.GetBone("eff_spare_3", m_gunBody.transform);
            m_effSpare3 = t3.gameObject;
            m_autoEffSpare3 = t3.GetComponent<AutoDisappear>();
            if (m_autoEffSpare3 == null)
            {
                m_autoEffSpare3 = m_effSpare3.AddComponent<AutoDisappear>();
            }
            m_autoEffSpare3.fLife = 1.2f;
            m_autoEffSpare3.Rest();
            m_effSpare3.SetActive(false);
        }

        /// <summary>
        /// 3 plays the triple effect and 2 the double; any other value does nothing. Deactivating
        /// and then activating restarts an effect already showing, and the reset and enabled
        /// AutoDisappear times its hiding again.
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

        /// <summary>
        /// Does anything only while m_pAniInfo is null, which DestroyGunRes and ReInitGunBody
        /// cause, so each new barrel binds its own Animation at "gun_scale/gunInfo_plane".
        /// </summary>
        private void InitAniComponent()
        {
            if (m_pAniInfo == null)
            {
                m_pAniInfo = m_gunBody.transform.FindChild("gun_scale/gunInfo_plane").GetComponent<Animation>();
                m_pAniInfo.gameObject.SetActive(false);
                m_pAniInfo.gameObject.SetActive(true);
                if (m_iAttackTime == 0)
                {
                    // Clip seconds times 1000 divided by FRAME_TIME gives ticks. For example, a
                    // 0.5 s clip with a FRAME_TIME of 50 gives 10 ticks of ATTACK.
                    m_iAttackTime = (int)(m_pAniInfo["Take 001"].clip.length * 1000 / BY_GameGlobalParam.FRAME_TIME);
                }
                m_iCurAttackTime = 0;
            }
        }

        /// <summary>
        /// Destroys the status effects, returns the pooled bodies, destroys the position effect and
        /// ends in DESTROY, so a later ShowGun refuses to show the gun.
        /// </summary>
        public virtual void Destroy()
        {
            foreach (KeyValuePair<int, GameObject> pair in m_dicStatus)
            {
                GameObject.Destroy(pair.Value);
            }
            m_dicStatus.Clear();

            //释放对象池中对象
            DestroyGunRes();
            if (m_weizhiEff != null)
            {
                GameObject.Destroy(m_weizhiEff);
                m_weizhiEff = null;
            }
            CurGunStatus = GunStatus.DESTROY;
        }
        /// <summary>
        /// The barrel scale is reset before it is pooled because the fire and change sequences
        /// leave it scaled. Clearing m_pAniInfo makes InitAniComponent bind to the next barrel.
        /// </summary>
        protected virtual void DestroyGunRes()
        {
            if (m_gunBody != null)
            {
                m_gunBody.transform.localScale = new Vector3(1f, 1f, 1f);
                m_gunBody.transform.parent = m_poolOjb.transform;
                Teach_GameContain.Instance().ReturnGameObject(string.Format("Game/gunInfo/prefab/gun_barrel_{0}", m_iLastGunType), m_gunBody, true);
                m_gunBody = null;
                m_pAniInfo = null;
            }
            if (m_gunBaseBody != null)
            {
                m_gunBaseBody.transform.parent = m_poolOjb.transform;
                Teach_GameContain.Instance().ReturnGameObject(m_gunBaseBodyKey, m_gunBaseBody, true);
                m_gunBaseBody = null;
            }
        }

        //发射炮弹
        public virtual void Fire(bool bSpe, int iVirtualPos)
        {
            BY_GameTableItem table = GDUtil.tableItem as BY_GameTableItem;
            LogicShotInfo logicInfo = table.m_lastBaseShot;
            //计算旋转角度     
            float fFireAngle = logicInfo.fAngleValue;
            if (logicInfo.iShotType == BY_GameGlobalParam.ShotClassType.SHOT_FREEZE)
            {
                fFireAngle = m_gunBody.transform.localRotation.eulerAngles.y;
            }
            m_gunBody.transform.localRotation = Quaternion.Euler(new Vector3(0f, fFireAngle, 0f));

            if (CurGunStatus == GunStatus.NORMAL || CurGunStatus == GunStatus.ATTACK)
            {
                // Resetting the counter while already in ATTACK restarts the timer. Rapid shots
                // therefore stay in ATTACK until m_iAttackTime ticks pass after the last one.
                m_iCurAttackTime = 0;
                CurGunStatus = GunStatus.ATTACK;
                PlayGunActionTake();
                m_fireEff.gameObject.SetActive(false);
                m_fireEff.gameObject.SetActive(true);
                m_fireEffAnim.Rest();
                m_autofireDisappear.Rest();
                m_autofireDisappear.enabled = true;  
                //炮台缩放      
                m_gunBody.transform.localScale = new Vector3(1f, 1f, 1f);
            }
            // Takes an idle record from the container. Its position is the world position of the
            // "fire" bone, and it is queued with AddShotGeneral.
            ShotGeneralInfo info = Teach_GameContain.Instance().GetIdleShotGeneral();
            info.position = fire.transform.position;
            info.iPos = logicInfo.iPos;
            info.fAngle = fFireAngle;
            info.iBetValue = (uint)logicInfo.iBetValue;
            info.iShotID = logicInfo.iShotID;
            info.shotType = logicInfo.iShotType;
            info.iVirtualPos = m_iVirtualPos;
            info.iPenetrateNum = logicInfo.iPenetrateNum;
            info.uiExtraData = logicInfo.iExtraData;
            info.iShotLevel = logicInfo.iShotLevel;
            info.iShotBodyType = logicInfo.iShotBodyType;
            Teach_GameContain.Instance().AddShotGeneral(info);
            player.SetAlreadyShotReq(false, table.m_lastBaseShot.iVirtual);
        }

        //添加状态
        public virtual void AddStatus(int iStatus)
        {
            Teach_PlayerNode player = Teach_PlayerNode.m_instance;
            UnityEngine.Object asset = AssetUtil.GetAsset(0,
                    "Game/effect/gunStatus/prefab/gun_status_" + iStatus, true);
            if (asset != null)
            {
                GameObject statusObj = GameObject.Instantiate(asset) as GameObject;
                statusObj.transform.parent = m_gunBody.transform.parent;
                // Depends on m_weizhiEff, which InitGunExtraRes creates during Init.
                statusObj.transform.position = m_weizhiEff.transform.position;
                statusObj.SetActive(true);
                m_dicStatus.Add(iStatus, statusObj);
            }
            switch (iStatus)
            {
                case (int)BY_ProtoDefine.GunStatus.GUN_STATUS_ICE:
                case (int)BY_ProtoDefine.GunStatus.GUN_STATUS_BINGFREEZE:
                    if (m_bSelf)
                    {
                        m_weizhiHyEff.gameObject.SetActive(true);
                        m_bDown = false;
                    }
                    break;
                case (int)BY_ProtoDefine.GunStatus.GUN_STATUS_DOUBLE:
                case (int)BY_ProtoDefine.GunStatus.GUN_STATUS_NOMORE:
                case (int)BY_ProtoDefine.GunStatus.GUN_STATUS_SUPERBUFF:
                    if (m_bSelf)
                    {
                        m_weizhiKbEff.gameObject.SetActive(true);
                    }
                    break;
            }
            //锁定鱼
            if (globalParam.bLockFishStatus(iStatus))
            {
                m_bLockFishStatus = true;
                m_bAlreadyLockFish = false;
                CancelArtificalFire();
            }
            // Runs for every status, whatever its kind, so any new status drops the auto target
            // and the held press.
            CancelAutoFire();
            m_bDown = false;
        }

        //剔除状态
        public virtual void RemoveStatus(int iStatus)
        {
            switch (iStatus)
            {
                case (int)BY_ProtoDefine.GunStatus.GUN_STATUS_ICE:
                case (int)BY_ProtoDefine.GunStatus.GUN_STATUS_BINGFREEZE:
                    if (m_bSelf)
                    {
                        m_weizhiHyEff.gameObject.SetActive(false);
                    }
                    break;
                case (int)BY_ProtoDefine.GunStatus.GUN_STATUS_DOUBLE:
                case (int)BY_ProtoDefine.GunStatus.GUN_STATUS_NOMORE:
                case (int)BY_ProtoDefine.GunStatus.GUN_STATUS_SUPERBUFF:
                    if (m_bSelf)
                    {
                        m_weizhiKbEff.gameObject.SetActive(false);
                    }
                    break;
            }
            if (!m_dicStatus.ContainsKey(iStatus)) return;
            GameObject.Destroy(m_dicStatus[iStatus]);
            m_dicStatus.Remove(iStatus);
        }

        //取消自动瞄准
        public virtual void CancelAutoFire()
        {
            m_aimFishBase = null;
            if (m_aim != null)
            {
                m_aim.SetActive(false);
            }
        }

        //取消点击射击
        public void CancelArtificalFire()
        {
            m_bDown = false;
        }

        //炮台更新
        public virtual void UpdateGun()
        {
            if (CurGunStatus == GunStatus.ENTER)
            {
                m_iCurEnterTime++;
                if (m_iCurEnterTime >= m_iEnterTime)
                {
                    CurGunStatus = GunStatus.NORMAL;
                }
                return;
            }
            else if (CurGunStatus == GunStatus.CHANGE_GUN)//换炮台动画
            {
                UpdateChangeGunStatus();
            }
            else if (CurGunStatus == GunStatus.ATTACK)//开炮射击动画
            {
                m_iCurAttackTime++;
                if (m_iCurAttackTime >= m_iAttackTime)
                {
                    CurGunStatus = GunStatus.NORMAL;
                    PlayGunActionTake();
                }
                return;
            }

        }
        //判断更换炮台状态
        private void UpdateChangeGunStatus()
        {
            m_iCurChangeGunTime++;
            switch (m_iCurChangeGunTime)
            {
                case 1:
                    m_gunBody.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                    if (m_gunInfoEff != null)
                    {
                        m_gunInfoEff.SetActive(false);
                    }
                    break;
                case 2:
                    ChangeGunLevel(false);
                    break;
                case 3:
                    if (m_gunInfoEff != null)
                    {
                    }
                    m_gunBody.transform.localScale = new Vector3(1f, 1f, 1f);
                    break;
            }

            if (m_iCurChangeGunTime >= m_iChangeGunTime)
            {
                CurGunStatus = GunStatus.NORMAL;
                //添加放缩
                iTween iTweenObj = m_gunBody.GetComponent<iTween>();
                if (iTweenObj != null)
                {
                    GameObject.DestroyImmediate(iTweenObj);
                }
                m_gunBody.transform.localScale = new Vector3(1f, 1f, 1f);
            }
        }

        //换炮台
        protected virtual void ChangeGun()
        {
            CurGunStatus = GunStatus.CHANGE_GUN;
            m_iCurChangeGunTime = 0;
        }

        //根据炮的等级播放动画
        private void ChangeGunLevel(bool bJustRefresh = false)
        {
            PlayGunActionTake();
        }

        //档位更换
        public virtual void ChangeBet(int iBetValue)
        {
            m_iTempGunBetVale = iBetValue;
            m_iBetValue = iBetValue;
            ChangeGun();
        }
        //复位
        public void ReRotation()
        {
            m_gunBody.transform.localRotation = Quaternion.identity;
        }

        /// <summary>
        /// Runs every frame. When player.m_bSupport is false, the UI aim is hidden instead of
        /// updated. Cancel is judged before attack, so a release clears m_bDown before JudgeAttack
        /// would send another click.
        /// </summary>
        private void Update()
        {
            if (player == null) player = Teach_PlayerNode.m_instance;
            if (player.m_bSupport)
            {
                UpdateAim();
            }
            else
            {
                if (UI_NbombAim.self != null && UI_NbombAim.self.Aim != null)
                {
                    if (UI_NbombAim.self.Aim.activeSelf)
                    {
                        UI_NbombAim.self.Aim.SetActive(false);
                    }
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

        //判断开启自动攻击
        protected virtual void JudgeAutoAttack()
        {

        }

        //判断取消攻击
        protected virtual void JudgeCancelAttack()
        {
            if (m_bDown)
            {
                if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
                {
                    if (m_inputControl.GetMouseButtonUp(0, m_iVirtualPos) || !Input.GetMouseButton(0))
                    {
                        m_bDown = false;
                        return;
                    }
                }
                else
                {
                    if (m_inputControl.GetMouseButtonUp(0, m_iVirtualPos) || !Input.GetMouseButton(0))
                    {
                        m_bDown = false;
                        return;
                    } 
                }
            }
            if (!m_bDown) return;
            Teach_PlayerNode player = Teach_PlayerNode.m_instance;
            int iResult = player.JudgeLeaveGame();
            if (iResult != 0)
            {
                m_bDown = false;
                return;
            }
        }

        //判断是否出现点击射击炮台
        protected virtual void JudgeAttack()
        {
            if (!m_bSelf) return;
            if (m_inputControl.GetMouseButtonDown(0, m_iVirtualPos))
            {
                if (UI_NewPlayerTeach.self != null && 
                   (UI_NewPlayerTeach.self.teachStep == UI_NewPlayerTeach.Teach_Step.Step_Three ||
                    UI_NewPlayerTeach.self.teachStep == UI_NewPlayerTeach.Teach_Step.Step_Six))
                {

                }
                else if (Teach_GameContain.Instance().m_uiCamera != null)
                {
                    RaycastHit hitInfo;
                    Ray ray = Teach_GameContain.Instance().m_uiCamera.ScreenPointToRay(m_inputControl.GetMousePosition(m_iVirtualPos));
                    if (Physics.Raycast(ray, out hitInfo))
                    {
                        return;
                    }
                }
                int iFlag = CheckAttack();
                if (iFlag != 0)
                {
                    if (CPrint.isPrint)
                        Debug.Log("can't shot for reason: " + iFlag);
                    return;
                }
                m_aimFishBase = null;
                m_bDown = true;
            }
            if (m_bDown)
                ManClick(m_inputControl.GetMousePosition(m_iVirtualPos));
        }

        //判断是否发射
        protected virtual int CheckAttack()
        {
            if(player == null) {
                player = Teach_PlayerNode.m_instance;
            }
            if(globalParam == null) {
                globalParam = GDUtil.globalParams as BY_GameGlobalParam;
            }
            if(tableItem == null) {
                tableItem = GDUtil.tableItem as BY_GameTableItem;
            }
            Teach_PlayerNode playerNode = this.player;
            int iFlag = 0;//为0表示未执行跳出分支处理
            #region

            //达到最大，不能发
            if (tableItem.m_playerShotNumArr[0] >= globalParam.m_iShotMaxNum)
            {
                return iFlag = 11;
            }
            iFlag = playerNode.JudgeLeaveGame();
            switch (iFlag)
            {
                case 1:
                    // For example, 20 results of 1 in a row bring the counter back to 0.
                    m_iWaitShotTime++;
                    if (m_iWaitShotTime >= 20)
                    {
                        m_iWaitShotTime = 0;
                    }
                    break;
                case 2://金币不足
                    playerNode.ChangeBetReq(playerNode.GetCurAvailableMaxPower());
                    break;

                case 3://可以解锁
                    // The unlock is bought only if m_iIntegral is at least m_iNextBetRedGemValue;
                    // otherwise the panel is restored and an alert is shown.
                    if (playerNode.m_iIntegral >= playerNode.m_iNextBetRedGemValue)
                    {
                        playerNode.BuyUnlockBet();
                    }
                    else
                    {
                        BY_PlaneInfoPanel.instance.RestoreToUnlockBetValue();
                        BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_167"));  //bet值不足，用竞技点没成功
                    }
                    break;
                case 4://需要解锁
                    playerNode.ChangeBetReq(playerNode.GetCurAvailableMaxPower());
                    break;
                case 5:
                    break;
                case 6:
                    Teach_UIMediator.Instance.m_awardPoolPanel.ClickMatchButton();
                    break;
                case 7:
                    break;
                case 8:
                    // Code 8 requests a bet change to m_iCurMaxBetValue instead of the maximum
                    // available power used for codes 2 and 4.
                    playerNode.ChangeBetReq((uint)playerNode.m_iCurMaxBetValue);
                    break;
                case 10:
                    break;
                default:
                    break;
            }
            #endregion
            return iFlag;
        }

        //直接点击准心后，虚拟点击
        public virtual void AttackWitoutClick()
        {
            int iFlag = CheckAttack();
            if (iFlag != 0)
            {
                return;
            }
            FireSendMsg(Vector3.zero, false, true);
        }

        /// <summary>
        /// Same gate as AttackWitoutClick, but fires at the given position with bDirectly left
        /// false.
        /// </summary>
        public virtual void AtiveWitoutClick(Vector3 v3Pos)
        {
            int iFlag = CheckAttack();
            if (iFlag != 0)
            {
                return;
            }
            FireSendMsg(v3Pos, false);
        }

        //更新准心
        protected virtual void UpdateAim()
        {
            if (!m_bSelf) return;
            if (m_iVirtualPos != 1) return;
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
                        BY_MouseChange.ShowMouseIcon();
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
                Vector3 pos = Vector3.zero;
                // Maps screen pixels to a centered 1200 by 720 space. On a 1920-wide screen, x =
                // 960 gives 960 * 1200 / 1920 - 600 = 0, and x = 0 gives -600.
                pos.x = m_inputControl.GetMousePosition(m_iVirtualPos).x * 1200 / BY_GlobalData.w_Screen - 600;
                pos.y = m_inputControl.GetMousePosition(m_iVirtualPos).y * 720 / BY_GlobalData.h_Screen - 360;
                pos.z = 0;
                m_pressBtn.transform.localPosition = pos;
                BY_MouseChange.HideMouseIcon();
            }
        }
        //扫描捕获目标
        private void ScanFish()
        {
            if (!m_bDown) return;
            Happy_BuYu.Game.BY_FishBase aimFishBase = m_aimFishBase;
            Happy_BuYu.Game.BY_FishBase fished = SelectFish();
            if (aimFishBase != fished && fished != null)
            {
                //设置敌人显示
                m_aimFishBase = fished;
                if (m_aimFishBase != null)
                {
                    iTween[] iTweens = m_aim.GetComponents<iTween>();
                    for (int i = 0; i < iTweens.Length; ++i)
                    {
                        GameObject.DestroyImmediate(iTweens[i]);
                    }
                    m_aim.transform.localScale = m_orignAimCtrolScale * 8;
                    Hashtable hash = new Hashtable();
                    hash = new Hashtable();
                    hash.Add("scale", m_orignAimCtrolScale);
                    hash.Add("time", 0.5f);
                    hash.Add("easetype", iTween.EaseType.linear);
                    // Passes this component to the tween under "myoncomplete"; DoTweenCallBack is
                    // the IMyTweenCallBack method this class provides.
                    hash.Add("myoncomplete", this);
                    m_aim.SetActive(true);
                    iTween.ScaleTo(m_aim, hash);
                    hash = new Hashtable();
                    hash.Add("amount", new Vector3(0, 0, 180f));
                    hash.Add("time", 0.5f);
                    hash.Add("easetype", iTween.EaseType.linear);
                    iTween.RotateAdd(m_aim, hash);
                }

            }
        }

        /// <summary>
        /// Removes the marker's tweens with GameObject.Destroy, which takes effect at the end of
        /// the frame. It then starts an endless linear 360-degree z rotation with a time of 2 per
        /// turn.
        /// </summary>
        public void DoTweenCallBack(Hashtable hashParam)
        {
            //缩放完成后，在瞄准鱼身上旋转
            iTween[] iTweens = m_aim.GetComponents<iTween>();
            for (int i = 0; i < iTweens.Length; ++i)
            {
                GameObject.Destroy(iTweens[i]);
            }

            Hashtable hash = new Hashtable();
            hash = new Hashtable();
            hash.Add("amount", new Vector3(0, 0, 360));
            hash.Add("time", 2f);
            hash.Add("looptype", iTween.LoopType.loop);
            hash.Add("easetype", iTween.EaseType.linear);
            iTween.RotateAdd(m_aim, hash);
        }

        //匹配合适鱼
        private Happy_BuYu.Game.BY_FishBase SelectFish()
        {
            List<Happy_BuYu.Game.BY_FishBase> fishs = Happy_BuYu.Game.BY_GameContain.Instance().GetFishs();
            //将点击处作为碰撞点
            Happy_BuYu.Game.CollisionPoint point = new Happy_BuYu.Game.CollisionPoint();
            point.x = (int)m_inputControl.GetMousePosition(m_iVirtualPos).x;
            point.y = (int)m_inputControl.GetMousePosition(m_iVirtualPos).y;
            List<Happy_BuYu.Game.CollisionPoint> listPoint = new List<Happy_BuYu.Game.CollisionPoint>();
            listPoint.Add(point);
            //遍历所有活动鱼, 找到最接近的目标
            List<Happy_BuYu.Game.BY_FishBase> listTmp = new List<Happy_BuYu.Game.BY_FishBase>();
            for (int i = 0; i < fishs.Count; i++)
            {
                if (Happy_BuYu.Game.BY_FishCollision.OccurCollision(fishs[i].GetCollision(), listPoint))
                {
                    listTmp.Add(fishs[i]);
                }
            }
            if (listTmp.Count <= 0)
            {
                return null;
            }
            int iGold = 0;//价值越大
            int iConstGold = 0;
            Happy_BuYu.Game.BY_FishBase bestFish = null;
            for (int i = 0; i < listTmp.Count; i++)
            {
                iConstGold = listTmp[i].m_iGold;

                if (iGold < iConstGold)
                {
                    iGold = iConstGold;
                    bestFish = listTmp[i];
                }
            }
            Happy_BuYu.Game.BY_GameGlobalParam globalParams = GDUtil.globalParams as Happy_BuYu.Game.BY_GameGlobalParam;
            if (globalParams.m_dicSmalllFish.ContainsKey(bestFish.m_iFishType))
            {
                return null;
            }
            return bestFish;
        }

        //用户点击发射炮弹
        protected virtual void ManClick(Vector3 position)
        {
            FireSendMsg(position, false);
        }

        //判断是否需要锁鱼
        protected bool CheckNeedLockFish()
        {
            if (m_bLockFishStatus && !m_bLockFishStatus)
            {
                return true;
            }
            return false;
        }

        //发送网络消息
        protected virtual void FireSendMsg(Vector3 cursorScreenPosition, bool bAuto, bool bDirectly = false)
        {

        }
        //获取炮台位置信息
        public Vector3 GetGun3DPosition()
        {
            if (m_gunBody != null)
            {
                return m_gunBody.transform.localPosition;
            }
            return Vector3.zero;
        }

        /// <summary>
        /// Indexes BY_GunContain.m_arrGunPos by seat, so the seat must be a valid index there. The
        /// base follows at m_gunBaseOffset, and the barrel's world position is cached in m_gunPos.
        /// </summary>
        protected virtual void DesplaySeatPos(int iDisplayPos)
        {
            m_gunBody.transform.localPosition = Happy_BuYu.Game.BY_GunContain.m_arrGunPos[iDisplayPos];
            m_gunBaseBody.transform.localPosition = m_gunBody.transform.localPosition + m_gunBaseOffset;
            m_gunPos = m_gunBody.transform.position;
            m_iDisplayPos = iDisplayPos;
            m_gunBody.SetActive(true);
            m_gunBaseBody.SetActive(true);
        }
        /// <summary>
        /// Replays the seat effect and puts the position effect 0.4 toward negative z from the
        /// barrel. When the player node sits at 2 or 3 it moves 0.8 back, a net +0.4, so a barrel
        /// at z 1.0 gives 0.6, or 1.4 on those seats. Status effects then snap to it.
        /// </summary>
        public virtual void ChangeSeat(int iDisplayPos)
        {
            DesplaySeatPos(iDisplayPos);
            m_ruzuoGunEff.SetActive(false);
            m_ruzuoGunEff.SetActive(true);
            m_autoruzuoDisappear.Rest();
            m_autoruzuoDisappear.enabled = true;
            if (m_weizhiEff != null)
            {
                m_weizhiEff.transform.position = m_gunBody.transform.position - new Vector3(0.0f, 0.0f, 0.4f);
                Teach_PlayerNode playernode = Teach_PlayerNode.m_instance;
                if (playernode.m_iDisplayPos == 2 || playernode.m_iDisplayPos == 3)
                {
                    m_weizhiEff.transform.position = m_weizhiEff.transform.position + new Vector3(0.0f, 0.0f, 0.8f);
                }
            }
            foreach (KeyValuePair<int, GameObject> pair in m_dicStatus)
            {
                pair.Value.transform.position = m_weizhiEff.transform.position;
            }
        }
        /// <summary>
        /// Disabling the component stops Unity from calling Update. Because the status becomes
        /// DESTROY, a later ShowGun returns at once unless the status is changed first.
        /// </summary>
        public virtual void Hide()
        {
            m_gunBody.SetActive(false);
            m_gunBaseBody.SetActive(false);
            if (m_weizhiEff != null)
            {
                m_weizhiEff.SetActive(false);
            }
            if (m_aim != null)
            {
                m_aim.SetActive(false);
            }
            if (m_pressBtn != null)
            {
            }
            CurGunStatus = GunStatus.DESTROY;
            enabled = false;
        }
        public virtual void Show()
        {
            ShowGun();
        }
        //显示炮台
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
            {
                m_weizhiEff.SetActive(true);
            }
            InitAniComponent();
            if (CurGunStatus == GunStatus.SPLIT)
            {
                return;//直接资源释放，再未进行初始化
            }
            CurGunStatus = GunStatus.NORMAL;
        }

        //播放炮台Take动画
        private void PlayGunActionTake()
        {
            m_pAniInfo.playAutomatically = true;
            m_pAniInfo.Play("Take 001");
        }
        /// <summary>
        /// Does nothing without a barrel. Both the return and the fetch go through BY_GameContain's
        /// pool. The new barrel is for the player's current first weapon, and the base is left in
        /// place. The method then reseats the gun at the player node's position and replays the
        /// Take clip.
        /// </summary>
        public virtual void ReInitGunBody()
        {
            Teach_PlayerNode playernode = Teach_PlayerNode.m_instance;
            if (null == m_gunBody) return;
            // Captured before the old barrel is pooled so the new barrel keeps the current aim.
            Quaternion q = m_gunBody.transform.localRotation;
            #region //生成炮台
            m_gunBody.transform.localScale = new Vector3(1f, 1f, 1f);
            m_gunBody.transform.parent = m_poolOjb.transform;
            Happy_BuYu.Game.BY_GameContain.Instance().ReturnGameObject(string.Format("Game/gunInfo/prefab/gun_barrel_{0}", m_iLastGunType), m_gunBody, true);
            m_gunBody = null;
            m_pAniInfo = null;
            m_gunInfo = null;
            // Updated before the fetch so the next return rebuilds the key of this new barrel.
            m_iLastGunType = playernode.m_equipmentWeapons[0].sPropID;
            string sKeyGun = string.Format("Game/gunInfo/prefab/gun_barrel_{0}", playernode.m_equipmentWeapons[0].sPropID);
            m_gunBody = Happy_BuYu.Game.BY_GameContain.Instance().GetGameObject(sKeyGun);
            m_gunBody.transform.parent = m_selfGunContain.transform;
            m_gunBody.transform.localScale = Vector3.one;
            m_gunBody.transform.localPosition = Vector3.zero;
            m_gunBody.SetActive(true);
            m_gunBody.transform.localRotation = q;
            InitAniComponent();//开炮动画
            m_gunInfo = TransforUtil.GetBone("gunInfo_plane", m_gunBody.transform).gameObject;//换炮台动画用
            UnityEngine.Transform tran = TransforUtil.GetBone("gunInfo_eff", m_gunInfo.transform);
            if (tran != null)
            {
                m_gunInfoEff = tran.gameObject;
                tran.gameObject.SetActive(false);
            }
            AppointExtraView();     //获取自定义引用
            #endregion
            ChangeSeat(playernode.m_iDisplayPos);
            ChangeGunLevel(true);
        }
        public virtual void SetPauseFire(bool bIsPause)
        {
        }
        public virtual void GunRotation(bool bIsLeft, int iAddRotation)
        {
        }
        //座位重新排序，刷新底座
        public void RefreshSeat()
        {
            Teach_PlayerNode playernode = Teach_PlayerNode.m_instance;
            for (int i = 1; i < 2; i++)
            {
                Transform gunBase = m_gunBaseBody.transform.FindChild("gunBase_"+i);
                if (gunBase != null)
                {
                    UnityEngine.MeshRenderer meshRender = gunBase.GetComponent<UnityEngine.MeshRenderer>();
                    meshRender.material.mainTexture = AssetUtil.GetAsset(0, "Common/texture/gunBg_"+ playernode.m_iGunBasePropId, true) as Texture;
                    gunBase.localPosition = new Vector3(0.0f, 0.0f, 0.17f);
                    gunBase.localScale = new Vector3(0.9f, 0.9f, 0.9f);
                }
            }
        }
    }
}
