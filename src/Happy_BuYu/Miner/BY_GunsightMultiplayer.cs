/*
 * Picks the fish a robot-controlled hook would catch in multiplayer mode, adding robot logic on
 * top of the shared hook base. ComputeCollisionPoint keeps the robot's lisCollisionPoint as
 * screen-space points. RobotLaunchHook reads that list and moves it along rotateAngle to six
 * preset depths. At each depth it tests the moved points against where each common fish on the
 * matching layer will be when the hook gets there. The other overrides only forward to the base
 * class, so non-robot hooks behave as the base does.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PokerCommon;
using PokerCommon.Music;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Game;
using Happy_BuYu.Lobby;

namespace Happy_BuYu.Miner
{
    public class BY_GunsightMultiplayer : BY_HookBase
    {
        private const string TAG = "BY_GunsightMultiplayer ";

        public BY_GunsightMultiplayer()
        {

        }

        public override void Init(bool isSelf, byte posIndex)
        {
            base.Init(isSelf, posIndex);
        }

        protected override void HookBackShip()
        {
            base.HookBackShip();
        }

        protected override void GraspFish(Vector3 fish2D)
        {
            base.GraspFish(fish2D);
        }

        protected override void GolliderIng()
        {
            base.GolliderIng();
        }

        public override void SetRobot(bool isRobot, byte abilityType)
        {
            base.SetRobot(isRobot, abilityType);
        }

        /// <summary>
        /// For robots, the first call fills lisCollisionPoint with the screen positions of the 3D
        /// anchors. Later calls overwrite the same entries in place: anchor 0 moves right by 33,
        /// anchor 1 left by 33, anchor 2 up by 28 and anchor 3 down by 28, and anchors past index 3
        /// keep their raw position. Example: anchor 0 at screen (500, 300) is stored as (533, 300)
        /// on every call after the first.
        /// </summary>
        protected override void ComputeCollisionPoint()
        {
            //机器人用固定的碰撞点 钩子出现时不会变
            if (robot == true)
            {
                // An empty list marks the first call, when entries must be created, because the
                // index writes below need existing elements.
                bool bAdd = (lisCollisionPoint.Count == 0) ? true : false;
                for (int i = 0; i < lisCollsion3dPoint.Count; i++)
                {
                    Vector3 vPos2D = MyRoot.self.camera_UI_Info.WorldToScreenPoint(lisCollsion3dPoint[i].position);
                    if (bAdd == true)
                    {
                        lisCollisionPoint.Add(new CollisionPoint((int)vPos2D.x, (int)vPos2D.y));
                        continue;
                    }
                    if (i == 0)
                    {
                        vPos2D.x += 33;
                    }
                    else if (i == 1)
                    {
                        vPos2D.x -= 33;
                    }
                    else if (i == 2)
                    {
                        vPos2D.y += 28;
                    }
                    else if (i == 3)
                    {
                        vPos2D.y -= 28;
                    }
                    lisCollisionPoint[i].x = (int)vPos2D.x;
                    lisCollisionPoint[i].y = (int)vPos2D.y;
                }

            }
            else
            {
                base.ComputeCollisionPoint();
            }
        }

        /// <summary>
        /// 机器人抓捕鱼
        /// </summary>
        public BY_MinerFishBase RobotLaunchHook()
        {
            //使用基准碰撞点，与同层的鱼碰撞点进行碰撞检测
            if (lisCollisionPoint.Count <= 0)
            {
                // Without base points there is nothing to move, so no fish is picked.
                return null;
            }
            //机器人钩子下移Y轴偏移量数组
            int[] transDistanceArr = new int[] { 86, 16, -54, -124, -194, -304};

            // This is the same list object as lisCollisionPoint, and the loop only reads it. Each
            // pass moves every base point by one shared offset, so the hook's shape is kept, and
            // pass i targets fish layer i+1.
            List<CollisionPoint> lisJQDHPoint = lisCollisionPoint;
            for (byte i = 0; i < transDistanceArr.Length; i++)
            {
                //机器人要在自己视觉区域内牵到目标鱼
                transDistanceArr[i] += BY_GlobalData.h_Screen / 2;
                List<CollisionPoint> lisJQDHNextPoint = new List<CollisionPoint>();
                List<CollisionPoint> lisNextPoint = new List<CollisionPoint>();
                float disY = 0;
                float disX = 0;
                float time = 0;
                //最后移动的距离
                for (byte j = 0; j < lisJQDHPoint.Count; j++)
                {
                    // The offset is worked out once, from point 0, and reused for every point. The
                    // hook moving at rotateAngle covers |disY / cos| along its path, and disX is
                    // that length times sin. Example: rotateAngle 30 and disY -100 give 115.5 and
                    // disX 57.7, stored as 57 after the int cast.
                    if (j == 0)
                    {
                        //下移Y轴坐标偏移量
                        disY = transDistanceArr[i] - lisJQDHPoint[j].y;
                        //钩子的平均速度
                        double aa = Math.Abs(disY / Math.Cos(Math.PI * (rotateAngle / 180f)));
                        //X轴坐标偏移量
                        disX = (float)(aa * Math.Sin(Math.PI * (rotateAngle / 180f)));
                    }
                    //机器人自己移动的钩子碰撞点
                    lisJQDHNextPoint.Add(new CollisionPoint((int)disX + lisJQDHPoint[j].x, (int)disY + lisJQDHPoint[j].y));
                    // Travel time counts whole dragSpeed steps at 0.033 seconds each. Example: a
                    // 200-unit move with dragSpeed 10 is 20 steps, so time is 0.66, and any part
                    // step is dropped by the int cast.
                    if (j == 0)
                    {
                        //计算两点距离
                        float dist = Vector3.Distance(new Vector3(lisJQDHPoint[j].x, lisJQDHPoint[j].y, 0), new Vector3(lisJQDHNextPoint[j].x, lisJQDHNextPoint[j].y, 0));
                        //钩子移动速度
                        //钩子走完一段距离所需的时间
                        time = (int)(dist / dragSpeed) * 0.033f;
                    }
                    else if (j == 1)
                    {
                        // A plus shape of five points around the moved point 1 (the centre, ±33 on
                        // x, ±28 on y) repeats the anchor offsets for a second hit test.
                        CollisionPoint newPos = lisJQDHNextPoint[j];
                        lisNextPoint.Add(newPos);
                        lisNextPoint.Add(new CollisionPoint(newPos.x + 33, newPos.y));
                        lisNextPoint.Add(new CollisionPoint(newPos.x - 33, newPos.y));
                        lisNextPoint.Add(new CollisionPoint(newPos.x, newPos.y + 28));
                        lisNextPoint.Add(new CollisionPoint(newPos.x, newPos.y - 28));
                    }
                }
                //获取钩子层的鱼
                BY_MinerFishBase[] arrHookLayerFish = BY_MinerGame.GetInstance().fishManage.GetFishByLayer((byte)(i + 1));
                if (arrHookLayerFish == null)
                {
                    continue;
                }
                //遍历钩子层鱼群
                for (byte k = 0; arrHookLayerFish != null && k < arrHookLayerFish.Length; k++)
                {
                    List<CollisionPoint> lisCurHookLayerCollision = arrHookLayerFish[k].GetCollision();
                    List<CollisionPoint> lisCurHookLayerNextPoint = new List<CollisionPoint>();
                    // Only common fish are candidates. A fish whose remaining distance to
                    // v3_NextPos is not greater than time * swimSpeed would stop before the hook
                    // arrives, so it is skipped.
                    if (arrHookLayerFish[k].fishBreed == BY_MinerFishBase.TYPE_MinerFishBreed.TYPE_CommonFish)
                    {
                        float length = Vector3.Distance(arrHookLayerFish[k].m_pFishBodyInfo.transform.position, arrHookLayerFish[k].v3_NextPos);
                        if (length > time * arrHookLayerFish[k].swimSpeed)
                        {
                            // The fish's position after time seconds is predicted along its
                            // direction to v3_NextPos and scaled by CHANGE_SCALE. Example:
                            // direction (1, 0), time 0.66, swimSpeed 100 and CHANGE_SCALE 2 add 33
                            // to every x.
                            Vector3 v3 = arrHookLayerFish[k].v3_NextPos - arrHookLayerFish[k].m_pFishBodyInfo.transform.position;
                            v3.Normalize();
                            Vector3 v3Lenght = v3 * time * arrHookLayerFish[k].swimSpeed;
                            for (byte c = 0; c < lisCurHookLayerCollision.Count; c++)
                            {
                                lisCurHookLayerCollision[c].x += (int)(v3Lenght.x / BY_GoldenMinerData.CHANGE_SCALE);
                                lisCurHookLayerCollision[c].y += (int)(v3Lenght.y / BY_GoldenMinerData.CHANGE_SCALE);
                                if (c == 1)
                                {
                                    lisCurHookLayerNextPoint.Add(lisCurHookLayerCollision[c]);
                                    CollisionPoint newPos = lisCurHookLayerCollision[c];
                                    // The fish's plus shape is uneven: right width-10 against left
                                    // width+10, and up height-10 against down height+10.
                                    lisCurHookLayerNextPoint.Add(new CollisionPoint(newPos.x + (arrHookLayerFish[k].CollisionWidth - 10), newPos.y));
                                    lisCurHookLayerNextPoint.Add(new CollisionPoint(newPos.x - (arrHookLayerFish[k].CollisionWidth + 10), newPos.y));
                                    lisCurHookLayerNextPoint.Add(new CollisionPoint(newPos.x, newPos.y + (arrHookLayerFish[k].CollisionHeight - 10)));
                                    lisCurHookLayerNextPoint.Add(new CollisionPoint(newPos.x, newPos.y - (arrHookLayerFish[k].CollisionHeight + 10)));
                                }
                            }
                        }
                        else
                        {
                            continue;
                        }
                    }
                    else
                    {
                        continue;
                    }
                    //如果发生碰撞，返回碰撞的鱼
                    if (BY_FishCollision.OccurCollision(lisCurHookLayerCollision, lisJQDHNextPoint) || BY_FishCollision.OccurCollision(lisCurHookLayerNextPoint, lisNextPoint))
                    {
                        return arrHookLayerFish[k];
                    }
                    // Range(0, 100) gives 0 to 99, so 60 to 99 picks this fish even without a hit,
                    // a 40 percent chance for each candidate checked. Null comes back only when
                    // every candidate misses both tests and the roll.
                    if (UnityEngine.Random.Range(0, 100) >= 60)
                    {
                        return arrHookLayerFish[k];
                    }
                }
            }
            return null;
        }

        public override void Reset()
        {
            base.Reset();
        }
    }
}
