/*
 * Shows the forging tutorial hint: a masked overlay with a circular hole, and an arrow placed over
 * the forge button of the lobby's bottom bar. ShowUI positions the arrow and writes its position
 * into the mask material's centre, so Awake must have made the material copy first. Tapping the
 * arrow closes the panel and opens UI "131"; any other tap finishes the typewriter text.
 */
using System;
using UnityEngine;
using Happy_BuYu.GlobalVO;
using PokerCommon.Util;
using Happy_BuYu.UITool;

namespace Happy_BuYu.Lobby
{
	/// <summary>
	/// 锻造教学提示界面
	/// </summary>
	class UI_ForgeLobbyTeach : BY_BasePanel
	{
		private const string TAG = "UI_ForgeLobbyTeach ";

		public static UI_ForgeLobbyTeach self;

		public UIButton		btn_close;

		private Transform			collision;
		private UITexture			maskTex;
		private Material			maskMat;

		public UIButton		tip_arrow_spr;		// 底部箭头（跳转按钮）
		//提示信息lable
		private TypewriterEffect	writerEffect;

		public override void Awake ()
		{
			self				= this;

			base.Awake ();

			collision	= transform.FindChild ("collision");
			maskTex		= collision.GetComponent<UITexture> ();
			// The copy means the centre and radius set later change only this panel's mask, not
			// every user of the shared material.
			maskMat		= GameObject.Instantiate (maskTex.material) as Material;

			maskTex.material = maskMat;
		}
		public override void Start ()
		{
			base.Start ();
		}

		public override void HideUI ()
		{
			base.HideUI ();
			gameObject.SetActive (false);
		}
		public override void DestroyUI ()
		{
			base.DestroyUI ();
			self				= null;
		}

		public override void ShowUI (System.Object objEx)
		{
			base.ShowUI (objEx);
            Sdk.Tools.SetUICloseBtnBoxCollider(btn_close);

            writerEffect = transform.FindChild("tip_arrow_spr/spr_forge_teach_alert/Label").GetComponent<TypewriterEffect> ();

			// 设置按钮位置保证免费按钮显示在圈中
			setArrwoButtonPos();
			PlayUIOpenVClose();
		}

		// 设置锻造按钮位置保证免费按钮显示在圈中
		public void setArrwoButtonPos()
		{
			// Needs the lobby's bottom panel to exist; its forge button's position is the target.
			Transform 	forgeBtnTrans	= UI_Lb_Bottom.self.btn_Forge.transform;
			Vector3 	orgiFreeArrowPos 	= new Vector3(); 		// 免费按钮当前位置
			orgiFreeArrowPos.x	= 5;
			orgiFreeArrowPos.y	= 15;

			// Moves the arrow onto the button in world space, then shifts it by (5, 15) in local
			// space with z set to 0.
			tip_arrow_spr.transform.position = forgeBtnTrans.position;
			
			Vector3 forgeFreeArrowPos = tip_arrow_spr.transform.localPosition;
			forgeFreeArrowPos = forgeFreeArrowPos + orgiFreeArrowPos;
			forgeFreeArrowPos.z = 0;
			tip_arrow_spr.transform.localPosition = forgeFreeArrowPos;
			
			// Maps the local position to 0–1 mask coordinates with the origin at 0.5, e.g. x 100
			// on a 1000-wide mask gives 0.6.
			float newX = forgeFreeArrowPos.x / maskTex.width + 0.5f;
			float newY = forgeFreeArrowPos.y / maskTex.height + 0.5f;
			maskMat.SetFloat ("_CenterX", newX);
			maskMat.SetFloat ("_CenterY", newY);
			maskMat.SetFloat ("_Radius1", 0.05f);
		}
		protected override void OnClick (GameObject go)
		{
			if (go == tip_arrow_spr.gameObject)
			{
				PlayUIOpenVClose (1, "DestroyUI");
				UIManager.OpenUI ("131");
			}
			else
			{
				// A tap anywhere other than the arrow completes the typing text instead of closing
				// the panel.
				if (!writerEffect.IsFinish ())
				{
					writerEffect.Finish ();
				}
			}
		}
	}
}
