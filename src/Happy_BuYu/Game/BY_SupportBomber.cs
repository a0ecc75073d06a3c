/*
 * Runs a bomber support. Setup spawns a plane at the left or right start point and tweens it
 * toward the target. On the first Update, three bombs appear near the target, each with a frame
 * countdown taken from its animation length. When a countdown reaches zero, that bomb is replaced
 * by an explosion effect. After all three, the next collision check collects fish inside a circle
 * around the target, and the local player's bomber sends one request listing up to 30 of them.
 * Forty Updates later the object and its leftovers are destroyed.
 */
using PokerCommon.Music;
using PokerCommon.Util;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
namespace Happy_BuYu.Game
{
    public class BY_SupportBomber : BY_SupportBase, IMyTweenCallBack
    {
        private enum BombStatus
        {
            READY_DROP,   //还没开始投放
            DROPED,        //表明已经丢下去了
            EXPLOSION,     //表明爆炸中
            COLLISIONED    //表明已经碰撞过了
        }
        private const int g_iCollisionRadius = 200; //炸弹伤害范围
        /// <summary>
        /// Frames left before Destroy once the bomb has collided. It is reset to m_iDestroyFrame
        /// (40) at setup and counted down only in the COLLISIONED state.
        /// </summary>
        private int m_iCurDestroyFrame;
        /// <summary>
        /// Moves READY_DROP, DROPED, EXPLOSION, COLLISIONED in that order; Update and
        /// CollisionObject each act only in their own states.
        /// </summary>
        private BombStatus bombStatus;
        //炸弹的模型
        List<GameObject> m_lisBombs = new List<GameObject>();

        //炸弹爆炸特效模型
        List<GameObject> m_lisBombEff = new List<GameObject>();

        //记录炸弹到达目标后计数的帧
        Dictionary<int, int> m_dicBombFrame = new Dictionary<int, int>();
        //碰撞的范围
        int m_iCollisionRadius;
        //相撞的碰撞点
        CollisionPoint m_CollisionPoint = new CollisionPoint();

        public BY_SupportBomber()
        {
        }

        //大概往下飞300的时候丢炸弹
        static int m_iBoardZ = 7; //相对电炉y轴的位置
        /// <summary>
        /// Offsets of the three bombs from the target. GetBomb subtracts them from m_aimPos, so a y
        /// of -16 puts a bomb 16 units above the target and a z of 10 puts it 10 units lower on z.
        /// For seat 0 the x part is mirrored.
        /// </summary>
        static Vector3 m_bombOneOffset = new Vector3(-3.07f, -16, 10);
        static Vector3 m_bombTwoOffset = new Vector3(-2.73f, -16, 10.165f);
        static Vector3 m_bombThreeOffset = new Vector3(-2.62f, -16, 10.1f);

        /// <summary>
        /// Plane start points: seat 0 uses m_leftPos and every other seat m_rightPos; the two
        /// differ only in the sign of x.
        /// </summary>
        static Vector3 m_leftPos = new Vector3(-7.2f, -93, -8);
        static Vector3 m_rightPos = new Vector3(7.2f, -93, -8);

