/*
 * Tracks timed special statuses on fish identified by their main/sub ID pair, decoded from server
 * appear and disappear notices. AddFishSpeStatus decodes a notice and merges it into that fish's
 * LogicFishInfo. On success it forwards the status to BY_FishContain and, for freeze, shows a
 * shared freeze background effect. Update counts each status down by one per call and drops
 * expired ones. Expiry and every removal path notify BY_FishContain and call IsHideBingDongBg,
 * which reverses and later hides the effect once no fish is frozen. GetSpeed and GetPause derive a
 * movement multiplier and a stop flag from the accumulated statuses.
 */
using UnityEngine;
using Happy_BuYus.Util;
using System.Collections.Generic;
using Happy_BuYu.Game;
using Happy_BuYu.GlobalVO;
using PokerCommon.Util;
namespace Happy_BuYu.NewComerTeach
{
	/// <summary>
	/// 游戏数据（鱼的数据）.
	/// </summary>
	public class Teach_GameFishData
	{
		private const string TAG = "Teach_GameFishData ";
		public const string ADD_FISH_SPE_STATUS = "addFishSpeStatus";
		public const string REMOVE_FISH_SPE_STATUS = "removeFishSpeStatus";

		/// <summary>
		/// Cached on first use by AddFishSpeStatus and Update; the other methods fetch their own
		/// local copy.
		/// </summary>
		BY_GameGlobalParam globalParam;
		
		/// <summary>
		/// Entries added by AddFishSpeStatus are unique per main/sub pair, since an existing entry
		/// is reused.
		/// </summary>
		List<LogicFishInfo> m_lisLogicFishs = new List<LogicFishInfo>();


		//冰冻鱼背景
		private const string path_BingDongBg = "Game/bg/prefab/eff_BG_bingdong";
		/// <summary>
		/// Static, so one effect object is shared by every instance; it is created once and then
		/// only toggled.
		/// </summary>
		public static GameObject go_BingDongBg;
		public static Animator animator_BingDongBg;
		/// <summary>
		/// True while the freeze effect is showing; stops a second freeze from re-running the show
		/// logic.
		/// </summary>
		public static bool isShowBingDongBg = false;
		
