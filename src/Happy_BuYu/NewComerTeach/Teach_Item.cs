/*
 * Drives a dropped item in the tutorial battle through a frame-counted state machine.
 * SetDropPropInfo pulls the drop position back into view, takes a pooled object, sets its sprite
 * and effects, and leaves it hidden in DELAY_ADD. Update then shows the item, calls PickUp after a
 * few frames, and falls back to DoTweenCallBack if no tween completion arrives in time. PickUp
 * starts MoveTarget's fly-and-shrink tweens and, for the local player, credits the item through
 * HandleLogicItem. DoTweenCallBack runs once, reports the item to the mediator and calls Destroy,
 * which returns the light effect to the pool and resets the object.
 */
using System;
using System.Collections;
using PokerUtil;
using Happy_BuYu.Game;
using PokerCommon.Util;
using Happy_BuYu.GlobalVO;

namespace Happy_BuYu.NewComerTeach 
{
	//施工中的战斗，战斗引导
	public class Teach_Item : Teach_PropBase,IMyTweenCallBack
	{
		public const string ITEM_REACH_TARGET = "itemReachTarget";
		public const string GUN_BASE_ADD = "gunBaseAdd";
		/// <summary>
		/// Shared by all instances: the light effect's scale is taken from the first pooled effect
		/// and applied to every later one.
		/// </summary>
		protected static UnityEngine.Vector3 m_goLightScale = UnityEngine.Vector3.zero;
		/// <summary>
		/// Scale that RestItem resets every item object to before pooling.
		/// </summary>
		protected static UnityEngine.Vector3 m_globalScale = new UnityEngine.Vector3(0.8f,0.8f,0.8f);
		protected static UnityEngine.Vector3 m_globalGunBaseScale = new UnityEngine.Vector3(0.8f,0.8f,0.8f);
		/// <summary>
		/// Frames to wait in the click or move states before DoTweenCallBack is forced.
		/// </summary>
		private const int m_iItemMaxFrame = 100;
		/// <summary>
		/// Frames removed from the wait counter per unit of delay in AddWaitClickTime.
		/// </summary>
		private const int m_iOtherItemMaxTime = 20;
		private static int m_iItemJumpMaxTime = 7;
		private static int m_iReadyAppearTime = 5;
		protected UnityEngine.GameObject m_goLight;
		/// <summary>
		/// Guards DoTweenCallBack so the tween completion and the Update fallback cannot both
		/// report the item.
		/// </summary>
		private bool m_bIsAlreadyCallBack;
		private int m_iCurReadyAppearTime;
		private int m_iCurJumpTime;
		private int m_iCurFrame;
		private int m_iCurOtherItem = 0;
		private bool m_bIsGunBase;
		private UnityEngine.GameObject eff_daoju_baochu_1;

