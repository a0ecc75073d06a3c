/*
 * Runs the tutorial fishing scene. It holds the fish, gun, shot, net, prop, support and background
 * containers, and once GameStart succeeds, FixedUpdate advances them on a wall-clock schedule:
 * shots get a fast tick every 25 ms, and every container gets a full tick every 50 ms, with
 * collisions handled last. Producers and containers pass pending "general" records through FIFO
 * queues for fish, shots, nets, fish shots, props and supports. Every kind except supports also
 * has an idle queue that recycles record objects after Rest(). A key-to-list GameObject pool
 * reuses instantiated prefabs. InitFishSystem and InitGunSystem must both run before GameStart.
 */
using UnityEngine;
using System.Collections;
using System;
using Happy_BuYus.Util;
using Happy_BuYu.Game;
using System.Collections.Generic;
using PokerCommon;
using PokerCommon.Util;

namespace Happy_BuYu.NewComerTeach
{

	public class Teach_GameContain : MonoBehaviour
	{
		/// <summary>
		/// Prefix for the error logs written by GetGameObject.
		/// </summary>
		private const string TAG = "Teach_GameContain ";
		/// <summary>
		/// Message key broadcast by AddFishGeneral when a special boss fish is queued.
		/// </summary>
		public const string ADD_BOSS_FISH = "addBossFish";
		//摄像机
		public Camera m_gunCamera;
		public Camera m_uiCamera;
		/// <summary>
		/// Static singleton, assigned only through SetInstance and read through Instance() or
		/// directly.
		/// </summary>
		public static Teach_GameContain m_instance;

		public Teach_FishContain m_fishContain;
		private Teach_GunContain m_gunContain;
		private Teach_ShotContain m_shotContain;
		private Teach_NetContain m_netContain;
		private Teach_FishTollGate m_fishTollGate;
		private Teach_FishShotContain m_fishShotContain;
		private Teach_PropContain m_propContain;
		public Teach_SupportContain m_supportContain;
		public Teach_BackGroundContain m_bgContain;

		public Teach_CollisionOperator m_collisionOperator;
        //初始当前计时
        private long m_iLastTime;
		/// <summary>
		/// Millisecond timestamps of the last full tick (m_iLastTime) and fast tick. FixedUpdate
		/// advances them by a fixed step, not to the current time, so a delay is worked off one
		/// step per call.
		/// </summary>
		private long m_iFastLastTime;
        //所有的要使用缓存的Prefab会放在这里 key:路径   value:Prefab列表
        public Dictionary<string, List<GameObject>> m_dicGOPool = new Dictionary<string, List<GameObject>>();

		/// <summary>
		/// Set only by a successful GameStart; until then FixedUpdate returns at once.
		/// </summary>
		bool m_bStart = false;

		/// <summary>
		/// Fetched on the first started FixedUpdate and also read by Next for the screen status.
		/// </summary>
		private BY_GameTableItem tableItem;
		private BY_FishBase fish_Test;

		//新增的鱼的队列
		Queue<FishGeneralInfo> m_queFishGenerals = new Queue<FishGeneralInfo>();
		/// <summary>
		/// Recycled FishGeneralInfo objects handed out again by GetIdleFishGeneral.
		/// </summary>
		Queue<FishGeneralInfo> m_queIdleFishGenerals = new Queue<FishGeneralInfo>();

		Queue<ShotGeneralInfo> m_queShotGenerals = new Queue<ShotGeneralInfo>();
		Queue<ShotGeneralInfo> m_queIdleShotGenerals = new Queue<ShotGeneralInfo>();

		Queue<NetGeneralInfo> m_queNetGenerals = new Queue<NetGeneralInfo>();
		Queue<NetGeneralInfo> m_queIdleNetGenerals = new Queue<NetGeneralInfo>();

		Queue<FishShotGeneralInfo> m_queFishShotGenerals = new Queue<FishShotGeneralInfo>();
		Queue<FishShotGeneralInfo> m_queIdleFishShotGenerals = new Queue<FishShotGeneralInfo>();