		/// <summary>
		/// 添加一个鱼的特殊状态
		/// </summary>
		/// <param name="fishStatus">Fish status.</param>
		public void AddFishSpeStatus(FishStatusAppearNoticeDef fishStatus){
			if(globalParam == null){
				globalParam = GDUtil.globalParams as BY_GameGlobalParam;
			}
			LogicFishSpeStatusInfo lfs = ResolveLogicStatus(fishStatus);
			
			
			// Defense, electric and violent statuses are ignored entirely: they are neither stored
			// nor forwarded.
			if (lfs.speStatus == BY_GameGlobalParam.FishSpeStatus.DEFENSE_FISH_STATUS
			    || lfs.speStatus == BY_GameGlobalParam.FishSpeStatus.ELECTRIC_FISH_STATUS
			    || lfs.speStatus == BY_GameGlobalParam.FishSpeStatus.VIOLENT_FISH_STATUS)
			{
				return ;
			}
			
			
			
			
			
			bool isFindFish = false;
			bool isSuccess = false;
			//修改鱼的状态
			for(int i = 0; i < m_lisLogicFishs.Count; i++){
				if(m_lisLogicFishs[i].iMainID == lfs.iMainID && m_lisLogicFishs[i].iSubID == lfs.iSubID){
					isSuccess = m_lisLogicFishs[i].Add(lfs);
					isFindFish = true;
					break;
				}
			}
			// A new entry is stored even if its Add call reports failure.
			if(!isFindFish){
				LogicFishInfo logicFish = new LogicFishInfo();
				logicFish.iMainID = lfs.iMainID;
				logicFish.iSubID = lfs.iSubID;
				isSuccess = logicFish.Add(lfs);
				m_lisLogicFishs.Add(logicFish);
			}
			
			if(isSuccess){
				//修改鱼，新增加状态
				if (lfs.speStatus == BY_GameGlobalParam.FishSpeStatus.FREEZE_FISH_STATUS && !isShowBingDongBg)
				{
					// Cancels a hide still pending from IsHideBingDongBg's 0.7 s delay, so an
					// overlapping freeze keeps the effect.
					SdkHelper.self.CancelInvoke("Invoke_HideBingDongBg");//嵌套时，没结束之前先把上一次的取消掉
					isShowBingDongBg = true;
					if (go_BingDongBg == null)
					{
						go_BingDongBg = Teach_GameContain.Instance().GetGameObject(Teach_GameFishData.path_BingDongBg);
						animator_BingDongBg = go_BingDongBg.GetComponent<Animator>();
						Vector3 pos = go_BingDongBg.transform.localPosition;
						go_BingDongBg.transform.parent = Teach_GameContain.m_instance.m_supportContain.m_supportContain.transform;
						BY_GameObjectUtil.SetLayer(go_BingDongBg.transform, "Effect");
						// First creation: the effect is parented under the support container,
						// placed at a fixed spot and scaled to screen width.
						go_BingDongBg.transform.localPosition = Sdk.Tools.GetVector3(0.03f, -100f, 0.38f);
						var screenSize = BY_GlobalData.w_Screen;
						// With w_Screen 1920 and an initial x scale of 1, x becomes 1.6 and is
						// then raised to the 1.66 minimum.
						var scale = screenSize / 1200f;
						var localS = go_BingDongBg.transform.localScale;
						localS.x = localS.x * scale;
						if (localS.x < 1.66f)
						{
							localS.x = 1.66f;
						}
						go_BingDongBg.transform.localScale = localS;
						go_BingDongBg.SetActive(true);
					}
					else
					{
						go_BingDongBg.SetActive(true);
						// Speed -1 means IsHideBingDongBg has started playing the effect
						// backwards; it is restarted forward from the first frame.
						if (animator_BingDongBg != null && animator_BingDongBg.speed == -1f)
						{
							animator_BingDongBg.Play("eff_bingdong_1", 0, 0);
							animator_BingDongBg.speed = 1;
							animator_BingDongBg.Play("eff_bingdong_1");
						}
					}
				}
				
				// The view is notified through BY_FishContain's instance.
				BY_FishContain.m_instance.AddSpeStatus(lfs.iMainID, lfs.iSubID, lfs.speStatus);
			}
		}
		
		/// <summary>
		/// 删除一个鱼的特殊状态
		/// </summary>
		/// <param name="disappearNotice">Fish status.</param>
		public void RemoveFishSpeStatus(FishStatusDisappearNoticeDef disappearNotice){
			
			BY_GameGlobalParam globalParam = GDUtil.globalParams as BY_GameGlobalParam;

			int iMainID = (int)disappearNotice.iMainID;
			int iSubID = disappearNotice.cSubID;
			BY_GameGlobalParam.FishSpeStatus speStatus = (BY_GameGlobalParam.FishSpeStatus)disappearNotice.cRemoveFishSpeStatus;
			
			
			// Removes only the first matching status; the fish entry stays even if its list
			// becomes empty.
			for(int i = 0; i < m_lisLogicFishs.Count; i++){
				if(m_lisLogicFishs[i].iMainID == iMainID && m_lisLogicFishs[i].iSubID == iSubID){
					for(int j = 0; j < m_lisLogicFishs[i].m_lisLogicFishStatus.Count; j++){
						if(m_lisLogicFishs[i].m_lisLogicFishStatus[j].speStatus == speStatus){
							m_lisLogicFishs[i].m_lisLogicFishStatus.RemoveAt(j);
							//同步通知（广播视图模块）鱼特殊状态消失
							BY_FishContain.m_instance.RemoveSpeStatus(m_lisLogicFishs[i].iMainID, m_lisLogicFishs[i].iSubID, speStatus);
							// The freeze effect is re-checked only when a status was actually
							// removed.
							IsHideBingDongBg();
							break;
						}
					}
					break;
				}
			}
		}
		
