using UnityEngine;
using System.Collections.Generic;
using Happy_BuYu;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Lobby;

public class AO_BottomUI : MonoBehaviour 
{
	const string TAG = "AO_BottomUI ";
	
	public static AO_BottomUI self;
	
	Transform tm_bottom;
	
	GameObject btn_1_frozen;
	GameObject btn_2_lock;
	GameObject btn_3_violent;
	GameObject btn_4_more;
	
	GameObject[] btn_Arr = new GameObject[4];
	BoxCollider[] box_btnArr = new BoxCollider[4];
	
	UISprite[] spr_MaskArr = new UISprite[4];
	
	BoxCollider[] box_maskArr = new BoxCollider[4];
	
	UILabel[] lab_Arr = new UILabel[4];

	TweenAlpha[] tw_AlphaArr = new TweenAlpha[4];

	GameObject[] spr_LockArr = new GameObject[4];

	GameObject[] spr_angerArr = new GameObject[4];

	AO_Skill[] ao_skillArr = new AO_Skill[4];

	UILabel lab_hpValue;
	UILabel lab_angerValue;
	
	
	#region 血条逻辑变量
	
	GameObject eff_red;
	
	UISprite spr_hp; //血条
	ParticleSystem ps_paopao;
	
	Animation shuiwenHP_Anim;
	
	AnimationState animState_hp;
	
	public float hp_start;
	public float hp_end = 0.2f;
	
	#endregion

	#region 怒气条逻辑变量
	
	GameObject eff_blue;
	
	public UISprite spr_anger;//怒气条
	ParticleSystem ps_paopao_anger;
	Material ps_paopao_m_anger;
	Animation shuiwenAnger_Anim;
	
	AnimationState animState_anger;
	
	public float anger_start;
	public float anger_end = 0.2f;
	
	#endregion

	public AO_PaoPaoAnim paopaoAnim_hp;

	public List<int> changeHPList = new List<int>();
	public List<int> changeAngerList = new List<int> ();

	public bool[] rememerLastBtn_stateArr = new bool[4]; //记录最近按钮的状态

	void Awake()
	{
		self = this;

		lab_hpValue = transform.FindChild ("tf_bottom/spr_hp/lab_hpValue").GetComponent<UILabel> ();
		lab_angerValue = transform.FindChild ("tf_bottom/spr_anger/lab_angerValue").GetComponent<UILabel> ();
	}
	
	void Start () 
	{
		tm_bottom = transform.FindChild("tf_bottom");
		//技能
		btn_1_frozen = tm_bottom.FindChild("btn_1_frozen").gameObject;
		btn_2_lock = tm_bottom.FindChild("btn_2_lock").gameObject;
		btn_3_violent = tm_bottom.FindChild("btn_3_violent").gameObject;
		btn_4_more = tm_bottom.FindChild("btn_4_more").gameObject;
		
		AO_Tools.AddClick(btn_1_frozen, OnClick);
		AO_Tools.AddClick(btn_2_lock, OnClick);
		AO_Tools.AddClick(btn_3_violent, OnClick);
		AO_Tools.AddClick(btn_4_more, OnClick);
		
		btn_Arr[0] = btn_1_frozen;
		btn_Arr[1] = btn_2_lock;
		btn_Arr[2] = btn_3_violent;
		btn_Arr[3] = btn_4_more;

		ao_skillArr[0] = AO_Param.skill_frozen;
		ao_skillArr[1] = AO_Param.skill_lock;
		ao_skillArr[2] = AO_Param.skill_violent;
		ao_skillArr[3] = AO_Param.skill_more;

		for(int i = 0;i<btn_Arr.Length;i++)
		{
			bool isSKillOpen = string.IsNullOrEmpty(ao_skillArr[i].GetOpenConditionStr());
			box_btnArr[i] = btn_Arr[i].GetComponent<BoxCollider>();
			spr_MaskArr[i] = btn_Arr[i].transform.Find("mask").GetComponent<UISprite>();
			box_maskArr[i] = spr_MaskArr[i].GetComponent<BoxCollider>();
			AO_Tools.AddClick(spr_MaskArr[i].gameObject, OnClick);
			spr_MaskArr[i].gameObject.SetActive(!isSKillOpen);
			lab_Arr[i] = spr_MaskArr[i].transform.FindChild("Label").GetComponent<UILabel>();
			tw_AlphaArr[i] = lab_Arr[i].GetComponent<TweenAlpha>();
			tw_AlphaArr[i].duration = ao_skillArr[i].GetFloatCurTime();
			tw_AlphaArr[i].enabled = false;
			spr_LockArr[i] = btn_Arr[i].transform.Find("spr_lock").gameObject;
			spr_LockArr[i].SetActive(!isSKillOpen);

			spr_angerArr[i] = btn_Arr[i].transform.Find("spr_anger").gameObject;
			spr_angerArr[i].SetActive(isSKillOpen);
			spr_angerArr[i].transform.FindChild("lab_anger").GetComponent<UILabel>().text = ao_skillArr[i].anger + "";
		}
		
		eff_red = tm_bottom.FindChild("spr_hp/eff_red").gameObject;
		spr_hp = tm_bottom.FindChild("spr_hp/spr_hp").GetComponent<UISprite>();
		shuiwenHP_Anim = tm_bottom.FindChild("spr_hp/eff_red/shuiwen").GetComponent<Animation>();
		ps_paopao = tm_bottom.FindChild ("spr_hp/eff_red/paopao").GetComponent<ParticleSystem> ();

		animState_hp = shuiwenHP_Anim["eff_game_nlc_shuiwen_left"];
		hp_start = 0;
		hp_end = 0;
		

		eff_blue = tm_bottom.FindChild("spr_anger/eff_blue").gameObject;
		spr_anger = tm_bottom.FindChild("spr_anger/spr_anger").GetComponent<UISprite>();


		shuiwenAnger_Anim = tm_bottom.FindChild("spr_anger/eff_blue/shuiwen").GetComponent<Animation>();
		ps_paopao_anger = tm_bottom.FindChild ("spr_anger/eff_blue/paopao").GetComponent<ParticleSystem> ();
		animState_anger = shuiwenAnger_Anim["eff_game_nlc_shuiwen_right"];
		
		ps_paopao_m_anger = ps_paopao_anger.GetComponent<Renderer>().material;

		anger_start = 1;
		anger_end = 1;
		paopaoAnim_hp = tm_bottom.FindChild ("spr_hp/eff_red/paopao").GetComponent<AO_PaoPaoAnim> ();

		CheckAngerIsEnough (false);
	}

