/*
 * A stationary target (bucket, drum and the like) placed in one of the fixed slots of m_position,
 * picked by the fish's track id. It lives for a frame count read from the table's special-life
 * data. SetFishInfo gives the target its own material copy and starts it fully transparent;
 * NormalUpdate counts down its life and fades it in by 0.1 alpha per frame, and FishOutBoardUpdate
 * fades it out before handing off to the base. Hits play a short "beaten0" clip. On death it hides
 * the body and shows a pooled death effect, which Destory returns to the pool.
 */
using Happy_BuYu.GlobalVO;
using PokerCommon.Util;
using PokerCommon.Music;
using UnityEngine;
using Happy_BuYu;

/// <summary>
/// 描述：宝箱 水桶 鼓 锅
/// </summary>
namespace Happy_BuYu.Game
{
    public class BY_Bucket : BY_FishBase
    {
        private const string KEY_NEW_SPEAK = "BY_BuckerNewSpeak";
        private Animation m_animation;
        private GameObject m_deadEffect;
        private GameObject m_effect;
        private string m_dead_effect_key;
        private GameObject m_appearEffect;
        /// <summary>
        /// Slot positions indexed by the track id. Index 0 is the origin and indexes 1 to 4 sit
        /// along y = -101; any other track id is out of range.
        /// </summary>
        public static Vector3[] m_position = new Vector3[]
        {
            Vector3.zero,
            new Vector3(-5.5f,-101,0),
            new Vector3(-1.5f, -101, 0),
            new Vector3(1.3f, -101, 0),
            new Vector3(5.5f, -101, 0)
        };

        //新玩家说话标记
        private static int m_newPlayerSpeak = -1;

        //model里预制内置位置
        int m_iPos;

        /// <summary>
        /// Combined with the fish type to form the pool key of the death effect.
        /// </summary>
        public const string BUCKET_DEAD_EFF_PATH = "Game/effect/fish/prefab/eff_dead_";

        public override bool SetFishInfo(FishGeneralInfo fishGeneralInfo)
        {
            // GetKey builds the prefab path from m_iPos, so m_iPos is assigned before the base
            // setup.
            m_iPos = fishGeneralInfo.iTrackID;
            base.SetFishInfo(fishGeneralInfo);
            m_bCycle = true;

            m_pFishBodyInfo.transform.localPosition = m_position[m_iPos];
            m_pFishBodyInfo.transform.rotation = Quaternion.Euler(Vector3.zero);

            BY_GameTableItem gameTableItem = (PokerCommon.Util.GDUtil.tableItem as BY_GameTableItem);

            // The dictionary indexer throws if the table has no special-life entry for this main
            // id.
            m_iExistFrames = gameTableItem.m_dicLogicSpeLife[(uint)m_iMainID].iFishLeftTime;

            m_effect = m_pFishBodyInfo.transform.FindChild("eff").gameObject;
            m_effect.SetActive(true);

            // Unity names instantiated materials with "(Clone)", so the copy is made only once.
            // The alpha changes below then affect only this target.
            if (!m_fishRender.material.name.Contains("Clone"))
            {
                m_fishRender.material = Instantiate(m_fishRender.material) as Material;
                m_orginMaterial = m_fishRender.material;
            }
            m_fishRender.material.color = new Color(1, 1, 1, 0f);

            m_bGoldFountain = true;
            m_dead_effect_key = BUCKET_DEAD_EFF_PATH + m_iFishType;
            //自己处理闪光效果
            m_appearEffect = m_pFishBodyInfo.transform.FindChild("eff_chuxian").gameObject;
            // Turning the object off and on again restarts the appear effect, even if it was
            // already active.
            m_appearEffect.SetActive(false);
            m_appearEffect.SetActive(true);

            BY_GamePlayerNode my = (PokerCommon.Util.GDUtil.myPlay as BY_GamePlayerNode);
            // Seats 2 and 3 see the board from the opposite side, so the body is mirrored on z.
            if (my.m_iDisplayPos == 2 || my.m_iDisplayPos == 3)
            {
                m_pFishBodyInfo.transform.localScale = new Vector3(1, 1, -1);
            }

            // Static and checked once per run. It becomes 1 if this user id already has the
            // PlayerPrefs key, otherwise 0, and the key is then written.
            if (m_newPlayerSpeak == -1)
            {
                if (PlayerPrefs.HasKey(KEY_NEW_SPEAK + BY_GlobalData.m_iUserId))
                {
                    m_newPlayerSpeak = 1;
                }
                else
                {
                    m_newPlayerSpeak = 0;
                    PlayerPrefs.SetInt(KEY_NEW_SPEAK + BY_GlobalData.m_iUserId, 1);
                    PlayerPrefs.Save();
                }
            }

            return true;
        }


        protected override void InitAnim()
        {
            // The animated child is named after the fish type, for example "1000".
            m_animation = m_pFishBodyInfo.transform.FindChild(m_iFishType + string.Empty).GetComponent<Animation>();
            m_animation.Stop();
        }

        public override void Hit()
        {
            // A rejected status change leaves the current animation untouched.
            if (!ChangeFishStatus(BY_FishBase.FishStatus.HIT_FISH_STATUS))
            {
                return;
            }
            HandleHit();
        }

