/*
 * Runs one player's hook in a fishing take on the gold-miner game. Init builds the ship and the
 * hook UI for the current game mode and seat. Reset rearms the hook for a round, and PutShip
 * starts the ship's entry animation. After that, UpdateDelay does one step per call, using
 * Time.deltaTime. It waits for the ship's Start and Open animations and grows the hook in. Then it
 * runs the curState machine: the aim swings in ScanTarget, the line extends in Launch, and it
 * reels back in dragEmpty or dragIng until it returns to the ship and goes back to ScanTarget.
 * DetectionGollider, GolliderIng and ColliderResult decide what a hit on a fish or obstacle does,
 * and the prop methods change graspSpeed, materials and effect objects. Init must run before Reset
 * or UpdateDelay, because both use the transforms, sprite, animations and hookPosArr that Init
 * sets.
 */
using System.Collections.Generic;
using UnityEngine;
using Sdk;
using PokerCommon.Util;
using Happy_BuYu.Game;
using PokerCommon.Music;
using PokerUtil;
using Happy_BuYu.GlobalVO;

namespace Happy_BuYu.Miner
{
    /// <summary>
    /// 矿工钩子基类
    /// </summary>
    public class BY_HookBase : MonoBehaviour
    {
        private const string TAG = "BY_HookBase ";

        /// <summary>
        /// 特效类型
        /// </summary>
        public enum Effect_TYPE
        {
            TYPE_GoldHand_STATUS = 1,              //黄金手
            TYPE_AimMirror_STATUS = 2,             //瞄准镜
            TYPE_Clover_STATUS = 3,                //幸运草
            TYPE_Bomb_STATUS = 4,                  //炸弹
            TYPE_SlowSpeed_STATUS = 5,             //降速
            TYPE_SlowSpeed2_STATUS = 6,            //降速2
            TYPE_InkBall_STATUS = 7,                //墨球
        }

        /// <summary>
        ///关卡玩法类型 
        /// </summary>
        public enum LevelPlayWay
        {
            PLAYWAY_ROTATION = 1,//摇摆类型
            PLAYWAY_FIXED = 2,//固定发射
        }

        /// <summary>
        /// 0：识人很多 1：识人较多 2：识人一般 3：识人不多 4：识人很少 5：超能
        /// </summary>
        public enum RobotAbilityType
        {
            AbilityType_one = 0,
            AbilityType_two,
            AbilityType_three,
            AbilityType_four,
            AbilityType_five,
            AbilityType_six,
        }

        //钩子状态
        public enum STATE_BY_GunsightBase
        {
            STATE_ScanTarget = 1,                //扫描目标阶段
            STATE_Launch = 2,                    //发射阶段
            STATE_dragEmpty = 3,                //拉回空手
            STATE_dragIng = 4,                  //拉回抓住鱼
            STATE_GolliderIng = 5,              //碰撞中
        }

        #region 对象引用

        public STATE_BY_GunsightBase curState;

        /// <summary>
        /// Screen-space hook points, kept index-aligned with lisCollsion3dPoint and refreshed by
        /// ComputeCollisionPoint on every live step; both CollisionObject and GetCollision read
        /// this list.
        /// </summary>
        protected List<CollisionPoint> lisCollisionPoint = new List<CollisionPoint>();

        /// <summary>
        /// Bones named Point0, Point1, … under the hook, collected in order by SetHookData.
        /// </summary>
        protected List<Transform> lisCollsion3dPoint = new List<Transform>();

        /// <summary>
        /// UI anchor (x, y) of the aim sprite for each seat, indexed by posIndex: one row in single
        /// mode, two in double mode, four in multiplayer.
        /// </summary>
        private float[][] hookPosArr;

        /// <summary>
        /// Pixels the line shortens per reel step. It starts from BY_GoldenMinerData.graspSpeed, is
        /// scaled by the grabbed fish's dragSpeedScale or a slow-down prop, and is restored on
        /// return, after a bomb, and on Reset.
        /// </summary>
        private int graspSpeed;                                                                //拉回速度

        private Transform trans_root;

        private Transform trans_Hook;

        private Transform trans_Hand;

        /// <summary>
        /// The sprite's height is the drawn line length and its z rotation is the aim angle; the
        /// hook transform moves by the same amount the height changes, so it stays at the line's
        /// tip.
        /// </summary>
        private UISprite spriGunsight;
        private Animation hookAni;

        private Animation ShipAni;

        private Transform trans_ShipDoor;

        private GameObject effect_zhuayu;

        private GameObject effect_houde;

        private GameObject icon_Bomp;   //炸弹图片

        private GameObject effect_Bomp;   ///炸弹效果
        private Material goldMaterial;
        private Material normalMaterial;

        /// <summary>
        /// Set by DetectionGollider and cleared when a catch is rejected, consumed, bombed, or
        /// turned into a torpedo or sonar effect, and on Reset.
        /// </summary>
        public BY_MinerFishBase grab_fishBase;             //钩到的鱼

        public bool isSelf;

        /// <summary>
        /// Seat index into hookPosArr and, in multiplayer, shipXpos, so it must be below the mode's
        /// seat count (1, 2 or 4).
        /// </summary>
        public byte posIndex;

        protected bool UseGoldHand;

        private bool UseAimMirror;

        /// <summary>
        /// Absolute Time.time at which the bomb icon reaches the fish; 0 means no bomb is pending.
        /// </summary>
        private float bombWaitTime = 0f;               //炸弹运动完成的时间

        /// <summary>
        /// Set by GolliderIng when a grab is accepted. The next drag step reads it once: it aims
        /// the line at the fish, plays the grab effects, and then clears it.
        /// </summary>
        private bool happenGollider = false;               //目标发生碰撞时，钩子如果交换的话，而此时抓捕中的动物不在碰撞列表中怎么办？该动物已经移动到钩子处，无法正常获取碰撞矩形

        /// <summary>
        /// Aim angle in degrees, used both as the sprite's z rotation and as the sin/cos argument
        /// when projecting the line tip or moving the grabbed fish.
        /// </summary>
        protected float rotateAngle;

        /// <summary>
        /// While true, UpdateDelay does nothing; it is set for 0.5s after a grab and cleared by
        /// WaitFinish.
        /// </summary>
        private bool waitTime;

        /// <summary>
        /// Any true value also stops UpdateDelay; Reset clears it.
        /// </summary>
        private bool waitTime2;

        private bool putHookAniEnd = false;       //投放钩子动画完毕

        private bool openShipAniEnd = false;       //打开船动画完毕

        /// <summary>
        /// Gate for LaunchHook and robot firing; it is set only by the delayed CanDrag call and
        /// cleared on launch hits and on out-of-bounds returns.
        /// </summary>
        protected bool isCanDrag = false;          //可以发射

        /// <summary>
        /// Pixels the line grows per Launch step; it is restored from BY_GoldenMinerData on return
        /// and on Reset.
        /// </summary>
        protected float dragSpeed = 20f;           //发射钩子的速度