        //炸弹投放的帧数
        static int m_iThrowBombFrame = 1;
        //没个炸弹飞出去到停下来的总帧数,具体数据是根据第第一帧开始统计
        static Dictionary<int, int> m_iTotalDeadTimes = new Dictionary<int, int>();
        //销毁的帧数
        static int m_iDestroyFrame = 40;
        public override void SetSupportInfo(SupportGeneralInfo supportGeneralInfo, GameObject parent)
        {
            base.SetSupportInfo(supportGeneralInfo, parent);
            //设置转化后的目标区域范围
            m_iCollisionRadius = g_iCollisionRadius* Happy_BuYu.GlobalVO.BY_GlobalData.w_Screen / 1200;
            // m_lisBombEff is not cleared here but in Destroy. Destroy is the only place that sets
            // DESTROY, so it runs before the container pools and reuses this object.
            m_lisBombs.Clear();
            m_dicBombFrame.Clear();
            bombStatus = BombStatus.READY_DROP;
            m_iCurDestroyFrame = m_iDestroyFrame;
            // The target becomes a screen point through the main camera, the same pixel space used
            // by the circle test in CollisionObject.
            Vector3 dominatePosition = Camera.main.WorldToScreenPoint(supportGeneralInfo.position);
            m_CollisionPoint.x = (int)dominatePosition.x;
            m_CollisionPoint.y = (int)dominatePosition.y;
            m_type = BY_GameGlobalParam.SupportClassType.SUPPORT_BOMBER;
            m_body = GetPlane();
            m_body.SetActive(true);
            m_body.transform.parent = parent.transform;
            if (m_iPos == 0)
            {
                m_body.transform.localPosition = m_leftPos;
            }
            else
            {
                m_body.transform.localPosition = m_rightPos;
            }
            m_body.transform.LookAt(supportGeneralInfo.position);
            m_body.transform.localScale = new Vector3(3, 3, 3);

            bool canReach = false;
            //飞机的最终位置需要计算
            Vector2 pos = PokerUtil.CrossUtil.GetCrossPoint(new Vector2(m_body.transform.localPosition.x, m_body.transform.localPosition.z),
                new Vector2(m_aimPos.x, m_aimPos.z), new Vector2(1, m_iBoardZ), new Vector2(0, m_iBoardZ), ref canReach);
            Vector3 middleOffset = new Vector3(5.3f, -93, 6);
            if (canReach)
            {
                middleOffset = new Vector3(pos.x, -93, pos.y);
            }
            // The tween runs at speed 28 with linear easing, and this object, which implements
            // IMyTweenCallBack, is passed under myoncomplete.
            Hashtable planeTargs = new Hashtable();
            planeTargs.Add("speed", 28);
            planeTargs.Add("position", middleOffset);
            planeTargs.Add("myoncomplete", this);
            planeTargs.Add("easetype", iTween.EaseType.linear);
            iTween.MoveTo(m_body, planeTargs);

            if (m_bSelf)
            {
                PokerCommon.Music.MusicManage.PlayMusicByNum("by_flight");
            }
        }

        public override void Update()
        {
            base.Update();
            // m_iThrowBombFrame is 1, so the bombs appear on the first Update after setup; the
            // READY_DROP check keeps them from appearing again.
            if (m_iCurFrame == m_iThrowBombFrame && bombStatus == BombStatus.READY_DROP)
            {
                m_lisBombs.Add(GetBomb(1));
                m_lisBombs.Add(GetBomb(2));
                m_lisBombs.Add(GetBomb(3));
                bombStatus = BombStatus.DROPED;
                for (int i = 1; i <= 3; i++)
                {
                    // GetBomb fills the shared static m_iTotalDeadTimes the first time each index
                    // is built, so the three GetBomb calls must come before these reads.
                    m_dicBombFrame[i] = m_iTotalDeadTimes[i];
                }
                if (m_bSelf)
                {
                    MusicManage.PlayMusicByNum("by_bomb_1_0");
                }
            }
            if (bombStatus == BombStatus.DROPED)
            {
                for (int i = 1; i <= 3; i++)
                {
                    // A countdown below zero means that bomb has already exploded. Trace from 2: 2
                    // → 1, then 1 → 0 spawns the effect, then 0 → -1, and later calls skip it, so
                    // each bomb explodes once.
                    if (m_dicBombFrame[i] < 0)
                    {
                        continue;
                    }
                    else
                    {
                        m_dicBombFrame[i]--;
                    }
                    if (m_dicBombFrame[i] == 0)
                    {
                        GameObject bombEff = GetBombEff();
                        m_lisBombEff.Add(bombEff);
                        bombEff.SetActive(true);
                        bombEff.transform.parent = m_parent.transform;
                        // The effect is placed at the world position of the bomb's first child,
                        // read before the bomb object is destroyed.
                        bombEff.transform.position = m_lisBombs[i - 1].transform.GetChild(0).position;
                        GameObject.Destroy(m_lisBombs[i - 1]);
                    }
                }
                // Once three effects exist the bomber enters EXPLOSION, and the next
                // CollisionObject call does the damage check.
                if (m_lisBombEff.Count >= 3)
                {
                    bombStatus = BombStatus.EXPLOSION;
                }
            }
            if (bombStatus == BombStatus.COLLISIONED)
            {
                // Forty frames after the collision the support destroys itself, which lets the
                // container pool it.
                m_iCurDestroyFrame--;
                if (m_iCurDestroyFrame <= 0)
                {
                    Destroy();
                }
            }
        }

