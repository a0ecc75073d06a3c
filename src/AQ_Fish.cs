#if UNITY_EDITOR
#define DEBUG_EDITOR
#endif

using UnityEngine;
using Happy_BuYu.GlobalVO;
using Sdk;
using PokerCommon.Music;
using DG.Tweening;
using System;
using Happy_BuYu.Lobby;
using System.Collections.Generic;
using Happy_BuYu.Game;

/// <summary>
/// 功能：鱼的行为
/// </summary>
public class AQ_Fish : BY_FishBase
{
	/// <summary>
	/// 调式标题
	/// </summary>
	const string TAG = "AQ_Fish ";

	/// <summary>
	///　正常状态
	/// </summary>
	public const int STATE_NORMAL = 0;
	/// <summary>
	///　生产状态
	/// </summary>
	public const int STATE_PRODUCE = 1;
	/// <summary>
	///　饥饿状态
	/// </summary>
	public const int STATE_ILLNESS = 2;
	/// <summary>
	/// 偷取冷却
	/// </summary>
	public const int STATE_STEAL_CD = 3;

	/// <summary>
	/// 性格编号-可爱
	/// </summary>
	public const int CHARACTER_KA = 1; 
	/// <summary>
	/// 性格编号-懒惰
	/// </summary>
	public const int CHARACTER_LD = 2; 
	/// <summary>
	/// 性格编号-东西
	/// </summary>
	public const int CHARACTER_DX = 3; 
	/// <summary>
	/// 性格编号-忧郁
	/// </summary>
	public const int CHARACTER_YG = 4; 
	/// <summary>
	/// 性格编号-大话
	/// </summary>
	public const int CHARACTER_DH = 5;

	/// <summary>
	///状态　默认
	/// </summary>
	public const int SHOW_STATE_NONE = 0;
	/// <summary>
	///状态　开心状态
	/// </summary>
	public const int SHOW_STATE_HAPPY = 1;
	/// <summary>
	///状态　对白状态
	/// </summary>
	public const int SHOW_STATE_TALK = 2;
	/// <summary>
	///状态　睡眠
	/// </summary>
	public const int SHOW_STATE_SLEEP = 3;
	/// <summary>
	///状态　动作特写
	/// </summary>
	public const int SHOW_STATE_ACTIVE = 4;

	/// <summary>
	/// 动画速度
	/// </summary>
	public int frameSpeed = 1;

	/// <summary>
	/// 鱼身体
	/// </summary>
	public GameObject go_FishBody;

	/// <summary>
	/// 成长进度
	/// </summary>
	public UIProgressBar hungerTimeBar;

	/// <summary>
	/// 鱼身体组件
	/// </summary>
	public Transform go_FishBody_tm;

	/// <summary>
	/// 身体
	/// </summary>
	public SkinnedMeshRenderer sMeshRender;

	/// <summary>
	/// 阴影
	/// </summary>
	public Transform shadowTrans;

	/// <summary>
	/// 阴影材质
	/// </summary>
	public MeshRenderer shadowRender;

	/// <summary>
	/// 阴影比例
	/// </summary>
	public Vector3 shadowScale;

	/// <summary>
	/// 显示伙伴状态的气泡物件
	/// </summary>
	public GameObject stateQiPao;
	/// <summary>
	/// 饥饿状态图片
	/// </summary>
	public GameObject stateHungerObj;
	/// <summary>
	/// 生病状态图片
	/// </summary>
	public GameObject stateIllObj;

	public int fishPos_Type = 1;
	/// <summary>
	/// 开心时的star物件
	/// </summary>
	public GameObject happyEffect;
	/// <summary>
	/// 睡眠时的子弹动画物件
	/// </summary>
	public GameObject sleepEffect;

	/// <summary>
	/// 对白根节点
	/// </summary>
	public Transform aqTalkTrans;

	private UISprite talkSprite;
	private UILabel talkLabel;
	/// <summary>
	/// 气泡旋转动画
	/// </summary>
	private Animator qiPaoAnimator;

	/// <summary>
	/// 偷取时间
	/// </summary>
	public GameObject aqStealObj;
	/// <summary>
	/// 偷取时间文本
	/// </summary>
	private UILabel stealTimeLabel;

	/// <summary>
	/// 对象的大小
	/// </summary>
	public float curScale = 1;

	private Transform curStateTrans;
	/// <summary>
	/// 下一个弹出的对象
	/// </summary>
	private GameObject delayShowObj;
	/// <summary>
	/// 弹出时间
	/// </summary>
	private float delayShowTime;

