/*
 * Per-scene hub of the fishing game: it keeps a static instance, holds the fish, gun, shot, net,
 * prop, support and background containers, and drives them on a wall-clock schedule.
 * InitFishSystem and InitGunSystem must run first. GameStart then checks the containers, stamps
 * the clock and builds the collision operator, after which FixedUpdate runs Next every 50 ms and
 * FastNext every 25 ms. The containers pass work to each other through FIFO queues of packet
 * objects, most kinds backed by an idle queue for reuse, and through a GameObject pool keyed by
 * asset path.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using PokerCommon.Util;
using PokerCommon;
using DG.Tweening;
using Happy_BuYu.Lobby;

namespace Happy_BuYu.Game
{
	public class BY_GameContain : MonoBehaviour
	{
		private const string TAG="BY_GameContain ";
		/*有一个boss鱼进入了游戏，派发此事件*/
		public const string ADD_BOSS_FISH = "addBossFish";

		public Camera m_gunCamera;					// 炮台摄像机
		public Camera m_uiCamera;					// UI摄像机
		
		/// <summary>
		/// Set only through SetInstance. Instance() returns it even when null, and logs an error
		/// only when CPrint.isPrint is on.
		/// </summary>
		public static BY_GameContain m_instance;

		public BY_FishContain m_fishContain;


		private BY_GunContain m_gunContain;

		private BY_ShotContain m_shotContain;

		private BY_NetContain m_netContain;

		private BY_FishTollGate m_fishTollGate;

		private BY_FishShotContain m_fishShotContain;

		private BY_PropContain m_propContain;

		public BY_SupportContain m_supportContain;
		
		//背景池
		public BY_BackGroundContain m_bgContain;


		public BY_CollisionOperator m_collisionOperator;

		/// <summary>
		/// Holds pooled scene objects for each asset path; ReturnGameObject fills it and
		/// GetGameObject drains it from the front.
		/// </summary>
		public  Dictionary<string,List<GameObject>> m_dicGOPool = new Dictionary<string,List<GameObject>>();
		/// <summary>
		/// Each packet kind pairs a pending queue, read oldest first by its Get method, with an
		/// idle queue of spent packets kept for reuse. Support packets have only the pending queue.
		/// </summary>
		private  Queue<FishGeneralInfo> m_queFishGenerals = new Queue<FishGeneralInfo>();
		private  Queue<FishGeneralInfo> m_queIdleFishGenerals = new Queue<FishGeneralInfo>();
		private  Queue<ShotGeneralInfo> m_queShotGenerals = new Queue<ShotGeneralInfo>();
		private  Queue<ShotGeneralInfo> m_queIdleShotGenerals = new Queue<ShotGeneralInfo>();
		private  Queue<NetGeneralInfo> m_queNetGenerals = new Queue<NetGeneralInfo>();
		private  Queue<NetGeneralInfo> m_queIdleNetGenerals = new Queue<NetGeneralInfo>();
		private  Queue<FishShotGeneralInfo> m_queFishShotGenerals = new Queue<FishShotGeneralInfo>();
		private  Queue<FishShotGeneralInfo> m_queIdleFishShotGenerals = new Queue<FishShotGeneralInfo>();
		private  Queue<PropGeneralInfo> m_quePropGenerals = new Queue<PropGeneralInfo>();
		private  Queue<PropGeneralInfo> m_queIdlePropGenerals = new Queue<PropGeneralInfo>();
		private  Queue<SupportGeneralInfo> m_queSupportGenerals = new Queue<SupportGeneralInfo>();


		//对时间片段处理
		private long m_iLastTime;
		//垂直同步2倍时的last time
		private long m_iFastLastTime;
		/*TRUE为游戏开始，FALSE为初始化打底*/
		private bool m_bStart;
		/// <summary>
		/// Fetched lazily from GDUtil.tableItem on first use; both FixedUpdate and Next check it,
		/// because SkipFrame can call Next directly.
		/// </summary>
		private BY_GameTableItem tableItem;
		
		public static void SetInstance(BY_GameContain gameContain)
		{
			m_instance = gameContain;
		}
		
		public static BY_GameContain Instance()
		{
			if (m_instance == null&& CPrint.isPrint)
			{
				Debug.LogError("GameContain Instance Error! GameContain is null");
			}
			return m_instance;
		}
		/** 初始化鱼系统 **/
		public void InitFishSystem(BY_FishContain fishContain,BY_FishTollGate fishTollGate,BY_FishShotContain fishShotContain,BY_SupportContain supportContain,BY_BackGroundContain bgContain)
		{
			m_fishContain = fishContain;
			m_fishTollGate = fishTollGate;
			m_fishShotContain = fishShotContain;
			m_supportContain=supportContain;
			this.m_bgContain=bgContain;
			m_fishContain.Init();
			
			//查找鱼界面摄像机
			GameObject gunCamera = GameObject.Find("FishGunCamera");
			// GameObject.Find returns null when no object has the name, so FishGunCamera and
			// UICamera must exist in the scene before this runs.
			m_gunCamera = gunCamera.GetComponent<Camera>();
			
			//查找UI 摄像机
			GameObject uiCamera = GameObject.Find("UICamera");
			m_uiCamera = uiCamera.GetComponent<Camera>();
		}

		/** 初始化炮台系统 **/
		public void InitGunSystem(BY_GunContain gunContain,BY_ShotContain shotContain,BY_NetContain netContain,BY_PropContain propContain)
		{
			m_gunContain = gunContain;
			m_shotContain = shotContain;
			m_netContain = netContain;
			m_propContain = propContain;

			m_shotContain.Init();
			
			m_netContain.Init();
			
			m_propContain.Init();
		}

		/** 游戏开始 **/
		public bool GameStart()
		{
			// Returns false and leaves the game stopped while any container set by the two init
			// methods is still null.
			if (m_fishContain == null || m_gunContain == null || m_shotContain == null
				|| m_netContain == null || m_fishTollGate == null || m_fishShotContain == null
				|| m_propContain == null ||m_supportContain==null)
			{
				return false;
			}
			// DateTime ticks are 100 ns, so dividing by 10000 gives the milliseconds used by the
			// 25 ms and 50 ms steps.
			m_iLastTime = System.DateTime.UtcNow.Ticks / 10000;
			m_iFastLastTime = m_iLastTime;
			
			m_bStart = true;

			m_collisionOperator = new BY_CollisionOperator(m_shotContain,m_fishContain,m_netContain,m_fishShotContain,m_supportContain);

			return true;
		}
		

		/// <summary>
		/// Runs iSkipFrame logic ticks at once, then moves both clocks to now so FixedUpdate does
		/// not also replay that time. GameStart must have succeeded first, since Next uses the
		/// collision operator; a count of zero or less only resets the clocks.
		/// </summary>
		public void SkipFrame(int iSkipFrame)
		{
			for (int i=0; i<iSkipFrame; ++i)
			{
				Next();
			}
			
			m_iLastTime = System.DateTime.UtcNow.Ticks / 10000;
			m_iFastLastTime = m_iLastTime;
		}

		void FixedUpdate()
		{
			if(Input.GetKeyDown(KeyCode.Escape)) 
			{
				if (QGameKitHelper.doOnBackPressed())
				{
					return;
				}
			}

			//提示错误信息
			BY_LbHttpMsgReq.Update ();
			
			// The HTTP message update above runs even before GameStart; everything from here on
			// waits for it.
			if(!m_bStart)
			{
				return;
			}
			
			if(tableItem==null)
			{
				tableItem = PokerCommon.Util.GDUtil.tableItem as BY_GameTableItem;
			}
			
			// While every fish is leaving, the fish container advances six times per fixed step
			// regardless of the clock, and Next skips its own fish update.
			if (tableItem.m_screenStatus == BY_GameTableItem.ScreenStatus.ALL_FISH_LEAVE)
			{
				m_fishContain.Update();
				m_fishContain.Update();
				m_fishContain.Update();
				
				m_fishContain.Update();
				m_fishContain.Update();
				m_fishContain.Update();
			}
			
			long nowTime = System.DateTime.UtcNow.Ticks / 10000;
			
			// If the wall clock moved backwards, both clocks are re-based to now and this step
			// does nothing, so a negative gap is never measured.
			if(m_iLastTime > nowTime)
			{
				m_iLastTime = nowTime;
				m_iFastLastTime = m_iLastTime;
				return;
			}
			
			// Each clock advances by exactly its step rather than jumping to now, so a fixed step
			// runs at most one FastNext and one Next, and any backlog is worked off over later
			// steps. Example: last 1000 and now 1120 run one Next, leaving last at 1050 with 70 ms
			// still owed.
			if(nowTime-m_iFastLastTime>=25)//垂直同步2倍时，实际上两帧50毫秒处理1次 
			{
				m_iFastLastTime += 25;

				FastNext();
			}
			if( (nowTime-m_iLastTime)>=50)//实际上 一帧50毫秒处理1次 
			{
				m_iLastTime += 50;

				Next();
			}
			
		}
		
		private  void FastNext()
		{
			m_shotContain.FastUpdate();
		}
		
		private  void Next()
		{
			// 子弹，网，鱼，炮塔，收鱼机 顺序不能错
			// 炮弹的更新，必须放在炮台的前面。不然如果炮弹和鱼友碰撞，炮弹找到的目标就是初始化的-1，而不是鱼
			m_shotContain.Update();
			
			m_netContain.Update();


			//是否冻住了这些游戏对象
			if(tableItem==null)
			{
				tableItem = PokerCommon.Util.GDUtil.tableItem as BY_GameTableItem;
			}

			if(tableItem.m_screenStatus != BY_GameTableItem.ScreenStatus.ALL_FISH_LEAVE)
			{
				m_fishContain.Update();
			}
			
			m_gunContain.Update();
				
			m_fishTollGate.Update();

			m_fishShotContain.Update();

			m_propContain.Update();
			
			m_supportContain.Update();
			
			
			m_bgContain.Update();
				
			// Collision runs last, after every container has moved its objects for this tick.
			m_collisionOperator.UpdateCollisionOperate();
		}
		
		public List<BY_FishBase> GetFishs()
		{
			return m_fishContain.m_lisFishs;
		}
		
		//获得炮台
		public BY_GunBase GetGun(int iPos)
		{
			// iPos indexes the gun container's array directly, so a seat outside its bounds
			// throws.
			return m_gunContain.m_arrGun[iPos];
		}

		#region GeneralInfo Queue
		///添加一条鱼的通信信息
		public void AddFishGeneral(FishGeneralInfo fishGeneralInfo, BY_FishTollGate.generalType generalType)
		{
			BY_GameTableItem gameTableItem = PokerCommon.Util.GDUtil.tableItem as BY_GameTableItem;

			// Special packets skip both filters and always enter the queue; those for boss types
			// also raise ADD_BOSS_FISH with the fish type and the child key.
			if ( generalType != BY_FishTollGate.generalType.SPECIAL )
			{
				//按当前影响系数过滤鱼
				if ( gameTableItem.m_lisGlobalPlayerNumFishType.Contains( fishGeneralInfo.iFishType )
					&& fishGeneralInfo.iMainID<100000
					&& fishGeneralInfo.iMainID%gameTableItem.m_iCurInfluenceCoefficient!=0 )
				{
					// Dropped when the type is in the player-count list, iMainID is below 100000
					// and iMainID is not a multiple of the coefficient: with coefficient 3,
					// iMainID 7 is dropped and 9 is kept. A coefficient of 0 makes this modulo
					// throw DivideByZeroException.
					return ;
				}
				
				//过滤掉自己设定的不能过渡的鱼
				if ( gameTableItem.m_lisForbidRandSwitchFishType.Contains( fishGeneralInfo.iFishType )
					&& fishGeneralInfo.iMainID < 100000 )
				{
					// A type in the forbidden list is dropped only when iMainID is below 100000.
					return ;
				}
			}
			else //boss鱼出现，派发消息
			{
				if ( BY_GameGlobalParam.IsBossFish( fishGeneralInfo.iFishType ) )
					InsideMsgUtil.SendInsideMsg( ADD_BOSS_FISH, fishGeneralInfo.iFishType, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey );
			}
			
			m_queFishGenerals.Enqueue(fishGeneralInfo);
		}
		
		///得到一条鱼的通信信息
		public FishGeneralInfo GetFishGeneral()
		{
			// Returns null on an empty queue; otherwise it returns the oldest packet.
			if (m_queFishGenerals.Count <= 0)
			{
				return null;
			}

			return m_queFishGenerals.Dequeue();
		}
		
		//清空全部鱼信息
		public void ClearFishGeneral()
		{
			m_queFishGenerals.Clear();
		}

		/// <summary>
		/// Takes a spent packet from the idle queue, or makes a new one when the queue is empty,
		/// and calls Rest in both cases, so the packet comes back with defaults whatever it held
		/// when it was returned. The shot, net, fish-shot and prop versions below follow the same
		/// pattern.
		/// </summary>
		public FishGeneralInfo GetIdleFishGeneral()
		{
			FishGeneralInfo generalInfo;
			//先从闲置池里面取
			if(m_queIdleFishGenerals.Count > 0)
			{
				generalInfo = m_queIdleFishGenerals.Dequeue();
			}
			//没有闲置的池子，就只能从新建
			else 
			{
				generalInfo = new FishGeneralInfo();
			}
			generalInfo.Rest();

			return generalInfo;
		}
		
		public void ReturnFishGeneral(FishGeneralInfo generalInfo)
		{
			// Stored as is, and Rest runs only when the packet is taken out again. Returning the
			// same packet twice puts it in the idle queue twice.
			m_queIdleFishGenerals.Enqueue(generalInfo);
		}

		
		///添加一条炮弹的通信信息
		public void AddShotGeneral(ShotGeneralInfo shotGeneralInfo)
		{
			m_queShotGenerals.Enqueue(shotGeneralInfo);
		}
		///得到一条炮弹的通信信息
		public ShotGeneralInfo GetShotGeneral()
		{
			if (m_queShotGenerals.Count <= 0)
			{
				return null;
			}

			return m_queShotGenerals.Dequeue();
		}
		
		//清空全部炮弹信息
		public void ClearShotGeneral()
		{
			m_queShotGenerals.Clear();
		}

		public ShotGeneralInfo GetIdleShotGeneral()
		{
			ShotGeneralInfo generalInfo;
			//先从闲置池里面取
			if(m_queIdleShotGenerals.Count > 0)
			{
				generalInfo = m_queIdleShotGenerals.Dequeue();
			}
			else 
			{
				generalInfo = new ShotGeneralInfo();
			}
			generalInfo.Rest();

			return generalInfo;
		}
		
		public void ReturnShotGeneral(ShotGeneralInfo generalInfo)
		{
			m_queIdleShotGenerals.Enqueue(generalInfo);
		}
		
		///添加一条渔网的通信信息
		public void AddNetGeneral(NetGeneralInfo netGeneralInfo)
		{
			m_queNetGenerals.Enqueue(netGeneralInfo);
		}
		///得到一条渔网的通信信息
		public NetGeneralInfo GetNetGeneral()
		{
			if (m_queNetGenerals.Count <= 0)
			{
				return null;
			}

			return m_queNetGenerals.Dequeue();
		}
		
		//清空全部的渔网信息
		public void ClearNetGeneral()
		{
			m_queNetGenerals.Clear();
		}

		public NetGeneralInfo GetIdleNetGeneral()
		{
			NetGeneralInfo generalInfo;
			//先从闲置池里面取
			if(m_queIdleNetGenerals.Count > 0)
			{
				generalInfo = m_queIdleNetGenerals.Dequeue();
			}
			else 
			{
				generalInfo = new NetGeneralInfo();
			}
			generalInfo.Rest();
				
			return generalInfo;
		}
		
		public void ReturnNetGeneral(NetGeneralInfo generalInfo)
		{
			m_queIdleNetGenerals.Enqueue(generalInfo);
		}

		
		///添加一条鱼发射炮弹的通信信息
		public void AddFishShotGeneralInfo(FishShotGeneralInfo fishShotGeneralInfo)
		{
			m_queFishShotGenerals.Enqueue(fishShotGeneralInfo);
		}
		///得到一条鱼大炮发射信息
		public FishShotGeneralInfo GetFishShotGeneralInfo()
		{
			if (m_queFishShotGenerals.Count <= 0)
			{
				return null;
			}

			return m_queFishShotGenerals.Dequeue();
		}
		
		//清空鱼发射炮弹信息
		public void ClearFishShotGeneral()
		{
			m_queFishShotGenerals.Clear();
		}

		public FishShotGeneralInfo GetIdleFishShotGeneral()
		{
			FishShotGeneralInfo generalInfo;
			//先从闲置池里面取
			if(m_queIdleFishShotGenerals.Count > 0)
			{
				generalInfo = m_queIdleFishShotGenerals.Dequeue();
			}
			else 
			{
				generalInfo = new FishShotGeneralInfo();
			}
			generalInfo.Rest();
			
			return generalInfo;
		}
		
		public void ReturnFishShotGeneral(FishShotGeneralInfo generalInfo)
		{
			m_queIdleFishShotGenerals.Enqueue(generalInfo);
		}

		
		
		///添加道具的通信信息(道具只有单向)
		public void AddPropGeneralInfo(PropGeneralInfo propGeneralInfo)
		{
			m_quePropGenerals.Enqueue(propGeneralInfo);
		}
		///得到道具的通信信息
		public PropGeneralInfo GetPropGeneralInfo()
		{
			if (m_quePropGenerals.Count <= 0)
			{
				return null;
			}

			return m_quePropGenerals.Dequeue();
		}
		
		//清空道具信息
		public void ClearPropGeneral()
		{
			m_quePropGenerals.Clear();
		}
		
		public PropGeneralInfo GetIdlePropGeneral()
		{
			PropGeneralInfo generalInfo;
			//先从闲置池里面取
			if(m_queIdlePropGenerals.Count > 0)
			{
				generalInfo = m_queIdlePropGenerals.Dequeue();
			}
			else 
			{
				generalInfo = new PropGeneralInfo();
			}
			generalInfo.Rest();
			
			return generalInfo;
		}
		
		public void ReturnPropGeneral(PropGeneralInfo generalInfo)
		{
			m_queIdlePropGenerals.Enqueue(generalInfo);
		}

		

		///添加辅助表现的通信信息

		public void AddSupportGeneralInfo(SupportGeneralInfo supportGeneralInfo)
		{
			// This class neither pools nor resets support packets.
			m_queSupportGenerals.Enqueue(supportGeneralInfo);
		}
		
		///得到辅助表现的通信信息
		public SupportGeneralInfo GetSupportGeneralInfo()
		{
			if (m_queSupportGenerals.Count <= 0)
			{
				return null;
			}
			
			return m_queSupportGenerals.Dequeue();
		}
		
		//清空辅助的信息
		public void ClearSupportGeneralInfo()
		{
			m_queSupportGenerals.Clear();
		}
		#endregion
		
		
		/// <summary>
		/// Hands out the oldest pooled object for the key; only when none is pooled does it load
		/// the asset through AssetUtil and clone it. A pooled object comes back in the state it was
		/// stored in, inactive by default, so the caller must activate it. A missing asset or a
		/// failed clone is logged, and the method returns null.
		/// </summary>
		public GameObject GetGameObject(string key)
		{
			bool isExist = true;
			if(!m_dicGOPool.ContainsKey(key))
			{
				m_dicGOPool[key] = new List<GameObject>();
				isExist = false;
			}
			
			if(m_dicGOPool[key].Count<=0)
			{
				isExist = false;
			}
			
			if(isExist)
			{
				GameObject go = m_dicGOPool[key][0];
				m_dicGOPool[key].RemoveAt(0);
				return go;
			}
			
			UnityEngine.Object asset = AssetUtil.GetAsset(0, key, true);
			if(asset == null)
			{
				Debug.LogError(TAG+"资源中没有此模型，路径="+key);
				return null;
			}
			
			GameObject gameObject = UnityEngine.Object.Instantiate(asset) as GameObject;
			if (gameObject == null)
			{
				Debug.LogError(TAG+"克隆模型失败，路径="+key);
			}
			return gameObject;
		}
		
		public void ReturnGameObject(string key,GameObject go ,bool isHide = true)
		{
			if(!m_dicGOPool.ContainsKey(key))
			{
				m_dicGOPool[key] = new List<GameObject>();
			}
			// The list for the key is created even when go is null.
			if(go == null) return;
			
			// With isHide false the object stays active while it sits in the pool.
			if (isHide)
			{
				go.SetActive(false);
			}
			
			m_dicGOPool[key].Add(go);
		}
	}//GameContain 结束
}