        /// <summary>
        /// Acts only in EXPLOSION and always leaves that state for COLLISIONED, so the damage check
        /// runs once per bomber. It returns true only when a request was sent.
        /// </summary>
        public override bool CollisionObject(List<BY_IBumped> bumpedObjs)
        {
            if (bombStatus != BombStatus.EXPLOSION)
            {
                return false;
            }
            //需要碰撞检测的只有本人的对象
            if (m_iPos != GDUtil.myPlay.m_iTableNumExtra)
            {
                bombStatus = BombStatus.COLLISIONED;
                return false;
            }
            //能命中的是鱼儿
            List<BY_IBumped> hitBumps = new List<BY_IBumped>();
            for (int i = 0; i < bumpedObjs.Count; i++)
            {
                // Fish are tested against a circle of m_iCollisionRadius pixels around the
                // target's screen point.
                if (BY_FishCollision.PtInCircle(bumpedObjs[i].GetCollision(), m_CollisionPoint, m_iCollisionRadius))
                {
                    hitBumps.Add(bumpedObjs[i]);
                }
            }
            //命中的鱼有可能超过30条，单方面减少30条
            int fishNum = hitBumps.Count;
            // The cap of 30 still fits the 5-bit count packed below. Only the first 30 hits, in
            // bumpedObjs order, are sent.
            if (fishNum > 30)
            {
                fishNum = 30;
            }
            BombFishReq bombFishReq = new BombFishReq();
            bombFishReq.cMsgType = 39;
            // Seat in the upper bits and fish count in the lower five: seat 2 with 12 fish gives 2
            // << 5 | 12 = 76.
            bombFishReq.cPosAndcNum = (byte)(((int)GDUtil.myPlay.m_iTableNumExtra) << 5 | fishNum);
            Debug.Log("bombFishReq:" + fishNum);
            bombFishReq.sPropId = (ushort)m_iPropId;
            bombFishReq.cShotId = (byte)(GDUtil.myPlay as BY_GamePlayerNode).GetShotMainID();
            // The payload is the request followed by one entry per listed fish, in hitBumps order.
            List<object> objs = new List<object>();
            objs.Add(bombFishReq);
            for (int i = 0; i < fishNum; i++)
            {
                UdpShotDeadFishInfoDef deadFish = new UdpShotDeadFishInfoDef();
                BY_FishBase fish = hitBumps[i] as BY_FishBase;
                deadFish.sFishType = (ushort)fish.m_iFishType;
                deadFish.iFishMainID = (uint)fish.m_iMainID;
                deadFish.cFishSubID = (byte)fish.m_iSubID;
                deadFish.cExtraInfo = 0;
                objs.Add(deadFish);
            }
            (GDUtil.myPlay as BY_GamePlayerNode).m_iCurExistsShot++;
            BY_GameGlobalParam globalParams = GDUtil.globalParams as BY_GameGlobalParam;
            DispatcherUtil.SendMsg(39, objs, globalParams.m_strFishChildKey);
            bombStatus = BombStatus.COLLISIONED;
            if (m_bSelf)
            {
                MusicManage.PlayMusicByNum("by_bomb_1");
            }
            return true;
        }

        /// <summary>
        /// Removes the plane through the base, then any bombs and effects still present. Entries
        /// already destroyed fail Unity's null check and are skipped, and the lists and countdowns
        /// are emptied for reuse.
        /// </summary>
        protected override void Destroy()
        {
            base.Destroy();
            //清除所有的物体
            for (int i = 0; i < m_lisBombs.Count; i++)
            {
                if (m_lisBombs[i] == null)
                {
                    continue;
                }
                GameObject.Destroy(m_lisBombs[i]);
            }
            m_lisBombs.Clear();
            for (int i = 0; i < m_lisBombEff.Count; i++)
            {
                if (m_lisBombEff[i] == null)
                {
                    continue;
                }
                GameObject.Destroy(m_lisBombEff[i]);
            }
            m_lisBombEff.Clear();
            m_dicBombFrame.Clear();
        }