	/// <summary>
	/// 鱼应朝的角度
	/// </summary>
	public float fishAngle;
	/// <summary>
	/// 鱼朋友用户编
	/// </summary>
	public int friendUserID;
	/// <summary>
	/// 鱼UID
	/// </summary>
	public int id;
	/// <summary>
	/// 鱼编号
	/// </summary>
	public int fishNum;
	/// <summary>
	/// 鱼名
	/// </summary>
	public string fishName;
	/// <summary>
	/// 生产完成需要喂鱼的次数
	/// </summary>
	public int feedCount;
	/// <summary>
	/// 鱼进入时间
	/// </summary>
	public long enterTime;
	/// <summary>
	/// 下一次生产的毫秒时间戳
	/// </summary>
	public long nextProduceTime;
	/// <summary>
	/// 下一次生病的毫秒时间戳
	/// </summary>
	public long nextSickTime;
	/// <summary>
	/// 下一次偷取的毫秒时间戳
	/// </summary>
	public long nextStrealTime;
	/// <summary>
	/// 偷取的次数
	/// </summary>
	public int stealCount;
	/// <summary>
	/// 鱼属性配置
	/// </summary>
	public AQ_FishAttribute attribute;
	/// <summary>
	/// 鱼配置
	/// </summary>
	public AQ_FishCof fishCof;
	/// <summary>
	/// 鱼路线管理
	/// </summary>
	public AQ_FishTrack fishTrack;
	/// <summary>
	/// 鱼关联物体
	/// </summary>
	public AQ_FishMono fishMono;
	/// <summary>
	/// 鱼宽度
	/// </summary>
	public int half_w;
	/// <summary>
	/// 鱼高度
	/// </summary>
	public int half_h;
	/// <summary>
	/// 发送成长
	/// </summary>
	public bool isSendGrowUp = false;
	/// <summary>
	/// 当前状态
	/// </summary>
	public int state = 0;
	/// <summary>
	/// 之前状态
	/// </summary>
	public int oldState = 0;
	/// <summary>
	/// 初始鱼离开
	/// </summary>
	private bool IsInitPause;
	/// <summary>
	/// 判断是否初始化结束
	/// </summary>
	private bool isInit;
	/// <summary>
	/// 判断是否显示结束
	/// </summary>
	private bool isAnimShow;
	
	private float mFactor;
	private float mAmountPerDelta;
	
	private Vector3 initTargetPos;
	private Vector3 initStartPos;

	/// <summary>
	/// 状态显示类型
	/// </summary>
	public int showState = 0;
	/// <summary>
	/// 状态显示时间
	/// </summary>
	public float showTime = 0;
	/// <summary>
	/// 空闲时间
	/// </summary>
	public float freeTime = 0;
	/// <summary>
	/// 是否有信息图片提示
	/// </summary>
	public bool isRedPoint = false;
	/// <summary>
	/// 是否有羁绊
	/// </summary>
	public bool isShowFetter = false;

	private bool isDestory = false;
	/// <summary>
	/// 判断是否在发送喂鱼，偷取等功能
	/// </summary>
	public bool isReqSending = false;
	private int actIndex;

	/// <summary>
	/// 正常状态构造
	/// </summary>
	/// <param name="fishCofNum"></param>
	public AQ_Fish(int fishCofNum)
	{
		fishCof = AQ_FishData.GetAQ_FishCofByNum(fishCofNum);
		if (fishCof == null)
		{
			CPrint.printString(TAG + "fishCof 找不到 : " + fishCofNum);
		}
		this.fishNum = fishCof.fishNum;
	}

	/// <summary>
	/// 鱼进入动态曲线
	/// </summary>
	public static AnimationCurve EnterAnimMoveCurve = new AnimationCurve(new Keyframe[] 
	                                                                     {
		new Keyframe(0f, 0f, 0f, 1),
		new Keyframe (0.363f, 1f, 1.57857f, 0.8702487f), 
		new Keyframe(0.671f, 1f, -0.5921013f, -0.5921013f),
		new Keyframe(1f, 1f, 1f, 0f),
	});

	/// <summary>
	/// 鱼角度动态曲线
	/// </summary>
	public static AnimationCurve EnterAnimRotationCurve = new AnimationCurve(new Keyframe[] 
	                                                                         {
		new Keyframe(0f, 0f, 0f, 0f),
		new Keyframe (0.3f, 0f, 0.109312326f, 0.109312326f), 
		new Keyframe(0.6f, 1f, 0.055502255f, 0.055502255f),
		new Keyframe(1f, 1f, 0f, 0f),
	});