		//更改配置信息
		public override void SetDropPropInfo (PropGeneralInfo generalInfo,  UnityEngine.Vector3 vAimPos, UnityEngine.GameObject parent)
		{
			base.SetDropPropInfo (generalInfo, vAimPos, parent);
			m_iDropPropStatus = PROP_STATUS.DELAY_ADD;
			m_propFlayType = BY_GameGlobalParam.PropFlayClassType.PROP_FLAY_NORMAL;
			//检测数据,如果不在可视范围之类
			if(m_vAppearPos.x < -550) {
				m_vAppearPos = new UnityEngine.Vector3(-1100 - m_vAppearPos.x, m_vAppearPos.y, m_vAppearPos.z);
			}
			if(m_vAppearPos.x > 500) {
				m_vAppearPos = new UnityEngine.Vector3(1000 - m_vAppearPos.x, m_vAppearPos.y, m_vAppearPos.z);
			}
			if(m_vAppearPos.y > 250) {
				m_vAppearPos = new UnityEngine.Vector3(m_vAppearPos.x, 500 - m_vAppearPos.y, m_vAppearPos.z);
			}
			if(m_vAppearPos.y < -300) {
				m_vAppearPos = new UnityEngine.Vector3(m_vAppearPos.x, -600 - m_vAppearPos.y, m_vAppearPos.z);
			}
			m_key = GetKey();
			m_dropPropObj = Teach_GameContain.Instance().GetGameObject(m_key);
			m_dropPropObj.transform.parent = m_parent.transform;

			//sprite
			UISprite sprite = m_dropPropObj.GetComponent<UISprite>();
			// The sprite sits either on the root object or on a child named prop.
			if(sprite == null) {
				sprite = m_dropPropObj.transform.Find("prop").GetComponent<UISprite>();
			}
			PicLib.SetUISpriteByNum(sprite, GetSpriteName(), true, 0, 0);
			UnityEngine.Transform bone = TransforUtil.GetBone("spr_Bg",m_dropPropObj.transform);
			if(bone != null) {
				UISprite spriteBg = bone.GetComponent<UISprite>();
				if(spriteBg != null) {
					// The background sprite is hidden for Teach_RedGem drops and shown for every
					// other item.
					if(this is Teach_RedGem) {
						spriteBg.gameObject.SetActive(false);
					}
					else {
						spriteBg.gameObject.SetActive(true);
					}
				}
			}
			
			//动画补间 出现
			m_dropPropObj.transform.localPosition = m_vAppearPos;
			m_dropPropObj.SetActive(true);
			sprite.alpha = 1f;
			
			//基础缩放
			m_dropPropObj.transform.localScale = UnityEngine.Vector3.one;
			
			//动画
			AddShowTween();

			//气泡特性只有玩家获取
			if (m_bSelf) {
				m_goLight = Teach_GameContain.Instance().GetGameObject(GetEffectKey());
				m_goLight.transform.parent = m_dropPropObj.transform;
				m_goLight.transform.localPosition = UnityEngine.Vector3.zero;
				if(m_goLightScale == UnityEngine.Vector3.zero) {
					m_goLightScale = m_goLight.transform.localScale;
				}
				m_goLight.transform.localScale = m_goLightScale;
				m_goLight.SetActive(true);
			}
			else {
				m_goLight = null;
			}
			
			m_iCurReadyAppearTime = 0;
			m_iCurJumpTime = 0;
			m_iCurFrame = 0;
			m_iCurOtherItem = 0;
			m_bIsAlreadyCallBack = false;
			//标识是否会隐藏buff 需要显示才能获取消息
			if(!generalInfo.m_bIsDelayShow) {
				m_iCurReadyAppearTime = m_iReadyAppearTime;
			}
			
			m_bIsGunBase = false;
			// Gun base handling applies only when the prop is a gun base and the drop has no extra
			// data.
			if(BY_PropManage.CheckPropIfGunBase(m_iPropId) && generalInfo.m_iExtraData==0) {
				m_bIsGunBase = true;
			}
			// The object stays hidden until Update leaves DELAY_ADD.
			m_dropPropObj.SetActive(false);

			//创建暴出效果
			//比较容易区分
			if(generalInfo.iPropId == 606 || generalInfo.iPropId == 607|| generalInfo.iPropId == 608|| generalInfo.iPropId == 609) {
				if(eff_daoju_baochu_1 == null) {
					string key = "Game/uieffect/prefab/eff_daoju_baochu_1";
					eff_daoju_baochu_1 = UnityEngine.Object.Instantiate(AssetUtil.GetAsset(0, key, true)) as UnityEngine.GameObject;
				}
				eff_daoju_baochu_1.SetActive(false);
				eff_daoju_baochu_1.transform.parent = m_parent.transform;
				eff_daoju_baochu_1.transform.localPosition = m_vAppearPos;
				eff_daoju_baochu_1.transform.localScale = UnityEngine.Vector3.one;
				eff_daoju_baochu_1.SetActive(true);
			}
		}
		
		protected virtual void AddShowTween ()
		{
			Hashtable hashTableTemp = new Hashtable();
			// Punches the object by 0.3 along y with a zero duration.
			hashTableTemp.Add("amount", new UnityEngine.Vector3(0, 0.3f, 0));
			hashTableTemp.Add("time", 0f);
			hashTableTemp.Add("easetype", iTween.EaseType.linear);
			iTween.PunchPosition (m_dropPropObj, hashTableTemp);
		}
		protected virtual string GetEffectKey() {
			return "Game/uieffect/prefab/effect_zhiyuan_tixing";
		}
		//获取key
		protected virtual string GetKey ()
		{
			if (m_bSelf) {
				return "Game/item/prefab/prop_2_1";
			} else {
				return "Game/item/prefab/prop_2_1";
			}
		}
		protected virtual string GetSpriteName() {
			return "prop_"+m_iPropId;
		}
		
