/*
 * Banner announcing a fish school. ShowUI plays the BY_BSJS animation and the boss_come music,
 * applies the localized sprites, and raises the UI_SeekTreasure and UI_Mourre panels one depth
 * above it. PlayCancel then hides it through the UI manager after 2 seconds.
 */
using DG.Tweening;
using LitJson;
using UnityEngine;
using Happy_BuYu.Game;
using Fishery;
using PokerCommon.Music;
using Happy_BuYu.UITool;
using Happy_BuYu.GlobalVO;

////////////////////////////////////////////////////////////////////////////////////
/// UI: UI_FishSchool    
/// 鱼群来了
///////////////////////////////////////////////////////////////////////////////////
public class UI_FishSchool : BY_BasePanel
{
	private const string TAG = "UI_FishSchool ";
	
	private const string pfbName = "UI_FishSchool";
	public static UI_FishSchool self;
	private Animation m_animation;

	public UISprite content_spr;
	public UISprite content_spr_L;

	public override void Awake ()
	{
		self = this;
		base.Awake ();
		
		m_animation = GetComponent<Animation>();
		// Stopped so the animation waits for Play.
		m_animation.Stop();
	}
	
	protected override void OnClick (GameObject go)
	{
		CPrint.printString("UI_FishSchool OnClick() go="+go.name);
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
		//鱼群光效显示
		ShowEff();

		base.ShowUI (objEx);
		// The sprites are reapplied on every show, not only once in Awake.
		LabReadMoreFormLib ();

		if(UI_SeekTreasure.self != null && UI_SeekTreasure.self.gameObject != null) {
			// One depth above this panel, so those panels stay drawn over the banner.
			UI_SeekTreasure.self.gameObject.GetComponent<UIPanel>().depth = this.gameObject.GetComponent<UIPanel>().depth+1;
		}

		if(UI_Mourre.self != null && UI_Mourre.self.gameObject != null) {
			UI_Mourre.self.gameObject.GetComponent<UIPanel>().depth = this.gameObject.GetComponent<UIPanel>().depth+1;
		}
	}


	/// <summary>
	/// 鱼群光效显示
	/// </summary>
	private void ShowEff()
	{
		Play ();
	}
	
	private void Play()
	{
		m_animation.Stop();
		m_animation.Play("BY_BSJS");
		// Cancelling first restarts the 2 second timer if the banner is shown again before it
		// hides.
		CancelInvoke ("PlayCancel");
		Invoke ("PlayCancel", 2f);

		//仅先用鱼王音乐
		MusicManage.PlayMusicByNum("boss_come", -1);
	}
	
	private void PlayCancel()
	{
		BY_GlobalData.Instance.UIManager.HideUI (Num);
	}

	void LabReadMoreFormLib()
	{
		if (!isReadFromLib) {
			return;
		}

		GameTools.SetPicUISprite (content_spr, "by_fight_fishescoming", true);
		GameTools.SetPicUISprite (content_spr_L, "by_fight_fishescoming", true);
	}
}