		/// <summary>
		/// 删除一个鱼的所有特殊状态
		/// </summary>
		/// <param name="iMainID">I main I.</param>
		/// <param name="iSubID">I sub I.</param>
		public void RemoveFishAllSpeStatus(int iMainID, int iSubID){
			BY_GameGlobalParam globalParam = GDUtil.globalParams as BY_GameGlobalParam;

			bool removeStatus = false;
			// Notifies each status of the fish, then drops the whole entry in one step.
			for(int i = 0; i < m_lisLogicFishs.Count; i++){
				if(m_lisLogicFishs[i].iMainID == iMainID && m_lisLogicFishs[i].iSubID == iSubID){
					
					for(int j = 0; j < m_lisLogicFishs[i].m_lisLogicFishStatus.Count; j++){
						
						LogicFishSpeStatusInfo lfssi = m_lisLogicFishs[i].m_lisLogicFishStatus[j];
						
						//同步通知（广播视图模块）鱼特殊状态消失
						BY_FishContain.m_instance.RemoveSpeStatus(lfssi.iMainID, lfssi.iSubID, lfssi.speStatus);
						
						
						
					}
					m_lisLogicFishs.RemoveAt(i);
					removeStatus = true;
					break;
				}
			}
			
			if (removeStatus)
			{
				IsHideBingDongBg();
			}
		}

		/// <summary>
		/// 删除所有鱼的所有特殊状态
		/// </summary>
		public void RemoveAllFish()
		{
			BY_GameGlobalParam globalParam = GDUtil.globalParams as BY_GameGlobalParam;
			for (int i = 0; i < m_lisLogicFishs.Count; i++)
			{
				for (int j = 0; j < m_lisLogicFishs[i].m_lisLogicFishStatus.Count; j++)
				{
					LogicFishSpeStatusInfo lfssi = m_lisLogicFishs[i].m_lisLogicFishStatus[j];

					// Every status of every fish is announced as removed before the list is
					// cleared.
					BY_FishContain.m_instance.RemoveSpeStatus(lfssi.iMainID, lfssi.iSubID, lfssi.speStatus);
				}
			}
			m_lisLogicFishs.Clear();
			IsHideBingDongBg();
		}
		
		/// <summary>
		/// 子游戏计数
		/// </summary>
		public void Update()
		{
			if(globalParam == null){
				globalParam = GDUtil.globalParams as BY_GameGlobalParam;
			}
			
			
			
			bool removeStatus = false;
			
			for(int i = 0; i < m_lisLogicFishs.Count; i++){
				
				LogicFishInfo lfi = m_lisLogicFishs[i];
				
				for(int j = 0; j < lfi.m_lisLogicFishStatus.Count; j++){
					
					LogicFishSpeStatusInfo lfssi = lfi.m_lisLogicFishStatus[j];
					
					// Show statuses never count down here; only a remove call ends them.
					if(lfssi.speStatus == BY_GameGlobalParam.FishSpeStatus.Show_Fish_STATUS){
						continue;
					}
					
					
					// Durations are in Update calls. ResolveLogicStatus scales seconds by 20, so
					// times match real seconds only if Update runs 20 times a second.
					lfssi.iContinueTime -= 1;
					if(lfssi.iContinueTime <= 0){
						//鱼的状态消失
						BY_FishContain.m_instance.RemoveSpeStatus(lfssi.iMainID, lfssi.iSubID, lfssi.speStatus);
						lfi.m_lisLogicFishStatus.RemoveAt(j);

						// Steps back so the element shifted into slot j after RemoveAt is not
						// skipped.
						j -= 1;
						removeStatus = true;
						
					}
					
				}
				
			}
			
			if(removeStatus){
				IsHideBingDongBg();
			}
			
		}

      