		public override void Update ()
		{
			if(m_iDropPropStatus == PROP_STATUS.DELAY_ADD) {
				m_iCurReadyAppearTime++;
				// After five frames the item becomes visible and its status becomes normal; a gun
				// base also calls ShowZhuanPan on the plane info panel with the negated prop id.
				if(m_iCurReadyAppearTime >= m_iReadyAppearTime) {
					m_dropPropObj.SetActive(true);
					
					m_iDropPropStatus = PROP_STATUS.PROP_NORMAL;
					if(m_bIsGunBase && BY_PropManage.CheckPropIfGunBase(m_iPropId)) {
						//枪体转盘
						Teach_UIMediator.CreateInstance().m_planeInfoPanel.ShowZhuanPan(0,0,UnityEngine.Vector3.zero, m_iPos, -m_iPropId, 1);
					}
				}
			}
			else if(m_iDropPropStatus == PROP_STATUS.PROP_NORMAL) {
				m_iCurJumpTime++;
				// Seven frames later the status becomes WAIT_CLICK and PickUp is called on the
				// item's own object, so the item is collected without a click.
				if(m_iCurJumpTime >= m_iItemJumpMaxTime) {
					m_iDropPropStatus = PROP_STATUS.PROP_WAIT_CLICK;
					PickUp(m_dropPropObj);
				}
			}
			else if(m_iDropPropStatus == PROP_STATUS.PROP_WAIT_CLICK || m_iDropPropStatus == PROP_STATUS.PROP_MOVE_TARGET) {
				m_iCurFrame++;
				// After 100 frames in these states the callback is forced; AddWaitClickTime pushes
				// this point back.
				if(m_iCurFrame >= m_iItemMaxFrame) {
					DoTweenCallBack(null);
				}
			}
		}
		public override void PickUp(UnityEngine.GameObject go)
		{
			// Ignores calls outside WAIT_CLICK and calls for any other object, so the item flies
			// at most once.
			if(m_iDropPropStatus != PROP_STATUS.PROP_WAIT_CLICK) {
				return;
			}
			
			if(m_dropPropObj != go) {
				return;
			}
			m_iDropPropStatus = PROP_STATUS.PROP_MOVE_TARGET;
			MoveTarget(0f);
			// Every item flies to its target, but only the local player's item changes inventory.
			if(!m_bSelf) {
				return;
			}
			HandleLogicItem(go);
		}
		//处理逻辑方面的
		protected virtual void HandleLogicItem(UnityEngine.GameObject go) {
			Teach_PlayerNode own = Teach_PlayerNode.m_instance;
			BY_GameGlobalParam tempParam = PokerCommon.Util.GDUtil.globalParams as BY_GameGlobalParam;
			string nameProp = BY_PropManage.GetPropDes(m_iPropId).GetPropName();
			int maxNum = BY_PropManage.GetPropDes(m_iPropId).iMaxNum;
			int curNum = 0;
			if(own.GetPropIDInfo(m_iPropId) != null) {
				curNum = own.GetPropIDInfo(m_iPropId).iPropNum ;
			}
			//检验出现
			bool bOut = true;
			// A pick that would reach the prop's maximum adds only the remainder: with a max of
			// 99, 95 held and 10 picked, 4 are added. If the max is already reached, nothing is
			// added and bOut is cleared. Prop 361 skips this check, prop 1 goes to the integral,
			// and prop 299 only sets the activity coin flag.
			if(curNum+m_iPropNum >= maxNum && m_iPropId != 361) {
				UnityEngine.Vector3 outPos = go.transform.localPosition	+ new UnityEngine.Vector3 (0, 30.0f, 0);
				if(outPos.x < -280) {
					outPos = new UnityEngine.Vector3(-280,outPos.y,outPos.z);
				}
				else if(outPos.x > 280) {
					outPos = new UnityEngine.Vector3(280,outPos.y,outPos.z);
				}
				if(curNum < maxNum) {
					if(m_iPropId == 1) {
						own.m_iIntegral +=(maxNum-curNum);
					}
					else {
						own.AddProp(m_iPropId,maxNum-curNum,0,0);
					}
				}
				else {
					bOut = false;
				}
			}
			else if(m_iPropId == 1) {
				own.m_iIntegral += m_iPropNum;
			}
			else if(m_iPropId == 299) {
				BY_GlobalData.g_bIsGetActivityCoin = true;
			}
			else {
				own.AddProp(m_iPropId,m_iPropNum,0,0);
			}
			if(m_iClickId == 0) {
				UnityEngine.Debug.Log("prop click id = 0, Type: " + m_iPropId + " Num: "+m_iPropNum);
			}
			// A pick request is filled only when something was added and the click id is positive.
			// The byte casts keep only the low eight bits of the position and the click id.
			if(bOut && m_iClickId > 0) {
				PickPropReq req = new PickPropReq();
				req.cMsgType = 25;//ID
				req.cPos =(byte)m_iPos;
				req.iClickId =(byte)m_iClickId;
			}
		}
		