        /// <summary>
        /// Swing phase. It grows by deltaTime * 1.5 and feeds angle = 60 * sin(angleSpeed * timer)
        /// * angleValue. It is sent in sync and score requests in double mode, set by SyncTimer,
        /// and rebuilt from an angle by OtherLaunchHook.
        /// </summary>
        private float timer = 0f;               //摆动的时间

        /// <summary>
        /// Start overwrites this default and the next one with BY_GoldenMinerData values. With 0.8
        /// and 1.2, the swing reaches ±72 degrees.
        /// </summary>
        private float angleSpeed = 0.8f;

        private float angleValue = 1.2f;

        //钩子滚动条比列
        private float scaleValue = 0.30f;

        public bool robot = false;              //是否是机器人执行

        public byte ability = 0;                //能力
        #endregion

        public LevelPlayWay playWay = LevelPlayWay.PLAYWAY_ROTATION;

        /// <summary>
        /// Runs before the first UpdateDelay and replaces the field defaults with the shared game
        /// data.
        /// </summary>
        void Start()
        {
            this.angleSpeed = BY_GoldenMinerData.angleSpeed;
            this.angleValue = BY_GoldenMinerData.angleValue;
            this.happenGollider = false;
        }

        /// <summary>
        /// Instantiates the ship under this object and clones the hook body under the miner UI,
        /// then places both by game mode and seat. The mode must be one of the three handled below,
        /// because trans_root is assigned only in those branches. Ends by collecting the hook's
        /// collision bones.
        /// </summary>
        public virtual void Init(bool isSelf, byte posIndex)
        {
            this.isSelf = isSelf;
            this.posIndex = posIndex;

            GameObject prefab_hookBody = Tools.makeInstance("BY/GoldenMiner/pref/ship");
            Tools.setLayerRecursively(prefab_hookBody, 11);
            GameObject ship = prefab_hookBody;
            ship.transform.parent = this.transform;
            ship.transform.position = Tools.GetVector3(0, 0, 5.8f);
            ship.SetActive(true);
            // Single mode has one seat anchored at (14, 248).
            if (BY_MinerGame.GetInstance().GetGameModel() == BY_MinerGame.MinerGameModel.MODEL_One_Piont_TYPE)
            {
                hookPosArr = new float[][] { new float[] { 14f, 248f } };
                trans_root = Tools.Instantiate(BY_MinerGame.GetInstance().Clone_HookBody, UI_MinerBase.GetInstance().transform, Vector3.zero, Vector3.one).transform;
            }
            else if (BY_MinerGame.GetInstance().GetGameModel() == BY_MinerGame.MinerGameModel.MODEL_Double_TYPE)
            {
                hookPosArr = new float[][] { new float[] { -235, 248 }, new float[] { 235, 248 } };
                trans_root = Tools.Instantiate(BY_MinerGame.GetInstance().Clone_HookBody, UI_MinerBase.GetInstance().transform, Vector3.zero, Vector3.one).transform;
                // In double mode, seat 0's ship is mirrored on x, so both ships face the middle.
                if (posIndex == 0)
                {
                    ship.transform.localScale = Tools.GetVector3(-1f, 1f, 1f);
                    ship.transform.position = Tools.GetVector3(-1.75f, 0f, 5.8f);
                }
                else
                {
                    ship.transform.position = Tools.GetVector3(1.75f, 0f, 5.8f);
                }
            }
            else if (BY_MinerGame.GetInstance().GetGameModel() == BY_MinerGame.MinerGameModel.MODEL_Multiplayer_TYPE)
            {
                float[][] hookPosArr = new float[][] { new float[] { -370, 248 }, new float[] { -115, 248 }, new float[] { 140, 248 }, new float[] { 395, 248 } };
                this.hookPosArr = hookPosArr;
                trans_root = Tools.Instantiate(BY_MinerGame.GetInstance().Clone_HookBody, UI_MinerBase.GetInstance().transform, Vector3.zero, Vector3.one).transform;
                // Multiplayer ship x positions per seat; posIndex indexes this array directly.
                float[] shipXpos = new float[] { -3f, -1, 1, 3 };
                ship.transform.localScale = Tools.GetVector3(1f, 1f, 1f);
                ship.transform.position = Tools.GetVector3(shipXpos[posIndex], 0f, 5.8f);
            }
            trans_root.gameObject.SetActive(true);
            // The UISprite on the cloned root is the line sprite; Hook, Hand and the effect
            // children below are found by fixed child names in the prefab.
            spriGunsight = trans_root.GetComponent<UISprite>();
            icon_Bomp = trans_root.FindChild("Spr_Bomp").gameObject;
            trans_Hook = trans_root.FindChild("Hook");
            trans_Hand = trans_Hook.FindChild("Hand");
            hookAni = trans_Hand.GetComponent<Animation>();
            effect_zhuayu = trans_Hand.FindChild("eff_zhuayu").gameObject;
            effect_zhuayu.SetActive(false);

            ShipAni = ship.transform.FindChild("ship/ship").GetComponent<Animation>();
            trans_ShipDoor = ShipAni.transform.FindChild("ship_door");
            effect_houde = ship.transform.FindChild("eff_chuan_yu_huode").gameObject;
            effect_houde.SetActive(false);

            this.SetHookData();
        }

        /// <summary>
        /// 设置钩子碰撞点
        /// </summary>
        public void SetHookData()
        {
            lisCollsion3dPoint.Clear();
            lisCollisionPoint.Clear();
            Transform tran = null;
            for (int i = 0; i < 10; i++)
            {
                tran = TransforUtil.GetBone("Point" + i, trans_Hook);
                if (tran == null)
                {
                    break;
                }
                lisCollsion3dPoint.Add(tran);
            }
        }

        public virtual void SetRobot(bool isRobot, byte abilityType)
        {
            this.robot = isRobot;
            this.ability = abilityType;
        }

