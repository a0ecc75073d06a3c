/*
 * A confirm-only dialog that shows the aquarium tank's maximum capacity. ShowUI plays the opening
 * animation with mode 0, fills the capacity label from the aquarium singleton and then activates
 * the panel. Clicking confirm starts the closing animation with mode 1 and names HideUI, which
 * deactivates the panel.
 */
using UnityEngine;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.UITool;

namespace Happy_BuYu.Lobby 
{
	public class AQ_TankUp : BY_BasePanel 
	{
		const string TAG = "AQ_ExpandTank";
		
		// ------------------------------------------------------------------
		//	prefab上绑定的属性
		// ------------------------------------------------------------------
		
		public static AQ_TankUp self;
		public UIButton confirm_btn;

		// ------------------------------------------------------------------
		//	变量

		// ------------------------------------------------------------------
		
		
		public UILabel cur_capacity_num;
		

		
		public override void Awake()
		{
			// The static self is set on Awake and cleared in DestroyUI, so other code can test it
			// against null to see whether this panel exists.
			self = this;
			base.Awake ();
		}
		
		
		
		public override void HideUI()
		{
			base.HideUI();
			this.gameObject.SetActive(false);
		}
		
		public override void DestroyUI()
		{
			base.DestroyUI();
			self=null;
		}
		
		public override void ShowUI(object objEx)
		{
            base.ShowUI(objEx);
			PlayUIOpenVClose(0,null);
			
			
			cur_capacity_num.text = AQ_Aquarium.aquarium.GetTankMaxCapacity().ToString();
			
			this.gameObject.SetActive(true);
		}


        protected override void OnClick(GameObject go)
		{
			//先关闭界面动画，然后动画完成后响应回调函数。

			if(go == confirm_btn.gameObject)
			{
				PlayUIOpenVClose(1,"HideUI");
			}
			else
			{ 
				return;
			}

		}
		

		
	}
	
}