		Queue<PropGeneralInfo> m_quePropGenerals = new Queue<PropGeneralInfo>();
		Queue<PropGeneralInfo> m_queIdlePropGenerals = new Queue<PropGeneralInfo>();

		/// <summary>
		/// Supports have a pending queue but no idle queue, unlike the other record kinds.
		/// </summary>
		Queue<SupportGeneralInfo> m_queSupportGenerals = new Queue<SupportGeneralInfo>();

		
		
		public static void SetInstance(Teach_GameContain gameContain){
			m_instance = gameContain;
		}

		public static Teach_GameContain Instance(){
			// Only logs when the singleton is missing; callers still receive null.
			if(m_instance == null && CPrint.isPrint){
				Debug.LogError("GameContain Instance Error! GameContain is null");
			} 
			return m_instance;
		}

		public void InitFishSystem(Teach_FishContain fishContain, Teach_FishTollGate fishTollGate, Teach_FishShotContain fishShotContain, Teach_SupportContain supportContain, Teach_BackGroundContain bgContain){
			m_fishContain = fishContain;
			m_fishTollGate = fishTollGate;
			m_fishShotContain = fishShotContain;
			m_supportContain = supportContain;
			m_bgContain = bgContain;
			
			// Only the fish container is initialised here; the other containers passed in are just
			// stored.
			m_fishContain.Init();

			// Both camera objects are looked up by exact name, so they must exist in the scene
			// when this runs.
			GameObject gunCameraObj = GameObject.Find("FishGunCamera");
			m_gunCamera = gunCameraObj.GetComponent<Camera>();
			GameObject uiCameraObj = GameObject.Find("UICamera");
			m_uiCamera = uiCameraObj.GetComponent<Camera>();
		}

		public void InitGunSystem(Teach_GunContain gunContain, Teach_ShotContain shotContain, Teach_NetContain netContain, Teach_PropContain propContain){
			m_gunContain = gunContain;
			m_shotContain = shotContain;
			m_netContain = netContain;
			m_propContain = propContain;

			// The gun container is stored but not initialised by this method.
			m_shotContain.Init();
			m_netContain.Init();
			m_propContain.Init();
		}
        //游戏开始才开始计时
        public bool GameStart()
        {
            // The background container is not checked, so the game can start with m_bgContain
            // still null.
            if (m_fishContain == null || m_gunContain == null || m_shotContain == null || m_netContain == null || m_fishTollGate == null || m_fishShotContain == null || m_propContain == null || m_supportContain == null)
            {
                return false;
            }
            // UTC ticks divided by 10,000 give milliseconds; both clocks start from the same
            // instant.
            m_iLastTime = System.DateTime.UtcNow.Ticks / TimeSpan.TicksPerMillisecond;
			m_iFastLastTime = m_iLastTime;
            m_bStart = true;

			// A new collision operator is built on every successful call, wired to the current
			// containers.
			m_collisionOperator = new Teach_CollisionOperator(m_shotContain, m_fishContain, m_netContain, m_fishShotContain, m_supportContain);

            return true;
        }



		/// <summary>
		/// Runs iSkipFrame full ticks immediately without fast ticks, then resyncs both clocks so
		/// FixedUpdate does not try to catch up on the time these ticks represent.
		/// </summary>
		public void SkipFrame(int iSkipFrame){
			for(int i = 0; i < iSkipFrame; i++){
				Next();
			}
			m_iLastTime = System.DateTime.UtcNow.Ticks / TimeSpan.TicksPerMillisecond;
			m_iFastLastTime = m_iLastTime;
		}

