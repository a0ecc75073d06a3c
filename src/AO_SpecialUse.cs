/*
 * A lazily created singleton that holds skill state for freezing, the multi-gun mode and fish
 * locking. Load must run first, because it builds three effect instances and the world-space
 * rectangle that Frozen uses. Locking keeps up to moreGun_count fish in lockFish_List.
 * GetLockFishList prunes dead fish and refills the list from on-screen fish through
 * AddNewLockFishToList. Update_SpecialUse then places the operation UI's tag markers over the
 * living locked fish each frame. StopSpecialEffect clears the lists and flags.
 */
using UnityEngine;
using System.Collections.Generic;

using Happy_BuYu.GlobalVO;

public class AO_SpecialUse {

	const string TAG = "AO_SpecialUse";

	public static AO_SpecialUse self;

	public bool isLocking;
	public bool isMoreGun;
	public bool isViolent;

	Vector3 v3_WLeftDown;
	Vector3 v3_WRightUp;
	
	Vector3 v3_WLeftDown_res;
	Vector3 v3_WRightUp_res;

	List<GameObject> skill_eff_dingping_List = new List<GameObject>();
	public List<AO_Fish> lockFish_List = new List<AO_Fish>();
	
	public bool isPrepareUpLock = true;

	public static AO_SpecialUse Self(){
		if( self == null ){
			self = new AO_SpecialUse();
		}
		return self;
	}
	//================================================
	public void Load(){
		for( int i = 0; i < 3; ++ i ){
			GameObject go = Sdk.Tools.makeInstance( "BY/Game/effect/playerSkill/prefab/skill_eff_dingping", 
			                                       AO_GameMain.self.bulletContain.transform, Vector3.one, false, false );
			go.SetActive(false);
			skill_eff_dingping_List.Add( go );

		}
		v3_WLeftDown = AO_GameMain.self.CameraGunBullet.ScreenToWorldPoint( Vector3.zero );
		v3_WRightUp = AO_GameMain.self.CameraGunBullet.ScreenToWorldPoint( new Vector3( BY_GlobalData.w_Screen, BY_GlobalData.h_Screen, 0 ) );

		// The _res copies keep the original corners, while the working corners are pulled in 3
		// units on x and z so the effects land inside the view.
		v3_WLeftDown_res = v3_WLeftDown;
		v3_WRightUp_res = v3_WRightUp;

		v3_WLeftDown.x += 3f;
		v3_WLeftDown.z += 3f;
		v3_WRightUp.x -= 3f;
		v3_WRightUp.z -= 3f;
	}


	//================================================
	public void Frozen(){
		for( int i = 0; i < skill_eff_dingping_List.Count; ++ i ){
			Vector3 pos = new Vector3( Random.Range( v3_WLeftDown.x, v3_WRightUp.x ), 0, Random.Range( v3_WLeftDown.z, v3_WRightUp.z ) );
			skill_eff_dingping_List[i].transform.localPosition = pos;

			// Turning the effect off and then on restarts it even if it is still active from an
			// earlier freeze.
			skill_eff_dingping_List[i].SetActive(false);
			skill_eff_dingping_List[i].SetActive(true);
		}
		for( int i = 0; i < FishManager.self.fishStoreList.Count; ++ i ){
			if( ! FishManager.self.fishStoreList[i].isDead ){
				FishManager.self.fishStoreList[i].Frozen();
			}
		}
	}
	//================================================
	public void MoreGun(){
		AO_Gun.ShowMoreGun();
	}
	//==========================================
	public int moreGun_count = 3;
	public List<AO_Fish> GetLockFishList(){

		// Dead fish are collected first and removed afterward by id, so the list is not changed
		// while it is being scanned.
		List<AO_Fish> remove_FishId_List = new List<AO_Fish>();
		
		for( int i = 0; i < lockFish_List.Count; ++ i){
			if(lockFish_List[i].isDead){
				remove_FishId_List.Add( lockFish_List[i] );
			}
		}
		for( int i = 0; i < remove_FishId_List.Count; ++ i){
			for( int j = 0; j < lockFish_List.Count; ++ j){
				if( remove_FishId_List[i].id == lockFish_List[j].id ){
					lockFish_List.RemoveAt( j );
					break;
				}
			}
		}

		if( lockFish_List.Count < moreGun_count ){
			// Scans from the end of the store list. AddNewLockFishToList skips duplicates and,
			// once the list is full, can only replace the first slot after sorting.
			for( int i = FishManager.self.fishStoreList.Count -1 ; i >= 0; -- i ){
				if( !FishManager.self.fishStoreList[i].isDead && FishManager.self.fishStoreList[i].CheckFishIsInScreen() ){
					AddNewLockFishToList( FishManager.self.fishStoreList[i], false ); 
				}
			}
		}

		return lockFish_List;
	}