		public virtual void MoveTarget (float fAddDelay)
		{
			// The move and the scale run in parallel with the same 0.3 s base delay and 0.8 s
			// duration; only the scale tween carries the completion callback.
			m_iDropPropStatus = PROP_STATUS.PROP_MOVE_TARGET;
			Hashtable hashTableTemp = null ;
			hashTableTemp = new Hashtable();
			hashTableTemp.Add("position", m_vAimPos);
			hashTableTemp.Add("time", 0.8f);
			hashTableTemp.Add("islocal", true);
			hashTableTemp.Add("delay", 0.3f + fAddDelay);
			hashTableTemp.Add("easetype", iTween.EaseType.easeInBack);
			iTween.MoveTo(m_dropPropObj, hashTableTemp);


			//到达目的
			hashTableTemp = new Hashtable();
			// Shrinks the item to half size (1.5 / 3) while it flies.
			UnityEngine.Vector3 normalScale = UnityEngine.Vector3.one * 1.5f / 3;
			hashTableTemp.Add("scale",normalScale);
			hashTableTemp.Add("time", 0.8f);
			hashTableTemp.Add("delay", 0.3f + fAddDelay);
			hashTableTemp.Add("easetype", iTween.EaseType.linear);
			hashTableTemp.Add("myoncomplete", this);
			iTween.ScaleTo(m_dropPropObj, hashTableTemp);
		}
		//回调函数
		public virtual void DoTweenCallBack(Hashtable hashParam) {
			if(m_bIsAlreadyCallBack) {
				return;
			}
			m_bIsAlreadyCallBack = true;
			//刷新道具HashTable
			Teach_UIMediator.CreateInstance().ItemReachTarget(m_iPropId, m_iPropNum, m_iPos);
			if (m_bSelf) {
				HandleOtherTweenCallBack(hashParam);
			}
			// The generic drop effect plays only when the operation panel does not show its own
			// count effect for this prop.
			if(!BY_OperationPanel.instance.PropFlyToCountEff(m_iPropId)) {
				Teach_UIMediator.Instance.m_dropPanel.Eff_DropGet(this);
			}

			Destroy();
			
		}
		protected virtual void HandleOtherTweenCallBack(Hashtable hashParam) {
			// Prop 361 is used as soon as it reaches the target.
			if(m_iPropId == 361) {
				Teach_PlayerNode.m_instance.UseProp(m_iPropId);
			}
		}
		public override void Destroy ()
		{
			if (m_bSelf) {
				// The light is reparented off the item before it goes back to its own pool under
				// the effect key.
				m_goLight.transform.parent = m_dropPropObj.transform.parent;
				Teach_GameContain.Instance().ReturnGameObject(GetEffectKey(), m_goLight, true);
				m_goLight = null;
				//暴炸效果
				if(eff_daoju_baochu_1 !=null) {
					UnityEngine.Object.DestroyImmediate(eff_daoju_baochu_1);
					eff_daoju_baochu_1 = null;
				}
			}
			RestItem(m_dropPropObj);
			
			base.Destroy ();
			
		}
		protected void RestItem(UnityEngine.GameObject go) {
			//复原
			iTween[] tweens = go.GetComponentsInChildren<iTween>();
			for(int i = 0;i<tweens.Length;++i) {
				UnityEngine.Renderer render = tweens[i].gameObject.GetComponent<UnityEngine.Renderer>();
				if(render != null && render.material != null) {
					render.material.color = new UnityEngine.Color(1,1,1,1);
				}
				UnityEngine.Object.Destroy(tweens[i]);
			}
			go.transform.localScale = m_globalScale;
		}
		//减少等待时间
		public override void AddWaitClickTime (int delay)
		{
			// Each unit of delay adds 20 frames to the wait: a delay of 2 moves the counter back
			// 40 frames before the 100-frame fallback.
			m_iCurFrame -= m_iOtherItemMaxTime * delay;
		}
	}
}