	/// <summary>
	/// 初始化鱼信息
	/// </summary>
	public void Init()
	{
		isDestory = false;
		isReqSending = false;
		oldState = STATE_NORMAL;
		if (fishTrack == null)
		{
			fishTrack = new AQ_FishTrack();
		}
		fishTrack.fish = this;
		fishTrack.type = -1;
		half_w = fishCof.half_w;
		half_h = fishCof.half_h;
		GameObject fishPrefab = AQ_FishManager.self.GetFishPrefabByFishNum(fishNum);
		bool isDefault=false;
		if (fishPrefab == null)
		{
			fishPrefab = AQ_FishManager.self.GetFishPrefabByFishNum(200);
			isDefault = true;
		}
		go_FishBody = Tools.Instantiate(fishPrefab, AQ_GameMain.self.fishContain.transform, Vector3.zero, Vector3.one);
		go_FishBody.name = go_FishBody.name.Replace("(Clone)", string.Empty);
		Init(go_FishBody, Vector3.zero, isDefault);
		go_FishBody_tm.localPosition = fishTrack.GetRandomWorldPos(0);
		fishTrack.SetAimPosAndSpeedVec(fishTrack.GetRandomWorldPos(go_FishBody_tm.localPosition.z));
		//保证鱼存在
		if (isDefault)
		{
			ResourceManager.CreatePrefabPoolAsync("fish", fishNum.ToString(),prefabCreateFinish);
		}
	}

	public void prefabCreateFinish(GameObject cacheObj)
	{
		HideFishBody();
		GameObject fishpre = Tools.Instantiate(cacheObj, AQ_GameMain.self.fishContain.transform, Vector3.zero, cacheObj.transform.localScale);
		fishpre.name = cacheObj.name;
		fishpre.transform.localRotation = cacheObj.transform.localRotation;
		Tools.setLayerRecursively(fishpre, AQ_GameMain.self.fishContain.layer);
		Init(fishpre, go_FishBody_tm.position, false);
	}


	/// <summary>
	/// 鱼初始化
	/// </summary>
	/// <param name="">克隆对象</param>
	public void Init(GameObject clone, Vector3 position, bool isDefault)
	{
		isDestory = false;
		isReqSending = false;
		if (isDefault)
		{
			m_iFishType = 200;
			curScale = 1;
		}
		else 
		{
			m_iFishType = fishNum;
			curScale =fishCof.scale;
			attribute = AQ_FishProfiles.GetFishAttri(fishCof.fishNum);
			AQ_GameMain.self.fishAnimManage.Clear(this);
		}
	
		go_FishBody = clone;
		m_pFishBodyInfo = go_FishBody;
		go_FishBody_tm = go_FishBody.transform;
		go_FishBody_tm.localPosition = position;
		go_FishBody_tm.localScale = Vector3.one * curScale;
		Transform body = go_FishBody_tm.FindChild(clone.name);
		//管理动画
		this.m_pAnimation = body.GetComponent<Animation>();

		//反转
		if (attribute!=null && !attribute.isRotataion)
		{
			body.localRotation = Quaternion.Euler(body.localEulerAngles.x, 180, body.localEulerAngles.z);
		}
		//初始化shader和透明度
		InitShader();
		sMeshRender = body.FindChild(clone.name).GetComponent<SkinnedMeshRenderer>();
		
		//播放idle动画，代表活着
		AQ_GameMain.self.fishAnimManage.Register(this,OnPlayedCallBackFishAni);
		AQ_GameMain.self.fishAnimManage.ChangeSpeed(this, BY_FishAnimManage.speed_FishAni);
		PlayAnimation(0);
		//图像缓冲
		curStateTrans = go_FishBody_tm.FindChild("state_point");
		if (curStateTrans == null)
		{
			curStateTrans = new GameObject("state_point").transform;
			curStateTrans.parent = go_FishBody_tm;
			curStateTrans.localPosition = Vector3.zero;
			curStateTrans.localRotation = Quaternion.identity;
			curStateTrans.localScale = Vector3.one * (1.0f / curScale);
		}
		
		//阴影
		shadowTrans = go_FishBody_tm.FindChild("eff_fish_shadow");
		if (shadowTrans == null)
		{
			shadowTrans = AQ_Tank.self.creaShadowObj(go_FishBody_tm, new Vector3(0f, -1f / curScale, 0f), Vector3.one * fishCof.radius / 3.0f * 2);
		}
		shadowRender = shadowTrans.GetChild(0).GetComponent<MeshRenderer>();
		shadowScale = shadowTrans.localScale; 
		
		AQ_GameMain.self.fishAnimManage.ChangeSpeed(this, fishTrack.getSpeed());
		fishMono = go_FishBody.GetComponent<AQ_FishMono>();
		if (fishMono == null)
		{
			fishMono = go_FishBody.AddComponent<AQ_FishMono>();
		}
		fishMono.fish = this;
		
		//激活
		go_FishBody.SetActive(true);
		
		if (aqTalkTrans != null)
		{
			UIFollowTarget followTalk = aqTalkTrans.GetComponent<UIFollowTarget>();
			followTalk.target = go_FishBody_tm;
		}
		if (aqStealObj != null)
		{
			UIFollowTarget followStealTarget = aqStealObj.GetComponent<UIFollowTarget>();
			followStealTarget.target = go_FishBody_tm;
		}
		//检测当前状态
		CheckFishState();
	}