		//以前用来游戏表现的，现在放在逻辑里
        public float GetSpeed(int iMainID, int iSubID)
        {

            List<LogicFishSpeStatusInfo> lisLogicFishSpeStatus = null;
            for (int i = 0; i < m_lisLogicFishs.Count; i++)
            {
                if (m_lisLogicFishs[i].iMainID == iMainID && m_lisLogicFishs[i].iSubID == iSubID)
                {
                    lisLogicFishSpeStatus = m_lisLogicFishs[i].m_lisLogicFishStatus;
                    break;
                }
            }

            return CompeteSpeed(lisLogicFishSpeStatus);
         }

        public Dictionary<int, float> GetSpeed(int iMainID)
        {
            Dictionary<int, float> dicSubIDSpeed = new Dictionary<int, float>();
            for (int i = 0; i < m_lisLogicFishs.Count; i++)
            {
                if (m_lisLogicFishs[i].iMainID == iMainID)
                {
                    // Dictionary.Add relies on sub IDs being unique within a main ID.
                    dicSubIDSpeed.Add(m_lisLogicFishs[i].iSubID, CompeteSpeed(m_lisLogicFishs[i].m_lisLogicFishStatus));
                }
            }
            return dicSubIDSpeed;
        }

        public bool GetPause(int iMainID, int iSubID)
        {
            List<LogicFishSpeStatusInfo> lisLogicFishSpeStatus = null;
            for (int i = 0; i < m_lisLogicFishs.Count; i++)
            {
                if (m_lisLogicFishs[i].iMainID == iMainID && m_lisLogicFishs[i].iSubID == iSubID)
                {
                    lisLogicFishSpeStatus = m_lisLogicFishs[i].m_lisLogicFishStatus;
                    break;
                }
            }

            return CompetePause(lisLogicFishSpeStatus);
        }

        public Dictionary<int, bool> GetPause(int iMainID)
        {
            Dictionary<int, bool> dicSubIDPause = new Dictionary<int, bool>();
            for (int i = 0; i < m_lisLogicFishs.Count; i++)
            {
                if (m_lisLogicFishs[i].iMainID == iMainID)
                {
                    dicSubIDPause.Add(m_lisLogicFishs[i].iSubID, CompetePause(m_lisLogicFishs[i].m_lisLogicFishStatus));
                }
            }
            return dicSubIDPause;
        }



		/// <summary>
		/// 解析状态服务端态
		/// </summary>
		/// <returns>The logic fish spe status.</returns>
		/// <param name="fishStatus">Fish status.</param>
		private LogicFishSpeStatusInfo ResolveLogicStatus(FishStatusAppearNoticeDef fishStatus){
			LogicFishSpeStatusInfo lfsi = new LogicFishSpeStatusInfo();
			lfsi.iMainID = (int)fishStatus.iMainID;
			lfsi.iSubID = fishStatus.cSubID;
			
			//时间解析
			int iTimeType = fishStatus.cContinuedTime >> 7;
			if(iTimeType == 0){
				lfsi.iContinueTime = (fishStatus.cContinuedTime & 0x7F) * 20;
			}
			else{
				lfsi.iContinueTime = (fishStatus.cContinuedTime & 0x7F) * 60 * 20;
			}
			
			// iExtraData layout: bits 25 and up hold the status, bit 24 the stop flag, bits 21–23
			// the slow count, bits 18–20 the fast count, and bit 17 bullet immunity.
			lfsi.speStatus = (BY_GameGlobalParam.FishSpeStatus)(int)(fishStatus.iExtraData >> 25);
			if(((fishStatus.iExtraData >> 24) & 1) == 1){
				lfsi.bStop = true;
			}
			else{
				lfsi.bStop = false;
			}
			
			lfsi.iSlowTimes = (int)(fishStatus.iExtraData >> 21) & 0x7;
			lfsi.iFastTimes = (int)(fishStatus.iExtraData >> 18) & 0x7;
			
			if(((fishStatus.iExtraData >> 17) & 1) == 1){
				lfsi.bImmuneBullet = true;
			}
			else{
				lfsi.bImmuneBullet = false;
			}
			
			return lfsi;
		}

