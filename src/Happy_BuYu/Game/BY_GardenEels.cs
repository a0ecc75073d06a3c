/*
 * Runs a garden eel that pops up at one of eleven fixed spots, idles, turns to shoot at a player's
 * gun, and after a lifetime from the game table plays a disappear clip before the base
 * out-of-board handling. SetFishInfo picks the spot from the track ID, hides the body and starts
 * the appear clip. NormalUpdate places and reveals the eel over its first two ticks and counts its
 * life down. HandleAttack aims and starts the shot clip, AttackUpdate fires on the 15th tick, and
 * FishOutBoardUpdate delays removal by the disappear clip's length.
 */
using System;
using UnityEngine;

namespace Happy_BuYu.Game
{
    public class BY_GardenEels : BY_FishBase
    {
        //出现时间
        private int m_iAppearTime = -1;

        //射击准备时间
        private const int m_iShotAppearTime = 15;

        /// <summary>
        /// Spawn spots in three groups, indexed by track ID minus one, so track IDs 1 to 11 are the
        /// valid ones.
        /// </summary>
        public static Vector3[] m_position = new Vector3[] {
            //第一行
            new Vector3(-4.01f,-98f,-0.18f),
            new Vector3(-3.22f,-98f,-0.91f),
            new Vector3(-4.54f,-98f,-1.05f),
            new Vector3(-3.93f,-98f,-1.53f),

            //第二行
            new Vector3(0.72f,-98f,0.62f),
            new Vector3(1.84f,-98f,0.36f),
            new Vector3(1.22f,-98f,1.39f),

            //第三行
            new Vector3(4.63f,-98f,0f),
            new Vector3(4.12f,-98f,-0.63f),
            new Vector3(5.35f,-98f,-0.59f),
            new Vector3(4.69f,-98f,-1.48f)
        };

        private int m_iPos = 0;

        private int m_iAttackTimes;
        private Vector3 m_v3AttackTarget=new Vector3();
        /// <summary>
        /// Tick counts that stay -1 until measured; they are static, so the first eel's clips set
        /// them for every eel regardless of fish type.
        /// </summary>
        private static int m_iAttackTimeMax = -1;
        private static int m_iAppearTimeMax = -1;

        private static int m_iDisAppearTimeMax = 0;
        private int m_iDisAppearTime;

        private int m_iAttackTarget;

        private int m_iShotID;
        private int m_iShotType;

        protected GameObject m_goFirePos;

        private int m_iMaxExistFrames;
        /// <summary>
        /// Stays true across reuse, so an instance picks its texture variant only once.
        /// </summary>
        private bool m_bSetTexture = false;

        public override bool SetFishInfo(FishGeneralInfo fishGeneralInfo)
        {
            m_iPos = fishGeneralInfo.iTrackID;

            base.SetFishInfo(fishGeneralInfo);

            m_bCycle = true;

            BY_GameTableItem item = PokerCommon.Util.GDUtil.tableItem as BY_GameTableItem;
            // Life in ticks from the game table's entry for this main ID; NormalUpdate counts
            // m_iExistFrames down from it.
            m_iMaxExistFrames = item.m_dicLogicSpeLife[(uint)m_iMainID].iFishLeftTime;
            m_iExistFrames = m_iMaxExistFrames;

            //获取鱼动画播放时间相关信息，并计算帧数
            if (m_iAttackTimeMax == -1)
            {
                // Clip seconds times 1000 over 50 gives 50 ms ticks, e.g. a 0.9 s clip is 18
                // ticks.
                m_iAttackTimeMax = (int)(BY_FishContain.m_animManage.GetAnimTime(this, BY_FishAnimManage.actNameArr_FishAniAct[(int)BY_FishAnimManage.FishAniAct.CommonShot]) * 1000/50f);
                m_iAppearTimeMax = (int)(BY_FishContain.m_animManage.GetAnimTime(this, BY_FishAnimManage.actNameArr_FishAniAct[(int)BY_FishAnimManage.FishAniAct.FishAppear]) * 1000 / 50f);
                m_iDisAppearTimeMax = (int)(BY_FishContain.m_animManage.GetAnimTime(this, BY_FishAnimManage.actNameArr_FishAniAct[(int)BY_FishAnimManage.FishAniAct.FishDisAppear]) * 1000 / 50f);
            }

            m_iAppearTime = m_iAppearTimeMax;

            m_iDisAppearTime = m_iDisAppearTimeMax;

            BY_FishContain.m_animManage.Play(this, BY_FishAnimManage.actNameArr_FishAniAct[(int)BY_FishAnimManage.FishAniAct.FishAppear]);

            m_iAttackTarget = 0;

            m_iShotID = 0;
            m_iShotType = 0;

            //找到发子弹的位置
            if (m_goFirePos == null)
            {
                m_goFirePos = new GameObject("firePos");
                m_goFirePos.transform.parent = m_pFishBodyInfo.transform;
                m_goFirePos.transform.localPosition = new Vector3(-0.03f,1.656f,1.73f);
            }
            // Hidden until NormalUpdate's second tick, after the body has been moved to its spot.
            m_pFishBodyInfo.SetActive(false);

            if(!m_bSetTexture)
            {
                m_bSetTexture = true;

               // r is 0, 1 or 2: 0 keeps the current texture, otherwise the fish type plus _1 or
               // _2 is loaded, e.g. type 12 with r 2 gives Game/fish/Texture/12_2.
               int r = UnityEngine.Random.Range(0,3);
               if (r > 0)
               {
                   string path = string.Format("{0}{1}{2}","Game/fish/Texture/",m_iFishType,"_"+r);
                   m_fishRender.material.mainTexture = GameObject.Instantiate(PokerCommon.Util.AssetUtil.GetAsset((int)GameGlobal.GameId.BUYU_GAME, path, true)) as Texture2D;
               }
            }
            
            return true;
        }

