/*
 * Plays a fish attack that fires a volley of nine shots at one seat's gun, releasing them one by
 * one over successive Update calls. SetShotInfo builds parallel per-shot lists of start and target
 * points, shot and net objects, explosion counters and visibility flags. Shot 0 reuses the base
 * class's body and net, and the other shots come from the BY_GameContain pool. Update moves each
 * visible shot forward until it nears its target or leaves the screen, shows each net for
 * m_iExplosionFrame frames, and calls Destroy once every shot has finished.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using PokerCommon.Util;
using Happy_BuYu.GlobalVO;

namespace Happy_BuYu.Game
{
    public class BY_SeahorseConShot : BY_FishShotBase
    {
        /// <summary>
        /// Alternating sideways offsets: even-numbered shots start and aim 0.3 to the right,
        /// odd-numbered shots 0.3 to the left.
        /// </summary>
        private static Vector3[] v3BulletOffset = new Vector3[] { new Vector3(0.3f, 0f, 0f), new Vector3(-0.3f, 0f, 0f) };
        List<GameObject> m_allShots = new List<GameObject>();//小马连发时候，是发射的小鱼的个数，共m_iBulletNum个
        public List<Vector3> lisFireFromPos = new List<Vector3>();//发射的源头
        public List<Vector3> lisFireToPos = new List<Vector3>();//发射的目标,得设置大一些，发射的时候会达到的位置
        List<GameObject> m_allNets = new List<GameObject>();//每个小鱼都有自己的Net
        /// <summary>
        /// Per shot: -1 while flying, then counts from 0 toward m_iExplosionFrame while its net
        /// shows; reaching m_iExplosionFrame means finished.
        /// </summary>
        List<int> m_lisCurExplosionFrame = new List<int>();
        List<bool> m_lisCurShowBullet = new List<bool>();
        private int m_iCurTime = 0;//当前时间
        private int m_iBulletInteral = 3;//间隔
        private int m_iBulletNum = 9;//最大的发射数
        private int m_iFinishNum = 0;//完成了的
        private float m_iDisToGunExplo = 2.1f;//距离这个么近，就爆炸了
        private int m_iCurBulletIndex = 0;//目前进行到了的索引
        private bool m_bExplored = false;//是否已经爆炸过了
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="fishShotGeneral"></param>
        /// <param name="parent"></param>
        override public void SetShotInfo(FishShotGeneralInfo fishShotGeneral, GameObject parent)
        {
            base.SetShotInfo(fishShotGeneral, parent);
            lisFireFromPos.Clear();
            lisFireToPos.Clear();
            for (int i = 0; i < 9; i++)
            {
                lisFireFromPos.Add(fishShotGeneral.position + v3BulletOffset[i%2]);
                lisFireToPos.Add(fishShotGeneral.targetPosition + v3BulletOffset[i%2]);
            }
            m_iBulletNum = lisFireFromPos.Count;
            // Shot 0 reuses the base body and net and is marked shown at once; shots 1 to 8 come
            // from the pool and are revealed later by Update.
            m_allShots.Add(m_body);
            m_body.transform.position = lisFireFromPos[0];
            m_allNets.Add(m_explosionBody);
            m_lisCurExplosionFrame.Add(-1);
            m_lisCurShowBullet.Add(true);

            for (int i = 1; i < this.m_iBulletNum; i++)
            {
                GameObject shot = BY_GameContain.Instance().GetGameObject(m_shotKey);
                shot.transform.position = lisFireFromPos[i];
                shot.transform.parent = parent.transform;
                shot.transform.LookAt(lisFireToPos[i]);
                m_allShots.Add(shot);
                m_lisCurExplosionFrame.Add(-1);
                m_lisCurShowBullet.Add(false);
      
                GameObject net = BY_GameContain.Instance().GetGameObject(m_netKey);
                net.transform.parent = parent.transform;
                m_allNets.Add(net);
            }

            m_type = BY_GameGlobalParam.FishShotClassType.FISH_SEAHORSE_CON_ATTCK;//类型--小马群攻
            m_iFinishNum = 0;
            // Starting at interval - 1 makes the first Update reach 3, which releases shot 1 at
            // once. Shot k is then released on Update 3k - 2, so shot 8 appears on the 22nd
            // Update.
            m_iCurTime = m_iBulletInteral-1;
            m_iCurBulletIndex= 1;
            m_fSpeed = 0.5f;
            m_bExplored = false;
        }

        override public void Update()
        {
            m_iCurTime++;
            if (m_iCurBulletIndex < m_iBulletNum)
            {
                if (m_iCurTime % m_iBulletInteral == 0)
                {
                    this.m_allShots[m_iCurBulletIndex].SetActive(true);
                    this.m_lisCurShowBullet[m_iCurBulletIndex] = true;
                    m_iCurBulletIndex++;
                }
            }

            BY_GameTableItem gameTableItem = GDUtil.tableItem as BY_GameTableItem;
            for (int i = 0; i < m_iBulletNum; i++)
            {
                if (!m_lisCurShowBullet[i])
                {
                    continue;
                }
                if (m_lisCurExplosionFrame[i] == -1)
                {
                    //-1代表没有爆炸，继续飞行
                    bool isExploded = false;
                    // Shots explode only when the target seat is occupied; otherwise they keep
                    // flying until they leave the screen.
                    if (gameTableItem.m_arrPlayerSIndex[m_iTarget]!=-1)
                    {
                        float dis = Vector3.Distance(m_allShots[i].transform.position, lisFireToPos[i]);
                        if (dis < m_iDisToGunExplo)
                        {
                            //已经快达到预定位置了
                            Explosion(i, m_iTarget);
                            isExploded = true;
                        }
                    }
                    if (!isExploded)
                    {
                        //飞行
                        m_allShots[i].transform.Translate(Vector3.forward * m_fSpeed);
                        // Screen bounds are x from -10 to 10 and z from -10 to 8; a shot that
                        // leaves them goes straight to the finished state without showing a net.
                        if (m_allShots[i].transform.position.x < -10
                            || m_allShots[i].transform.position.x > 10
                            || m_allShots[i].transform.position.z < -10
                            || m_allShots[i].transform.position.z > 8)
                        {
                            //出屏幕了，结束
                            m_iFinishNum++;
                            m_lisCurExplosionFrame[i] = this.m_iExplosionFrame;
                        }
                    }
                   
                }
                else if (m_lisCurExplosionFrame[i] < this.m_iExplosionFrame)
                {
                    // Each shot adds exactly one to m_iFinishNum, either here or when it leaves
                    // the screen, so the total reaches m_iBulletNum only when all nine are done.
                    m_lisCurExplosionFrame[i]++;
                    if (m_lisCurExplosionFrame[i] >= this.m_iExplosionFrame)
                    {
                        m_allNets[i].SetActive(false);
                        m_iFinishNum++;
                    }
                }
            }
            if (m_iFinishNum >= m_iBulletNum)
            {
                Destroy();
            }
        }

        private void Explosion(int index, int target)
        {
            m_allShots[index].SetActive(false);
            m_lisCurExplosionFrame[index] = 0;
            m_allNets[index].SetActive(true);
            // The net is placed at the target seat's attack position, not where the shot stopped.
            m_allNets[index].transform.position = BY_GaintAttackFish.m_AttackGunPos[target];

            BY_GamePlayerNode my_self = GDUtil.myPlay as BY_GamePlayerNode;
            // Hits are reported only when the target is the local player's display position, and
            // only for even indices, so 5 of the 9 shots (0, 2, 4, 6, 8) send message 32.
            if (target == my_self.m_iDisplayPos && index % 2 == 0)
            {
                FishShotHitGunDef msg = new FishShotHitGunDef();
                msg.cMsgType = 32;
                msg.cShotID = (byte)m_iShotId;
                msg.cIndex = (byte)index;
                DispatcherUtil.SendMsg(32, msg, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
            }

            //爆炸音效，只播放一次
            if (!this.m_bExplored)
            {
                this.m_bExplored = true;
                InsideMsgUtil.SendInsideMsg(FISH_SHOT_EXPLOR, m_iFishType, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
            }

        }

        override public void Destroy()
        {
            foreach (GameObject shot in m_allShots)
            {
                // m_body is element 0 of m_allShots, so it also returns to the pool here before
                // the field is cleared.
                BY_GameContain.Instance().ReturnGameObject(m_shotKey, shot, true);
            }
            m_allShots.Clear();
            m_body = null;

            foreach (GameObject net in m_allNets)
            {
                BY_GameContain.Instance().ReturnGameObject(m_netKey, net, true);
            }
            m_allNets.Clear();
            m_lisCurExplosionFrame.Clear();
            m_lisCurShowBullet.Clear();

            m_explosionBody = null;
            m_status = FishShotStatus.DESTROY;
        }
    }
}