		void FixedUpdate(){

			if(!m_bStart){
				return;
			}

			//全场鱼逃跑 鱼快速逃跑
            if (tableItem == null)
            {
                // The as-cast yields null if the global table item is of another type.
                tableItem = GDUtil.tableItem as BY_GameTableItem;
            }

            // While all fish are leaving, fish move six extra steps per FixedUpdate regardless of
            // the 50 ms clock; Next skips them in this state.
            if (tableItem.m_screenStatus == BY_GameTableItem.ScreenStatus.ALL_FISH_LEAVE)
            {
                    m_fishContain.Update();
                    m_fishContain.Update();
                    m_fishContain.Update();
                    m_fishContain.Update();
                    m_fishContain.Update();
                    m_fishContain.Update();
            }

            long iCurTime = System.DateTime.UtcNow.Ticks / TimeSpan.TicksPerMillisecond;
            // The clock went backwards: resync both timestamps and skip this call.
            if (m_iLastTime > iCurTime)
            {
                m_iLastTime = iCurTime;
                m_iFastLastTime = m_iLastTime;
                return ;
            }

            // At most one fast tick per call. After an 80 ms stall with no further time passing,
            // the differences 80, 55 and 30 each trigger one tick on successive calls, leaving 5.
            if (iCurTime - m_iFastLastTime >= 25L)
            {
                m_iFastLastTime += 25L;
                FastNext();
            }

            if (iCurTime - m_iLastTime >= 50L)
            {
                m_iLastTime += 50L;
                Next();
				// During the first tutorial step, once it has started, each full tick is reported
				// to the tutorial UI.
				if (UI_NewPlayerTeach.self != null && UI_NewPlayerTeach.self.teachStep == UI_NewPlayerTeach.Teach_Step.Step_One && UI_NewPlayerTeach.self.isStart)
				{
					
					UI_NewPlayerTeach.self.AddFrame();
				}
            }
		}

		private void FastNext(){

			m_shotContain.FastUpdate();
		}

		/// <summary>
		/// Fixed order: shots, nets, fish, gun, toll gate, fish shots, props, supports, background,
		/// then collisions after all movement for this tick.
		/// </summary>
		private void Next(){
            m_shotContain.Update();
            m_netContain.Update();


            // Fish stand still while the tutorial is teaching; during ALL_FISH_LEAVE, FixedUpdate
            // moves them instead.
            if (tableItem.m_screenStatus != BY_GameTableItem.ScreenStatus.ALL_FISH_LEAVE && !UI_NewPlayerTeach.DoTeaching)
            {
                m_fishContain.Update();
            } 
            m_gunContain.Update();
            if (!UI_NewPlayerTeach.DoTeaching)
            {
                // The toll gate is not advanced while the tutorial is teaching.
                m_fishTollGate.Update();
            }
            

            m_fishShotContain.Update();
            m_propContain.Update();
            m_supportContain.Update();
            m_bgContain.Update();
            m_collisionOperator.UpdateCollisionOperate();
		}

		public List<Teach_FishBase> GetFishs(){
            // Returns the container's live list, so changes made by the caller affect the game.
            return m_fishContain.m_lisFishs;
		}

		public Teach_GunBase GetGun(int iPos){
			// iPos indexes the gun array directly; an out-of-range position throws.
			return m_gunContain.m_arrGun[iPos];
		}

