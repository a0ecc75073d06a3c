/*
 * Drives a gold-coin drop in the tutorial battle as a per-frame state machine. SetDropPropInfo
 * turns the dropped value into a coin count and coin type and resets all counters. After a
 * randomised wait, Update has GeneralTotalGold queue row positions as pooled ReadyCreateGoldInfo
 * entries, spawns one coin from the queue every few frames through AddGold, and after a fixed
 * number of frames sends each coin flying with ChangeGold. Each finished iTween move calls
 * DoTweenCallBack, which hides the coin. Once every spawned coin has arrived, DoTweenCallBack
 * reports the value to the mediator and calls Destroy to return the coins to the pool.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Happy_BuYu.Game;

namespace Happy_BuYu.NewComerTeach 
{
	//施工中的战斗，战斗引导
	public class Teach_Gold : Teach_PropBase,IMyTweenCallBack
	{
		private const string TAG = "Teach_Gold ";
		public const string GOLD_READY_APPEAR = "goldNumAppear";
		public const string GOLD_REACH_TARGET = "goldReachTarget";
		public const string MISS_READY_APPEAR = "missReadyAppear";

		/// <summary>
		/// Base number of Update frames before coins start to spawn; SetDropPropInfo adds 0 to 4 to
		/// it for each drop.
		/// </summary>
		protected int m_iReadyMaxTime = 10;
		protected int m_iThisTimeReadyMaxTime;
		/// <summary>
		/// Frames a coin waits after spawning before it flies to the target; the lock bet panel can
		/// replace this value.
		/// </summary>
		protected int m_iGlodJumpMaxTime = 15;

		protected int m_iGoldType;
		protected int m_iGoldNum;
		protected int m_iGoldVal;
		protected int m_iBetValue;


		protected int m_iReadyCurTime;
		/// <summary>
		/// Per-coin frame counters; index i matches m_goldObj[i] and m_goldObjKey[i], and AddGold
		/// appends to all three lists together.
		/// </summary>
		protected List<int> m_iCurJumFrame = new List<int>();
		/// <summary>
		/// Number of coins already sent flying by ChangeGold, compared in Update against the number
		/// of spawned coins.
		/// </summary>
		protected int m_iCurGoldJumpFinalNum;
		/// <summary>
		/// Number of coins whose tween has finished, counted in DoTweenCallBack.
		/// </summary>
		protected int m_iCurArrivedGold;
		protected List<UnityEngine.GameObject> m_goldObj = new List<UnityEngine.GameObject>();
		protected List<string> m_goldObjKey = new List<string>();

		protected int m_iCount;
		protected int m_iExtraData;
		/// <summary>
		/// Frames between two spawns from the queue; a value of 1 spawns one coin per frame.
		/// </summary>
		protected int m_iDelayCount = 1;
		/// <summary>
		/// Pending coins in spawn order; entries move to m_readyCreateGoldIdle after use and are
		/// handed out again by GetReadyCreateGoldInfo.
		/// </summary>
		public Queue m_readyCreateGold = new Queue();
		public Queue m_readyCreateGoldIdle = new Queue();

		protected int iPos;

		public Teach_Gold()
		{
		}
		/// <summary>
		/// Shared by all instances: set once from the first spawned coin's x scale and kept for
		/// later drops.
		/// </summary>
		private static UnityEngine.Vector3 m_orginScale = UnityEngine.Vector3.zero;
		//更改配置信息
		public override void SetDropPropInfo (Happy_BuYu.Game.PropGeneralInfo generalInfo,  UnityEngine.Vector3 vAimPos, UnityEngine.GameObject parent)
		{
			base.SetDropPropInfo (generalInfo, vAimPos, parent);
			// Raises the target point by 10 units on y before any coin is sent to it.
			m_vAimPos += new UnityEngine.Vector3 (0, 10);
			iPos = generalInfo.iPos;
			//注意 只有自己能获得金币
			m_iGoldVal = generalInfo.iPropNum;
			m_iCurArrivedGold = 0;
			m_iCurGoldJumpFinalNum = 0;
			m_iReadyCurTime = 0;
			m_iGoldType = 0;
			m_iGoldNum = 0;
			m_iBetValue = generalInfo.iBetValue;
			//创建金币
			m_iThisTimeReadyMaxTime = m_iReadyMaxTime + UnityEngine.Random.Range(0,5);
			m_iCount = 0;
			m_propFlayType = BY_GameGlobalParam.PropFlayClassType.GLOD_FLAY;
			m_iDropPropStatus = PROP_STATUS.PROP_NORMAL;

			m_goldObj.Clear();
			m_goldObjKey.Clear();
			m_iCurJumFrame.Clear();

			// Returns entries still pending from a previous drop to the idle pool so they are not
			// spawned for this one.
			while (m_readyCreateGold.Count != 0) {
				m_readyCreateGoldIdle.Enqueue (m_readyCreateGold.Dequeue ());
			}
			BY_GameGlobalParam tempGlobalParam = PokerCommon.Util.GDUtil.globalParams as BY_GameGlobalParam;
			// Coin count is a quarter of the value, plus one unless it is zero or a multiple of
			// 20, then clamped to 1..10. For example, 30 gives 7 and then 8, while 80 gives 20,
			// which the cap turns into 10.
			m_iGoldNum = m_iGoldVal / 4;
			if (m_iGoldNum != 0 && m_iGoldNum % 20 != 0) {
				m_iGoldNum += 1;
			}
			//限制最利害穿
			if (m_iGoldNum > 10) {
				m_iGoldNum = 10;
			}
			if (m_iGoldNum <= 0) {
				   m_iGoldNum = 1;
			}
			// A value of zero still shows three coins of type 3. Values up to 80 use type 2 except
			// during tutorial step two, and larger values use type 3.
			if (m_iGoldVal == 0)
			{
				m_iGoldNum = 3;
				m_iGoldType = 3;
			}
			else if (m_iGoldVal <= 80) 
			{
				if(UI_NewPlayerTeach.self != null && UI_NewPlayerTeach.self.teachStep == UI_NewPlayerTeach.Teach_Step.Step_Two)
				{
					m_iGoldType = 3;
				}
				else
				{
					m_iGoldType = 2;
				}
			} 
			else {
				m_iGoldType = 3;
			}
			//锁除外
			m_iExtraData = 0;
			// When the drop carries the lock bet panel's extra data, the coins use type 3 and the
			// panel supplies the jump delay and spawn spacing. m_iExtraData is kept so later
			// checks take the lock branch.
			if(generalInfo.m_iExtraData == Teach_UIMediator.CreateInstance().m_lockBetPanel.m_iExtraData) {
				m_iGoldType = 3;
				m_iExtraData = generalInfo.m_iExtraData;
				m_iGlodJumpMaxTime = Teach_UIMediator.CreateInstance().m_lockBetPanel.m_iGlodJumpMaxTime;
				m_iDelayCount = Teach_UIMediator.CreateInstance().m_lockBetPanel.m_iDelayCount;
			}
			if (generalInfo.m_bDisplayGoldNum == true) {
				Teach_UIMediator.CreateInstance ().GoldReadyAppear (m_iGoldVal, m_iBetValue, m_vAppearPos, m_iPos, generalInfo.m_iGlodNumWithoutTax, generalInfo.iFishType);
			}
			else {
				// Without the number display, the ready counter is set one short of its limit so
				// the next Update starts spawning at once.
				m_iReadyCurTime = m_iThisTimeReadyMaxTime - 1;
			}
		}
		protected virtual void AddGold( int iGoldType, UnityEngine.GameObject parent, UnityEngine.Vector3 pos, float time ) {
			// The prefab key depends on the coin type; for example, type 2 gives gold_2_1. The
			// same key is stored so Destroy returns the object to the right pool.
			string key = "Game/gold/prefab/gold_" + iGoldType + "_1";
			if(m_iExtraData == Teach_UIMediator.CreateInstance().m_lockBetPanel.m_iExtraData) {
				key = "Game/gold/prefab/gold_3_lockbet";
			}
			//金币
			UnityEngine.GameObject go = Teach_GameContain.Instance().GetGameObject(key);
			if (m_orginScale == UnityEngine.Vector3.zero) {
				m_orginScale = new UnityEngine.Vector3(go.transform.localScale.x, go.transform.localScale.x, go.transform.localScale.x);
			}
			go.transform.parent = parent.transform;
			// Lock bet coins keep the position the pooled object already has; other coins are
			// placed at pos pushed 30 units along z.
			if(m_iExtraData != Teach_UIMediator.CreateInstance().m_lockBetPanel.m_iExtraData) {
				go.transform.localPosition = pos + new UnityEngine.Vector3(0, 0, 30f);
			}
			go.transform.localScale = UnityEngine.Vector3.one;
			go.SetActive(true);
			
			Hashtable hashTableTemp = new Hashtable();
			
			//加入
			m_goldObj.Add(go);
			m_goldObjKey.Add(key);
			
			//跳动效果
			m_iCurJumFrame.Add(0);
		}
		public override void Destroy ()
		{
			base.Destroy ();
			// Strips any running iTween components before pooling so a reused coin does not keep
			// moving.
			for (int i = 0; i < m_goldObj.Count; ++i) {
				iTween[] tweens = m_goldObj[i].GetComponents<iTween>();
				for(int j = 0; j < tweens.Length; j++) {
					UnityEngine.Object.Destroy(tweens[j]);
				}
				Teach_GameContain.Instance().ReturnGameObject (m_goldObjKey[i], m_goldObj[i], true);
			}
			m_goldObj.Clear ();
			m_goldObjKey.Clear ();
		}
		public override void Update ()
		{
			base.Update ();
			m_iReadyCurTime++;
			m_iCount++;
			// Nothing happens until the randomised ready time passes, and after that the block
			// runs only while the status stays normal.
			if(m_iReadyCurTime >= m_iThisTimeReadyMaxTime) {
				if(m_iDropPropStatus != PROP_STATUS.PROP_NORMAL) {
					return;
				}
				//更新金币数据
				if(m_iReadyCurTime == m_iThisTimeReadyMaxTime ) {
					GeneralTotalGold();
				}

				//队列生成金币
				if(m_readyCreateGold.Count>0 && m_iCount % m_iDelayCount == 0) {
					ReadyCreateGoldInfo info = m_readyCreateGold.Dequeue() as ReadyCreateGoldInfo;
					AddGold(info.iGoldType,info.parent ,info.pos, info.time);
					m_readyCreateGoldIdle.Enqueue(info);
				}

				//改变金币
				List<UnityEngine.GameObject> listCurGold = new List<UnityEngine.GameObject>();
				for(int i = 0; i < m_iCurJumFrame.Count; i++) {
					m_iCurJumFrame[i]++;
					// Coins already named with this prefix are collected on an earlier frame (15
					// or 4 before the jump limit) to be re-sent in batches. Every other coin flies
					// once its counter equals the limit.
					if(m_goldObj[i].name.StartsWith("baochu_gold_")) {
						if(m_iExtraData == Teach_UIMediator.CreateInstance().m_lockBetPanel.m_iExtraData) {
							if(m_iCurJumFrame[i] == m_iGlodJumpMaxTime-15) {
								listCurGold.Add(m_goldObj[i]);
							}
						}
						else {
							if(m_iCurJumFrame[i] == m_iGlodJumpMaxTime-4) {
								listCurGold.Add(m_goldObj[i]);
							}
						}
						
					}
					else if(m_iCurJumFrame[i] == m_iGlodJumpMaxTime) {
						ChangeGold(m_goldObj[i]);
						m_iCurGoldJumpFinalNum++;
					}
				}
				// Collected coins are picked at random, three per batch, and renamed with the
				// batch number that ChangeGold reads as its delay; for seven coins the batches
				// hold 3, 3 and 1. The 300 cap bounds the loop.
				int batchNum = 1;
				while (listCurGold.Count > 0) {
					for(int j = 0; j < 3; j++)
					{
						int random = UnityEngine.Random.Range(0,listCurGold.Count);
						UnityEngine.GameObject goldTemp = listCurGold[random];
						goldTemp.name = "baochu_gold_" + batchNum;
						ChangeGold(goldTemp);
						m_iCurGoldJumpFinalNum++;
						listCurGold.RemoveAt(random);
						if(listCurGold.Count <= 0) {
							break;
						}
					}
					batchNum++;
					if(batchNum > 300) {
						break;
					}
				}
				// Once as many coins have been sent as have spawned, the status is set to normal.
				if(m_iCurGoldJumpFinalNum >= m_iCurJumFrame.Count) {
					m_iDropPropStatus = PROP_STATUS.PROP_NORMAL;
				}
			}
			
		}
		//创建金币
		protected virtual void GeneralTotalGold() {
			ReadyCreateGoldInfo generalGoldInfo = null;
			// The first row holds at most five coins, or the lock panel's iMax; bEven decides
			// whether there is a centre coin.
			int iNumOne = m_iGoldNum;
			bool bEven = iNumOne % 2 == 0;
			if(m_iExtraData == Teach_UIMediator.CreateInstance().m_lockBetPanel.m_iExtraData) {
				if(m_iGoldNum > Teach_UIMediator.CreateInstance().m_lockBetPanel.iMax) {
					iNumOne = Teach_UIMediator.CreateInstance().m_lockBetPanel.iMax;
					bEven = iNumOne % 2 == 0;
				}
			}
			else {
				if (m_iGoldNum > 5) {
					iNumOne = 5;
					bEven = iNumOne % 2 == 0;
				}
			}
			
			int moveD = 50;
			// Lock bet drops return here without queueing any coin.
			if(m_iExtraData == Teach_UIMediator.CreateInstance().m_lockBetPanel.m_iExtraData) {
				moveD = 2;
				return;
			}
			// The left side is queued farthest first. For five coins the offsets are -100 and -50,
			// then the centre at 0, then +50 and +100 from the loop below. For four coins the left
			// gives -100 and -50 and the right loop starts at 0, giving 0 and +50.
			for (int i = iNumOne / 2; i > 0; i--) {
				UnityEngine.Vector3 pos = new UnityEngine.Vector3(i * moveD,0,0);
				generalGoldInfo = GetReadyCreateGoldInfo();
				generalGoldInfo.Init(m_iGoldType,m_parent,m_vAppearPos - pos,2f);
				m_readyCreateGold.Enqueue(generalGoldInfo);
			}
			
			if (!bEven) {
				//单数
				generalGoldInfo = GetReadyCreateGoldInfo();
				generalGoldInfo.Init(m_iGoldType,m_parent,m_vAppearPos,2f);
				m_readyCreateGold.Enqueue(generalGoldInfo);
			}
			//for middle
			for (int i = bEven ? 0 : 1; i < (iNumOne + 1) / 2; i++) {
				generalGoldInfo = GetReadyCreateGoldInfo();
				UnityEngine.Vector3 pos = new UnityEngine.Vector3(i * moveD,0,0);
				generalGoldInfo.Init(m_iGoldType,m_parent,m_vAppearPos + pos,2f);
				m_readyCreateGold.Enqueue(generalGoldInfo);
			}
			
			//for up and down
			if (m_iGoldNum > 5)
			{
				iNumOne = m_iGoldNum - 5;
				bEven = iNumOne % 2 == 0;
				UnityEngine.Vector3 offsetUp = new UnityEngine.Vector3(0 , -moveD ,0 );
				for (int i = iNumOne/2 ; i > 0; i--)
				{
					generalGoldInfo = GetReadyCreateGoldInfo();
					UnityEngine.Vector3 pos = new UnityEngine.Vector3(i * moveD,0,0);
					generalGoldInfo.Init(m_iGoldType,m_parent,m_vAppearPos - pos + offsetUp,2f);
					m_readyCreateGold.Enqueue(generalGoldInfo);
				}
				if (!bEven)
				{
					//单数
					generalGoldInfo = GetReadyCreateGoldInfo();
					generalGoldInfo.Init(m_iGoldType,m_parent,m_vAppearPos + offsetUp,2f);
					m_readyCreateGold.Enqueue(generalGoldInfo);
				}
				//for middle
				for (int i = bEven ? 0 : 1; i < (iNumOne + 1) / 2 ; i++)
				{
					generalGoldInfo = GetReadyCreateGoldInfo();
					UnityEngine.Vector3 pos = new UnityEngine.Vector3(i * moveD,0,0);
					generalGoldInfo.Init(m_iGoldType,m_parent,m_vAppearPos + pos + offsetUp,2f);
					m_readyCreateGold.Enqueue(generalGoldInfo);
				}
			}
		}

		//改变金币
		protected virtual void ChangeGold(UnityEngine.GameObject gold) {
			Hashtable hash = new Hashtable();
			// 添加parameter
			hash.Add("gameobject",gold);

			// The target is m_vAimPos pulled 10 units along negative z. The hash is also passed as
			// the callback parameter so DoTweenCallBack can find the coin under the gameobject
			// key.
			hash.Add("position", m_vAimPos + new UnityEngine.Vector3(0,0,-10f));
			//存在速度
			if(m_iExtraData == Teach_UIMediator.CreateInstance().m_lockBetPanel.m_iExtraData) {
				hash.Add("speed", 900);
			}
			else {
				hash.Add("speed", 1000);
			}
			hash.Add("easetype", "linear");
			hash.Add("myoncomplete", this);
			hash.Add("myoncompleteparam", hash);
			hash.Add("islocal", true);
			// Batch-named coins get a delay of batch number times 0.1 s (0.13 s for lock bet), so
			// batch 3 waits 0.3 s. int.Parse throws if the suffix after the last underscore is not
			// a number.
			if(gold.name.StartsWith("baochu_gold_")) {
				//获取name数字 延长时间
				int lastIndex = gold.name.LastIndexOf("_");
				
				string batchText = gold.name.Substring(lastIndex+1,gold.name.Length - lastIndex-1);
				lastIndex = int.Parse(batchText);
				float delayTime = lastIndex*0.1f;
				if(m_iExtraData == Teach_UIMediator.CreateInstance().m_lockBetPanel.m_iExtraData && lastIndex > 0) {
					delayTime = lastIndex*0.13f;
				}
				hash.Add("delay", delayTime);
				//大范围弹开
				iTween.MoveTo(gold, hash);
				
				// A second MoveTo goes to the plain aim point over 0.8 s with easeInBack, and its
				// delay is 0.8 s shorter than the first move's.
				hash = new Hashtable();
				hash.Add("position", m_vAimPos );
				hash.Add("time", 0.8f);
				hash.Add("islocal", true);
				hash.Add("delay", delayTime  - 0.8f);
				hash.Add("easetype", iTween.EaseType.easeInBack);
				//返回自己
				iTween.MoveTo(gold, hash);
			}
			else {
				// Only the red gem and fountain fly types add a 0.8 s start delay.
				if(m_propFlayType == BY_GameGlobalParam.PropFlayClassType.RED_GEM_FLAY || m_propFlayType == BY_GameGlobalParam.PropFlayClassType.GLOD_FOUNTAIN) {
					hash.Add("delay", 0.8f);
				}
				iTween.MoveTo(gold, hash);
			}
		}
		public void DoTweenCallBack(Hashtable hashParam) {
			// Callbacks are ignored unless the status is normal.
			if(m_iDropPropStatus != PROP_STATUS.PROP_NORMAL) {
				return;
			}
			Teach_UIMediator.Instance.m_dropPanel.Eff_DropGet(this);
			CPrint.printWarning(TAG + "m_iCurArrivedGold =" + m_iCurArrivedGold);

			if(hashParam != null && hashParam.Contains("gameobject")) {
				CPrint.printWarning(TAG + "g =" + (hashParam["gameobject"] as UnityEngine.GameObject).name);
				(hashParam["gameobject"] as UnityEngine.GameObject).SetActive(false);
			}
			m_iCurArrivedGold++;
			// When arrivals reach the number of spawned coins, the full value is reported and
			// Destroy returns the coins to the pool.
			if(m_iCurArrivedGold >= m_goldObj.Count ) {
				BY_GameGlobalParam tempGlobalParam = PokerCommon.Util.GDUtil.globalParams as BY_GameGlobalParam;
				Teach_UIMediator.CreateInstance().GoldReachTarget(m_iGoldVal,m_iPos, m_iShotId,m_iBetValue);
				Destroy();
			}
			
		}
		/// <summary>
		/// Reuses an idle entry when one exists and otherwise allocates a new one. Callers must
		/// call Init, because a reused entry keeps its old field values.
		/// </summary>
		public ReadyCreateGoldInfo GetReadyCreateGoldInfo() {
			if(m_readyCreateGoldIdle.Count>0) {
				return m_readyCreateGoldIdle.Dequeue() as ReadyCreateGoldInfo;
			}
			else {
				return new ReadyCreateGoldInfo();
			}
		}
	}
}
