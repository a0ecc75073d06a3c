/*
 * Banner shown when a boss fish appears, with the fish's gold multiplier drawn as digit sprites.
 * ShowUI takes the fish type and ShowEff looks up its gold value. Below 300 it schedules
 * PlayCancel at once. Otherwise it sets the digits, head icon and glow copies, then plays the
 * animation and music and hides the panel after 5 seconds. After showing, the UI_SeekTreasure and
 * UI_Mourre panels are raised one depth above this one.
 */
using DG.Tweening;
using LitJson;
using UnityEngine;
using Happy_BuYu.UITool;
using Happy_BuYu.GlobalVO;
using PokerCommon.Music;
using Happy_BuYu.Game;
using Fishery;

////////////////////////////////////////////////////////////////////////////////////
/// UI: UI_BossFishCome    
/// 鱼王来了
///////////////////////////////////////////////////////////////////////////////////
public class UI_BossFishCome : BY_BasePanel
{
	private const string TAG = "UI_BossFishCome ";
	
	private const string pfbName = "UI_BossFishCome";
	public static UI_BossFishCome self;
	private Animation m_animation;
	public UISprite gold_ones_spr;//个位
	public UISprite gold_tens_spr;//十位
	public UISprite gold_ones_spr_L;//光效个位
	public UISprite gold_tens_spr_L;//光效十位
    
    //以下三个为多语版本新加
    public UISprite bei;
    public UISprite jiangli_spr;
    public UISprite jianglizhuanshi_spr;
	public UISprite spr_bossicon;

	/// <summary>
	/// self is set by Awake, which must have run by the time OpenUI returns; the panel is then left
	/// inactive until ShowUI.
	/// </summary>
	public static void LoadUI()
	{
		BY_GlobalData.Instance.UIManager.OpenUI ("5001");
		self.gameObject.SetActive (false);
	}

	public override void Awake ()
	{
		self = this;
		base.Awake ();
		
		m_animation = GetComponent<Animation>();
		// Stopped so the banner animation does not play until Play starts it.
		m_animation.Stop();



		//只读取一次
		LabReadMoreFormLib();
	}

	protected override void OnClick (GameObject go)
	{
		CPrint.printString("UI_BossFishCome OnClick() go="+go.name);
	}
	
	public override void HideUI ()
	{
		base.HideUI ();

	}
	
	public override void DestroyUI ()
	{
		base.DestroyUI ();
		self = null;
	}
	
	public override void ShowUI (object objEx)
	{
		if (objEx == null) {
			return;
		}
		//鱼王奖励光效显示
		ShowEff((int)objEx);

		base.ShowUI (objEx);


		if(UI_SeekTreasure.self != null && UI_SeekTreasure.self.gameObject != null) {
			UI_SeekTreasure.self.gameObject.GetComponent<UIPanel>().depth = this.gameObject.GetComponent<UIPanel>().depth+1;
		}

		if(UI_Mourre.self != null && UI_Mourre.self.gameObject != null) {
			UI_Mourre.self.gameObject.GetComponent<UIPanel>().depth = this.gameObject.GetComponent<UIPanel>().depth+1;
		}
	}


	/// <summary>
	/// 鱼王、海妖、地狱老人、擎天撼道鱼光效显示
	/// </summary>
	/// <param name="iFishType">类型</param>
	private void ShowEff(int iFishType)
	{

		int iGoldRate =  BY_GlobalData.Instance.FishProfiles.GetFishAttri(iFishType).m_iGoldNum;
		// Fish worth under 300 skip the effect; the base ShowUI still runs, so the panel is hidden
		// again on the next frame.
		if (iGoldRate < 300) {
			CancelInvoke ("PlayCancel");
			Invoke ("PlayCancel", 0f);
			return;
		}
		// Worked example: gold 1500 becomes 15, giving ones digit 5 and tens digit 1; gold 300
		// becomes 3, so the tens sprite is hidden.
		iGoldRate /= 100;
		
		GameTools.SetPicUISprite (gold_ones_spr, "by_fight_bosscoming_bei_num_" + iGoldRate%10, false);
		iGoldRate /= 10;
		if (iGoldRate > 0){
			gold_tens_spr.gameObject.SetActive(true);
			GameTools.SetPicUISprite (gold_tens_spr, "by_fight_bosscoming_bei_num_" + iGoldRate , false);
		} else {
			gold_tens_spr.gameObject.SetActive(false);
		}
		GameTools.SetPicUISprite (spr_bossicon, Happy_BuYu.GlobalVO.BY_GlobalData.Instance.FishProfiles.GetFishHeadCodeByFishType(iFishType), true);

		// The glow sprites copy the final digit sprites and the tens visibility, so they must be
		// set after them.
		gold_ones_spr_L.spriteName = gold_ones_spr.spriteName;
		gold_tens_spr_L.spriteName = gold_tens_spr.spriteName;
		gold_tens_spr_L.gameObject.SetActive (gold_tens_spr.gameObject.activeSelf);

		Play ();
	}
	
	private void Play()
	{
		m_animation.Stop();
		m_animation.Play("BY_BSlx");
		// Cancelling first restarts the 5 second timer when a new boss arrives before the last
		// banner has hidden.
		CancelInvoke ("PlayCancel");
		Invoke ("PlayCancel", 5f);

		MusicManage.PlayMusicByNum("boss_come", -1);
	}
	
	public void PlayCancel()
	{
		BY_GlobalData.Instance.UIManager.HideUI (Num);
	}

	void LabReadMoreFormLib()
	{
		if (!isReadFromLib) {
			return;
		}

        PicLib.SetUISpriteByName(bei, "by_fight_bosscoming_bei", true, 0, 0, null);
        PicLib.SetUISpriteByName(jiangli_spr, "by_fight_bosscoming_coin", true, 0, 0, null);
        PicLib.SetUISpriteByName(jianglizhuanshi_spr, "by_fight_bosscoming_zs", true, 0, 0, null);

	}
}
