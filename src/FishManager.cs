/*
 * Holds the shared fish pools. It keeps one inactive template body per fish type, loaded through
 * LoadFishBodyToList, which AO_Fish clones. CreateFish reuses an idle AO_Fish of the same type or
 * builds a new one. The manager also hands out fish ids and tracks the live fish of the last team.
 * When that team is gone and every stored fish is dead, it sends the win message.
 */
using System;
using System.Collections.Generic;
using Happy_BuYu.Data;
using Sdk;
using UnityEngine;
using Happy_BuYu.Game;

public class FishManager
{
    /// <summary>
    /// Set by Self(), which creates the instance on first call; AO_Fish reads this field directly.
    /// </summary>
    public static FishManager self;

    /// <summary>
    /// Post-increment, so the first id is 0 and each id is unique for this manager.
    /// </summary>
    public int totalId = 0;

	public bool isLastTeamFish = false;

    public List<GameObject> allFishBodyList = new List<GameObject>();
	
	/// <summary>
	/// Every AO_Fish ever built; entries are reused, never removed here.
	/// </summary>
	public List<AO_Fish> fishStoreList = new List<AO_Fish>();

	public List<AO_Fish> lastTeamLiveFishList = new List<AO_Fish>();
	
	public static FishManager Self()
	{
		if (self == null)
		{
			self = new FishManager();
		}
		return self;
	}

	//生成鱼的ID
	public int CreateFishId()
	{
		return totalId++;
	}

	//生成鱼
	public AO_Fish CreateFish(AO_Custom.FishTeam.FishData fishData)
	{
		AO_Fish fish = null;
		bool isHave = false;
		// A match needs both an idle fish and the same fishNum, because the body clone belongs to
		// one type.
		for(int i = 0;i < fishStoreList.Count; i++)
		{
			if (!fishStoreList[i].isUseIng && fishStoreList[i].fishNum == fishData.fishNum)
			{
				fish = fishStoreList[i];
				fishStoreList[i].Init(fishData);
				isHave = true;
				break;
			}
		}

		if (!isHave)
		{
			// The constructor calls Init itself, so only the reused path needs the explicit Init
			// above.
			fish = new AO_Fish(fishData);
			fishStoreList.Add(fish);
			return fish;
		}
		
		return fish;
	}
	
	//生成鱼的身体
	public void LoadFishBodyToList(int fishNum)
	{
		string name = fishNum.ToString();
		bool isHave = false;
		// Bodies are deduplicated by GameObject name, which is the fishNum as a string.
		for (int i = 0; i < allFishBodyList.Count; i++)
		{
			if (allFishBodyList[i].name.Equals(name))
			{
				isHave = true;
				break;
			}
		}
		
		if (!isHave)
		{
			GameObject fishGo=Tools.makeInstance("BY/Game/fish/prefab/"+name.ToString(),AO_GameMain.self.fishContain.transform, Vector3.one,false,false);
			if(fishGo == null)
			{
				CPrint.printError("不存在鱼路径："+("BY/Game/fish/prefab/"+name.ToString()));
				return;
			}
			fishGo.name = name.ToString();
			fishGo.transform.localScale = Vector3.one;
			// The added TweenColor starts disabled.
			fishGo.AddComponent<TweenColor>().enabled = false;

			//将不必要的显示隐藏
			//隐藏冰冻效果
			Transform tempTran = fishGo.transform.FindChild("eff_fish_bingdong");
			if (tempTran != null)
			{
				tempTran.gameObject.SetActive(false);
			}
			Transform tempTran2 = fishGo.transform.FindChild("eff_jiansu");
			if (tempTran2 != null)
			{
				tempTran2.gameObject.SetActive(false);
			}
			Transform tempTran3 = fishGo.transform.FindChild("fish_quan1");
			if (tempTran3 != null)
			{
				tempTran3.gameObject.SetActive(false);
			}
			Transform tempTran4 = fishGo.transform.FindChild("yy");
			if (tempTran4 != null)
			{
				tempTran4.gameObject.SetActive(false);
			}
			
			Tools.setLayerRecursively(fishGo, AO_GameMain.self.fishContain.layer);
			// The template stays inactive; only clones made in the AO_Fish constructor are shown.
			fishGo.SetActive(false);
			allFishBodyList.Add(fishGo);
		}
	}
	
	
	//获得鱼的预设
	public GameObject GetFishPrefabByFishNum(int fishNum)
	{
		for (int i = 0; i < allFishBodyList.Count; i++)
		{
			if (allFishBodyList[i].name.Equals(fishNum.ToString()))
			{
				return allFishBodyList[i];
			}
		}
		
		// Throws ArgumentOutOfRangeException if no body was ever loaded.
		return allFishBodyList[0];
	}

	public void RemoveLastFishLiveFromList(AO_Fish fish)
	{
		// Once the game is lost, deaths no longer count toward winning.
		if (AO_GameMain.self.gunHp <= 0 || AO_FailUI.self.gameObject.activeSelf)
		{
			return;
		}

		if (this.isLastTeamFish)
		{
			// List.Remove does nothing for a fish not in the list.
			this.lastTeamLiveFishList.Remove(fish);
			//最后一队鱼全部死亡
			if(lastTeamLiveFishList.Count <= 0)
			{
				//检测鱼是否全部死亡
				bool isAllDead = true;
				for (int i = 0; i < fishStoreList.Count; i++)
				{
					if (!fishStoreList[i].isDead)
					{
						isAllDead = false;
						break;
					}
				}
				
				if (isAllDead)
				{
					// Sent only when the last team has emptied and no stored fish is still alive.
					AO_NetSender.SendMsgWinCustom(AO_Param.GetPassCustomStarCount(),AO_GameMain.self.customScore);
				}
			
			}
		}
	}
	
	/// <summary>
	/// Comparer for List.Sort: a higher score sorts first.
	/// </summary>
	public int SortByScore(AO_Fish fish,AO_Fish fish2)
	{
		//把低分数的排在后面，优先打高分数的鱼，排序从大到小
		if (fish.fishData.GetScore() < fish2.fishData.GetScore())
		{
			return 1;
		}
		return -1;
	}
	
	/// <summary>
	/// Comparer for List.Sort: a larger world x sorts first.
	/// </summary>
	public int SortByX(AO_Fish fish,AO_Fish fish2)
	{
		if (fish.go_FishBody.transform.position.x < fish2.go_FishBody.transform.position.x)
		{
			return 1;
		}
		return -1;
	}
	
	public void HideAllFish()
	{
		for (int i = 0; i < fishStoreList.Count; i++)
		{
			fishStoreList[i].isDead = true;
			fishStoreList[i].go_FishBody.SetActive(false);
		}
		
		this.isLastTeamFish = false;
		// A new list replaces the old one, so the last-team state starts empty.
		lastTeamLiveFishList = new List<AO_Fish>();
	}
}
