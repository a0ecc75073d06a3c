/*
 * Runs fish animations in one of two ways. Fish with a Unity Animation component (m_pAnimation)
 * get a BY_FishAnimation record, which tracks the current clip, whether it has stopped and a speed
 * for each clip. Fish without one get a BY_FishAnimInfo record, which steps through baked vertex
 * and normal frames from the BY_FishAnimData that Init caches for each fish type. Register must
 * run for a fish before Play, Stop or ChangeSpeed, because those find the record by the fish's
 * main and sub ID, and Clear puts the record into an idle pool for reuse. Update advances a fixed
 * 20 ms clock; at each step it moves mesh frames forward and finds non-looping actions that have
 * ended, then calls Do_ShowActEnd and the registered callback.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DG.Tweening;
using PokerCommon.Util;
using Happy_BuYu.Data;
using Happy_BuYu.GlobalVO;


namespace Happy_BuYu.Game
{
	public class BY_FishAnimManage : MonoBehaviour {

		private const string TAG = "BY_FishAnimManage ";

		/// <summary>
		/// Called with the name of the action that has just finished, after Do_ShowActEnd, when a
		/// non-looping action reaches its end in UpdateAnim.
		/// </summary>
		public delegate void OnPlayed_Delegate_FishAni(string	actName);
		
		/// <summary>
		/// Each position must match the FishAniActNameIndex value of the same position, because
		/// ChangeSpeed looks names up by casting those enum values. For Animation-component fish,
		/// the whole-fish ChangeSpeed walks all 21 names.
		/// </summary>
		public static string[]			actNameArr_FishAniAct = new string[]{  "swim0","dead0","open0","close0","opened0","Beaten0","attack0","standby0","standby1","appear","disappear0","jitter","show0","speak0","call0","change0","appear1","struggle0","show1","show2","swim1"};

		/// <summary>
		/// Values run from 0 to 20 in declaration order and are used only as positions in
		/// actNameArr_FishAniAct.
		/// </summary>
		public enum FishAniActNameIndex
		{
			Index_swim0 = 0,
			Index_dead0,
			Index_open0,
			Index_close0,
			Index_opened0,
			Index_Beaten0,
			Index_attack0,
			Index_standby0,
			Index_standby1,
			Index_appear0,
			Index_disappear0,
			Index_jitter,
			Index_show0,
			Index_speak0,
			Index_call0,
			Index_change0,
			Index_appear1,
			Index_caught,
			Index_show1,
			Index_show2,
			Index_swim1,
		}
		/// <summary>
		/// Actions by role, as indexes into actNameArr_FishAniAct.
		/// </summary>
		public enum FishAniAct
		{
			BaseAnim = FishAniActNameIndex.Index_swim0,
			CommonShot = FishAniActNameIndex.Index_attack0,
			CommonIdle = FishAniActNameIndex.Index_standby0,
			FishAppear = FishAniActNameIndex.Index_appear0,
			FishDisAppear = FishAniActNameIndex.Index_disappear0,
			TopAnim = FishAniActNameIndex.Index_show0,
		}

		/// <summary>
		/// The actions a fish cuts to in special states, as indexes into actNameArr_FishAniAct.
		/// </summary>
		public enum m_CutFishAniActIndex
		{
			ZhenFaIdle1 = FishAniActNameIndex.Index_standby0,
			Idle1 = FishAniActNameIndex.Index_standby1,
			Dizzy = FishAniActNameIndex.Index_jitter,
		}

		/// <summary>
		/// Fish type whose data Init also loads, from "Game/fishAnimData/200_anim", when the fish
		/// profiles do not already supply it.
		/// </summary>
		public const int			DEFAULT_FISH_NUM		=	200;
		static public float			speed_FishAni           =	0.5f;

		/// <summary>
		/// Records in use for baked-vertex fish; the pool lists below hold released records that
		/// Register reuses from the front.
		/// </summary>
		private List<BY_FishAnimInfo> arr_FishAniInfo = new List<BY_FishAnimInfo>();
		private List<BY_FishAnimInfo> arr_FishAniInfo_Idle = new List<BY_FishAnimInfo>();
		private List<BY_FishAnimation> arr_FishAni = new List<BY_FishAnimation>();
		private List<BY_FishAnimation> arr_FishAni_Idle = new List<BY_FishAnimation>();
		/// <summary>
		/// Static, so every instance of this component shares the same per-type data, keyed by fish
		/// type.
		/// </summary>
		static public Dictionary<int,BY_FishAnimData> m_dicFishAnimData = new Dictionary<int,BY_FishAnimData>();

		/// <summary>
		/// Millisecond time of the last processed 20 ms step; 0 means Update has not run yet.
		/// </summary>
		private long	m_iLastTime;
		/// <summary>
		/// Length of one animation step in milliseconds. Baked frame intervals count in these
		/// steps.
		/// </summary>
		private int		m_frameTime = 20;

		public void Init()
		{
			BY_GameGlobalParam	param	=	GDUtil.globalParams as BY_GameGlobalParam;
            // Each type from the fish profiles is loaded once: types already in the cache are
            // skipped, which also keeps Dictionary.Add from throwing on a duplicate key. Types
            // 1000 and 1001 and assets that fail to load are skipped too.
            int fishTypeID = 0;
            string fishAssetPath = string.Empty;

            //加载每种鱼的动画数据
            Dictionary<int,FishAttribute> dic_FishPro = BY_FishProfiles.GetAllFishAttri();
            foreach (KeyValuePair<int,FishAttribute> fish in dic_FishPro)
            {
                if (BY_FishAnimManage.m_dicFishAnimData.ContainsKey(fish.Value.m_iFishType))
                    continue;
                
				//Type 1000 与 1001 没有动画数据，跳过
                fishTypeID = fish.Value.m_iFishType;
                if (fishTypeID == 1000 || fishTypeID == 1001)
					continue;
				
                // For example, type 12 loads "Game/fishAnimData/12_anim".
                fishAssetPath = "Game/fishAnimData/" + fishTypeID + "_anim";

                BY_FishAnimData fishData = AssetUtil.GetAsset(0, fishAssetPath, true) as BY_FishAnimData;

                if (fishData == null)
					continue;

                // Data is decompressed before it is cached, so UpdateAnim and the lookups read
                // prepared verties, normals, animNames and time lists.
                fishData.Decompression();
                m_dicFishAnimData.Add(fishTypeID, fishData);
            }
			
			//默认动画数据，当出现未定义的时候做处理
			//加载默认鱼
            if (!m_dicFishAnimData.ContainsKey(DEFAULT_FISH_NUM))
            {
                fishAssetPath = "Game/fishAnimData/" + DEFAULT_FISH_NUM + "_anim";

                BY_FishAnimData fishData = AssetUtil.GetAsset(0, fishAssetPath, true) as BY_FishAnimData;
                if (fishData != null)
                {
                    fishData.Decompression();
                    m_dicFishAnimData.Add(DEFAULT_FISH_NUM, fishData);
                }
            }
		}

		public void Play(BY_FishBase fishObj ,string actName)
		{
            if(string.IsNullOrEmpty(actName))
                return;

			if(fishObj.m_pAnimation != null ) 
			{
                // The Animation path needs a clip with this name. The clip speed is then read from
                // the speed ChangeSpeed stored for the same name, so a speed must already be
                // recorded for actName.
                if (null == fishObj.m_pAnimation[actName]) 
                    return;
				
				BY_FishAnimation fishAni = Get_FishAni(fishObj);
				fishObj.m_pAnimation[actName].speed = fishAni.speedArr_AllAct[actName];
				fishAni.curActName = actName;
				fishAni.isStop = false;
                fishObj.m_pAnimation.Play(actName);

				//播放鱼光特效
                if ((fishObj.m_iFishType == 58) ||
					(fishObj.m_iFishType == 81)){
					if(fishObj.eff_special_56_Fish_light != null){
						fishObj.eff_special_56_Fish_light[actName].speed = fishAni.speedArr_AllAct[actName];
						fishObj.eff_special_56_Fish_light.Play(actName);
					}
				}
				return;
			}

            // The baked path only resets state to frame 0 of the chosen action. The mesh changes
            // later, in UpdateAnim. The action's stored interval is copied into curInteral_CurAct
            // here, so speed changes made after Play take effect at the next Play.
            if (!m_dicFishAnimData.ContainsKey(fishObj.m_iFishType))
                return;
            if (!m_dicFishAnimData[fishObj.m_iFishType].animNames.Contains(actName))
                return;
			
			BY_FishAnimInfo fishAniInfo = Get_FishAniInfo(fishObj);
			fishAniInfo.curActName = actName;
			fishAniInfo.curFrame_CurAct = 0;
			fishAniInfo.updateCount = 0;
			fishAniInfo.isStop = false;
            fishAniInfo.curActNameIndex = m_dicFishAnimData[fishObj.m_iFishType].animNames.IndexOf(actName);
            fishAniInfo.curInteral_CurAct = fishAniInfo.interalArr_AllAct[fishAniInfo.curActNameIndex];
		}

        /// <summary>
        /// Uses the same checks as Play but changes nothing. True when the Animation has the clip,
        /// or, with no Animation, when the type's baked data lists the name.
        /// </summary>
        public bool HasAnimation(BY_FishBase fishObj, string actName)
		{
            if (string.IsNullOrEmpty(actName))
                return false;

            if (fishObj.m_pAnimation != null)
			{
                if (null == fishObj.m_pAnimation[actName])
                    return false;
                return true;
			}
            if (!m_dicFishAnimData.ContainsKey(fishObj.m_iFishType))
                return false;
            if (!m_dicFishAnimData[fishObj.m_iFishType].animNames.Contains(actName))
                return false;
            return true;
        }

        /// <summary>
        /// 暂停鱼的动画
        /// </summary>
        /// <param name="isReset">如果为true那么鱼动画会从第0帧开始播放</param>
        public void Stop(BY_FishBase fishObj, bool isReset = false)
		{
			// The Animation path stops every clip on the component. On the baked path, isReset
			// also empties the action name, so UpdateAnim skips this fish until Play is called
			// again.
			if(fishObj.m_pAnimation != null ) 
			{
				fishObj.m_pAnimation.Stop();
				Get_FishAni(fishObj).isStop = true;	
				return;
			}
			BY_FishAnimInfo fishAniInfo = Get_FishAniInfo(fishObj);
			if (fishAniInfo == null)
				return;
			fishAniInfo.isStop = true;
            if (isReset)
            {
                fishAniInfo.curFrame_CurAct = 0;
                fishAniInfo.curInteral_CurAct = 1;
                fishAniInfo.curActName = string.Empty;
                fishAniInfo.updateCount = 0;
            }
		}

		/// <summary>
		/// 改变所有动画速度
		/// </summary>
		public void ChangeSpeed(BY_FishBase fishObj, float speed)
		{
			string actName = string.Empty;
			if(fishObj.m_pAnimation != null ) 
			{
				// Animation fish get every name in actNameArr_FishAniAct. Clips the component
				// lacks still have a speed recorded in speedArr_AllAct.
				for(int i = 0 ; i < actNameArr_FishAniAct.Length ; ++i ) 
				{
					actName = actNameArr_FishAniAct[i];
					ChangeSpeed(fishObj,actName,speed);
				}
				return;
			}
			BY_FishAnimInfo fishAniInfo = Get_FishAniInfo(fishObj);
			if (fishAniInfo != null)
            {
				// Baked fish get only the names in their type's data, limited by both the interval
				// list and the name list.
				for (int i = 0; i < fishAniInfo.interalArr_AllAct.Count; ++i)
                {
                    if (i < m_dicFishAnimData[fishObj.m_iFishType].animNames.Count)
                    {
                        actName = m_dicFishAnimData[fishObj.m_iFishType].animNames[i];
                        ChangeSpeed(fishObj, actName, speed);
                    }
                }
			}
		}

		/// <summary>
		/// 改变指定动画的速度
		/// </summary>
		/// <param name="fishObj">Fish object.</param>
		/// <param name="actName">act name.</param>
		/// <param name="speed">Speed.</param>
		public void ChangeSpeed(BY_FishBase fishObj,string actName,float speed)
		{
            // A zero speed is ignored; this also keeps the 1/speed below from dividing by zero.
            if (speed == 0f || string.IsNullOrEmpty(actName))
                return;
            
			// Beaten0, show0 and appear always run at speed 1, whatever the request.
			if(actName.Equals(actNameArr_FishAniAct[(int)FishAniActNameIndex.Index_Beaten0]))
                speed = 1;

            if (actName.Equals(actNameArr_FishAniAct[(int)FishAniActNameIndex.Index_show0]))
                speed = 1;

            if (actName.Equals(actNameArr_FishAniAct[(int)FishAniActNameIndex.Index_appear0]))
                speed = 1;

            //炸弹鱼和闪电鱼播放动画的时候应该固定速度为1，已与美术组沟通好
			if(fishObj.m_iFishType == 58 || 
				fishObj.m_iFishType == 81 )
				speed = 1.0f; 

			if(fishObj.m_pAnimation != null ) 
			{
				Get_FishAni(fishObj).speedArr_AllAct[actName] = speed;
				if (null != fishObj.m_pAnimation[actName])
				{
					fishObj.m_pAnimation[actName].speed = speed;
				}
				return;
			}
			// The baked path turns speed into the number of 20 ms steps per frame. Speed 0.5 gives
			// 2 (one frame every 40 ms), and 0.3 gives 3.33, truncated to 3. Speeds above 1 give
			// less than 1, which is clamped to 1, so baked animation never runs faster than one
			// frame per step.
			float time = 1/speed ;
			if(time < 1) 
			{
				ULSingletonManager.GetInstance<LoggerManager>().Debug(TAG+" ChangeSpeed  stop  "  );
				time = 1;
			}
			BY_FishAnimInfo fishAniInfo = Get_FishAniInfo(fishObj);

            // actName must be in the type's animNames and the fish must be registered, because
            // both the index and the record are used without a check.
            int actNameIndex = m_dicFishAnimData[fishObj.m_iFishType].animNames.IndexOf(actName);
			fishAniInfo.interalArr_AllAct[actNameIndex] = (int)time;
		}

        /// <summary>
        /// 返回特定的动画时间
        /// </summary>
        /// <param name="actName"></param>
        /// <returns></returns>
        public float GetAnimTime(BY_FishBase fishObj, string actName)
        {
            // The Animation path returns the clip length; the baked path returns the entry in the
            // type's time list at the action's position. Both return 0 when the action or type is
            // unknown.
            if (fishObj.m_pAnimation != null)
            {
                if (null != fishObj.m_pAnimation[actName])
                    return fishObj.m_pAnimation[actName].length;
                return 0;
            }

            int type = fishObj.m_iFishType;
            if (!m_dicFishAnimData.ContainsKey(type))
                return 0;

            int index = m_dicFishAnimData[type].animNames.IndexOf(actName);
            if (index == -1)
                return 0;
            return m_dicFishAnimData[type].time[index];
		}

		/// <summary>
		/// The path is chosen by whether m_pAnimation is set at the moment of registration, and the
		/// later calls follow the same test.
		/// </summary>
		public void Register(BY_FishBase fishObj,OnPlayed_Delegate_FishAni onPlayed_Delegate_FishAni)
		{
			if(fishObj.m_pAnimation == null)
			{
				Register_FishAniInfo(fishObj,onPlayed_Delegate_FishAni);
				return;
			}
			Register_FishAni(fishObj,onPlayed_Delegate_FishAni);
		}
		
		/// <summary>
		/// Releases the record from whichever path the fish's current m_pAnimation selects.
		/// </summary>
		public void Clear(BY_FishBase fishObj)
		{
			if(fishObj.m_pAnimation == null) 
			{
				Clear_FishAniInfo(fishObj);
				return;
			}
			Clear_FishAni(fishObj);
		}

		public string GetCurAnimName(BY_FishBase fishObj)
		{
			if(fishObj.m_pAnimation != null) 
			{
				return Get_FishAni(fishObj).curActName;
			}
			BY_FishAnimInfo ani = Get_FishAniInfo(fishObj);
			if(ani != null) 
			{
				return Get_FishAniInfo(fishObj).curActName;
			}
			return string.Empty;
		}
		
		// 返回当前动画是否停止   true : 为停止     false 为开始
		public bool GetBStop(BY_FishBase fishObj) 
		{
			if(fishObj.m_pAnimation != null) 
			{
				return Get_FishAni(fishObj).isStop;				
			}
			BY_FishAnimInfo fishAniInfo = Get_FishAniInfo(fishObj);
			return  fishAniInfo == null || fishAniInfo.isStop;
		}
		
		//–––––––––––––––––––––––––––––––––––––
		//–––––––––––––FishAniInfo–––––––––––––
		//–––––––––––––––––––––––––––––––––––––
		private void Register_FishAniInfo(BY_FishBase fishObj,OnPlayed_Delegate_FishAni onPlayed_Delegate_FishAni)
		{
			BY_FishAnimInfo fishAniInfo = null;
			// Reuses the oldest idle record if there is one. Every field is reset because a reused
			// record still holds the previous fish's state.
			if(arr_FishAniInfo_Idle.Count > 0) 
			{
				fishAniInfo	= arr_FishAniInfo_Idle[0];
				arr_FishAniInfo_Idle.RemoveAt(0);
			}else{
				fishAniInfo	= new BY_FishAnimInfo();
			}
			
			fishAniInfo.fishObj					= fishObj;
			fishAniInfo.curFrame_CurAct			= 0;
			fishAniInfo.curInteral_CurAct 		= 1;		
			fishAniInfo.curActName				= string.Empty;
			fishAniInfo.updateCount 			= 0;
			fishAniInfo.meshFilter				= fishObj.m_mesh;
			// The record starts stopped with no action, so UpdateAnim ignores it until Play.
			fishAniInfo.isStop					= true;
			fishAniInfo.onPlayed_Delegate_FishAni = onPlayed_Delegate_FishAni;

			// One interval of 1 per action, in animNames order, so a reused record does not keep
			// the previous type's intervals or count. The record is linked to the fish and made
			// active only when the type has data.
			fishAniInfo.interalArr_AllAct.Clear();
            if (m_dicFishAnimData.ContainsKey(fishObj.m_iFishType))
            {
                for (int i = 0; i < m_dicFishAnimData[fishObj.m_iFishType].animNames.Count; i++)
                {
                    fishAniInfo.interalArr_AllAct.Add(1);
                }

                fishObj.m_pAnimationInfo = fishAniInfo;
                arr_FishAniInfo.Add(fishAniInfo);
            }
            else
            {
                ULSingletonManager.GetInstance<LoggerManager>().Debug("BY_FishAnimManage can't find FishAni resources ,FishType = " + fishObj.m_iFishType);
            }
		}
		
		private void Register_FishAni(BY_FishBase fishObj,OnPlayed_Delegate_FishAni onPlayed_Delegate_FishAni)
		{
			BY_FishAnimation fishAni = null;
			if(arr_FishAni_Idle.Count > 0) 
			{
				fishAni	= arr_FishAni_Idle[0];
				arr_FishAni_Idle.RemoveAt(0);
			}else{
				fishAni	= new BY_FishAnimation();
			}
			fishAni.fishObj					= fishObj;
			// Not stopped, but the empty action name still makes UpdateAnim skip the record until
			// Play sets one.
			fishAni.isStop					= false;
			fishAni.curActName				= string.Empty;
			fishAni.onPlayed_Delegate_FishAni = onPlayed_Delegate_FishAni;
			
			arr_FishAni.Add(fishAni);
		}

		
		/// <summary>
		/// Matches on the pair of main ID and sub ID, and releases only the first match. The fish's
		/// m_pAnimation is set to null, so later calls for this fish take the baked path.
		/// </summary>
		private void Clear_FishAni(BY_FishBase fishObj) 
		{
			for(int i = 0 ; i < arr_FishAni.Count ; ++i)
			{
				if(arr_FishAni[i].fishObj.m_iMainID != fishObj.m_iMainID ||
				   arr_FishAni[i].fishObj.m_iSubID != fishObj.m_iSubID)
				   continue;
				
				fishObj.m_pAnimation = null;
				
				arr_FishAni_Idle.Add(arr_FishAni[i]);
				arr_FishAni.RemoveAt(i);
				break;
			}
		}
		
		private void Clear_FishAniInfo(BY_FishBase fishObj)
		{
			for(int i = 0 ; i < arr_FishAniInfo.Count ; ++i)
			{
				if(arr_FishAniInfo[i].fishObj.m_iMainID != fishObj.m_iMainID ||
				   arr_FishAniInfo[i].fishObj.m_iSubID != fishObj.m_iSubID)
				   continue;
				
				// Unlinks the record from the fish before pooling it, so the fish no longer points
				// at a record another fish may reuse.
				fishObj.m_pAnimationInfo = null;
				
				arr_FishAniInfo_Idle.Add(arr_FishAniInfo[i]);
				arr_FishAniInfo.RemoveAt(i);
				break;
			}
		}
		
		/// <summary>
		/// Linear search for the first record with the same main and sub ID; null when the fish is
		/// not registered.
		/// </summary>
		private BY_FishAnimInfo Get_FishAniInfo(BY_FishBase fishObj ) 
		{
			BY_FishAnimInfo fishAniInfo = null;
			for(int i = 0 ; i < arr_FishAniInfo.Count ; ++i)
			{
				if(arr_FishAniInfo[i].fishObj.m_iMainID == fishObj.m_iMainID &&
				   arr_FishAniInfo[i].fishObj.m_iSubID  == fishObj.m_iSubID)
				{
					fishAniInfo = arr_FishAniInfo[i];
					break;
				}
			}
			return fishAniInfo;
		}
		
		private BY_FishAnimation Get_FishAni(BY_FishBase fishObj) 
		{
			BY_FishAnimation fishAni = null;
			for(int i = 0 ; i < arr_FishAni.Count ; ++i)
			{
				if(arr_FishAni[i].fishObj.m_iMainID == fishObj.m_iMainID &&
				   arr_FishAni[i].fishObj.m_iSubID == fishObj.m_iSubID)
				{
					fishAni = arr_FishAni[i];
					break;
				}
			}
			return fishAni;
		}
		
		void Update () 
		{
			// DateTime ticks are 100 ns, so dividing by 10000 gives milliseconds.
			long timeNow = DateTime.UtcNow.Ticks/10000L;

            //一旦遇到时间回退
			if(m_iLastTime > timeNow )
			{
				m_iLastTime = timeNow;
				return;
			}

            if (m_iLastTime == 0)
            {
                m_iLastTime = timeNow;
                return;
            }

            // #若领先时间大于此变量值，就进行更新（20ms)
            while (timeNow - m_iLastTime >= m_frameTime)
            {
                // #记录采样点时间（20ms）
                m_iLastTime += m_frameTime;
                // #更新动画
                UpdateAnim();
            }
		}
		
		private void UpdateAnim() 
		{
			// #动画Info帧数增加
			for (int i = 0; i < arr_FishAniInfo.Count; i++)
			{
				BY_FishAnimInfo fishInfoAni = arr_FishAniInfo[i];
                if (string.IsNullOrEmpty(fishInfoAni.curActName))
                    continue;

				if(fishInfoAni.isStop)
					continue;
				
				// updateCount counts steps since Play, and the frame advances only when the count
				// is a multiple of the interval. With interval 2, counts 1 to 4 advance the frame
				// at 2 and 4.
				fishInfoAni.updateCount++;
				
				if (fishInfoAni.updateCount%fishInfoAni.curInteral_CurAct!=0)
					continue;
				
				fishInfoAni.curFrame_CurAct ++;
				
				BY_FishAnimData fishData = m_dicFishAnimData[fishInfoAni.fishObj.m_iFishType];
				
				// The frame number has already gone up before this check, and a skipped fish keeps
				// that new value.
				if (fishInfoAni.curActNameIndex >= fishData.verties.Count || fishInfoAni.curActNameIndex<0) 
				{					
					continue;
				}
				
				//判断是否已播放到最后一帧之后
				bool isBroken = fishInfoAni.curFrame_CurAct>fishData.verties[fishInfoAni.curActNameIndex].Count-1;
				
				if (isBroken && fishData.wrapModes[fishInfoAni.curActNameIndex] == WrapMode.Loop) {
					fishInfoAni.curFrame_CurAct = 0;
				}else if(isBroken && fishData.wrapModes[fishInfoAni.curActNameIndex] != WrapMode.Loop){
					fishInfoAni.isStop = true;
					fishInfoAni.fishObj.Do_ShowActEnd();

                    if (fishInfoAni.onPlayed_Delegate_FishAni != null)
                    {
						fishInfoAni.onPlayed_Delegate_FishAni(fishInfoAni.curActName);
                    }
					continue;
				}
				
				if(fishData 						!=	null )  
                 {
					if(fishData.verties[fishInfoAni.curActNameIndex]    !=     null )
                    {
						if (fishInfoAni.meshFilter != null && fishInfoAni.meshFilter.mesh != null)
                        {
							// Any exception while setting vertices skips this fish for the step,
							// and its normals are left unchanged too.
							try{
								fishInfoAni.meshFilter.mesh.vertices    =   fishData.verties[fishInfoAni.curActNameIndex][fishInfoAni.curFrame_CurAct];
							}catch(Exception){
								continue;
							}
							// Normals are optional in the data. When present, they are set for the
							// same action and frame as the vertices.
							if (fishData.normals     != null)
							{
								fishInfoAni.meshFilter.mesh.normals =   fishData.normals[fishInfoAni.curActNameIndex][fishInfoAni.curFrame_CurAct];
							}
								
						}else{
							ULSingletonManager.GetInstance<LoggerManager>().Debug(" update --->    meshFilter  is null "  );
						}
					}else{
						ULSingletonManager.GetInstance<LoggerManager>().Debug(" update --->      vertices[]  is null "  );
					}
				}else{
					ULSingletonManager.GetInstance<LoggerManager>().Debug(" update --->  BY_FishAnimData   is null "  );
				}
			}
			
			
			// #动画 帧数增加
			for(int i = 0 ; i < arr_FishAni.Count ; ++i) {
				BY_FishAnimation fishAni = arr_FishAni[i];
				
				if(fishAni.curActName == string.Empty)
					continue;
				
				if(fishAni.isStop)
					continue;
				
				//判断动画是否播放中
				if (fishAni.fishObj.m_pAnimation[fishAni.curActName].wrapMode != WrapMode.Loop
					&& !fishAni.fishObj.m_pAnimation.IsPlaying(fishAni.curActName))
                {
					fishAni.isStop			= true;
					fishAni.fishObj.Do_ShowActEnd();
                    if (fishAni.onPlayed_Delegate_FishAni != null)
                    {
						fishAni.onPlayed_Delegate_FishAni(fishAni.curActName);
                    }
				}
			}
		}
		
		public bool IsHaveAnimationAct(BY_FishBase fishObj,string animName)
		{
			bool isHave = true;
			// If the Animation component lacks the clip (or the fish has none), this logs a debug
			// line and checks the baked data instead. An error with the fish type is logged when
			// both checks fail.
			if(fishObj.m_pAnimation == null || (null == fishObj.m_pAnimation[animName])) 
			{
				isHave = false;
				ULSingletonManager.GetInstance<LoggerManager>().Debug(" BY_FishAnimManage IsHaveAnimationAct : fishObj 's animation = null");
			}
			if(isHave == false) 
			{
				isHave = true;
                if (!m_dicFishAnimData.ContainsKey(fishObj.m_iFishType) || !m_dicFishAnimData[fishObj.m_iFishType].animNames.Contains(animName))
                {
                    isHave = false;
					ULSingletonManager.GetInstance<LoggerManager>().ErrorFormat("fishObj.m_iFishType =  {0}",fishObj.m_iFishType);
               }
			}
			return isHave;
		}

        /// <summary>
        /// Finds the baked-path record by comparing each record's fish m_pFishBodyInfo with the
        /// given GameObject. Animation-component records are not searched; returns null if there is
        /// no match.
        /// </summary>
        public BY_FishAnimInfo GetFishAnimInfo_ByFishBody(GameObject go_Fish)
        {
            BY_FishAnimInfo fishAni = null;
            for (int i = 0; i < arr_FishAniInfo.Count; ++i)
            {
                if (arr_FishAniInfo[i].fishObj.m_pFishBodyInfo == go_Fish)
                {
                    fishAni = arr_FishAniInfo[i];
                    break;
                }
            }
            return fishAni;
        }
	}

    /// <summary>
    /// Per-fish playback state for the baked-vertex path. updateCount counts 20 ms steps since
    /// Play, curActNameIndex points into the type's animNames, verties and wrapModes, and
    /// curInteral_CurAct is the number of steps per frame for the current action.
    /// </summary>
    public class BY_FishAnimInfo
	{
		public	BY_FishBase				fishObj;
		public	int						updateCount;
		public	int						curActNameIndex;
		public	int						curFrame_CurAct;
		public	bool					isStop;
		public	MeshFilter				meshFilter;
		public  BY_FishAnimManage.OnPlayed_Delegate_FishAni		onPlayed_Delegate_FishAni;

		public	string					curActName	                        =		string.Empty;
		public	int						curInteral_CurAct	                =		1;
		/// <summary>
		/// One step interval per action, in the order of the type's animNames, written by
		/// ChangeSpeed and copied into curInteral_CurAct by Play.
		/// </summary>
		public  List<int>               interalArr_AllAct                   =       new List<int>();
	}

    /// <summary>
    /// Per-fish state for the Animation-component path. The clips themselves play in Unity, and
    /// UpdateAnim only watches for the end of a non-looping clip.
    /// </summary>
    public class BY_FishAnimation
    {
        public BY_FishBase fishObj;
        public bool isStop;
        public BY_FishAnimManage.OnPlayed_Delegate_FishAni onPlayed_Delegate_FishAni;

        public string curActName = string.Empty;
        /// <summary>
        /// Speed for each clip name, set by ChangeSpeed and applied to the clip by Play.
        /// </summary>
        public Dictionary<string, float> speedArr_AllAct = new Dictionary<string, float>();
    }
}