        /// <summary>
        /// Returns true only for steps where the hook is live and not waiting on a catch answer.
        /// Each call advances exactly one stage. First it waits while the ship's Start animation
        /// plays, then starts Open once and waits for it. Next it grows trans_root in, enables
        /// firing 1s later, and only then runs the state machine.
        /// </summary>
        public virtual bool UpdateDelay()
        {
            if (waitTime || waitTime2)
            {
                return false;
            }
            if (this.ShipAni.IsPlaying("Start"))
            {
                return false;
            }
            else if (!openShipAniEnd)
            {
                ShipAni.Play("Open");
                openShipAniEnd = true;
                MusicManage.PlayMusicByNum("goldopendoor");
            }
            else if (this.ShipAni.IsPlaying("Open"))
            {
                return false;
            }
            else if (!putHookAniEnd)
            {
                // Grows only y (x is forced to 1), so the line appears to unroll from the ship.
                trans_root.localScale = Tools.GetVector3(1f, trans_root.localScale.y + scaleValue, trans_root.localScale.z);
                if (trans_root.localScale.y >= 1f)
                {
                    trans_root.localScale = Vector3.one;
                    putHookAniEnd = true;
                    ShipAni.Play("Wait");
                    hookAni.Play("Phase01");
                    Invoke("CanDrag", 1f);
                }
                return false;
            }
            //扫描阶段
            if (putHookAniEnd)
            {
                // Fires the bomb once its flight time has passed, then clears the timer so it
                // fires only once.
                if (bombWaitTime > 0 && Time.time >= bombWaitTime)
                {
                    this.BompEffect();
                    bombWaitTime = 0;
                }
                // Waits for ColliderResult; collision points and the line stay frozen meanwhile.
                if (this.curState == STATE_BY_GunsightBase.STATE_GolliderIng)
                {
                    return false;
                }
                // Refreshes screen-space hook points every live step, so DetectionGollider and
                // fish code read current positions.
                ComputeCollisionPoint();
                if (this.curState == STATE_BY_GunsightBase.STATE_ScanTarget)
                {
                    if (this.playWay == LevelPlayWay.PLAYWAY_ROTATION)
                    {
                        // The local copy below is the same value. For example, with angleSpeed 0.8
                        // and angleValue 1.2, a timer of about 1.96 gives sin = 1 and an angle of
                        // 72 degrees.
                        this.timer += Time.deltaTime * 1.5f;
                        float timer = this.timer;
                        float angle = 60 * Mathf.Sin(angleSpeed * timer);
                        rotateAngle = angle * angleValue;
                        spriGunsight.transform.localRotation = Quaternion.Euler(0, 0, rotateAngle);
                        // Robot firing happens only while isCanDrag is set; each step that passes
                        // this check can fire.
                        if (robot && ability != (byte)RobotAbilityType.AbilityType_one)
                        {
                            if (isCanDrag)
                            {
                                BY_MinerFishBase targetFish;
                                // In multiplayer mode this instance must be a
                                // BY_GunsightMultiplayer, and otherwise a BY_GunsightDouble, or
                                // the cast throws.
                                if (BY_MinerGame.GetInstance().GetGameModel() == BY_MinerGame.MinerGameModel.MODEL_Multiplayer_TYPE)
                                {
                                    targetFish = ((BY_GunsightMultiplayer)this).RobotLaunchHook();
                                }
                                else
                                {
                                    targetFish = ((BY_GunsightDouble)this).RobotLaunchHook();
                                }
                                if (targetFish != null)
                                {
                                    // With calculate false, the robot fires at the angle the swing
                                    // is at right now, and timer is left as is.
                                    this.OtherLaunchHook(rotateAngle, false);
                                }
                                else if (ability != (byte)RobotAbilityType.AbilityType_six)
                                {
                                    int randonOdds = Random.Range(0, 100);
                                    switch (ability)
                                    {
                                        case (byte)RobotAbilityType.AbilityType_two:
                                            if (randonOdds <= 30)
                                            {
                                                this.OtherLaunchHook(rotateAngle, false);
                                            }
                                            break;
                                        case (byte)RobotAbilityType.AbilityType_three:
                                            if (randonOdds <= 20)
                                            {
                                                this.OtherLaunchHook(rotateAngle, false);
                                            }
                                            break;
                                        case (byte)RobotAbilityType.AbilityType_four:
                                            if (randonOdds <= 20)
                                            {
                                                this.OtherLaunchHook(rotateAngle, false);
                                            }
                                            break;
                                        case (byte)RobotAbilityType.AbilityType_five:
                                            if (randonOdds <= 10)
                                            {
                                                this.OtherLaunchHook(rotateAngle, false);
                                            }
                                            break;
                                    }
                                }
                            }
                        }
                    }
                }
                else if (this.curState == STATE_BY_GunsightBase.STATE_Launch)
                {
                    // The line height and the hook's downward offset change by the same dragSpeed,
                    // so the hook stays at the tip.
                    spriGunsight.height += (int)this.dragSpeed;
                    trans_Hook.localPosition -= Tools.GetVector3(0f, this.dragSpeed, 0);
                    // A grab accepted this step turns the launch into a drag with the fish.
                    if (this.happenGollider)
                    {
                        curState = STATE_BY_GunsightBase.STATE_dragIng;
                    }
                    else
                    {
                        // Projects the tip from the sprite's position: height * sin and height *
                        // cos of the angle. For example, height 500 and angle 30 give (250, 433),
                        // so from (14, 250) the tip is at (264, 683), which is still inside the
                        // ±600 x and 888 y limits.
                        float vx = (float)(spriGunsight.height * System.Math.Sin(Mathf.PI * (rotateAngle / 180f)));
                        float vy = (float)(spriGunsight.height * System.Math.Cos(Mathf.PI * (rotateAngle / 180f)));
                        Vector3 move = Tools.GetVector3(vx, vy, 0f);
                        Vector3 sprPos = spriGunsight.transform.localPosition + move;
                        //屏幕左右和顶部
                        if (sprPos.x >= 600f || sprPos.x <= -600f || sprPos.y >= 888)
                        {
                            MusicManage.PlayMusicByNum("goldropeback");
                            this.curState = STATE_BY_GunsightBase.STATE_dragEmpty;
                            // Counts an empty return in the parameter record.
                            BY_MinerParamRecord.CreateInstance().DicAddCount("20", 1);
                            //计算发射距离
                            int hookFlyLen = (int)System.Math.Sqrt((double)((sprPos.x - 14) * (sprPos.x - 14) + (sprPos.y - 250) * (sprPos.y - 250)));
                            BY_MinerParamRecord.CreateInstance().SetHookFlyLen(hookFlyLen);//记录特殊渔网距离

                            // Firing stays off until the hook is back and the delayed CanDrag
                            // runs.
                            this.isCanDrag = false;
                            if ((BY_MinerGame.GetInstance().GetGameModel() == BY_MinerGame.MinerGameModel.MODEL_Double_TYPE) && this.isSelf)
                            {
                                // In double mode the local player sends its swing phase when the
                                // hook goes out of bounds.
                                BY_MinerDoubleNet.SendSyncAngleRequest(this.timer);
                            }
                        }
                    }
                }
                else
                {
                    // Reel-back branch for both dragEmpty and dragIng; grasp2DPos stays zero
                    // unless a fish is following the hook.
                    Vector3 grasp2DPos = Vector3.zero;
                    if (grab_fishBase != null && grab_fishBase.MovePositionByHook())
                    {
                        if (!happenGollider)
                        {
                            // Moves the fish toward the ship in world space along the line
                            // direction, at (graspSpeed + 0.4) * CHANGE_SCALE per step. It then
                            // projects the fish to the screen and maps it into a 1200x720 space
                            // centred on 0. For example, on a 1920-wide screen, x = 960 maps to
                            // 960 * 1200 / 1920 - 600 = 0.
                            grab_fishBase.m_pFishBodyInfo.transform.position += new Vector3(-(graspSpeed + 0.4f) * (float)System.Math.Sin(Mathf.PI * (rotateAngle / 180f)) * BY_GoldenMinerData.CHANGE_SCALE,
                                            (graspSpeed + 0.4f) * (float)System.Math.Cos(Mathf.PI * (rotateAngle / 180f)) * BY_GoldenMinerData.CHANGE_SCALE, 0f);
                            grasp2DPos = BY_MinerGame.GetInstance().Camera3D.WorldToScreenPoint(grab_fishBase.m_pFishBodyInfo.transform.position);//逻辑坐标处理
                            grasp2DPos = Tools.GetVector3(grasp2DPos.x * 1200 / BY_GlobalData.w_Screen - 600, grasp2DPos.y * 720 / BY_GlobalData.h_Screen - 360, 0);
                        }
                        else
                        {
                            // On the grab step, the fish is not moved. Instead the aim is
                            // re-pointed from the seat anchor (x shifted by 6) toward the fish.
                            // Vector3.Angle gives an unsigned angle, so the sign comes from the
                            // fish's side: x > 0 in single mode, or x against the seat's anchor x
                            // in the other modes.
                            grasp2DPos = BY_MinerGame.GetInstance().Camera3D.WorldToScreenPoint(grab_fishBase.m_pFishBodyInfo.transform.position);//逻辑坐标处理
                            grasp2DPos = Tools.GetVector3(grasp2DPos.x * 1200 / BY_GlobalData.w_Screen - 600, grasp2DPos.y * 720 / BY_GlobalData.h_Screen - 360, 0);
                            Vector3 startPos = Tools.GetVector3(hookPosArr[posIndex][0] - 6, hookPosArr[posIndex][1], 0);
                            Vector3 tragetPos = startPos - grasp2DPos;
                            rotateAngle = Vector3.Angle(tragetPos, Vector3.up);
                            rotateAngle *= BY_MinerGame.GetInstance().GetGameModel() == BY_MinerGame.MinerGameModel.MODEL_One_Piont_TYPE ? (grasp2DPos.x > 0 ? 1 : -1) : (grasp2DPos.x >= hookPosArr[posIndex][0] ? 1 : -1);
                            spriGunsight.transform.localRotation = Quaternion.Euler(0, 0, rotateAngle);
                        }

                        // Line length is the vertical gap divided by cos of the angle, and the
                        // hook's local y is set to 119 minus that length. For example, anchor y
                        // 248, fish y -52 and angle 0 give 300, so the target y is -181. The
                        // sprite height grows by the old hook y minus the target, so line and hook
                        // move by the same amount.
                        int cosValue = (int)((hookPosArr[posIndex][1] - grasp2DPos.y) / System.Math.Cos(Mathf.PI * (System.Math.Abs(rotateAngle) / 180f)));
                        int targetHeight = -cosValue + 119;
                        int dragHeight = (int)trans_Hook.localPosition.y - targetHeight;
                        spriGunsight.height += dragHeight;
                        trans_Hook.localPosition = Tools.GetVector3(0, targetHeight, 50f);
                    }
                    else
                    {
                        // With no fish following, the line shortens by graspSpeed and the hook
                        // rises by the same amount.
                        spriGunsight.height -= graspSpeed;
                        trans_Hook.localPosition += Tools.GetVector3(0f, graspSpeed, 0);
                    }

                    bool hookBackShip = false;
                    //准星减到最小
                    if (this.playWay == LevelPlayWay.PLAYWAY_ROTATION)
                    {
                        if (spriGunsight.height <= 40)
                        {
                            trans_Hook.localPosition = Tools.GetVector3(0f, 14f, 50f);
                            spriGunsight.height = 40;
                            hookBackShip = true;
                        }
                    }
                    else if (this.playWay == LevelPlayWay.PLAYWAY_FIXED)
                    {
                        if (spriGunsight.height <= 20)
                        {
                            trans_Hook.localPosition = Tools.GetVector3(0f, 33f, 50f);
                            spriGunsight.height = 20;
                            spriGunsight.transform.localRotation = Quaternion.Euler(Vector3.zero);
                            hookBackShip = true;
                        }
                    }
                    if (hookBackShip)
                    {
                        this.HookBackShip();
                        // Reload delay: 4s for robot type two, 3s for type three, 2s for types
                        // four and five, and 1s otherwise, including for human players.
                        Invoke("CanDrag", (robot && ability != (byte)RobotAbilityType.AbilityType_one && ability != (byte)RobotAbilityType.AbilityType_six) ? (ability == (byte)RobotAbilityType.AbilityType_two ? 4f : (ability == (byte)RobotAbilityType.AbilityType_three ? 3f : 2f)) : 1f);
                    }

                    // Runs once per accepted grab, on the same step that re-aimed the line at the
                    // fish above. The hook then pauses for 0.5s through waitTime.
                    if (this.happenGollider)
                    {
                        if (grab_fishBase != null)
                        {
                            // Starts the ship's catch animations and sets graspSpeed for the
                            // grabbed fish.
                            GraspFish(grasp2DPos);
                            //记录渔网发射长度
                            float vx = (float)(spriGunsight.height * System.Math.Sin(Mathf.PI * (rotateAngle / 180f)));
                            float vy = (float)(spriGunsight.height * System.Math.Cos(Mathf.PI * (rotateAngle / 180f)));
                            Vector3 move = Tools.GetVector3(vx, vy, 0f);
                            Vector3 sprPos = spriGunsight.transform.localPosition + move;
                            int hookFlyLen = (int)System.Math.Sqrt((double)((sprPos.x - 14) * (sprPos.x - 14) + (sprPos.y - 250) * (sprPos.y - 250)));
                            BY_MinerParamRecord.CreateInstance().SetHookFlyLen(hookFlyLen);
                        }
                        waitTime = true;
                        isCanDrag = false;
                        happenGollider = false;
                        hookAni.Play("Phase02");
                        effect_zhuayu.SetActive(true);
                        MusicManage.PlayMusicByNum("goldhit");
                        // Cancels any earlier pending WaitFinish, so a previous timer cannot end
                        // this 0.5s wait early.
                        CancelInvoke("WaitFinish");
                        Invoke("WaitFinish", 0.5f);
                        if (grab_fishBase != null)
                        {
                            // Only common and special fish get a fish animation from the shared
                            // table, played at the shared fish animation speed.
                            if (grab_fishBase.fishBreed == BY_MinerFishBase.TYPE_MinerFishBreed.TYPE_CommonFish || grab_fishBase.fishBreed == BY_MinerFishBase.TYPE_MinerFishBreed.TYPE_SpecialFish)
                            {
                                BY_MinerFishManage.m_animManage.Play(grab_fishBase, BY_FishAnimManage.actNameArr_FishAniAct[17]);
                                BY_MinerFishManage.m_animManage.ChangeSpeed(grab_fishBase, BY_FishAnimManage.speed_FishAni);
                            }
                        }
                    }
                }
            }
            else
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Ends the post-grab pause and hides the grab effect.
        /// </summary>
        private void WaitFinish()
        {
            this.waitTime = false;
            this.effect_zhuayu.SetActive(false);
        }

        //抓到鱼的延迟动画
        protected virtual void Delay01()
        {
            this.ShipAni.Play("Rock");
        }
        protected virtual void Delay02()
        {
            Invoke("Delay03", 0.5f);
            effect_houde.SetActive(true);
            this.ShipAni.Play("up");
            MusicManage.PlayMusicByNum("goldrecovery");

        }
        protected virtual void Delay03()
        {
            this.ShipAni.Play("Wait");
            effect_houde.SetActive(false);
        }
        //钩子开始抓鱼
        protected virtual void GraspFish(Vector3 fish2D)
        {
            this.ShipAni.Play("Down");
            Invoke("Delay01", 0.2f);
            HandSlowSpeed();
        }
        //钩子返回船上
        protected virtual void HookBackShip()
        {
            if (grab_fishBase != null)
            {
                if (BY_MinerGame.GetInstance().GetGameModel() == BY_MinerGame.MinerGameModel.MODEL_One_Piont_TYPE)
                {
                    grab_fishBase.HandDeathStatus(Tools.GetVector3(0.2f, 4f, 0f), this);
                }
                else if (BY_MinerGame.GetInstance().GetGameModel() == BY_MinerGame.MinerGameModel.MODEL_Double_TYPE)
                {
                    if (posIndex == 0)
                    {
                        grab_fishBase.HandDeathStatus(Tools.GetVector3(-3.4f, 4f, 0f), this);
                    }
                    else
                    {
                        grab_fishBase.HandDeathStatus(Tools.GetVector3(3.6f, 4f, 0f), this);
                    }
                    if (this.isSelf)
                    {
                        BY_MinerDoubleNet.SendAddScoreRequest(grab_fishBase.m_iMainID, this.timer, posIndex);
                    }
                    else if (this.robot)
                    {
                        BY_MinerDoubleNet.SendRobotAddScoreRequest(grab_fishBase.m_iMainID, this.timer, posIndex);
                    }
                }
                else if (BY_MinerGame.GetInstance().GetGameModel() == BY_MinerGame.MinerGameModel.MODEL_Multiplayer_TYPE)
                {
                    if (posIndex == 1)
                    {
                        grab_fishBase.HandDeathStatus(Tools.GetVector3(-2f, 4f, 0f), this);
                    }
                    else if (posIndex == 2)
                    {
                        grab_fishBase.HandDeathStatus(Tools.GetVector3(2f, 4f, 0f), this);
                    }
                    else if (posIndex == 3)
                    {
                        // In multiplayer, seat 0 falls through to the else branch, with target x
                        // -5.4.
                        grab_fishBase.HandDeathStatus(Tools.GetVector3(5.4f, 4f, 0f), this);
                    }
                    else
                    {
                        grab_fishBase.HandDeathStatus(Tools.GetVector3(-5.4f, 4f, 0f), this);
                    }
                }
                hookAni.Play("Phase03");
                Invoke("Delay02", 0.2f);
            }

            dragSpeed = BY_GoldenMinerData.dragSpeed;
            graspSpeed = (int)BY_GoldenMinerData.graspSpeed;
            curState = STATE_BY_GunsightBase.STATE_ScanTarget;
            if (UseAimMirror)
            {
                HandAimMirror();
            }
        }
        /// <summary>
        /// Called only through Invoke by name, so renaming it breaks those calls silently.
        /// </summary>
        void CanDrag()
        {
            isCanDrag = true;
        }
        //发射扳手
        public virtual bool LaunchHook(Vector3 v3Postion)
        {
            if (this.curState == STATE_BY_GunsightBase.STATE_ScanTarget && isCanDrag)
            {
                if (this.playWay == LevelPlayWay.PLAYWAY_FIXED)
                {
                    float len = Vector3.Distance(v3Postion, spriGunsight.transform.localPosition);
                    float dheight = (spriGunsight.transform.localPosition.y - v3Postion.y);
                    rotateAngle = (float)(System.Math.Acos(((double)dheight) / ((double)len)) * 180 / Mathf.PI);
                    if (v3Postion.x >= 0f)
                    {
                        spriGunsight.transform.localRotation = Quaternion.Euler(0, 0, rotateAngle);

                    }
                    else
                    {
                        rotateAngle = -rotateAngle;
                        spriGunsight.transform.localRotation = Quaternion.Euler(0, 0, rotateAngle);
                    }
                }
                if ((BY_MinerGame.GetInstance().GetGameModel() == BY_MinerGame.MinerGameModel.MODEL_Double_TYPE) && this.isSelf)
                {
                    // In double mode only the local player sends the shot angle.
                    BY_MinerDoubleNet.SendShotRequest(rotateAngle);
                }
                // Hides the aim line but keeps UseAimMirror set, so HookBackShip shows the line
                // again after the shot.
                RemoveAimMirror(false);
                this.curState = STATE_BY_GunsightBase.STATE_Launch;
                // Counts one shot in the parameter record.
                BY_MinerParamRecord.CreateInstance().DicAddCount("19", 1);//统计射击一次
                return true;
            }
            return false;
        }

        //其它玩家发射扳手
        public virtual void OtherLaunchHook(float angle, bool calculate = true)
        {
            if (!calculate)
            {
                this.curState = STATE_BY_GunsightBase.STATE_Launch;
            }
            else
            {
                rotateAngle = angle;
                this.spriGunsight.transform.localRotation = Quaternion.Euler(0, 0, this.rotateAngle);
                float angleTemp = (rotateAngle / this.angleValue);
                float libcAngleCos = angleTemp / 60;
                float libcRadian = Mathf.Asin(libcAngleCos);
                this.timer = (libcRadian / this.angleSpeed);
                curState = STATE_BY_GunsightBase.STATE_Launch;
            }
        }

        /// <summary>
        /// 同步时间，保持服务器的角度和客户端的角度相同
        /// </summary>
        /// <param name="timer"></param>
        public void SyncTimer(float timer)
        {
            this.timer = timer;
        }

        #region 道具特效
        /// <summary>
        /// Returns true for every handled type except Bomb, which returns what HandBomb returns.
        /// For SlowSpeed, param must be a boxed float, or the unboxing cast throws.
        /// </summary>
        public virtual bool AddMinerGunState(Effect_TYPE istatus, object param)
        {
            switch (istatus)
            {
                case Effect_TYPE.TYPE_GoldHand_STATUS:
                    {
                        GoldHand();
                    }
                    break;
                case Effect_TYPE.TYPE_AimMirror_STATUS:
                    {
                        HandAimMirror();
                    }
                    break;
                case Effect_TYPE.TYPE_Clover_STATUS:
                    {
                        HandClover();
                    }
                    break;
                case Effect_TYPE.TYPE_Bomb_STATUS:
                    {
                        return HandBomb();
                    }
                case Effect_TYPE.TYPE_SlowSpeed_STATUS:
                    {
                        HandSlowSpeed((float)param);
                    }
                    break;
                default:
                    return false;
            }
            return true;
        }

        /// <summary>
        /// 道具失效
        /// </summary>
        /// <param name="istatus"></param>
        public virtual void RemoveMinerGunState(Effect_TYPE istatus)
        {
            switch (istatus)
            {
                case Effect_TYPE.TYPE_GoldHand_STATUS:
                    {
                        RemoveGoldHand();
                    }
                    break;
                case Effect_TYPE.TYPE_AimMirror_STATUS:
                    {
                        RemoveAimMirror(true);
                    }
                    break;
                case Effect_TYPE.TYPE_Clover_STATUS:
                    {
                        RemoveClover();
                    }
                    break;
                case Effect_TYPE.TYPE_SlowSpeed_STATUS:
                    {
                        RemoveSlowSpeed();
                    }
                    break;
            }
        }
        //矿工炸弹
        public bool HandBomb()
        {
            if (curState == STATE_BY_GunsightBase.STATE_dragIng)
            {
                if (grab_fishBase != null && grab_fishBase.m_fishStatus == BY_MinerFishBase.TYPE_MinerFishStatus.TYPE_Caught_STATUS)
                {
                    float iTime = (System.Math.Abs(trans_Hook.localPosition.y - 100f) / (graspSpeed + BY_GoldenMinerData.graspSpeed));

                    TweenPosition icon_bombTween = icon_Bomp.GetComponent<TweenPosition>();
                    icon_bombTween.from = Vector3.zero;
                    icon_bombTween.to = Tools.GetVector3(0, -BY_GoldenMinerData.graspSpeed * iTime, 0);
                    icon_bombTween.duration = iTime * 0.028f;
                    icon_bombTween.PlayForward();

                    TweenScale scale = icon_Bomp.GetComponent<TweenScale>();
                    scale.from = Vector3.zero;
                    scale.to = Vector3.one;
                    scale.duration = iTime * 0.028f / 2f;
                    scale.PlayForward();

                    icon_Bomp.SetActive(true);
                    // UpdateDelay checks this time and then calls BompEffect.
                    bombWaitTime = Time.time + iTime * 0.028f;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Places the explosion at the fish's world position divided by CHANGE_SCALE, in
        /// trans_root's parent space. The effect is deactivated and reactivated to restart it. The
        /// fish goes to HandleCaughtFish and is dropped, and graspSpeed goes back to base so the
        /// now-empty line reels back at normal speed.
        /// </summary>
        void BompEffect()
        {
            if (grab_fishBase == null)
            {
                return;
            }
            if (effect_Bomp == null)
            {
                effect_Bomp = Tools.Instantiate(UI_MinerResult.self.clone_explode, trans_root.parent, Vector3.zero, Vector3.one);
            }
            Vector3 fishPos = grab_fishBase.m_pFishBodyInfo.transform.position;
            Vector3 bompPos = Tools.GetVector3(fishPos.x / BY_GoldenMinerData.CHANGE_SCALE, fishPos.y / BY_GoldenMinerData.CHANGE_SCALE, fishPos.z);
            effect_Bomp.transform.localPosition = bompPos;
            effect_Bomp.SetActive(false);
            effect_Bomp.SetActive(true);
            icon_Bomp.SetActive(false);
            BY_MinerGame.GetInstance().HandleCaughtFish(grab_fishBase);
            grab_fishBase = null;
            graspSpeed = (int)BY_GoldenMinerData.graspSpeed;
        }
        /// <summary>
        /// 钩子降速
        /// </summary>
        /// <param name="scaleValue">减速值</param>
        public void HandSlowSpeed(float scaleValue = 0)
        {
            RemoveSlowSpeed();
            if (scaleValue > 0)
            {
                graspSpeed = (int)(Mathf.Ceil(graspSpeed * scaleValue));
                if (graspSpeed <= 0)
                {
                    graspSpeed = 1;
                }
            }
            BY_MinerParamRecord.CreateInstance().SetgraspMinSpeed(graspSpeed);//统计连续抓鱼时最小的抓捕速度
            BY_MinerParamRecord.CreateInstance().SetQuickBackGraspMaxSpeed(graspSpeed);//统计连续抓鱼时最大的极速返回抓捕速度
        }
        /// <summary>
        /// 抓到鱼较小速度
        /// </summary>
        public void RemoveSlowSpeed()
        {
            if (grab_fishBase != null)
            {
                graspSpeed = (int)(grab_fishBase.dragSpeedScale * BY_GoldenMinerData.graspSpeed);
            }
            else
            {
                graspSpeed = (int)BY_GoldenMinerData.graspSpeed;
            }
        }

        #region 黄金手
        /// <summary>
        /// Loads the gold material on first use and caches it, then swaps it onto the hand, finger
        /// and axle renderers. UseGoldHand changes how GolliderIng treats obstacles.
        /// </summary>
        public void GoldHand()
        {
            if (goldMaterial == null)
            {
                goldMaterial = AssetUtil.GetAsset(0, "UIPrefab/GoldenMiner/hand_gold", true) as Material;
            }
            SkinnedMeshRenderer handRenderer = trans_Hook.FindChild("Hand/hand").GetComponent<SkinnedMeshRenderer>();
            handRenderer.material = goldMaterial;

            MeshRenderer handLeftRenderer = trans_Hook.FindChild("Hand/Bone001/Object01").GetComponent<MeshRenderer>();
            handLeftRenderer.material = goldMaterial;

            MeshRenderer rotationRenderer = trans_Hook.FindChild("Palier/zhou").GetComponent<MeshRenderer>();
            rotationRenderer.material = goldMaterial;

            trans_Hand.FindChild("eff_goldhand").gameObject.SetActive(true);
            UseGoldHand = true;
        }

        /// <summary>
        /// Reset also calls this, so the first Reset loads the normal material even when the gold
        /// hand was never used.
        /// </summary>
        public void RemoveGoldHand()
        {
            if (normalMaterial == null)
            {
                normalMaterial = AssetUtil.GetAsset(0, "UIPrefab/GoldenMiner/hand", true) as Material;
            }
            SkinnedMeshRenderer handRenderer = trans_Hook.FindChild("Hand/hand").GetComponent<SkinnedMeshRenderer>();
            handRenderer.material = normalMaterial;

            MeshRenderer handLeftRenderer = trans_Hook.FindChild("Hand/Bone001/Object01").GetComponent<MeshRenderer>();
            handLeftRenderer.material = normalMaterial;

            MeshRenderer rotationRenderer = trans_Hook.FindChild("Palier/zhou").GetComponent<MeshRenderer>();
            rotationRenderer.material = normalMaterial;

            trans_Hand.FindChild("eff_goldhand").gameObject.SetActive(false);
            UseGoldHand = false;
        }
        #endregion
        #region 幸运草

        /// <summary>
        /// Only shows the clover effect; this code sets no gameplay value for it.
        /// </summary>
        public void HandClover()
        {
            trans_Hand.FindChild("eff_siyecao").gameObject.SetActive(true);
        }

        public void RemoveClover()
        {
            trans_Hand.FindChild("eff_siyecao").gameObject.SetActive(false);
        }
        #endregion

        #region 瞄准镜
        /// <summary>
        /// UseAimMirror tells HookBackShip to show the line again after each shot.
        /// </summary>
        public void HandAimMirror()
        {
            trans_Hand.FindChild("eff_line").gameObject.SetActive(true);
            UseAimMirror = true;
        }
        /// <summary>
        /// With ending false the line is hidden only for the current shot; true also ends the prop.
        /// </summary>
        public void RemoveAimMirror(bool ending = true)
        {
            trans_Hand.FindChild("eff_line").gameObject.SetActive(false);
            if (ending)
            {
                UseAimMirror = false;
            }
        }
        #endregion
        #endregion

        /// <summary>
        /// Rearms the hook for a new round. The root is collapsed to y scale 0 so UpdateDelay's
        /// grow-in runs again. Single mode takes playWay from the current level, while double and
        /// multiplayer always use ROTATION. The method clears all intro, prop and grab state and
        /// hides the ship until PutShip runs.
        /// </summary>
        public virtual void Reset()
        {
            trans_root.localScale = Tools.GetVector3(0f, 0f, 1f);
            if (BY_MinerGame.GetInstance().GetGameModel() == BY_MinerGame.MinerGameModel.MODEL_One_Piont_TYPE)
            {
                this.playWay = UI_MinerModeSelect.self.levelManage.curLevel.playWay;
                if (this.playWay == LevelPlayWay.PLAYWAY_ROTATION)
                {
                    spriGunsight.transform.localPosition = Tools.GetVector3(hookPosArr[posIndex][0], hookPosArr[posIndex][1] + 2, 0f);
                    spriGunsight.height = 40;
                    trans_Hook.localPosition = Tools.GetVector3(0, 14f, 50f);
                }
                else if (this.playWay == LevelPlayWay.PLAYWAY_FIXED)
                {
                    spriGunsight.transform.localPosition = Tools.GetVector3(hookPosArr[posIndex][0], hookPosArr[posIndex][1], 0f);
                    spriGunsight.height = 20;
                    trans_Hook.localPosition = Tools.GetVector3(0, 33f, 50f);
                }
            }
            else if (BY_MinerGame.GetInstance().GetGameModel() == BY_MinerGame.MinerGameModel.MODEL_Double_TYPE ||
                BY_MinerGame.GetInstance().GetGameModel() == BY_MinerGame.MinerGameModel.MODEL_Multiplayer_TYPE)
            {
                this.playWay = LevelPlayWay.PLAYWAY_ROTATION;
                spriGunsight.transform.localPosition = Tools.GetVector3(hookPosArr[posIndex][0], hookPosArr[posIndex][1] + 2, 0f);
                if (this.playWay == LevelPlayWay.PLAYWAY_ROTATION)
                {
                    spriGunsight.height = 40;
                    trans_Hook.localPosition = Tools.GetVector3(0, 14f, 50f);
                }
                else if (this.playWay == LevelPlayWay.PLAYWAY_FIXED)
                {
                    spriGunsight.height = 20;
                    trans_Hook.localPosition = Tools.GetVector3(0, 33f, 50f);
                }
            }
            spriGunsight.transform.localRotation = Quaternion.Euler(Vector3.zero);
            trans_Hook.localRotation = Quaternion.Euler(270f, 90f, 0f);
            this.trans_ShipDoor.localPosition = Tools.GetVector3(0.1155862f, -0.2586283f, 0.02877673f);
            this.trans_ShipDoor.localScale = Tools.GetVector3(1.085161f, 0.7785729f, 0.9904177f);
            // Stays hidden until shipStart turns it on, and the intro in UpdateDelay waits on its
            // animations.
            this.ShipAni.gameObject.SetActive(false);
            MusicManage.PlayMusicByNum("goldboatcome");
            this.timer = 0f;
            isCanDrag = false;
            waitTime2 = false;
            grab_fishBase = null;
            putHookAniEnd = false;
            openShipAniEnd = false;
            UseAimMirror = false;
            UseGoldHand = false;
            // Calls the removal methods as well as clearing the flags, so the materials and effect
            // objects really switch off.
            RemoveGoldHand();
            RemoveClover();
            RemoveAimMirror();
            if (effect_Bomp != null)
            {
                effect_Bomp.SetActive(false);
                icon_Bomp.SetActive(false);
            }
            dragSpeed = BY_GoldenMinerData.dragSpeed;
            graspSpeed = (int)BY_GoldenMinerData.graspSpeed;
            this.curState = STATE_BY_GunsightBase.STATE_ScanTarget;
        }

        //开启资源投放船Ani动画
        public void PutShip()
        {
            Invoke("shipStart", 0.3f);
        }
        void shipStart()
        {
            this.ShipAni.gameObject.SetActive(true);
            ShipAni.Play("Start");
        }
        /// <summary>
        /// Decides what a hit does. Common fish, special fish and special obstacles are grabbed and
        /// dragged in. For obstacle fish it depends on the prop goods they carry. With the gold
        /// hand, a treasure box with effects is dragged in, other goods are consumed at once, and
        /// curState is left unchanged. Without it, claw-back and treasure-box goods are dragged in.
        /// Torpedo and sonar trigger their effect and drop the obstacle. Other use types are
        /// consumed. Other breeds change nothing.
        /// </summary>
        protected virtual void GolliderIng()
        {
            if (grab_fishBase.fishBreed == BY_MinerFishBase.TYPE_MinerFishBreed.TYPE_CommonFish ||
                grab_fishBase.fishBreed == BY_MinerFishBase.TYPE_MinerFishBreed.TYPE_SpecialFish ||
                grab_fishBase.fishBreed == BY_MinerFishBase.TYPE_MinerFishBreed.TYPE_SpecialObstacles)
            {
                happenGollider = true;
                grab_fishBase.HandleCaughtStatus();
                curState = BY_HookBase.STATE_BY_GunsightBase.STATE_dragIng;
            }
            else if (grab_fishBase.fishBreed == BY_MinerFishBase.TYPE_MinerFishBreed.TYPE_ObstacleFish)
            {
                //障碍
                BY_MinerObstacleFish obj = (BY_MinerObstacleFish)grab_fishBase;
                grab_fishBase.HandleCaughtStatus();
                BY_MinerPropGoods goods = obj.propGoods;
                if (this.UseGoldHand)
                {
                    if (goods != null && goods.effectType == BY_MinerPropGoods.PropEffectType.EFFECTTYPE_TREASUREBOX)
                    {
                        if (goods.m_GoodsEffect != null)
                        {
                            happenGollider = true;
                            grab_fishBase.HandleCaughtStatus();
                            curState = BY_HookBase.STATE_BY_GunsightBase.STATE_dragIng;
                        }
                    }
                    else
                    {
                        BY_MinerGame.GetInstance().HandleCaughtFish(grab_fishBase);
                        grab_fishBase = null;
                    }
                    return;
                }
                if (goods.m_UseType == BY_MinerPropGoods.PropUseType.USETYPE_MEETUSE)
                {
                    if (goods.m_GoodsEffect != null)
                    {
                        if (goods.effectType == BY_MinerPropGoods.PropEffectType.EFFECTTYPE_CLAWBACK) //障碍，钩爪回收
                        {
                            happenGollider = true;
                            grab_fishBase.HandleCaughtStatus();
                            curState = BY_HookBase.STATE_BY_GunsightBase.STATE_dragIng;
                        }
                        else if (goods.effectType == BY_MinerPropGoods.PropEffectType.EFFECTTYPE_TORPEDO) //鱼雷
                        {
                            // Spawns a copy of the fish's death effect at its position and
                            // destroys the copy after 1s, then starts a mine effect using the
                            // first effect value.
                            GameObject effect = grab_fishBase.m_pFishBodyInfo.transform.FindChild("eff_dead_933").gameObject;
                            GameObject clone = Tools.Instantiate(effect, grab_fishBase.m_pFishBodyInfo.transform.parent, grab_fishBase.m_pFishBodyInfo.transform.position, grab_fishBase.m_pFishBodyInfo.transform.localScale);
                            clone.SetActive(true);
                            Destroy(clone, 1f);
                            BY_MinerGame.GetInstance().fishManage.AddFishMineEffect(grab_fishBase, goods.m_GoodsEffect[0][0]);
                            grab_fishBase = null;
                            // The obstacle is dropped, so the line goes to dragIng empty and
                            // simply reels back.
                            curState = BY_HookBase.STATE_BY_GunsightBase.STATE_dragIng;
                        }
                        else if (goods.effectType == BY_MinerPropGoods.PropEffectType.EFFECTTYPE_SONAR) //声纳
                        {
                            BY_MinerGame.GetInstance().fishManage.AddSonarEffect(grab_fishBase, goods.m_GoodsEffect[0][0]);
                            grab_fishBase = null;
                            curState = BY_HookBase.STATE_BY_GunsightBase.STATE_dragIng;
                        }
                    }
                }
                else if (goods.m_UseType == BY_MinerPropGoods.PropUseType.USETYPE_TAKEBACKUSE)
                {
                    if (goods.m_GoodsEffect != null && goods.effectType == BY_MinerPropGoods.PropEffectType.EFFECTTYPE_TREASUREBOX) //宝箱，钩爪回收
                    {
                        happenGollider = true;
                        grab_fishBase.HandleCaughtStatus();
                        curState = BY_HookBase.STATE_BY_GunsightBase.STATE_dragIng;
                    }
                }
                else
                {
                    BY_MinerGame.GetInstance().HandleCaughtFish(grab_fishBase);
                    grab_fishBase = null;
                    curState = BY_HookBase.STATE_BY_GunsightBase.STATE_dragIng;
                }
            }
        }

        /// <summary>
        /// 碰撞检测
        /// </summary>
        /// <param name="lists">所有鱼对象</param>
        public void DetectionGollider(List<BY_MinerFishBase> lists)
        {
            if (this.curState == STATE_BY_GunsightBase.STATE_Launch)
            {
                if ((BY_MinerGame.GetInstance().GetGameModel() == BY_MinerGame.MinerGameModel.MODEL_Double_TYPE) && this.isSelf == false && !robot)
                {
                    return;
                }
                grab_fishBase = CollisionObject(lists);
                if (grab_fishBase != null)
                {
                    if (BY_MinerGame.GetInstance().GetGameModel() == BY_MinerGame.MinerGameModel.MODEL_Double_TYPE)
                    {
                        if (this.isSelf || robot)
                        {
                            if (robot && grab_fishBase.fishBreed == BY_MinerFishBase.TYPE_MinerFishBreed.TYPE_ObstacleFish)
                            {
                                this.grab_fishBase = null;
                                return;
                            }
                            else if ((grab_fishBase.m_fishStatus == BY_MinerFishBase.TYPE_MinerFishStatus.TYPE_Normal_STATUS ||
                                grab_fishBase.m_fishStatus == BY_MinerFishBase.TYPE_MinerFishStatus.TYPE_Freeze_STATUS))//正常或冰冻状态抓取
                            {
                                if (robot)
                                {
                                    BY_MinerDoubleNet.SendRobotCatchRequest(posIndex, grab_fishBase.m_iMainID, (byte)grab_fishBase.fishBreed, grab_fishBase.fishNum, grab_fishBase.score);
                                }
                                else
                                {
                                    BY_MinerDoubleNet.SendCatchRequest(posIndex, grab_fishBase.m_iMainID, (byte)grab_fishBase.fishBreed, grab_fishBase.fishNum, grab_fishBase.score);
                                }
                                curState = STATE_BY_GunsightBase.STATE_GolliderIng;
                            }
                            else
                            {
                                grab_fishBase = null;
                            }
                        }
                    }
                    else
                    {
                        GolliderIng();
                    }
                }
            }
        }
        /// <summary>
        /// A result of 1 accepts the catch. Any other value drops the fish and goes back to Launch,
        /// so the line keeps extending from its current length.
        /// </summary>
        public void ColliderResult(byte result)
        {
            if (result == 1)
            {
                GolliderIng();
            }
            else
            {
                grab_fishBase = null;
                curState = STATE_BY_GunsightBase.STATE_Launch;
            }
        }
        #region 碰撞  提供给子类使用

        /// <summary>
        /// 将3d碰撞点转成屏幕坐标
        /// </summary>
        protected virtual void ComputeCollisionPoint()
        {
            bool firstComp = lisCollisionPoint.Count == 0 ? true : false;
            for (int i = 0; i < lisCollsion3dPoint.Count; i++)
            {

                Vector3 cameraPoint = MyRoot.self.camera_UI_Info.WorldToScreenPoint(lisCollsion3dPoint[i].position);
                if (firstComp)
                {
                    lisCollisionPoint.Add(new CollisionPoint((int)cameraPoint.x, (int)cameraPoint.y));
                }
                else
                {
                    lisCollisionPoint[i].x = (int)cameraPoint.x;
                    lisCollisionPoint[i].y = (int)cameraPoint.y;
                }
            }
        }

        //碰撞检测，返回第一个碰到的鱼
        public virtual BY_MinerFishBase CollisionObject(List<BY_MinerFishBase> bumpedObjs)
        {
            if (lisCollisionPoint.Count <= 0)
                return null;

            for (int i = 0; i < bumpedObjs.Count; i++)
            {
                BY_MinerFishBase my = bumpedObjs[i];

                if (BY_FishCollision.OccurCollision(bumpedObjs[i].GetCollision(), lisCollisionPoint))
                {
                    return my;
                }
            }

            return null;
        }

        //供矿工鱼调用,获取碰撞点集合
        public List<CollisionPoint> GetCollision()
        {
            return this.lisCollisionPoint;
        }

        /// <summary>
        /// Destroys this hook's own GameObject; Unity carries out the destroy at the end of the
        /// frame.
        /// </summary>
        public void CleanAllData()
        {
            Destroy(this.gameObject);
        }
        #endregion
    }
}