        protected override void InitAnim()
        {
            if (m_pAnimation == null)
            {
                // Taken from the body child named by the fish type and kept for later setups.
                m_pAnimation = m_pFishBodyInfo.transform.FindChild(m_iFishType + string.Empty).GetComponent<Animation>();
            }

            BY_FishContain.m_animManage.Register(this, OnPlayedCallBackFishAni);

            //播放整体游动动画,速度1，change回调里面设置速度
            ChangeSpeed(1);
            BY_FishContain.m_animManage.ChangeSpeed(this, 1);
        }

        protected override void HandleAttack(int iTarget, int iShotId, int iShotType)
        {
            // Seat index mapped to display position, which indexes the gun positions shared from
            // BY_GaintAttackFish.
            m_iAttackTarget = (PokerCommon.Util.GDUtil.tableItem.m_ArrSPlayers[iTarget] as BY_GamePlayerNode).m_iDisplayPos;
            m_v3AttackTarget.x = BY_GaintAttackFish.m_AttackGunPos[m_iAttackTarget].x;
            // Keeping the eel's own height makes LookAt turn it only about the vertical axis;
            // ShotBullet still aims the bullet at the full gun position.
            m_v3AttackTarget.y = m_pFishBodyInfo.transform.position.y;
            m_v3AttackTarget.z = BY_GaintAttackFish.m_AttackGunPos[m_iAttackTarget].z;

            m_pFishBodyInfo.transform.LookAt(m_v3AttackTarget);

            BY_FishContain.m_animManage.Play(this, BY_FishAnimManage.actNameArr_FishAniAct[(int)BY_FishAnimManage.FishAniAct.CommonShot]);

            m_iAttackTimes = 0;
            m_iShotID = iShotId;
            m_iShotType = iShotType;
        }

        protected override void AttackUpdate()
        {
            m_iAttackTimes++;
            if (m_iAttackTimes == m_iShotAppearTime)
            {
                ShotBullet();
            }
            // After the shot clip the eel idles and turns back to 180 degrees, the heading it was
            // given when placed.
            if (m_iAttackTimes >= m_iAttackTimeMax)
            {
                m_fishStatus = FishStatus.NORMAL_FISH_STATUS;
                BY_FishContain.m_animManage.Play(this, BY_FishAnimManage.actNameArr_FishAniAct[(int)BY_FishAnimManage.FishAniAct.CommonIdle]);
                m_pFishBodyInfo.transform.rotation = Quaternion.Euler(new Vector3(0f,180f,0f));
            }
        }

        private void ShotBullet()
        {
            //记录鱼发子弹运动方向
            FishShotGeneralInfo shotGeneral = BY_GameContain.Instance().GetIdleFishShotGeneral();

            shotGeneral.targetPosition = BY_GaintAttackFish.m_AttackGunPos[m_iAttackTarget];
            shotGeneral.iShotID = m_iShotID;
            shotGeneral.iShotType = (BY_GameGlobalParam.FishShotClassType)m_iShotType;
            shotGeneral.position = m_goFirePos.transform.position;

            shotGeneral.iFishType = m_iFishType;
            shotGeneral.iMainID = m_iMainID;
            shotGeneral.iSubID = m_iSubID;
            shotGeneral.iTarget = m_iAttackTarget;

            BY_GameContain.Instance().AddFishShotGeneralInfo(shotGeneral);
        }

        protected override void NormalUpdate()
        {
            //出现动画播放完后切换动画
            if (m_iAppearTime >= 0)
            {
                if (m_iAppearTime == 0)
                {
                    BY_FishContain.m_animManage.Play(this, BY_FishAnimManage.actNameArr_FishAniAct[(int)BY_FishAnimManage.FishAniAct.CommonIdle]);
                }
                m_iAppearTime--;
            }

            //生命周期结束，退出屏幕外
            m_iExistFrames--;
            // First tick after setup: move to the chosen spot and face 180 degrees while still
            // hidden; the second tick shows the body.
            if (m_iMaxExistFrames - 1 == m_iExistFrames)
            {
                m_pFishBodyInfo.transform.localPosition = m_position[m_iPos-1];
                m_pFishBodyInfo.transform.rotation = Quaternion.Euler(new Vector3(0f,180f,0f));
            }
            else if (m_iMaxExistFrames - 2 == m_iExistFrames)
            {
                m_pFishBodyInfo.SetActive(true);
            }
            else if (m_iExistFrames <= 0)
            {
                m_fishStatus = FishStatus.FISH_OUT_BOARD_STATUS;
                return;
            }
        }
        protected override void FishOutBoardUpdate()
        {
            m_iDisAppearTime--;
            // True only on the first call, since the counter starts at the full length; with 30
            // the disappear clip starts on call 1 and the base handling runs from call 30 on.
            if (m_iDisAppearTime == m_iDisAppearTimeMax-1)
            {
                BY_FishContain.m_animManage.Play(this, BY_FishAnimManage.actNameArr_FishAniAct[(int)BY_FishAnimManage.FishAniAct.FishDisAppear]);
            }
            if (m_iDisAppearTime <= 0)
            {
                base.FishOutBoardUpdate();
            }
        }
    }
}