	/// <summary>
	/// 鱼类登场
	/// </summary>
	public void EnterFishGrade()
	{
		isInit = true;
		IsInitPause = true;
		float PointX = (float)AQ_FishTrackBase.ran.NextDouble() * -4;
		go_FishBody_tm.localPosition = new Vector3(PointX, 9f, 30f);
		initTargetPos = new Vector3(PointX, 0f, 30f);
		go_FishBody_tm.localRotation = Quaternion.Euler(new Vector3(90f,180f,0));
		mFactor = 0.0f;
		AQ_FetterData.checkFetter(this);
	}
		
	/// <summary>
	/// 鱼类登场特写时间
	/// </summary>
	public void EnterFishGradeFinish(GameObject obj, System.Object param)
	{
		if(go_FishBody_tm == null)
		   return;
        if(m_pAnimation != null && m_pAnimation["show1"] != null)
		{
			isAnimShow = true;
			PlayAnimation ("show1");
		}
		else
		{
			isInit = false;	
			PlayAnimation(0);
		}
		go_FishBody_tm.forward = Vector3.back;
		shadowTrans.gameObject.SetActive(true);
	}

	/// <summary>
	/// 帧刷
	/// </summary>
	public void Update()
	{

		if(go_FishBody_tm == null || isDestory)
		{
			return;
		}

		//气泡弹出延时
		if(delayShowObj != null && delayShowTime > 0)
		{
			delayShowTime -= Time.deltaTime;
			if(delayShowTime <= 0)
            {
                delayShowObj.SetActive(true);
            }
		}

		if (isInit)
		{
			if (IsInitPause)
			{
				if (UIManager.UiIsShow(UI_Id.UIId_AQ_Storage) || UIManager.UiIsShow(UI_Id.UIId_AQ_Shop))
				{
					return ;
				}
				isAnimShow = false;
				this.IsInitPause = false;
				TweenPosition tweenPos = go_FishBody_tm.GetComponent<TweenPosition>();
				if (tweenPos == null)
				{
					tweenPos = go_FishBody_tm.gameObject.AddComponent<TweenPosition>();
				}else
				{
					tweenPos.enabled = true;
					tweenPos.ResetToBeginning();
				}
				shadowTrans.gameObject.SetActive(false);
				tweenPos.animationCurve = AQ_Fish.EnterAnimMoveCurve;
				tweenPos.from = go_FishBody_tm.position;
				tweenPos.to = initTargetPos;
				tweenPos.tweenFinish = EnterFishGradeFinish;

				TweenRotation tweenRot = go_FishBody_tm.GetComponent<TweenRotation>();
				if(tweenRot == null)
				{
					tweenRot = go_FishBody_tm.gameObject.AddComponent<TweenRotation>();
				}
				else
				{
					tweenRot.enabled = true;
					tweenRot.ResetToBeginning();
				}
				tweenRot.animationCurve = AQ_Fish.EnterAnimRotationCurve;
				tweenRot.from = go_FishBody_tm.localEulerAngles;
                tweenRot.to = new Vector3(0,180f,0);

				MusicManage.PlayMusicByNum("fish_buy", -1);
				ResourceManager.PlayEffectGameObject(AQ_Tank.self.clones[9], go_FishBody_tm, Vector3.zero,tweenPos.duration);
			}
			if (isAnimShow && m_pAnimation!=null && m_pAnimation.isPlaying == false)
			{
				isInit = false;
				PlayAnimation(0);
			}
			return ;
		}
		if(showTime > 0)
		{
			if(showState == SHOW_STATE_ACTIVE)
			{
				if(m_pAnimation.isPlaying == false)
				{
					removeShowState();
				}
			}
			else
			{
				showTime -= Time.deltaTime;
				//超时后清楚显示状态
				if(showTime <= 0)
				{
					removeShowState();
				}
			}
		}
		else if(state == STATE_NORMAL)
		{
			//当没有何气泡弹出时,记录空闲时间。
			freeTime += Time.deltaTime;
		}
		//处于某种显示状态
		if(showState == SHOW_STATE_HAPPY ||
		   showState == SHOW_STATE_SLEEP ||
		   showState == SHOW_STATE_ACTIVE)
		{
			//使象朝屏幕
			go_FishBody_tm.rotation = Quaternion.Slerp(go_FishBody_tm.rotation, Quaternion.LookRotation(-Vector3.forward), 2f * Time.deltaTime);
		}
		else
		{
			fishTrack.Update();
		}
		//更新偷取时间
		if(state == STATE_STEAL_CD && stealTimeLabel != null)
		{
			stealTimeLabel.text = Tools.formatTime(getStealTime());
		}

		if(curStateTrans!=null)
		{
			Transform tsm_mainCamera = AQ_GameMain.self.CameraFish.transform;
			curStateTrans.forward = new Vector3( tsm_mainCamera.position.x - curStateTrans.position.x, 0 , tsm_mainCamera.position.z - curStateTrans.position.z);
		}
		if(shadowTrans != null)
		{
			Transform tsm_mainCamera = AQ_GameMain.self.CameraFish.transform;
			if(go_FishBody_tm.position.y <= 3.5 )
			{
				shadowTrans.gameObject.SetActive(true);
				float startDis = -1.5f;
				if(go_FishBody_tm.position.y > startDis)
				{
					//根据高度 修改大小
					shadowTrans.position = go_FishBody_tm.position + new Vector3(0f,-fishCof.height/2 - 0.5f - (go_FishBody_tm.position.y - startDis), 0f);
					shadowTrans.localScale = shadowScale * (1f + ((go_FishBody_tm.position.y - startDis) / 4f));
					//修改透明度
					if(shadowRender!=null)
					{
						float farlpa = (5f - ((go_FishBody_tm.position.y - startDis))) / 5f;
						if(farlpa > 1) farlpa = 1f;
						farlpa = farlpa - 0.3f;
						shadowRender.material.SetColor("_TintColor",new Color(0, 0, 0,farlpa));
					}
				}
				else
				{
					shadowTrans.position = go_FishBody_tm.position + new Vector3(0f,-fishCof.height/2 - 0.5f, 0f);
					if(shadowRender!=null)
					{
						shadowRender.material.SetColor("_TintColor",new Color(0, 0, 0,0.7f));
					}
				}
			}
			else
			{
				shadowTrans.gameObject.SetActive(false);
			}

			shadowTrans.rotation = Quaternion.identity;
		}

	}
	