        /// <summary>
        /// Nets fast counts against slow counts. A net of +2 gives 3.0, −2 gives 1/3, and 0 or no
        /// entry gives 1.0.
        /// </summary>
        private float CompeteSpeed(List<LogicFishSpeStatusInfo> logicFishSpeStatus)
        {
            if (logicFishSpeStatus == null)
            {
                return 1.0f;
            }
            int quickCount = 0;
            int slowCount = 0;
            for (int i = 0; i < logicFishSpeStatus.Count; i++)
            {
                quickCount += logicFishSpeStatus[i].iFastTimes;
                slowCount += logicFishSpeStatus[i].iSlowTimes;
            }

            int tmp = quickCount - slowCount;
            if (tmp > 0)
            {
                return 1f + tmp;
            }
            else if (tmp < 0)
            {
                return 1f / (0 - tmp + 1);
            }
            else
            {
                return 1f;
            }
        }

        /// <summary>
        /// The fish is paused if any one of its statuses has bStop set; no entry means not paused.
        /// </summary>
        private bool CompetePause(List<LogicFishSpeStatusInfo> logicFishSpeStatus)
        {
            if (logicFishSpeStatus == null)
            {
                return false;
            }

            for (int i = 0; i < logicFishSpeStatus.Count; i++)
            {
                if (logicFishSpeStatus[i].bStop)
                {
                    return true;
                }
            }
            return false;
        }


        public bool FishIsHaveSpeState(Teach_FishBase fish, BY_GameGlobalParam.FishSpeStatus speStatus)
        {
            for (int i = 0; i < m_lisLogicFishs.Count; i++)
            {
                if (m_lisLogicFishs[i].iMainID == fish.m_iMainID && m_lisLogicFishs[i].iSubID == fish.m_iSubID)
                {
                    for (int j = 0; j < m_lisLogicFishs[i].m_lisLogicFishStatus.Count; j++)
                    {
                        if (m_lisLogicFishs[i].m_lisLogicFishStatus[j].speStatus == speStatus)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Scans every fish; used to decide whether any freeze remains.
        /// </summary>
        public bool IsHaveFishSpeState(BY_GameGlobalParam.FishSpeStatus speStatus)
        {
            for (int i = 0; i < m_lisLogicFishs.Count; i++)
            {
                for (int j = 0; j < m_lisLogicFishs[i].m_lisLogicFishStatus.Count; j++)
                {
                    if (m_lisLogicFishs[i].m_lisLogicFishStatus[j].speStatus == speStatus)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        private void IsHideBingDongBg()
        {
            bool isHaveFishFreeze = IsHaveFishSpeState(BY_GameGlobalParam.FishSpeStatus.FREEZE_FISH_STATUS);
            if (!isHaveFishFreeze)
            {
                if (go_BingDongBg != null)
                {
                    // Reverses only from forward playback, so repeated calls do not restart the
                    // reverse animation.
                    if (animator_BingDongBg != null && animator_BingDongBg.speed == 1f)
                    {
                        animator_BingDongBg.Play("eff_bingdong_1", 0, 1);
                        animator_BingDongBg.speed = -1;
                        animator_BingDongBg.Play("eff_bingdong_1");
                    }
                    // The actual hide happens in SdkHelper's Invoke_HideBingDongBg after 0.7 s; a
                    // new freeze cancels it.
                    SdkHelper.self.Invoke("Invoke_HideBingDongBg", 0.7f);
                }
                isShowBingDongBg = false;
            }
        }

        /// <summary>
        /// Linear search of the tutorial fish list; returns null if no fish has that ID pair.
        /// </summary>
        private Teach_FishBase GetFishObj(int mainId, int subId)
        {
            List<Teach_FishBase> fishs = Teach_FishContain.m_instance.m_lisFishs;
            for (int i = 0; i < fishs.Count; i++)
            {
                if (fishs[i].m_iMainID == mainId && fishs[i].m_iSubID == subId)
                {
                    return fishs[i];
                }
            }
            return null;
        }
	}
	
}
