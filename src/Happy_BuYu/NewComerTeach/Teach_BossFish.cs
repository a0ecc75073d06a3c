/*
 * Defines the teaching-mode boss fish on top of Teach_FishBase. Setup puts it in enter-screen
 * status with the enter animation and, once per fish type, stores the frame lengths of its enter,
 * speak, attack and call animations in static dictionaries. While entering, a frame counter runs
 * until the enter length is reached. The boss then goes to normal status when there is no story,
 * or to the speak animation when there is one, and SPEAK_START is sent in both cases. The call and
 * final-speech paths also return the boss to normal status with animation 0.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PokerCommon.Util;
using Happy_BuYu.Game;
using Happy_BuYus.Util;

namespace Happy_BuYu.NewComerTeach
{
    /**
    * @brief Boss类型的鱼
    */
    public class Teach_BossFish : Teach_FishBase
    {
        /// <summary>
        /// EnterScreenUpdate handles only ENTER and CHANGE; while in SPEAK it does nothing until
        /// HandleBossSpeakFinal sets normal status.
        /// </summary>
        public enum EnterScreenStatus
        {
            ENTER = 0,   //直接进来
            SPEAK,       //Boss进来后说话
            CHANGE,      //Boss进来后改变关卡背景
        }
        /// <summary>
        /// These counters go up by one per update, so they count frames, like the lengths stored
        /// below.
        /// </summary>
        protected int m_iEnterTime;      //鱼进来的耗时
        protected int m_iAttackTime;      //鱼攻击的耗时
        protected int m_iSpeakTime;      //鱼出来说话的时间
        protected int m_iCallTime; //出来鱼儿的时间
        protected int m_iStoryId;
        protected EnterScreenStatus m_enterScreenStatus;
        protected UnityEngine.Vector3 m_fishRotation = new UnityEngine.Vector3(0, 180, 0);  //Boss鱼的第一渲染的角度
        public const string SPEAK_START = "speakStart";

        //下面几个数值按鱼类型存储了各个动画的时间数据大小
        public static Dictionary<int, int> m_iEnterScreenTimeMax = new Dictionary<int, int>();
        public static Dictionary<int, int> m_iSpeakTimeMax = new Dictionary<int, int>();
        public static Dictionary<int, int> m_iCallTimeMax = new Dictionary<int, int>();
        public static Dictionary<int, int> m_iAttackTimeMax = new Dictionary<int, int>();

        public override bool SetFishInfo(FishGeneralInfo fishGeneralInfo)
        {
            if (!base.SetFishInfo(fishGeneralInfo))
            {
                return false;
            }
            m_iEnterTime = 0;
            m_iAttackTime = 0;
            m_iSpeakTime = 0;
            m_iCallTime = 0;
            // Story ID taken from the last boss creation info on the global table item; 0 means
            // the boss has no story.
            m_iStoryId = (GDUtil.tableItem as BY_GameTableItem).m_lastBossCreateInfo.cStoryId;
            m_fishStatus = FishStatus.ENTER_SCREEN_STATUS;
            m_enterScreenStatus = EnterScreenStatus.ENTER;
            m_pFishBodyInfo.transform.localRotation = UnityEngine.Quaternion.Euler(m_fishRotation);
            Teach_FishContain.m_animManage.Play(this, Teach_FishAnimManage.actNameArr_FishAniAct[9]);
            // All four dictionaries are filled together, so checking only the enter dictionary is
            // enough to skip the rest.
            if (!m_iEnterScreenTimeMax.ContainsKey(m_iFishType))
            {
            // Each length is the clip time doubled and converted to frames: clip seconds × 2 ×
            // 1000 / FRAME_TIME. For example, a 1.5 s clip with FRAME_TIME 50 gives 1.5 × 2 × 1000
            // / 50 = 60 frames.
            m_iEnterScreenTimeMax[m_iFishType] = (int)(Teach_FishContain.m_animManage.GetAnimTime(this, Teach_FishAnimManage.actNameArr_FishAniAct[9]) * 2 * 1000 / BY_GameGlobalParam.FRAME_TIME);
            m_iSpeakTimeMax[m_iFishType] = (int)(Teach_FishContain.m_animManage.GetAnimTime(this, Teach_FishAnimManage.actNameArr_FishAniAct[13]) * 2 * 1000 / BY_GameGlobalParam.FRAME_TIME);
            m_iAttackTimeMax[m_iFishType] = (int)(Teach_FishContain.m_animManage.GetAnimTime(this, Teach_FishAnimManage.actNameArr_FishAniAct[6]) * 2 * 1000 / BY_GameGlobalParam.FRAME_TIME);
            m_iCallTimeMax[m_iFishType] = (int)(Teach_FishContain.m_animManage.GetAnimTime(this, Teach_FishAnimManage.actNameArr_FishAniAct[14]) * 2 * 1000 / BY_GameGlobalParam.FRAME_TIME);
            }
            return true;
        }
        protected override GameObject GetFishBody()
        {
            return UnityEngine.Object.Instantiate(AssetUtil.GetAsset(AssetType.ASSET_TYPE_TXT, m_key, true)) as GameObject;
        }

        protected override void DisplayAppearEffect()
        {
        }

        protected override void NormalUpdate()
        {
            base.NormalUpdate();
            // Overwrites whatever rotation the base update left, so the body keeps the fixed boss
            // angle.
            m_pFishBodyInfo.transform.localRotation = UnityEngine.Quaternion.Euler(m_fishRotation);
        }

        protected override void HandleCall()
        {
            Teach_FishContain.m_animManage.Play(this, Teach_FishAnimManage.actNameArr_FishAniAct[14]);
            // Restarts the counter that CallFishUpdate compares with this type's call length.
            m_iCallTime = 0;
        }

        /**
        * @brief 处理Boss适合说最后一句话
        */
        public virtual void HandleBossSpeakFinal()
        {
            m_fishStatus = FishStatus.NORMAL_FISH_STATUS;
            Teach_FishContain.m_animManage.Play(this, Teach_FishAnimManage.actNameArr_FishAniAct[0]);
        }

        //处理召唤类型
        protected override void CallFishUpdate()
        {
            m_iCallTime++;
            // Uses the indexer directly; the entry exists because SetFishInfo filled it for this
            // fish type.
            if (m_iCallTime >= m_iCallTimeMax[m_iFishType])
            {
                Teach_FishContain.m_animManage.Play(this, Teach_FishAnimManage.actNameArr_FishAniAct[0]);
                m_fishStatus = FishStatus.NORMAL_FISH_STATUS;
            }
        }

        protected override void EnterScreenUpdate()
        {
            switch (m_enterScreenStatus)
            {
                case EnterScreenStatus.ENTER:
                    UpdateEnter();
                    break;
                case EnterScreenStatus.CHANGE:
                    UpdateChange();
                    break;
            }
        }

        /**
        * @brief Boss正常的进来时间
        */
        protected virtual void UpdateEnter()
        {
            m_iEnterTime++;
            // With a stored length of 60, the boss leaves the enter phase on the 60th update.
            if (m_iEnterTime >= m_iEnterScreenTimeMax[m_iFishType])
            {
                if (m_iStoryId == 0)
                {
                    //没有剧情就进入普通状态
                    HandleBossNoStroy();
                }
                else
                {
                    //有剧情就进入剧情
                    HandleBossStory();
                }
                // Sent whether or not the boss has a story.
                InsideMsgUtil.SendInsideMsg(SPEAK_START, null, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
            }
        }

        /**
        * @brief 第一阶段即将进行: Boss切换背景
        */
        protected virtual void UpdateChange()
        {
        }

        protected virtual void HandleBossStory()
        {
            m_enterScreenStatus = EnterScreenStatus.SPEAK;
            Teach_FishContain.m_animManage.Play(this, Teach_FishAnimManage.actNameArr_FishAniAct[13]);
        }

        protected virtual void HandleBossNoStroy()
        {
            m_fishStatus = FishStatus.NORMAL_FISH_STATUS;
            Teach_FishContain.m_animManage.Play(this, Teach_FishAnimManage.actNameArr_FishAniAct[0]);
        }

        public override void Destory(bool isHide)
        {
            // Clears the reference after destroying the body, then removes this fish from the
            // animation manager.
            UnityEngine.Object.Destroy(m_pFishBodyInfo);
            m_pFishBodyInfo = null;
            Teach_FishContain.m_animManage.Clear(this);
        }
    }//end class

}