	/// <summary>
	/// 鱼的名字
	/// </summary>
	/// <returns></returns>
	public string GetFishName()
	{
		if(fishName == null || fishName.Equals(string.Empty))
		{
			return fishCof.GetFishName();
		}
		return fishName;
	}

	/// <summary>
	/// 获取阴影高度
	/// </summary>
	/// <returns></returns>
	public float getShadowDistance()
	{
		float pos = -1;
		if(pos < 0)
		{
			return go_FishBody_tm.position.y - pos;
		}
		return go_FishBody_tm.position.y - pos;
	}

	/// <summary>
	/// 将身体对象隐藏(保留功能)
	/// </summary>
	public void HideFishBody()
	{
		if(go_FishBody != null)
		{
			go_FishBody.SetActive(false);
		}
		clear();
	}

	/// <summary>
	/// 将身体对象删除(抛弃)
	/// </summary>
	public void DestroyFishBody()
	{
		if(go_FishBody != null)
		{
			UnityEngine.Object.Destroy(go_FishBody);
		}
		clear();
	}

	/// <summary>
	/// 恢复身体对象移动
	/// </summary>
	public void RecoverFishBody()
	{
		if(go_FishBody != null)
		{
			go_FishBody.SetActive(true);
		}
		isDestory = false;
		oldState = -1;
		CheckFishState();
	}

	/// <summary>
	/// 清除气泡信息
	/// </summary>
	public void clear()
	{
		isDestory = true;
		if(aqTalkTrans != null)
		{
			PoolManager.DestroyAddPool(aqTalkTrans.gameObject, 20, true);
			aqTalkTrans = null;
		}
		if(aqStealObj != null)
		{
			PoolManager.DestroyAddPool(aqStealObj, 20, true);
			aqStealObj = null;
		}
		if(stateQiPao != null)
		{
			PoolManager.DestroyAddPool(stateQiPao, 20, true);
			stateQiPao = null;
		}
		if(stateHungerObj != null)
		{
			PoolManager.DestroyAddPool(stateHungerObj, 20, true);
			stateHungerObj = null;
		}
		if(stateIllObj != null)
		{
			PoolManager.DestroyAddPool(stateIllObj, 20, true);
			stateIllObj = null;
		}
	}

	/// <summary>
	/// 播放动画
	/// </summary>
	/// <param name="actName"></param>
	public void PlayAnimation(string actName)
	{
		//鱼动画
		m_pAnimation[actName].speed = 1;
		m_pAnimation.Play(actName);
	}

	/// <summary>
	/// 获取喂鱼进度
	/// </summary>
	/// <returns></returns>
	public float getFeedCountRate()
	{
		int feedConut = fishCof.GetFeedNeedCount();
		if(feedConut > 0)
		{
			return (feedCount * 1f) / feedConut;
		}
		return 1f;
	}

	/// <summary>
	/// 获取生产倒计时
	/// </summary>
	/// <returns></returns>
	public int getProduceTime()
	{
		//服务器当前时间
		long now = BY_GlobalData.GetServerTime();
		//是否生病
		long illnessTime = 0;
		if(state == STATE_ILLNESS)
		{
			illnessTime = now - nextSickTime;
		}
		//生产时间
		long time = nextProduceTime - now + illnessTime;
		return (int)(time / 1000);
	}

	/// <summary>
	/// 获取倒计时百分比
	/// </summary>
	/// <returns></returns>
	public float getProduceTimeRate()
	{
		int logic_time = getProduceTime();
		if(logic_time > 0)
		{
			return (fishCof.productionTime * 60 - logic_time) * 1f / (fishCof.productionTime * 60);
		}
		return 1f;
	}