	public void ReduceHP()
	{
		shuiwenHP_Anim.gameObject.SetActive (true);
		hp_start = hp_end;
		hp_end = (AO_Param.gunHpMax - AO_GameMain.self.gunHp)/(float)AO_Param.gunHpMax;
		animState_hp.time = hp_end;
		shuiwenHP_Anim.Play ("eff_game_nlc_shuiwen_left");
		CancelInvoke ("StopAnim");
		Invoke ("StopAnim",hp_end - hp_start);
	}

	public void StopAnim()
	{
		shuiwenHP_Anim.Stop ();

		if (AO_GameMain.self.gunHp <= 0) {
			eff_red.SetActive (false);
		}
	}
	
	public void SetGunHp()
	{
		lab_hpValue.text = TextLib.GetText ("alert_133", new object[]{AO_GameMain.self.gunHp}); 
	}


	#region 血条怒气条
	
	public void ChangeAnger(int value)
	{
		eff_blue.SetActive (true);
		shuiwenAnger_Anim.gameObject.SetActive (true);
		shuiwenAnger_Anim.Play ("eff_game_nlc_shuiwen_right");
		if (value > 0) {
			anger_end = anger_start;
			anger_start = (AO_Param.angerValueMax - AO_GameMain.self.curAngerValue) / (float)AO_Param.angerValueMax;
			animState_anger.time = anger_end;
			if (animState_anger.speed > 0)
				animState_anger.speed =  -animState_anger.speed;
			CancelInvoke ("StopAnim_anger");
			Invoke ("StopAnim_anger",anger_end - anger_start);
		} else {
			anger_start = anger_end;
			anger_end = (AO_Param.angerValueMax - AO_GameMain.self.curAngerValue) / (float)AO_Param.angerValueMax;
			animState_anger.time = anger_end;
			if (animState_anger.speed < 0)
				animState_anger.speed =  -animState_anger.speed;
			CancelInvoke ("StopAnim_anger");
			Invoke ("StopAnim_anger",anger_end - anger_start);
		}
	}


	public void StopAnim_anger()
	{
		shuiwenAnger_Anim.Stop ();
		if (AO_GameMain.self.curAngerValue <= 0){
			eff_blue.SetActive (false);
		}else if (AO_GameMain.self.curAngerValue >= AO_Param.angerValueMax) {
			shuiwenAnger_Anim.gameObject.SetActive (false);
		}
	}
	
	public void SetGunAnger()
	{
		lab_angerValue.text = AO_GameMain.self.curAngerValue+"/"+AO_Param.angerValueMax;
	}

	#endregion
	
