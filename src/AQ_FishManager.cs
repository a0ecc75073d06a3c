/*
 * Keeps one inactive template GameObject per fish number under the fish container and hands out
 * fish bodies built from it. LoadFishBodys fills the templates from the fish config list: the
 * aquarium prefab path is tried first, then the general fish prefab path. GetFishByFishNum takes a
 * pooled body first, then clones a template. If neither exists it starts an async pool load and
 * returns null, so the body then arrives only through the callback. Templates are looked up by
 * GameObject name, which is always the fish number as a string. Templates must be loaded before
 * clones can come from them.
 */
using System;
using System.Collections.Generic;
using Happy_BuYu.Game;
using Happy_BuYu.GlobalVO;
using UnityEngine;

public class AQ_FishManager
{
	/// <summary>
	/// Created on the first call to Self and shared by every caller after that.
	/// </summary>
	public static AQ_FishManager self;
	/// <summary>
	/// Template bodies, found by name. LoadFishBodyToList's existence check keeps duplicates out.
	/// </summary>
	public List<GameObject> allFishBodyList = new List<GameObject>();

	public List<AQ_Fish> fishStoreList = new List<AQ_Fish>();
	public List<AQ_Fish> lastTeamLiveFishList = new List<AQ_Fish>();
	public int totalId;
	public bool isLastTeamFish;

	public static AQ_FishManager Self()
	{
		if (self == null)
			self = new AQ_FishManager();
		return self;
	}
	public void LoadFishBodys()
	{
		// Config entries that share a fishNum load only once, because of the name check below.
		for (int i = 0; i < AQ_FishData.m_listFishCofAttri.Count; i++)
		{
			LoadFishBodyToList(AQ_FishData.m_listFishCofAttri[i].fishNum);
		}
		LoadFishBodyToList(200);//加载进场锚点
	}
	public void LoadFishBodyToList(int fishNum)
	{
		string name = fishNum.ToString();
		bool exists = false;
		// Linear scan by name; cost grows with the number of loaded templates.
		for (int i = 0; i < allFishBodyList.Count; i++)
		{
			if (allFishBodyList[i].name.Equals(name))
			{
				exists = true;
				break;
			}
		}
		if (!exists)
		{
			GameObject fish = null;
			// The aquarium-specific prefab keeps its own scale and rotation when cloned, though
			// scale is reset to one below.
			GameObject cacheFish = Sdk.Tools.Load("BY/SGamePrefab/Aquarium/fish/" + name) as GameObject;
			if (cacheFish != null)
			{
				fish = Sdk.Tools.Instantiate(cacheFish, AQ_GameMain.self.fishContain.transform,
					Vector3.zero, cacheFish.transform.localScale) as GameObject;
				fish.name = fish.name.Replace("(Clone)", "");
				fish.transform.localRotation = cacheFish.transform.localRotation;
			}
			else
			{
				// Fallback used only when the aquarium prefab cannot be loaded.
				fish = Sdk.Tools.makeInstance("BY/Game/fish/prefab/" + name, AQ_GameMain.self.fishContain.transform, Vector3.one);
			}
			// If both loads fail, nothing is added, so later lookups for this number take the
			// async path in GetFishByFishNum.
			if (fish == null)
			{
				CPrint.printError("不存在鱼路径：" + "BY/Game/fish/prefab/" + name);
				return;
			}
			fish.name = name;
			fish.transform.localScale = Vector3.one;

            // Each template gets a disabled TweenColor, which clones inherit.
            fish.AddComponent<TweenColor>().enabled = false;
            // Any of these effect children that exist are switched off. Names that are absent are
            // skipped.
            string[] hideParticles = new string[] { "eff_fish_bingdong", "eff_jiansu", "fish_quan1", "eff_special", "yy" };
            for (int j = 0; j < hideParticles.Length; j++)
            {
                Transform particle = fish.transform.FindChild(hideParticles[j]);
                if (particle != null)
                    particle.gameObject.SetActive(false);
            }

            // Puts the whole hierarchy on the container's layer.
            Sdk.Tools.setLayerRecursively(fish, AQ_GameMain.self.fishContain.layer);

            // The template stays hidden and serves only as a clone source.
            fish.SetActive(false);
            fish.name = fishNum.ToString();
            allFishBodyList.Add(fish);
        }
	}

	public GameObject GetFishPrefabByFishNum(int fishNum)
	{
		for (int i = 0; i < allFishBodyList.Count; i++)
		{
			if (allFishBodyList[i].name.Equals(fishNum.ToString()))
			{
				return allFishBodyList[i];
			}
		}
		return null;
	}

	public GameObject GetFishByFishNum(int fishNum, Transform parent, ResourceManager.PrefabCreateFinish OnPrefabFinish)
	{
		// The pool is checked before templates, so recycled bodies are reused first.
		GameObject body = PoolManager.GetPrefab(fishNum.ToString());
		if (body == null)
		{
			GameObject fishBody = GetFishPrefabByFishNum(fishNum);
			if (fishBody != null)
			{
				body = Sdk.Tools.Instantiate(fishBody, parent, Vector3.zero, Vector3.one) as GameObject;
				body.name = body.name.Replace("(Clone)", "");
			}
			else
			{
				// Returns null at once. The caller must take the body from OnPrefabFinish when the
				// async load completes.
				ResourceManager.CreatePrefabPoolAsync("fish", fishNum.ToString(), OnPrefabFinish);
				return null;
			}
		}
		else
		{
			// A pooled body is reparented and reset to zero position and unit scale, matching a
			// fresh clone.
			body.transform.parent = parent;
			body.transform.localPosition = Vector3.zero;
			body.transform.localScale = Vector3.one;
		}
		body.SetActive(true);
		return body;
	}

	/// <summary>
	/// Calls Init on every fish already in the aquarium's tank list.
	/// </summary>
	public void EnterFirstCreateFish()
	{
		for (int i = 0; i < AQ_Aquarium.aquarium.fishTankList.Count; i++)
		{
			AQ_Fish fish = AQ_Aquarium.aquarium.fishTankList[i];
			fish.Init();
		}
	}

	/// <summary>
	/// Destroys only the templates. Pooled or already cloned bodies are not touched here.
	/// </summary>
	public void clear()
	{
		for (int i = 0; i < allFishBodyList.Count; i++)
		{
			UnityEngine.Object.Destroy(allFishBodyList[i]);
		}
		allFishBodyList.Clear();
	}
}