	/// <summary>
	/// 获取偷鱼时长
	/// </summary>
	/// <returns></returns>
	public int getStealTime()
	{
		//服务器当前时间
		long now = BY_GlobalData.GetServerTime();
		long time = nextStrealTime - now;
		return (int)(time / 1000);
	}

	/// <summary>
	/// 加速
	/// </summary>
	/// <param name="time">加速时间</param>
	public void AddSpeed(float time)
	{
		fishTrack.AddSpeed(time);
	}

	/// <summary>
	/// 检测鱼当前状态
	/// 1.判断鱼是正常、生产、生病、偷取冷却四种状态
	/// 2.更新鱼的状态视图
	/// 3.检测当前状态对应的定时器
	/// </summary>
	public void CheckFishState()
	{
		if(isDestory == true)
		{
			return;
		}
		if(state == STATE_PRODUCE || state == STATE_ILLNESS || state == STATE_STEAL_CD)
		{
			state = STATE_NORMAL;
		}
		//服务器当前时间
		long serverTime = BY_GlobalData.GetServerTime();
		//鱼生产倒计时
		long productTime = nextProduceTime - serverTime;
		//鱼生病倒计时
		long illTime = nextSickTime - serverTime;
		//偷取倒计时
		long stealTime = nextStrealTime - serverTime;
		if(friendUserID > 0)
		{
			bool isCanStealConfig = false;
			if(productTime <= 0 && stealCount < AQ_Data.aq_maxStolenNumber 
			   && fishCof.growPhase != 5)//自己可偷次数
			{
				isCanStealConfig = true;
			}
			if(isCanStealConfig && illTime <= 0)//可偷鱼生产和生病
			{
				if(productTime <= illTime)
				{
					state = STATE_PRODUCE;
				}
				else
				{
					state = STATE_ILLNESS;
				}
			}
			else if(isCanStealConfig)//可偷鱼生产
			{
				state = STATE_PRODUCE;
			}
			else if(illTime <= 0)//可偷鱼生病
			{
				state = STATE_ILLNESS;
			}
			
			if(state == STATE_PRODUCE && stealTime > 0)
			{
				state = STATE_STEAL_CD;
				fishMono.Invoke("SetFishProduce", stealTime / 1000 + 1);
			}
		}
		else
		{
			if(productTime <= 0 && illTime <= 0)
			{
				if(productTime <= illTime)
				{
					state = STATE_PRODUCE;
				}
				else
				{
					state = STATE_ILLNESS;
				}
			}
			else if(productTime <= 0)
			{
				state = STATE_PRODUCE;
			}
			else if(illTime <= 0)
			{
				state = STATE_ILLNESS;
			}
			if(productTime > 0)
			{
				fishMono.Invoke("SetFishProduce", productTime / 1000 + 1);
			}
		} 
		if(illTime > 0)
		{
			fishMono.Invoke("SetFishIllness", illTime / 1000 + 1);
		}
		SetFishState();
		oldState = state;
	}

	private void SetFishState()
	{
		bool isNewInit = false;
		if(state == STATE_PRODUCE)
		{
			if(aqStealObj != null)
			{
				aqStealObj.SetActive(false);
			}
			if(stateIllObj != null)
			{
				stateIllObj.SetActive(false);
			}
			if(stateHungerObj == null)
			{
				if(friendUserID > 0)
				{
					stateHungerObj = AQ_Tank.self.creatStateObj(12, curStateTrans);
				}
				else
				{
					stateHungerObj = AQ_Tank.self.creatStateObj(1, curStateTrans);
				}
			}
			isNewInit = true;
			freeTime = 0;
		}
		else if(state == STATE_ILLNESS)
		{
			if(aqStealObj != null)
			{
				aqStealObj.SetActive(false);
			}
			if(stateHungerObj != null)
			{
				stateHungerObj.SetActive(false);
			}
			if(stateIllObj == null)
			{
				stateIllObj = AQ_Tank.self.creatStateObj(2, curStateTrans);
			}
			isNewInit = true;
			freeTime = 0;
		}
		else if(state == STATE_STEAL_CD)
		{
			if(stateQiPao != null)
			{
				stateQiPao.SetActive(false);
			}
			if(stateHungerObj != null)
			{
				stateHungerObj.SetActive(false);
			}
			if(stateIllObj != null)
			{
				stateIllObj.SetActive(false);
			}
			
			if(aqStealObj == null)
			{
				aqStealObj = AQ_FishTopUI.self.creatAqStealTime(this).gameObject;
				stealTimeLabel = aqStealObj.transform.GetChild(0).GetChild(0).GetComponent<UILabel>();
			}
				aqStealObj.SetActive(true);
			
			isNewInit = true;
		}
		else
		{
			delayShowObj = null;
			if(stateHungerObj != null)
			{
				stateHungerObj.SetActive(false);
			}
			if(stateIllObj != null)
			{
				stateIllObj.SetActive(false);
			}
			if(stateQiPao != null)
			{
				stateQiPao.SetActive(false);
			}
			if(aqStealObj != null)
			{
				aqStealObj.SetActive(false);
			}
			if(oldState == STATE_ILLNESS)
			{
				ResourceManager.PlayEffectGameObject(AQ_Tank.self.clones[10], go_FishBody_tm, new Vector3(0f, 0.2f, 0f),1);
			}
		}
		
		//如果不是偷取状态
		if(state != STATE_STEAL_CD)
		{
			if(stateQiPao == null)
			{
				stateQiPao = AQ_Tank.self.creatStateQiPaoObj(curStateTrans,new Vector3(0f, 0.4f, -0.1f));
				qiPaoAnimator = stateQiPao.GetComponent<Animator>();
			}
		}

		if(isNewInit == true)
		{
			if(oldState != state)
			{
				showStateQiPao();
			}
		}
		else
		{
			if(qiPaoAnimator != null)
			{
				qiPaoAnimator.speed = -1;
				AnimatorStateInfo i = qiPaoAnimator.GetCurrentAnimatorStateInfo(0);
				qiPaoAnimator.Play("Take 001", 0, i.length);
			}
		}
		//如果要显示对白
		if(state == STATE_PRODUCE || state == STATE_ILLNESS)
		{
			if(showState == SHOW_STATE_SLEEP)
			{
				removeShowState();
			}
		}
	}

