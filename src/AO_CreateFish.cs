/*
 * Spawns the current custom's fish teams on timers: one delayed call is queued per team, and each
 * call spawns the next team through FishManager, tracking the fish of the final team.
 */
using UnityEngine;
using System.Collections.Generic;



public class AO_CreateFish : MonoBehaviour {
	private const string TAG = "BulletLogic";
	public static AO_CreateFish self;

	void Awake() {
		self = this;
	}


	public void CreateFishCountDown() {
		AO_Custom.curCustom.fishDataIndex = 0;
		List<AO_Custom.FishTeam> list = AO_Custom.curCustom.fishTeamList;
		for(int i = 0; i < list.Count; i ++) {
			// Each timer spawns whichever team fishDataIndex points at, so the k-th timer to fire
			// spawns team k, whatever that team's own time is.
			Invoke ("CreateFish", list[i].GetTime());
		}
	}

	void CreateFish() {
		List<AO_Custom.FishTeam> list = AO_Custom.curCustom.fishTeamList;
		if(AO_Custom.curCustom.fishDataIndex >= list.Count) {
			return;
		}
		if(AO_Custom.curCustom.fishDataIndex >= list.Count - 1) {
			FishManager.self.isLastTeamFish = true;
		}
		List<AO_Custom.FishTeam.FishData> fishDataList = list [AO_Custom.curCustom.fishDataIndex].fishDataList;
		for(int i = 0; i < fishDataList.Count; i ++) {
			AO_Fish fish = FishManager.self.CreateFish(fishDataList[i]);
			if(FishManager.self.isLastTeamFish) {
				FishManager.self.lastTeamLiveFishList.Add(fish);
			}
		}
		AO_Custom.curCustom.fishDataIndex ++;
	}

	public void StopCreateFish() {
		CancelInvoke ();
	}
}
