/*
 * Plays the gift-box opening effect for the first package and then opens the award panel. ShowUI
 * sets an optional texture, finds and hides the effect object, and after 0.1s
 * PlayOpenFirstPackageEff turns the effect on. That step schedules a record at 1.8s and hides the
 * effect at 5s, opens UI_SailShowAward and sends several numbered records.
 */
using System.Timers;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.UITool;
using Happy_BuYus.Util;
using UnityEngine;

namespace Happy_BuYu.Lobby
{
	public class UI_SailPlayEffectPanel : BY_BasePanel
	{
		private const string TAG = "UI_SailPlayEffectPanel ";
		public const string LB_OPEN_BOX_FINAL = "lbOpenBoxFinal";
		public static UI_SailPlayEffectPanel self;
		
		public GameObject BY_lihe_eff;
		public UITexture lihe;
		
		
		public override void Awake ()
		{
			self = this;
			base.Awake ();
		}
		
		public override void HideUI()
		{
			base.HideUI ();
			this.gameObject.SetActive (false);
		}
		
		public override void DestroyUI()
		{
			base.DestroyUI ();
			self = null;
		}
		
		public override void ShowUI (object objEx)
		{
			base.ShowUI (objEx);
			if (objEx != null) {
				// The open argument, when given, must be a Texture.
				lihe.mainTexture = (Texture) objEx; 
			}
			// Inactive children are searched too. If several children share the name, the last one
			// found is kept.
			Transform[] trans = base.gameObject.GetComponentsInChildren<Transform> (true);
			foreach (Transform tran in trans) {
				if (tran.name == "BY_lihe_eff") {
					BY_lihe_eff = tran.gameObject;
					BY_lihe_eff.SetActive(false);
				}
			}
			this.gameObject.SetActive (true);

			Invoke("PlayOpenFirstPackageEff", 0.1f);
		}
		
		public void PlayOpenFirstPackageEff()
		{
			PlayOpenFirstPackageEffDelay ();
			UIManager.OpenUI(UI_Id.UIId_SailShowAward, null, 0f, 0f);
			BY_GameRecord.getInstance().SendRecord(BY_GlobalData.m_iUserId, 34);
		}
		
		public void PlayOpenFirstPackageEffDelay()
		{
			BY_GameRecord.getInstance().SendRecord(BY_GlobalData.m_iUserId, 35);
			BY_lihe_eff.SetActive(true);
			BY_GameRecord.getInstance().SendRecord(BY_GlobalData.m_iUserId, 36);
			CancelInvoke("PlayOpenFirstPackageFinal");
			// Cancelling first means a repeat call restarts both timers instead of stacking them.
			Invoke ("PlayOpenFirstPackageFinal", 1.8f);
			CancelInvoke("HideFirstPackage");
			Invoke ("HideFirstPackage", 5f);
			BY_GameRecord.getInstance().SendRecord(BY_GlobalData.m_iUserId, 38);
		}
		
		private void PlayOpenFirstPackageFinal()
		{
			BY_GameRecord.getInstance().SendRecord(BY_GlobalData.m_iUserId, 39);
		}
		
		
		private void HideFirstPackage()
		{
			BY_lihe_eff.SetActive(false);
		}
		
		
	}
	
}