	/// <summary>
	/// 显示鱼对白
	/// </summary>
	public void showFishTalkUI()
	{
		if(isDestory == true)
		{
			return;
		}
		freeTime = 0;
		//对白气泡3秒后消失
		showTime = 3;
		showState = SHOW_STATE_TALK;
		//获取鱼对白信息
		AQ_FishTalkData talkData = AQ_FishData.m_listFishSentences[fishCof.character - 1];
		List<string> talktalkList = talkData.healthSentences;
		//判断显示类型及随机显示对白内容
		if(state == STATE_ILLNESS)
		{
			talktalkList = talkData.illSentences;
		}
		else if(state == STATE_PRODUCE)
		{
			talktalkList = talkData.hungerSentences;
		}
		int index = AQ_FishTrackBase.ran.Next(0, talktalkList.Count);
		string textContent = TextLib.GetText(talktalkList[index]);
		//创建对白气泡并注入数据
		if(aqTalkTrans == null)
		{
			aqTalkTrans = AQ_FishTopUI.self.creatAqTalk(this);
			talkLabel = aqTalkTrans.GetChild(0).GetChild(0).GetComponent<UILabel>();
			talkSprite = aqTalkTrans.GetChild(0).GetComponent<UISprite>();
		}
		aqTalkTrans.gameObject.SetActive(true);
		
		Animation anim = aqTalkTrans.GetComponent<Animation>();
		if(anim != null)
		{
			anim.clip = anim.GetClip("BY_UI_chuxian");
			anim.Play();
		}
		talkLabel.text = textContent;
		int linesCount = 0;
		bool next = false;
		while(next == false)
		{
			string resultStr;
			next = talkLabel.Wrap(textContent, out resultStr, talkLabel.fontSize);
			textContent = resultStr;
			linesCount ++;
		}
		talkSprite.height = 80 + (linesCount - 1) * talkLabel.fontSize;
		talkLabel.height = talkSprite.height;
		if(linesCount == 1)
		{
			talkSprite.width = 40 + textContent.Length * talkLabel.fontSize;
		}
		else
		{
			talkSprite.width = 40 + 10 * talkLabel.fontSize;
		}
		talkLabel.transform.localPosition = new Vector3(20f, 42 + talkLabel.fontSize / 2 * linesCount, 0f);
		
		if(qiPaoAnimator != null)
		{
			qiPaoAnimator.speed = -1;
			AnimatorStateInfo i = qiPaoAnimator.GetCurrentAnimatorStateInfo(0);
			qiPaoAnimator.Play("Take 001", 0, i.length);
		}
		
		if(delayShowObj != null)
		{
			delayShowTime = 0;
			delayShowObj.SetActive(false);
		}
		if(aqStealObj != null)
		{
			aqStealObj.SetActive(false);
		}
	}

	/// <summary>
	/// 鱼状态 显示鱼开心爱心动画
	/// </summary>
	public void showFishHappy()
	{
		freeTime = 0;
		//3力
		showTime = 3;
		showState = SHOW_STATE_HAPPY;
		//特效星星
		happyEffect = ResourceManager.PlayEffectGameObject(AQ_Tank.self.clones[7], go_FishBody_tm, new Vector3(0f, 0.2f, 0f),-1);
		MusicManage.PlayMusicByNum("FishHearts", -1);
	}