		public void AddFishGeneral(FishGeneralInfo fishGeneralInfo, Teach_FishTollGate.generalType generalType){

            BY_GameTableItem tableItem = GDUtil.tableItem as BY_GameTableItem;

            if (generalType != Teach_FishTollGate.generalType.SPECIAL)
            {

                // Non-special records of a listed type are dropped unless iMainID is a multiple of
                // the current coefficient. With coefficient 3, iMainID 7 is dropped and 9 is kept.
                // IDs of 100000 or more skip both filters.
                if (tableItem.m_lisGlobalPlayerNumFishType.Contains(fishGeneralInfo.iFishType) && fishGeneralInfo.iMainID < 100000 && fishGeneralInfo.iMainID % tableItem.m_iCurInfluenceCoefficient != 0 )
                {
                    return;
                }

                if (tableItem.m_lisForbidRandSwitchFishType.Contains(fishGeneralInfo.iFishType) && fishGeneralInfo.iMainID < 100000)
                {
                    return;
                }

            }

			//特殊鱼换boss音乐
			if(generalType == Teach_FishTollGate.generalType.SPECIAL){
                // Special boss fish broadcast their type and the child key before being queued.
                if (BY_GameGlobalParam.IsBossFish(fishGeneralInfo.iFishType))
                {
                    InsideMsgUtil.SendInsideMsg(ADD_BOSS_FISH, fishGeneralInfo.iFishType, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
                }
			}
			
			m_queFishGenerals.Enqueue(fishGeneralInfo);
		}

		public FishGeneralInfo GetFishGeneral(){

			// Returns null when nothing is pending, so consumers can poll each tick.
			if(m_queFishGenerals.Count <= 0){
				return null;
			}

			return m_queFishGenerals.Dequeue();
		}
		
		public void ClearFishGeneral(){
			m_queFishGenerals.Clear();
		}

		public FishGeneralInfo GetIdleFishGeneral(){
			FishGeneralInfo tmp;
			if(m_queIdleFishGenerals.Count > 0){
				tmp = m_queIdleFishGenerals.Dequeue();
			}
			else{
				tmp = new FishGeneralInfo();
			}
			// Rest() runs on both reused and new records, so callers always get a reset object.
			tmp.Rest();
			return tmp;
		}
		
		public void ReturnFishGeneral(FishGeneralInfo generalInfo){
			// Nothing prevents returning the same record twice, which would let two callers share
			// it.
			m_queIdleFishGenerals.Enqueue(generalInfo);
		}

        public void AddShotGeneral(ShotGeneralInfo shotGeneralInfo)
        {
			// Shot, net, fish-shot, prop and support records are queued without any filtering.
			m_queShotGenerals.Enqueue(shotGeneralInfo);
		}

		public ShotGeneralInfo GetShotGeneral(){
			
			if(m_queShotGenerals.Count <= 0){
				return null;
			}			
			return m_queShotGenerals.Dequeue();
		}
		
		public void ClearShotGeneral(){
			m_queShotGenerals.Clear();
		}
		
		public ShotGeneralInfo GetIdleShotGeneral(){
			ShotGeneralInfo tmp;
			if(m_queIdleShotGenerals.Count > 0){
				tmp = m_queIdleShotGenerals.Dequeue();
			}
			else{
                tmp = new ShotGeneralInfo();
			}
			tmp.Rest();
			return tmp;
		}
		
		public void ReturnShotGeneral(ShotGeneralInfo generalInfo){
			m_queIdleShotGenerals.Enqueue(generalInfo);
		}

		public void AddNetGeneral(NetGeneralInfo netGeneralInfo){
			m_queNetGenerals.Enqueue(netGeneralInfo);
		}
		
		public NetGeneralInfo GetNetGeneral(){
			
			if(m_queNetGenerals.Count <= 0){
				return null;
			}
			return m_queNetGenerals.Dequeue();
		}
		
		public void ClearNetGeneral(){
			m_queNetGenerals.Clear();
		}
		
		public NetGeneralInfo GetIdleNetGeneral(){
			NetGeneralInfo tmp;
			if(m_queIdleNetGenerals.Count > 0){
				tmp = m_queIdleNetGenerals.Dequeue();
			}
			else{
				tmp = new NetGeneralInfo();
			}
			tmp.Rest();
			return tmp;
		}
		
		public void ReturnNetGeneral(NetGeneralInfo generalInfo){
			m_queIdleNetGenerals.Enqueue(generalInfo);
		}


        public void AddFishShotGeneralInfo(FishShotGeneralInfo fishShotGeneralInfo)
        {
			m_queFishShotGenerals.Enqueue(fishShotGeneralInfo);
		}
	
		public FishShotGeneralInfo GetFishShotGeneralInfo(){
			
			if(m_queFishShotGenerals.Count <= 0){
				return null;
			}			
			return m_queFishShotGenerals.Dequeue();
		}
		
		public void ClearFishShotGeneral(){
			m_queFishShotGenerals.Clear();
		}
		
		public FishShotGeneralInfo GetIdleFishShotGeneral(){
			FishShotGeneralInfo tmp;
			if(m_queIdleFishShotGenerals.Count > 0){
				tmp = m_queIdleFishShotGenerals.Dequeue();
			}
			else{
                tmp = new FishShotGeneralInfo();
			}
			tmp.Rest();
			return tmp;
		}
		
		public void ReturnFishShotGeneral(FishShotGeneralInfo generalInfo){
			m_queIdleFishShotGenerals.Enqueue(generalInfo);
		}

		
        public void AddPropGeneralInfo(PropGeneralInfo propGeneralInfo)
        {
			m_quePropGenerals.Enqueue(propGeneralInfo);
		}
		
		public PropGeneralInfo GetPropGeneralInfo(){
			
			if(m_quePropGenerals.Count <= 0){
				return null;
			}			
			return m_quePropGenerals.Dequeue();
		}
		
		public void ClearPropGeneral(){
			m_quePropGenerals.Clear();
		}
		
		public PropGeneralInfo GetIdlePropGeneral(){
			PropGeneralInfo tmp;
			if(m_queIdlePropGenerals.Count > 0){
				tmp = m_queIdlePropGenerals.Dequeue();
			}
			else{
                tmp = new PropGeneralInfo();
			}
			tmp.Rest();
			return tmp;
		}
		
		public void ReturnPropGeneral(PropGeneralInfo generalInfo){
			m_queIdlePropGenerals.Enqueue(generalInfo);
		}

        public void AddSupportGeneralInfo(SupportGeneralInfo supportGeneralInfo)
        {
			m_queSupportGenerals.Enqueue(supportGeneralInfo);
		}
	
		public SupportGeneralInfo GetSupportGeneralInfo(){
			
			if(m_queSupportGenerals.Count <= 0){
				return null;
			}			
			return m_queSupportGenerals.Dequeue();
		}

		
		public void ClearSupportGeneralInfo(){
			m_queSupportGenerals.Clear();
		}

		/// <summary>
		/// 从对象池中获取对象
		/// </summary>
		/// <returns>The game object.</returns>
		/// <param name="key">Key.（键应该是：对象的资源路径）</param>
		public GameObject GetGameObject(string key){
            // Uses a pooled object when the key's list is non-empty; otherwise it loads and
            // instantiates. An unknown key gets an empty list on the way.
            bool CanNew = true;
			if(!m_dicGOPool.ContainsKey(key)){
				m_dicGOPool[key] = new List<GameObject>();
                CanNew = false;
			}
			if (m_dicGOPool[key].Count <= 0)
            {
                CanNew = false;
            }

            if (CanNew)
            {
                // The object comes back as ReturnGameObject left it, usually inactive, so the
                // caller must activate it.
                GameObject go = m_dicGOPool[key][0];
                m_dicGOPool[key].RemoveAt(0);
                return go;
            }

            
			//加载游戏对象
			UnityEngine.Object obj = AssetUtil.GetAsset(0, key, true);
			if(obj == null){
				Debug.LogError(TAG + "资源中没有此模型，路径=" + key);
				return null;
			}

			// New instances are not tracked by the pool until they are handed to ReturnGameObject.
			GameObject g = UnityEngine.Object.Instantiate(obj) as GameObject;
			if(g == null){
				Debug.LogError(TAG + "克隆模型失败，路径=" + key);
			}
			return g;
		}

		/// <summary>
		/// 将物体返回到对象池中
		/// </summary>
		/// <param name="key">Key.（参考函数GetGameObject()的说明）</param>
		/// <param name="go">回收的对象.</param>
		/// <param name="isHide">如果设置为true，回收对象的时候将执行SetActive(false).</param>
		public void ReturnGameObject(string key, GameObject go, bool isHide = true)
		{
			if(!m_dicGOPool.ContainsKey(key))
			{
				// The key's list is created even when go is null and nothing is stored.
				m_dicGOPool[key] = new List<GameObject>();
			}
			if(go == null)
			{
				return ;
			}
			if(isHide )
			{
				go.SetActive(false);
			}
			// No duplicate check; adding the same object twice would hand it out twice.
			m_dicGOPool[key].Add(go);
		}
    }
}