        public override void HandleHit()
        {
            // Types with no entry get a default of 5 hit frames.
            if (!m_iTotalHitTimes.ContainsKey(m_iFishType))
            {
                m_iTotalHitTimes[m_iFishType] = 5;
            }
            m_iCurHitTime = 0;
            m_animation.Stop();
            m_animation.Play("beaten0");
            // Only types 1000 and 1001 have hit sounds; other types stay silent.
            switch (m_iFishType)
            {
                case 1000:
                    MusicManage.PlayMusicByNum("hit_bucket");
                    break;
                case 1001:
                    MusicManage.PlayMusicByNum("hit_drum");
                    break;
            }
        }

        public override void HitUpdate()
        {
            m_iCurHitTime++;
            // With the default of 5, the fifth HitUpdate call returns the target to normal and
            // stops the animation.
            if (m_iCurHitTime >= m_iTotalHitTimes[m_iFishType])
            {
                ChangeFishStatus(FishStatus.NORMAL_FISH_STATUS);
                m_animation.Stop();
                return;
            }
        }

        protected override string GetKey()
        {
            // For example, type 1000 in slot 2 gives "Game/fish/prefab/1000_2".
            return "Game/fish/prefab/" + m_iFishType + "_" + m_iPos;
        }

        protected override void NormalUpdate()
        {
            // Counts down the server's remaining life one frame per update. A value of 300 means
            // the target leaves on the 300th call.
            m_iExistFrames--;
            if (m_iExistFrames <= 0)
            {
                m_fishStatus = FishStatus.FISH_OUT_BOARD_STATUS;
                return;
            }

            // When the table clears the whole screen, the target leaves at once instead of waiting
            // out its life.
            if (m_bCycle && (GDUtil.tableItem as BY_GameTableItem).m_screenStatus == BY_GameTableItem.ScreenStatus.ALL_FISH_LEAVE)
            {
                m_fishStatus = FishStatus.FISH_OUT_BOARD_STATUS;
                return;
            }

            Color col = m_fishRender.material.color;
            // Fades in by 0.1 per frame, reaching full opacity after about ten frames from 0.
            if (m_fishRender.material.color.a < 1)
            {
                m_fishRender.material.color = new Color(col.r, col.g, col.b, col.a + 0.1f);
            }
        }

        public override void HandleDead(bool bMan, int iExtraMoney)
        {
            // The dead-frame counter restarts, and clearing both collision lists keeps further
            // shots from hitting the dying target.
            m_iCurDeadTime = 0;
            m_lisCollsion3dPoint.Clear();
            m_lisCollisionPoint.Clear();

            if (bMan)
            {
                // Drops are shown only when bMan is set.
                HandleDrop(iExtraMoney);
            }
            m_pFishBodyInfo.gameObject.SetActive(false);
            //处理特效
            m_deadEffect = BY_GameContain.Instance().GetGameObject(m_dead_effect_key);
            m_deadEffect.transform.parent = m_pFishBodyInfo.transform.parent;
            m_deadEffect.transform.localPosition = m_pFishBodyInfo.transform.localPosition;
            m_deadEffect.SetActive(true);
            // Writes the shared dead-time table, so this type's dead phase lasts 40 frames.
            BY_FishBase.m_iTotalDeadTimes[m_iFishType] = 40;
            m_effect.SetActive(false);

            //鱼死亡后直接关闭说话信息
            HandleSpeak(FishSpeakType.DEAD);
            if (m_curSpeakType != FishSpeakType.DEAD || m_curSpeakType != FishSpeakType.NONE)
            {
                // Resets the speech state and sends FISH_SPEAK_FINALY with the main and sub id, so
                // any speech shown for this target is closed.
                m_curSpeakType = FishSpeakType.NONE;
                m_iCurSpeakIndex = 0;
                InsideMsgUtil.SendInsideMsg(FISH_SPEAK_FINALY, new int[] { m_iMainID, m_iSubID }, (PokerCommon.Util.GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
            }

            m_appearEffect.SetActive(false);
        }

        protected override void FishOutBoardUpdate()
        {
            // Fades out by 0.1 per frame; the base leave handling runs only once alpha reaches 0.
            m_effect.SetActive(false);
            Color col = m_fishRender.material.color;
            m_fishRender.material.color = new Color(col.r, col.g, col.b, col.a - 0.1f);
            if (m_fishRender.material.color.a <= 0f)
            {
                base.FishOutBoardUpdate();
            }

            m_appearEffect.SetActive(false);
        }

        public override void Destory(bool isHide)
        {
            // Restores the animated child to unit scale before the object is reused.
            m_pFishBodyInfo.transform.FindChild(m_iFishType + string.Empty).transform.localScale = new Vector3(1, 1, 1);
            if (m_deadEffect != null)
            {
                // The death effect goes back to the pool under the same key it was taken with, and
                // the field is cleared so it is not returned twice.
                BY_GameContain.Instance().ReturnGameObject(m_dead_effect_key, m_deadEffect, isHide);
                m_deadEffect = null;
            }

            base.Destory(isHide);
        }

        /// <summary>
        /// Left empty, so special statuses neither apply to nor are removed from this target.
        /// </summary>
        public override void AddSpeStatus(BY_GameGlobalParam.FishSpeStatus speStatus)
        {
 
        }

        public override void RemoveSpeStatus(BY_GameGlobalParam.FishSpeStatus speStatus)
        {
 
        }
    }
}