	/// <summary>
	/// 鱼状态 鱼特写睡眠动画
	/// </summary>
	public void showFishSleep()
	{
		freeTime = 0;
		//调整动画时间
		showTime = (float) Tools.ran.NextDouble() * 10 + 20;
		
		//修改睡眠动画播放
		showState = SHOW_STATE_SLEEP;
		
		if (m_pAnimation!=null && m_pAnimation["sleep0"]!=null) {
			PlayAnimation("sleep0");
		}
		
		
		sleepEffect = ResourceManager.PlayEffectGameObject(AQ_Tank.self.clones[8], go_FishBody_tm, new Vector3(0f, 0.2f, 0f), -1);
	}

	/// <summary>
	/// 鱼状态 鱼特写动作
	/// </summary>
	public void showFishActive()
	{
		if(m_pAnimation == null)
		{
			return;
		}
		if(m_pAnimation["show0"] == null)
		{
			return;
		}
		freeTime = 0;
		showTime = 20;
		showState = SHOW_STATE_ACTIVE;
		if(m_pAnimation["show1"] != null)
		{
			if(Tools.ran.Next(0, 2) == 0)
			{
				PlayAnimation("show0");
			}
			else
			{
				PlayAnimation("show1");
			}
		}
		else
		{
			PlayAnimation("show0");
		}
	}

	/// <summary>
	/// 显示状态气泡
	/// </summary>
	public void showStateQiPao()
	{
		//根据状态放大相应气泡图片
		if(state == STATE_PRODUCE)
		{
			if(stateQiPao != null)
			{
				stateQiPao.SetActive(true);
			}
			if(stateHungerObj != null)
			{
				stateHungerObj.SetActive(false);
				delayShowObj = stateHungerObj;
			}
		}
		else if(state == STATE_ILLNESS)
		{
			if(stateQiPao != null)
			{
				stateQiPao.SetActive(true);
			}
			if(stateIllObj != null)
			{
				stateIllObj.SetActive(false);
				delayShowObj = stateIllObj;
			}
		}
		else if(state == STATE_STEAL_CD)
		{
			if(aqStealObj != null)
			{
				aqStealObj.SetActive(true);
				delayShowObj = null;
			}
		}
		//显示气泡播放动画
		if(qiPaoAnimator != null && delayShowObj != null)
		{
			qiPaoAnimator.speed=1;
			qiPaoAnimator.Play("Take 001", 0, 0);	
			delayShowTime = 0.3f;
		}
	}

	/// <summary>
	/// 移除显示状态
	/// </summary>
	public void removeShowState()
	{
		switch(showState)
		{
		case SHOW_STATE_HAPPY:
			if(happyEffect != null)
			{
				PoolManager.DestroyAddPool(happyEffect, 10);
			}
			break;
		case SHOW_STATE_TALK:
			//将气泡清除
			if(aqTalkTrans != null)
			{
				aqTalkTrans.gameObject.SetActive(false);
			}
			//消除对白气泡后如果还处在产币或者生病，那么继续显示。
			if(state != STATE_NORMAL)
			{
				showStateQiPao();
			}
			AQ_Tank.self.removeTalkFish(this);
			break;
		case SHOW_STATE_SLEEP:
			PlayAnimation(0);
			if(sleepEffect != null)
			{
				PoolManager.DestroyAddPool(sleepEffect, 3);
			}
			AQ_Tank.self.removeSleepFish(this);
			break;
		case SHOW_STATE_ACTIVE:
			PlayAnimation(0);
			AQ_Tank.self.removeActiveFish(this);
			break;
		}
		showTime = 0f;
		showState = SHOW_STATE_NONE;
	}

	/// <summary>
	/// 判断点击的坐标是否鱼类
	/// </summary>
	/// <returns></returns>
	public bool CheckIsOnClickFish(float x,float y)
	{
		Vector3 fish_wordPos = AQ_GameMain.self.CameraFish.WorldToScreenPoint(go_FishBody_tm.position);
		float fish_w = fish_wordPos.x;
		float fish_h = fish_wordPos.y;
		
		float left = fish_w - half_w;
		float right = fish_w + half_w;
		float top = fish_h + half_h;
		float bottom = fish_h - half_h;
		
		if(x>=left && x<=right && y<=top && y>=bottom)
		{
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// 修改鱼的大小和配置
	/// </summary>
	public void FishGrowUpdate()
	{
		go_FishBody_tm.localScale = Vector3.one * this.curScale;
		fishCof = AQ_FishData.GetAQ_FishCofByNum(fishCof.nextNum);
		half_w = fishCof.half_w;
		half_h = fishCof.half_h;
	}
	
	/// <summary>
	/// 鱼类动画播放
	/// </summary>
	/// <param name="type">0待机，1驱赶，2睡觉，3死亡，4 伤心，5 恐吓，6点击鱼</param>
	public void PlayAnimation(int type)	
	{
		AQ_GameMain.self.fishAnimManage.Play(this, BY_FishAnimManage.actNameArr_FishAniAct[type]);
	}
}