        /// <summary>
        /// Destroys the plane and clears m_body, so the base Destroy later skips it.
        /// </summary>
        public void DoTweenCallBack(Hashtable hashParam)
        {
            GameObject.Destroy(m_body);
            m_body = null;
        }

        //飞机暂不需要用到缓存池了
        GameObject GetPlane()
        {
            // Only prop 303 has a plane prefab; any other id returns null.
            switch (m_iPropId)
            {
                //红蜘蛛
                case 303:
                    {
                        return GameObject.Instantiate(AssetUtil.GetAsset(0, "Game/zhiyuan/prefab/hongzhaji/hongzhaji", true)) as GameObject;
                    }

            }
            return null;
        }
        //获取炸弹
        GameObject GetBomb(int index)
        {
            string zhizhu = string.Empty;
            Vector3 dropPos = Vector3.zero;
            switch (m_iPropId)
            {
                //海盗船的红蜘蛛
                case 303:
                    {
                        zhizhu = "hongzhaji";
                        break;
                    }
            }
            // Indexes 1 to 3 pick the matching offset; any other index keeps a zero offset.
            switch (index)
            {
                case 1:
                    {
                        dropPos = m_bombOneOffset;
                        break;
                    }
                case 2:
                    {
                        dropPos = m_bombTwoOffset;
                        break;
                    }
                case 3:
                    {
                        dropPos = m_bombThreeOffset;
                        break;
                    }
            }
            Debug.Log("Game/zhiyuan/prefab/" + zhizhu + "/bomb" + index);
            GameObject bomb = GameObject.Instantiate(AssetUtil.GetAsset(0, "Game/zhiyuan/prefab/" + zhizhu + "/bomb" + index, true)) as GameObject;
            bomb.SetActive(true);
            bomb.transform.parent = m_parent.transform;
            // Seat 0 mirrors the bomb on x, so its position works out to target plus (offset.x,
            // -offset.y, -offset.z). For bomb one that gives target x - 3.07, y + 16, z - 10,
            // while other seats get target x + 3.07 for the same bomb. The smoke child lizi is
            // turned to -90 degrees on y to match.
            if (m_iPos == 0)
            {
                bomb.transform.localScale = new Vector3(-1, 1, 1);
                bomb.transform.position = m_aimPos - dropPos;
                bomb.transform.position += new Vector3(dropPos.x * 2, 0, 0);
                //烟雾粒子的偏移需要重新设置  
                Transform smog = PokerUtil.TransforUtil.GetBone("lizi", bomb.transform);
                if (smog != null)
                {
                    smog.localRotation = Quaternion.Euler(new Vector3(0, -90, 0));
                }
            }
            else
            {
                bomb.transform.localScale = new Vector3(1, 1, 1);
                bomb.transform.position = m_aimPos - dropPos;
            }
            //计算出飞到地上需要的帧数
            Animation anim = bomb.transform.GetComponentInChildren<Animation>();
            // The drop animation plays at 1.5 times speed, so the frame count divides the clip
            // length by 1.5 too. A 1.2 s clip with a FRAME_TIME of 40 ms would give 1200 / 40 /
            // 1.5 = 20 frames. The count is cached once per index in the static table and shared
            // by all bombers.
            anim["bomb" + index].speed = 1.5f;
            if (!m_iTotalDeadTimes.ContainsKey(index))
            {
                m_iTotalDeadTimes[index] = (int)(anim["bomb" + index].clip.length * 1000 / BY_GameGlobalParam.FRAME_TIME / 1.5f);
            }
            return bomb;
        }

        //获取爆炸的效果
        GameObject GetBombEff()
        {
            // As with the plane, only prop 303 has an effect prefab; other ids return null.
            switch (m_iPropId)
            {
                case 303:
                    {
                        return GameObject.Instantiate(AssetUtil.GetAsset(0, "Game/zhiyuan/prefab/hongzhaji/net_hongzhaji", true)) as GameObject;
                    }
            }
            return null;
        }
    }
}