	void OnClick(GameObject go)
	{
		if (btn_1_frozen == go || spr_MaskArr[0].gameObject == go)
		{
            string condition = AO_Param.skill_frozen.GetOpenConditionStr();
            if (!string.IsNullOrEmpty(condition))
            {
				BY_LbTipsPanel.self.DisplayMainTips(condition);
                return;
            }
			//暂停功能
			if (AO_GameMain.self.curAngerValue < AO_Param.skill_frozen.anger)
			{
				BY_LbTipsPanel.self.DisplayMainTips(TextLib.GetText("alert_005", new object[]{AO_Param.skill_frozen.anger}));
				return;
			}
			AO_GameMain.self.ChangeAnger(-AO_Param.skill_frozen.anger);
			AO_SpecialUse.self.Frozen();
			CancelInvoke("Unfreeze");
			Invoke("Unfreeze",AO_Param.skill_frozen.GetFloatCurTime());

			tw_AlphaArr[0].ResetToBeginning();
			tw_AlphaArr[0].PlayForward();
			
			box_btnArr[0].enabled = false;
			
			box_maskArr[0].enabled = true;
			spr_MaskArr[0].gameObject.SetActive(true);
			
		}
		else if (btn_2_lock == go || spr_MaskArr[1].gameObject == go)
		{
            string condition = AO_Param.skill_lock.GetOpenConditionStr();
            if (!string.IsNullOrEmpty(condition))
            {
				BY_LbTipsPanel.self.DisplayMainTips(condition);
                return;
            }
			//锁定
			if (AO_SpecialUse.self.isViolent || AO_SpecialUse.self.isMoreGun)
				return;
			if (AO_GameMain.self.curAngerValue < AO_Param.skill_lock.anger)
			{
				BY_LbTipsPanel.self.DisplayMainTips(TextLib.GetText("alert_005", new object[]{AO_Param.skill_lock.anger}));
				return;
			}
			AO_GameMain.self.ChangeAnger(-AO_Param.skill_lock.anger);
			AO_SpecialUse.self.moreGun_count = 1;
			AO_SpecialUse.self.isLocking = true;
			CancelInvoke("UnLock");
			Invoke("UnLock",AO_Param.skill_lock.GetFloatCurTime());

			tw_AlphaArr[1].ResetToBeginning();
			tw_AlphaArr[1].PlayForward();
			
			box_btnArr[1].enabled = false;
			
			box_maskArr[1].enabled = true;
			spr_MaskArr[1].gameObject.SetActive(true);
		}
		else if (btn_3_violent == go || spr_MaskArr[2].gameObject == go)
		{
            string condition = AO_Param.skill_violent.GetOpenConditionStr();
            if (!string.IsNullOrEmpty(condition))
            {
				BY_LbTipsPanel.self.DisplayMainTips(condition);
                return;
            }

			if (AO_GameMain.self.curAngerValue < AO_Param.skill_violent.anger)
			{
				BY_LbTipsPanel.self.DisplayMainTips(TextLib.GetText("alert_005", new object[]{AO_Param.skill_violent.anger}));
				return;
			}
			AO_GameMain.self.ChangeAnger(-AO_Param.skill_violent.anger);
			AO_SpecialUse.self.moreGun_count = 1;
			if(AO_SpecialUse.self.isMoreGun)
				AO_SpecialUse.self.moreGun_count = 3;
			AO_SpecialUse.self.isLocking = true;
			AO_SpecialUse.self.isViolent = true;

			AO_GameMain.self.gunEff_Violent.SetActive(true);

			CancelInvoke("UnLock");
			CancelInvoke("UnViolent");
			Invoke("UnViolent",AO_Param.skill_violent.GetFloatCurTime());


			tw_AlphaArr[2].ResetToBeginning();
			tw_AlphaArr[2].PlayForward();
			
			box_btnArr[2].enabled = false;
			
			box_maskArr[2].enabled = true;
			spr_MaskArr[2].gameObject.SetActive(true);
		}
		else if (btn_4_more == go || spr_MaskArr[3].gameObject == go)
		{
            string condition = AO_Param.skill_more.GetOpenConditionStr();
            if (!string.IsNullOrEmpty(condition))
            {
				BY_LbTipsPanel.self.DisplayMainTips(condition);
                return;
            }

			if (AO_GameMain.self.curAngerValue < AO_Param.skill_more.anger)
			{
				BY_LbTipsPanel.self.DisplayMainTips(TextLib.GetText("alert_005", new object[]{AO_Param.skill_more.anger}));
				return;
			}
			AO_GameMain.self.ChangeAnger(-AO_Param.skill_more.anger);
			AO_SpecialUse.self.moreGun_count = 3;
			AO_SpecialUse.self.isMoreGun = true;
			AO_SpecialUse.self.isLocking = true;
			AO_Gun.ShowMoreGun();
			CancelInvoke("UnLock");
			CancelInvoke("UnMore");
			Invoke("UnMore",AO_Param.skill_more.GetFloatCurTime());

			tw_AlphaArr[3].ResetToBeginning();
			tw_AlphaArr[3].PlayForward();
			
			box_btnArr[3].enabled = false;
			
			box_maskArr[3].enabled = true;
			spr_MaskArr[3].gameObject.SetActive(true);
		}
	}