	//================================================
	public void AddNewLockFishToList(AO_Fish fish, bool isMouseAdd ){
		if( fish.isDead ){
			return;
		}
		bool isAlreadyLocked = false;
		for( int i = 0; i < lockFish_List.Count; ++ i ){
			if(fish.id ==  lockFish_List[i].id){
				isAlreadyLocked = true;
				break;
			}
		}
		if(!isAlreadyLocked){
			// When the list is full, it is sorted with FishManager's SortByX and only slot 0 can
			// change. A mouse pick always takes that slot. An automatic pick takes it only if its
			// x is not greater than that fish's x. The list never grows past moreGun_count here.
			if(lockFish_List.Count >= moreGun_count){


				lockFish_List.Sort( new System.Comparison<AO_Fish>( FishManager.self.SortByX ) );
				if( isMouseAdd ){
					lockFish_List[0] = fish;
				}
				else if( fish.go_FishBody.transform.position.x <= lockFish_List[0].go_FishBody.transform.position.x ){
					lockFish_List[0] = fish;
				}
			}
			else{
				lockFish_List.Add( fish );
			}
		}
		
	}
	//================================================
	public void Update_SpecialUse(){
		if( isLocking ){
			List<AO_Fish> haveLock_List = new List<AO_Fish>();
			for( int i = 0; i < lockFish_List.Count; ++ i){
				if(!lockFish_List[i].isDead){
					haveLock_List.Add( lockFish_List[i] );
				}
			}
			for( int i = 0; i < AO_OperationUI.self.lockFishTagList.Count; ++ i  ){
				if( i < haveLock_List.Count ){
					Vector3 fish_V3 = haveLock_List[i].go_FishBody.transform.position;
					fish_V3 = AO_GameMain.self.CameraFish.WorldToScreenPoint( fish_V3 );

					// WorldToScreenPoint gives pixels from the bottom-left corner. Subtracting
					// half the screen size makes them relative to the centre, so (800, 500) on a
					// 1280x720 screen becomes (160, 140).
					fish_V3.x -= BY_GlobalData.w_Screen / 2;
					fish_V3.y -= BY_GlobalData.h_Screen / 2;

					AO_OperationUI.self.lockFishTagList[i].transform.localPosition = fish_V3;
					AO_OperationUI.self.lockFishTagList[i].SetActive(true);
				}
				else{
					AO_OperationUI.self.lockFishTagList[i].SetActive(false);
				}
			}
		}
		// The flag starts true, so the first call hides all tags, sets their scale to 20 and
		// enables their TweenScale. The same reset runs on any later call where the flag is true.
		if(isPrepareUpLock){
			isPrepareUpLock = false;
			isLocking = false;
			for (int i = 0; i < AO_OperationUI.self.lockFishTagList.Count; ++ i ){
				AO_OperationUI.self.lockFishTagList[i].SetActive(false);
				AO_OperationUI.self.lockFishTagList[i].transform.localScale = Vector3.one * 20;
				AO_OperationUI.self.lockFishTagList[i].GetComponent<TweenScale>().enabled = true;
			}
		}
	}

	public void StopSpecialEffect(){
		// Replacing the effect list drops the instances Load created, so Frozen places no effects
		// until Load runs again.
		skill_eff_dingping_List = new List<GameObject>();
		lockFish_List = new List<AO_Fish>();
		isLocking = false;
		isMoreGun = false;
		isViolent = false;
	}
}
