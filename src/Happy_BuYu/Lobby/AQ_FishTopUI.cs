/*
 * Shows the rewards (fish coins, experience, gold) dropped by fish in the aquarium as clickable
 * effects on a UI layer, then flies each one to its counter in the top bar. ShowUI builds template
 * effects once, and createFishCoin, createFishExp and createFishGold take pooled copies of them
 * and pass each to createFishEffect. createFishEffect registers the copy in fishEffects and
 * fishEffectHash. A copy leaves its drop slot either when clicked (OnClick) or, once its drop
 * animation has stopped, through Update. Either path runs TweenToTargetPosition, whose tween calls
 * TweenFinished; that method unregisters the copy, refreshes the top bar and returns the object to
 * the pool. The static totals grow when a reward is created and shrink when its flight ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Happy_BuYu.UITool;
using PokerCommon;
using PokerCommon.Music;
using PokerCommon.Util;
using Sdk;
using UnityEngine;

namespace Happy_BuYu.Lobby
{
	public class AQ_FishTopUI : BY_BasePanel
	{
		private const string TAG = "AQ_FishTopUI ";

		/// <summary>
		/// Values stored in FishEffectObj.type; they pick the target widget, the label text and
		/// which counter TweenFinished refreshes.
		/// </summary>
		public const int TYPE_FISH_COIN = 1;
		
		public const int TYPE_EXP = 2;
		
		public const int TYPE_GOLD = 3;
		
		public Camera gameCamera;
		
		public Camera uiCamera;
		
		/// <summary>
		/// Set in Awake and cleared in DestroyUI, so static callers such as OnClickEffect can reach
		/// the live instance.
		/// </summary>
		public static AQ_FishTopUI self = null;
		
		private UIPanel panel;
		
		private Hashtable fishUIs = new Hashtable();

		private GameObject fishCoinEffectClone;

		private Vector3[] fishCoinPositions = new Vector3[6];

		/// <summary>
		/// Sum of fish-coin rewards still on screen or in flight: added in createFishCoin,
		/// subtracted in TweenFinished, reset to zero by clearPools and clearFishEffects.
		/// </summary>
		public static int addFishCoinTotal = 0;

		public List<int> addFishCoinList = new System.Collections.Generic.List<int>();
		
		private GameObject shellEffectClone;

		private Vector3[] shellPositions = new Vector3[6];
		
		public List<int> addShellList = new System.Collections.Generic.List<int>();
		
		private GameObject goldEffectClone;

		private Vector3[] goldPositions = new Vector3[6];
		
		public List<int> addGoldList = new System.Collections.Generic.List<int>();

		public static int addGoldTotal = 0;
		
		private GameObject tuoweiEffectClone;
		
		private GameObject flyValueClone;

		private GameObject aqTalkClone;
		
		private GameObject aqStealTimeClone;
		
		private GameObject clickEffectClone;

		private GameObject flyEndEffectClone;
		
		private List<FishEffectObj> fishEffects = new System.Collections.Generic.List<FishEffectObj>();

		private Dictionary<int, FishEffectObj> fishEffectHash = new System.Collections.Generic.Dictionary<int, FishEffectObj>();
		
		/// <summary>
		/// State of one reward on screen: the pooled effect root, the randomly chosen drop slot
		/// with its animation, the fly object and two flags. isTrigger makes sure the flight starts
		/// only once, whether a click or the end of the drop starts it.
		/// </summary>
		public class FishEffectObj
		{
			public GameObject flyObj;
			
			public GameObject actionObj;
			
			public Animation actionAnim;
			
			public Animation anim;
			
			public GameObject effectObj;
			
			public byte type;

			public int addValue;
			
			public bool isDroped = false;

			public bool isTrigger = false;

			public float dropY = 0;
			
			public FishEffectObj(byte type)
			{
				this.type = type;
			}
		}

		public override void Awake()
		{
			self = this;
			base.Awake();
		}

		public override void Start()
		{
			base.Start();
		}

		public override void HideUI()
		{
			base.HideUI ();

			gameObject.SetActive(false);
			
			// Destroyed templates compare equal to null in Unity, so the next ShowUI builds them
			// again.
			clearPools();
		}
		
		public void clearPools()
		{
			fishUIs.Clear();
			addFishCoinTotal = 0;
			if(fishCoinEffectClone != null)
			{
				GameObject.Destroy(fishCoinEffectClone);
			}
			if(shellEffectClone != null)
			{
				GameObject.Destroy(shellEffectClone);
			}

			addGoldTotal = 0;
			if(clickEffectClone != null)
			{
				GameObject.Destroy(clickEffectClone);
			}
			if(flyEndEffectClone != null)
			{
				GameObject.Destroy(flyEndEffectClone);
			}
		}
		
		public override void DestroyUI ()
		{
			base.DestroyUI ();

			self = null;

			clearPools();
		}
		
		public override void ShowUI (object objEx)
		{
			base.ShowUI (objEx);
			
			PlayUIOpenVClose();

			if(gameCamera == null)
			{
				// The fish layer's camera and this panel's camera are both needed to map a fish's
				// world position onto the UI in createFishEffect.
				gameCamera = NGUITools.FindCameraForLayer(AQ_GameMain.self.fishContain.layer);
			}

			if(uiCamera == null)
			{
				uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
			}
			
			flyValueClone = transform.FindChild("flyValue").gameObject;
			
			aqTalkClone = transform.FindChild("aq_dhk").gameObject;

			aqStealTimeClone = transform.FindChild("aq_steal_time").gameObject;

			// Each reward template has two groups of three drop slots (children 0 and 1) and a fly
			// object (child 2); createFishEffect depends on this layout.
			if(fishCoinEffectClone == null)
			{
				GameObject gg =Tools.makeInstance("BY/SGamePrefab/Aquarium/effect/eff_fishcoin_baochu",transform
			            ,Vector3.one, false,false);
				gg.transform.localScale = Vector3.one;

				Tools.setLayerRecursively(gg, gameObject.layer);

				gg.SetActive(false);
				
				fishCoinEffectClone = gg;
				
				Transform groupA = gg.transform.GetChild(0);
				
				Transform groupB = gg.transform.GetChild(1);
				
				// Slot i maps to groupA child i for i < 3 and to groupB child i - 3 otherwise; for
				// example i = 4 reads groupB child 1.
				for(int i = 0; i < 6; i++)
				{
					Transform t = null;
					
					if(i < 3)
					{
						t = groupA.GetChild(i);
					}
					else
					{
						t = groupB.GetChild(i - 3);
					}
					
					fishCoinPositions[i] = t.localPosition;
				}
			}
			
			if(shellEffectClone == null)
			{
				GameObject gg = Tools.makeInstance("BY/SGamePrefab/Aquarium/effect/eff_shell_baochu",transform
			            ,Vector3.one, false,false);
                gg.transform.localScale = Vector3.one;
				Tools.setLayerRecursively(gg, gameObject.layer);
				
				gg.SetActive(false);
				
				shellEffectClone = gg;
				
				Transform groupA = gg.transform.GetChild(0);
				
				Transform groupB = gg.transform.GetChild(1);
				
				for(int i = 0; i < 6; i++)
				{
					Transform t = null;
					
					if(i < 3)
					{
						t = groupA.GetChild(i);
					}
					else
					{
						t = groupB.GetChild(i - 3);
					}
					
					shellPositions[i] = t.localPosition;
				}
			}
			
			if(goldEffectClone == null)
			{
				GameObject gg = Tools.makeInstance("BY/SGamePrefab/Aquarium/effect/eff_coin_baochu",transform, Vector3.one, false, false);
                gg.transform.localScale = Vector3.one;
				Tools.setLayerRecursively(gg, gameObject.layer);
				
				gg.SetActive(false);
				
				goldEffectClone = gg;
				
				Transform groupA = gg.transform.GetChild(0);
				
				Transform groupB = gg.transform.GetChild(1);
				
				for(int i = 0; i < 6; i++)
				{
					Transform t = null;
					
					if(i < 3)
					{
						t = groupA.GetChild(i);
					}
					else
					{
						t = groupB.GetChild(i - 3);
					}
					
					goldPositions[i] = t.localPosition;
				}
			}

			if(tuoweiEffectClone == null)
			{
				GameObject gg = Tools.makeInstance("BY/SGamePrefab/Aquarium/effect/eff_coin_lizi",transform, Vector3.one, false, false);
                gg.transform.localScale = Vector3.one;
				Tools.setLayerRecursively(gg, gameObject.layer);
				
				gg.SetActive(false);
				
				tuoweiEffectClone = gg;
			}
			
			if(clickEffectClone == null)
			{
				clickEffectClone = Tools.makeInstance("BY/GoldenMiner/eff_UI/eff_dianji",transform
				                                      , Vector3.one, true,true);

				Tools.setLayerRecursively(clickEffectClone, gameObject.layer);
				
				clickEffectClone.SetActive(false);
			}

			if(flyEndEffectClone == null)
			{
				flyEndEffectClone = Tools.makeInstance("BY/SGamePrefab/AdvanceOn/eff_AO_huode",transform
				                                       , Vector3.one, true,true);
				
				Tools.setLayerRecursively(flyEndEffectClone, gameObject.layer);
				
				flyEndEffectClone.SetActive(false);
			}
			
			panel = transform.GetComponent<UIPanel>();
			
			// A negative depth draws this panel below panels with depth 0 or more.
			panel.depth = -1;

			gameObject.SetActive (true);
		}
		
		void Update() 
		{
			lock(fishEffects)
			{
				for(int i = 0; i < fishEffects.Count; i++)
				{
					FishEffectObj fe = fishEffects[i];
					
					// A drop has ended when the group animation's object is active and the chosen
					// slot's animation has stopped; isDroped keeps this from firing again on later
					// frames.
					if (!fe.isTrigger && !fe.isDroped &&  fe.anim.gameObject.activeSelf && !fe.actionAnim.isPlaying) 
					{
						fe.isDroped = true;
						// Flies the reward with a one-second delay, whereas a click flies it at
						// once.
						TweenDropFinished(fe.effectObj, fe);
					}
				}
			}
		}

		public void createFishCoin(AQ_Fish fish, int addFishCoin)
		{
			// Counted at creation, before the animation runs, so the total includes coins that
			// have not reached the counter yet.
			addFishCoinTotal += addFishCoin;

			GameObject fishCoinEffect = PoolManager.Instantiate(fishCoinEffectClone, transform, Vector3.zero);
			fishCoinEffect.transform.localScale = Vector3.one * 0.5f;
			FishEffectObj fishCoinEffectObj = new FishEffectObj(TYPE_FISH_COIN);
			fishCoinEffectObj.addValue = addFishCoin;
			fishCoinEffectObj.effectObj = fishCoinEffect;
			
			createFishEffect(fish, fishCoinEffectObj);
		}
		
		public void createFishExp(AQ_Fish fish, int addExp)
		{
			GameObject shellEffect = PoolManager.Instantiate(shellEffectClone, transform, Vector3.zero);
			shellEffect.transform.localScale = Vector3.one * 0.5f;
			FishEffectObj shellEffectObj = new FishEffectObj(TYPE_EXP);
			shellEffectObj.addValue = addExp;
			shellEffectObj.effectObj = shellEffect;
			
			createFishEffect(fish, shellEffectObj);
		}
		
		public void createFishGold(AQ_Fish fish, int addGold)
		{
			addGoldTotal += addGold;

			GameObject goldEffect = PoolManager.Instantiate(goldEffectClone, transform, Vector3.zero);
			goldEffect.transform.localScale = Vector3.one * 0.5f;
			FishEffectObj goldEffectObj = new FishEffectObj(TYPE_GOLD);
			goldEffectObj.addValue = addGold;
			goldEffectObj.effectObj = goldEffect;
			
			createFishEffect(fish, goldEffectObj);
		}
		
		public void createFishEffect(AQ_Fish fish, FishEffectObj effectObj)
		{
			GameObject effect = effectObj.effectObj;
			
			if(fish == null)
			{	
				effect.transform.localPosition = Vector3.zero;
				effectObj.dropY = -200;
			}
			else
			{
				// The fish's world position goes to viewport space through the game camera and
				// back to world space through the UI camera, which places the effect over the fish
				// on screen.
				Vector3 viewpoint = gameCamera.WorldToViewportPoint(fish.go_FishBody_tm.position);
				
				effect.transform.position = uiCamera.ViewportToWorldPoint(viewpoint);
				
				viewpoint = effect.transform.localPosition;
				// Local x and y are floored to whole units, and z is fixed at 1.
				viewpoint.x = Mathf.FloorToInt(viewpoint.x);
				viewpoint.y = Mathf.FloorToInt(viewpoint.y);
				viewpoint.z = 1;
				effect.transform.localPosition = viewpoint;
				
				// z has just been set to 1, so zn = 1/35 ≈ 0.029 and dropY ≈ -200 + 1.43 =
				// -198.57; with no fish, dropY is -200.
				float zn = viewpoint.z / 35;
				if(zn > 1)
					zn = 1;
				effectObj.dropY = -200 + zn * 50;
			}
			
			effectObj.flyObj = effect.transform.GetChild(2).gameObject;
			effectObj.flyObj.SetActive(false);
			
			// Picks one of the six slots at random (upper bound exclusive). That slot is shown and
			// the other five are hidden.
			int index = AQ_FishTrackBase.ran.Next (0, 6);
			
			Transform aa = effect.transform.GetChild(0);
			
			Transform bb = effect.transform.GetChild(1);
			
			Transform t = null;
			
			Transform t2 = null;
			
			for(int i = 0; i < 6; i++)
			{
				Transform tt = null;
				
				if(i < 3)
				{
					tt = aa.GetChild(i);
				}
				else
				{
					tt = bb.GetChild(i - 3);
				}
				
				if(i == index)
				{
					t2 = tt;
					effectObj.actionObj = t2.gameObject;
					effectObj.actionObj.SetActive(true);
					Debug.LogError("createFishEffect randomIndex = " + index);
				}
				else
				{
					tt.gameObject.SetActive(false);
				}
				
				// Keeps the first trail child found under any slot's first child, so a trail
				// already present on this instance is reused instead of being added again.
				if(t == null)
				{
					t = tt.GetChild(0).FindChild("eff_coin_lizi");
				}
				
				BoxCollider box = tt.GetComponent<BoxCollider>();
				// Colliders are re-enabled because TweenToTargetPosition disables the collider of
				// the slot that flew.
				box.enabled = true;
			}
			
			// No slot had a trail, so a copy of the trail template goes under the chosen slot's
			// first child. "(Clone)" is stripped from its name so that later Find("eff_coin_lizi")
			// calls match it.
			if(t == null)
			{
				GameObject o = Tools.Instantiate(tuoweiEffectClone, t2.GetChild(0), Vector3.zero, 
				                                 Vector3.one);
				o.name = o.name.Replace("(Clone)", string.Empty);
				
				t = o.transform;
			}
			
			t.gameObject.SetActive(true);
			
			// Plays the animation of the group that owns the chosen slot; index 4, for example,
			// uses bb.
			if(index < 3)
			{
				effectObj.anim = aa.GetComponent<Animation>();
			}
			else
			{
				effectObj.anim = bb.GetComponent<Animation>();
			}
			
			effectObj.anim.Play();
			
			effectObj.actionAnim = t2.GetChild(0).GetComponent<Animation>();
			effectObj.actionAnim.Play();

			lock(fishEffects)
			{
				fishEffects.Add(effectObj);
				// The key is the chosen slot's instance ID, which OnClick looks up. Dictionary.Add
				// throws on a duplicate, so an entry must be removed in TweenFinished before its
				// slot object is registered again.
				fishEffectHash.Add(effectObj.actionObj.GetInstanceID(), effectObj);
				
				// Registers the slot as clickable so that a click reaches OnClick with that slot
				// as go.
				AddClick(t2.gameObject);
			}

			MusicManage.PlayMusicByNum("gold");
		}
		
		protected override void OnClick (GameObject go)
		{
			// Clicks on objects not in fishEffectHash are ignored. isTrigger also blocks a second
			// start after Update has already begun the flight.
			if(fishEffectHash.ContainsKey(go.GetInstanceID()))
			{
				FishEffectObj fe = fishEffectHash[go.GetInstanceID()];
				
				if(fe.isTrigger)
				{
					return;
				}
				
				fe.isTrigger = true;
				
				TweenToTargetPosition(fe, 0);
			}
		}
		
		public void TweenToTargetPosition(FishEffectObj effect, float delayTime)
		{
			// The slot is hidden and its collider disabled, so it can't be clicked again during
			// the flight; the fly object starts from the slot's animated position.
			BoxCollider box = effect.actionObj.GetComponent<BoxCollider>();
			
			box.enabled = false;
			
			effect.actionObj.SetActive(false);
			
			Transform toTf = effect.flyObj.transform;
			
			toTf.position = effect.actionAnim.transform.position;
			
			effect.flyObj.SetActive(true);
			
			TweenToTargetEffect tweenT2T = toTf.GetComponent<TweenToTargetEffect>();
			tweenT2T.from = toTf.position;
			// In the player's own aquarium the reward flies to its own counter (fish coin sprite,
			// pay-money button or role head for experience); in a friend's aquarium every type
			// flies to the home button.
			if(AQ_Aquarium.aquarium.friend == null)
			{
				if(effect.type == TYPE_FISH_COIN)
				{
					tweenT2T.to = AQ_Top.self.spr_FishCoin.transform.position;
				}
				else if(effect.type == TYPE_GOLD)
				{
					tweenT2T.to = AQ_Top.self.btn_PayMoney.transform.position;
				}
				else
				{
					tweenT2T.to = AQ_Top.self.aq_tex_RoleHead.transform.position;
				}
			}
			else
			{
				tweenT2T.to = AQ_Bottom.self.btn_home.transform.position;
			}
			tweenT2T.delay = delayTime;
			tweenT2T.ResetToBeginning();
			// The tween hands this FishEffectObj back to TweenFinished when the flight ends.
			tweenT2T.finishParam = effect;
			tweenT2T.tweenFinish = TweenFinished;
			tweenT2T.enabled = true;

			// The floating "+value" label appears where the flight begins.
			createFlyDesc(effect, toTf.position);
		}
		
		public void TweenDropFinished(GameObject obj, System.Object param)
		{
			FishEffectObj fe = (FishEffectObj) param;
			
			// Returns early if the effect was already triggered by a click, which prevents a
			// second tween.
			if(fe == null || fe.isTrigger)
			{
				return;
			}
			
			fe.isTrigger = true;

			TweenToTargetPosition(fe, 1);
		}
		
		public void TweenFinished(GameObject obj, System.Object param)
		{
			FishEffectObj effect = (FishEffectObj) param as FishEffectObj;

			// Unregisters the effect before its object goes back to the pool.
			fishEffectHash.Remove(effect.actionObj.GetInstanceID());
			fishEffects.Remove(effect);

			GameObject effectObj = effect.effectObj;
			
			PoolManager.DestroyAddPool(effectObj, 10);

			// Counters are refreshed from the current aquarium, friend or player values rather
			// than from addValue. The exception is own-aquarium experience, where addValue is
			// passed to SetAquariumExpLv.
			if(effect.type == TYPE_FISH_COIN)
			{
				addFishCoinTotal -= effect.addValue;
				
				if (AQ_Aquarium.aquarium.friend == null) {
					AQ_Top.self.SetMoneyEtc (6,AQ_Aquarium.aquarium.fishCoin);
				} else {
					AQ_Top.self.SetMoneyEtc (6,AQ_Aquarium.aquarium.friend.fishCoin);
				}
				
				AQ_Top.self.showFishCoinScale();
			} 
			else if(effect.type == TYPE_EXP)
			{
				if (AQ_Aquarium.aquarium.friend == null) {
					AQ_Top.self.SetAquariumExpLv(effect.addValue);
				} else {
					AQ_Top.self.SetFriendExpLv(AQ_Aquarium.aquarium.friend.lv);
				}
				
				AQ_Top.self.showExpScale();
			}
			else
			{
				addGoldTotal -= effect.addValue;

				BY_LbPlayerNode player = GDUtil.myPlay as BY_LbPlayerNode;
				AQ_Top.self.SetMoneyEtc (0,(int)player.m_iMoney);

				AQ_Top.self.showMoneyScale();
			}

			// Plays a 1.5-second end effect at the same widget the tween flew to.
			GameObject flyEndEffect = ResourceManager.PlayEffectGameObject(flyEndEffectClone, transform, Vector3.zero, 1.5f);

			if(AQ_Aquarium.aquarium.friend == null)
			{
				if(effect.type == TYPE_FISH_COIN)
				{
					flyEndEffect.transform.position = AQ_Top.self.spr_FishCoin.transform.position;
				}
				else if(effect.type == TYPE_GOLD)
				{
					flyEndEffect.transform.position = AQ_Top.self.btn_PayMoney.transform.position;
				}
				else
				{
					flyEndEffect.transform.position = AQ_Top.self.aq_tex_RoleHead.transform.position;
				}
			}
			else
			{
				flyEndEffect.transform.position = AQ_Bottom.self.btn_home.transform.position;
			}
		}

		public void createFlyDesc(FishEffectObj effect, Vector3 position)
		{
			GameObject obj = PoolManager.Instantiate(flyValueClone, transform, Vector3.zero);

			obj.transform.position = position;

			// The label sits 30 units above the flight start and at local z = -10. Its tween then
			// rises 20 more units; for example, a start at local y 100 gives a label moving from
			// 130 to 150.
			Vector3 vv = obj.transform.localPosition;
			vv.z = -10;
			vv.y += 30;
			obj.transform.localPosition = vv;
			obj.SetActive(true);
			
			UILabel label = obj.GetComponent<UILabel>();

			// The label text is chosen by type: experience, fish coin, or gold for anything else.
			if(effect.type == TYPE_EXP)
			{
				label.text = string.Format("+{0}经验", effect.addValue);
			}
			else if(effect.type == TYPE_FISH_COIN)
			{
				label.text = string.Format("+{0}鱼币", effect.addValue);
			}
			else
			{
				label.text = string.Format("+{0}金币", effect.addValue);
			}

			TweenAlpha ta = obj.GetComponent<TweenAlpha>();
			
			ta.ResetToBeginning();
			ta.enabled = true;
			
			TweenPosition ts = obj.GetComponent<TweenPosition>();
			
			ts.from = vv;
			ts.to = ts.from + new Vector3(0, 20, 0);
			ts.ResetToBeginning();
			ts.enabled = true;
			// When the rise ends, FlyTweenFinished returns the label to the pool.
			ts.tweenFinish = FlyTweenFinished;
		}
		
		public void FlyTweenFinished(GameObject obj, System.Object param)
		{
			PoolManager.DestroyAddPool(obj, 10);
		}
		
		/// <summary>
		/// Takes a pooled speech bubble and makes it follow the fish's body, offset 25 up and -30
		/// sideways. A UIFollowTarget is added only if the pooled copy lacks one. The caller owns
		/// the returned transform.
		/// </summary>
		public Transform creatAqTalk(AQ_Fish fish)
		{
			GameObject gg = PoolManager.Instantiate(aqTalkClone, transform, Vector3.zero);

			UIFollowTarget uift = gg.GetComponent<UIFollowTarget>();

			if(uift == null)
			{
				uift = gg.AddComponent<UIFollowTarget>();
			}

			uift.target = fish.go_FishBody_tm;
			uift.height = 25;
			uift.width = -30;
			uift.init();
			
			return gg.transform;
		}

		/// <summary>
		/// Same as creatAqTalk but for the steal-time marker, with a height offset only.
		/// </summary>
		public Transform creatAqStealTime(AQ_Fish fish)
		{
			GameObject gg = PoolManager.Instantiate(aqStealTimeClone, transform, Vector3.zero);
			
			UIFollowTarget uift = gg.GetComponent<UIFollowTarget>();
			
			if(uift == null)
			{
				uift = gg.AddComponent<UIFollowTarget>();
			}
			
			uift.target = fish.go_FishBody_tm;
			uift.height = 25;
			uift.init();
			
			return gg.transform;
		}
		
		/// <summary>
		/// Returns every active reward to the pool and empties both registries. Any tweens still
		/// running are not stopped here.
		/// </summary>
		public void clearFishEffects()
		{
			addFishCoinTotal = 0;
			
			addGoldTotal = 0;
			
			for(int i = 0; i < fishEffects.Count; i++)
			{
				FishEffectObj fe = fishEffects[i];

				PoolManager.DestroyAddPool(fe.effectObj, 10);
			}
			fishEffects.Clear();
			fishEffectHash.Clear();
		}
		
		public static void OnClickEffect()
		{
			if(self != null)
			{
				// Converts the mouse position in pixels into panel-local coordinates centred on
				// the panel. For example, x = 960 on a 1280-pixel screen with a view 1280 wide
				// gives 960/1280*1280 - 640 = 320.
				Vector2 viewSize = self.panel.GetViewSize();
				
				Vector3 pos = new Vector3(Input.mousePosition.x / Screen.width * viewSize.x - viewSize.x / 2, Input.mousePosition.y / Screen.height * viewSize.y - viewSize.y / 2, 0);
				
				self.clickEffectClone.transform.localPosition = pos;
				
				// Reuses the single click-effect instance, so a new click moves it and restarts
				// its particles.
				self.OnStartCoroutineEffect(self.clickEffectClone, 0.5f);
			}
		}
		
		public void OnStartCoroutineEffect(GameObject effectObj, float waitTime)
		{
			StartCoroutine(OnEnumeratorEffect(effectObj, waitTime));
		}
		
		/// <summary>
		/// Shows the object, restarts all of its child particle systems, and hides it again after
		/// waitTime seconds.
		/// </summary>
		private IEnumerator OnEnumeratorEffect(GameObject effectObj, float waitTime)
		{
			effectObj.SetActive(true);
			ParticleSystem[] pss = effectObj.GetComponentsInChildren<ParticleSystem>();
			for(int i = 0; i < pss.Length; i++)
				pss[i].Play();
			
			yield return new WaitForSeconds(waitTime);
			
			effectObj.SetActive(false);
		}
		
		public delegate void EnumeratorMethod(object[] param);
		
		/// <summary>
		/// Calls method with param after waitTime seconds. The coroutine runs on this
		/// MonoBehaviour, so it stops if this object is deactivated.
		/// </summary>
		public void OnStartCoroutine(object[] param, float waitTime, EnumeratorMethod method)
		{
			StartCoroutine(OnEnumerator(param, waitTime, method));
		}
		
		private IEnumerator OnEnumerator(object[] param, float waitTime, EnumeratorMethod method)
		{
			yield return new WaitForSeconds(waitTime);
			
			method(param);
		}
	}
}
