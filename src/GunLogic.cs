/*
 * Turns pointer input and lock mode into gun shots. In lock mode, Update fires every frame, and
 * held presses add the touched fish as lock targets. Otherwise it fires while the pointer is held,
 * unless the pointer is over UI. SendFire is gated by isSendFire, which clears on each volley and
 * is restored by an Invoke after the fire interval. Each volley sends one bullet, or three when
 * isMoreGun is set, aimed at lock targets or at the pointer. StopFire cancels the pending restore.
 */
using UnityEngine;
using System.Collections.Generic;
using Happy_BuYu.Game;

public class GunLogic : MonoBehaviour {
	
	private const string TAG = "GunLogic ";

	public static GunLogic self; 

	private bool isSendFire = true;
	
	/// <summary>
	/// Last angle per gun index, one entry for each of up to three bullets. It is reused as the aim
	/// when locking with no targets.
	/// </summary>
	private int[] rememberLastAngleArr = new int[]{90,90,90};

	/// <summary>
	/// Holds one point reused every frame for the pointer hit test.
	/// </summary>
	private List<CollisionPoint> mouseCollisionPointList = new List<CollisionPoint>();

	void Awake()
	{ 
		GunLogic.self = this;
	}
	
	void Start () {
		SetHaveFire();
	}

	private void SetHaveFire()
	{ 
		isSendFire = true;
	}

	// Update is called once per frame
	void Update () {
		
		//自动锁定
		if (AO_SpecialUse.self != null  && AO_SpecialUse.self.isLocking) {
			// Lock mode fires regardless of the mouse button; SendFire itself enforces the
			// cooldown.
			SendFire();
			
			if (Input.GetMouseButton(0)) {
				CheckMouseAndFishCollisions();
			}
			return;	
		}
		
		if (!isSendFire == true) {
			return;	
		}
		

		if (Input.GetMouseButton (0)) {
			// Pressing on UI does not fire.
			if (AO_MyRoot.self != null) {
				if(AO_MyRoot.self.IsTouchUI())
				{
					return;
				}
			}
			SendFire ();
		}
	}

	
	
	public void SendFire()
	{ 
		//此时为弹药不足状态,无法发射
		if (isSendFire == false) {
			return;
		}
		
		//检查或减少子弹
		bool canFire = AO_TopUI.self.CheckAndReduceBullet();
		if (!canFire) {
			return;
		}		
		
		// Starts the cooldown: further shots are refused until SetHaveFire runs after
		// GetFireIntervalTime seconds.
		isSendFire = false;
		Invoke("SetHaveFire", AO_Param.GetFireIntervalTime());
		
		int bulletNum = 1;
		if (AO_SpecialUse.self.isMoreGun) {
			bulletNum = 3;	
		}
		
		for (int i = 0; i < bulletNum; i++)
		{
			int angle = 0;
			
			AO_Fish lockFish = null;
			if (AO_SpecialUse.self.isLocking) { 
				List<AO_Fish> lockFishList = AO_SpecialUse.self.GetLockFishList();
				if (lockFishList.Count > 0) {
					// With three bullets and two targets, guns 0 and 1 aim at fish 0 and 1, and
					// gun 2 falls back to fish 0.
					if (i < lockFishList.Count) { 
						lockFish = lockFishList[i];
					} else {
						lockFish = lockFishList[0];
					}							
					angle = lockFish.GetFishAndGunAngle(AO_Gun.GetGun(i));
				} else {
					angle = rememberLastAngleArr[i];
				}
			} else { 
				angle = AO_Tools.GetSceenOnePointToGunAngle_Left(Input.mousePosition.x, Input.mousePosition.y, AO_Gun.GetGun(i));
			}
			
			// Stored even for locked shots, so a later lock with an empty list keeps the last aim.
			rememberLastAngleArr[i] = angle;
			
			/////
			AO_Gun.PlayGunFireAnim(i);
			AO_Gun.SetGunAngle(i, angle);
			BulletManager.Self().CreateBullet(angle, lockFish, AO_Gun.GetGun(i), AO_SpecialUse.self.isViolent);
		}
		PokerCommon.Music.MusicManage.PlayMusicByNum ("gunShot" , -1);
	}
	
	 
	//因为panel覆盖了全屏，所以即使Image的RaycastTarget为false，也无法穿透填充色为全透明的Image去响应鱼的OnMouseOver
	//故此处自己进行碰撞检测
	private void CheckMouseAndFishCollisions()
	{ 
		// Creates the point on first use, then only overwrites its coordinates.
		if (mouseCollisionPointList.Count <= 0) {
			mouseCollisionPointList.Add(new CollisionPoint((int)Input.mousePosition.x, (int)Input.mousePosition.y));
		} else {
			mouseCollisionPointList[0].x = (int)Input.mousePosition.x;
			mouseCollisionPointList[0].y = (int)Input.mousePosition.y;
		}
		for (int i = 0; i < FishManager.self.fishStoreList.Count; i++) {
			AO_Fish fish = FishManager.self.fishStoreList[i];
			if (BY_FishCollision.OccurCollision(mouseCollisionPointList, fish.GetCollisions())) {
				
				AO_SpecialUse.self.AddNewLockFishToList(fish, true);
				// Only the first fish in list order under the pointer is locked.
				break;
			}
		}
	}

	public void StopFire () {
		// Ends the cooldown at once, so the next Update can fire immediately.
		CancelInvoke("SetHaveFire");
		isSendFire = true;
	
	}
}