	void Update () 
	{
		if(AO_SpecialUse.self != null)
		AO_SpecialUse.self.Update_SpecialUse ();

		for (int i = 0; i < spr_MaskArr.Length; i++) {
			if(spr_MaskArr[i].gameObject.activeSelf)
				spr_MaskArr[i].fillAmount = lab_Arr[i].alpha;
		}

		if (animState_hp.time > 0)
			paopaoAnim_hp.tex_CurY = (int)(paopaoAnim_hp.tex_MaxY * (1 - animState_hp.time) - paopaoAnim_hp.tex_MaxY / 2);
		if(animState_anger.time > 0)
			spr_anger.fillAmount = 1 - animState_anger.time;
	}

	public void Unfreeze()
	{
		box_btnArr[0].enabled = true;
		box_maskArr[0].enabled = false;
		spr_MaskArr[0].gameObject.SetActive(false);
		CheckAngerIsEnough (true, 0);
	}
	
	public void UnLock()
	{
		AO_SpecialUse.self.isPrepareUpLock = true;
		box_btnArr[1].enabled = true;
		box_maskArr[1].enabled = false;
		spr_MaskArr[1].gameObject.SetActive(false);
		CheckAngerIsEnough (true, 1);
	}

	public void UnViolent()
	{
		if(!AO_SpecialUse.self.isMoreGun)
			AO_SpecialUse.self.isPrepareUpLock = true;
		AO_SpecialUse.self.isViolent = false;
		AO_GameMain.self.gunEff_Violent.SetActive(false);
		box_btnArr[2].enabled = true;
		box_maskArr[2].enabled = false;
		spr_MaskArr[2].gameObject.SetActive(false);
		box_btnArr[1].enabled = true;
		box_maskArr[1].enabled = false;
		spr_MaskArr[1].gameObject.SetActive(false);
		CheckAngerIsEnough (true, 2);
		CheckAngerIsEnough (true, 1);
	}

	public void UnMore()
	{
		if (!AO_SpecialUse.self.isViolent) {
			AO_SpecialUse.self.isPrepareUpLock = true;
		}
		AO_SpecialUse.self.isMoreGun = false;
		AO_Gun.HideMoreGun ();
		box_btnArr[3].enabled = true;
		box_maskArr[3].enabled = false;
		spr_MaskArr[3].gameObject.SetActive(false);
		box_btnArr[1].enabled = true;
		box_maskArr[1].enabled = false;
		spr_MaskArr[1].gameObject.SetActive(false);
		CheckAngerIsEnough (true, 3);
		CheckAngerIsEnough (true,1);
	}

	public void OverStopSkill()
	{
		if (string.IsNullOrEmpty (AO_Param.skill_frozen.GetOpenConditionStr ())) {
			Unfreeze ();
		}
		if (string.IsNullOrEmpty (AO_Param.skill_lock.GetOpenConditionStr ())) {
			UnLock ();
		}
		if (AO_SpecialUse.self.isViolent) {
			UnViolent();
		}
		if (AO_SpecialUse.self.isMoreGun) {
			UnMore ();
		}
	}

	public void CheckAngerIsEnough(bool isSetOne = false,int index = -1)
	{
		for (int i = 0; i < ao_skillArr.Length; i++) {
			if(string.IsNullOrEmpty(ao_skillArr[i].GetOpenConditionStr()))
			{
				if(tw_AlphaArr[i].enabled)
					continue;
				if(!isSetOne||i == index)
				{
					bool isAngerEnough = ao_skillArr[i].anger <= AO_GameMain.self.curAngerValue;
					spr_MaskArr[i].gameObject.SetActive (!isAngerEnough);
					box_maskArr[i].gameObject.SetActive(!isAngerEnough);
					lab_Arr[i].alpha = isAngerEnough ? 0 : 1;
				}
			}
		}
	}

	/// <summary>
	/// 暂停技能倒计时
	/// </summary>
	public void PauseSkillTime(bool isPause)
	{
		for (int i = 0; i < tw_AlphaArr.Length; i++) {
			if(isPause)
			{
				if(tw_AlphaArr[i].enabled)
				{
					rememerLastBtn_stateArr[i] = tw_AlphaArr[i].enabled;
					tw_AlphaArr[i].enabled = false;
				}
			}else
			{
				tw_AlphaArr[i].enabled = rememerLastBtn_stateArr[i];
			}
		}
	}
}
