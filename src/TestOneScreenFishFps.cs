/*
 * Test screen for measuring frame rate against the number of fish. Buttons add or remove 1 or 10
 * fish, and a label shows the current fps and fish count each frame. OnClick starts fps sampling
 * and lazily creates the shared animation manager before fish are loaded or destroyed, since
 * DestroyFish calls into it.
 */
using UnityEngine;
using System.Collections.Generic;
using Happy_BuYu.Game;

public class TestOneScreenFishFps : MonoBehaviour {
	private const string TAG = "TestOneScreenFishFps ";
	private GameObject btn_Add1;
	private GameObject btn_Add10;
	private GameObject btn_Reduce1;
	private GameObject btn_Reduce10;

	private UILabel lab_Fps;
	public GameObject root_Fish;
	private int id_Fish;
	private List<BY_FishBase> fishArr = new List<BY_FishBase> ();
	private bool isClickIng = false;

	void Awake () {
		// Every button under this object, including inactive ones, routes to OnClick. The button
		// fields below are then compared to tell them apart.
		UIButton[] arr = GetComponentsInChildren<UIButton>(true);
		for (int i = 0; arr != null && i < arr.Length; i++) 
		{
			UIEventListener.Get(arr[i].gameObject).onClick = OnClick;
		}

		btn_Add1 = Sdk.Tools.findObjInChildAll (gameObject, "btn_Add1");
		btn_Add10 = Sdk.Tools.findObjInChildAll (gameObject, "btn_Add10");
		btn_Reduce1 = Sdk.Tools.findObjInChildAll (gameObject, "btn_Reduce1");
		btn_Reduce10 = Sdk.Tools.findObjInChildAll (gameObject, "btn_Reduce10");
	
		lab_Fps = Sdk.Tools.findObjInChildAll (gameObject, "lab_Fps").GetComponent<UILabel>();
	}

	void Update () {
		if (lab_Fps != null && Fps.self != null) 
		{
			lab_Fps.text = "fps："+ Fps.self.curFps+"，fish count："+fishArr.Count;
		}
	}
	private void OnClick(GameObject go)
	{
		Debug.Log (TAG + "点击了 " + go);
		// Ignores a click that arrives while another click is still being handled.
		if (isClickIng) 
		{
			return;
		}
		isClickIng = true;

		if (Fps.self != null) {
			Fps.self.StartFps ();
		}

		// The manager is static on BY_FishContain and shared. It is created once on the first
		// click and reused afterwards.
		if (BY_FishContain.m_animManage == null) {
			BY_FishContain.m_animManage = gameObject.AddComponent<BY_FishAnimManage> ();
			BY_FishContain.m_animManage.Init ();
		}

		if (go == btn_Add1) 
		{
			LoadFish (1);
		} 
		else if (go == btn_Add10) 
		{
			LoadFish (10);
		} 
		else if (go == btn_Reduce1) 
		{
			DestroyFish (1);
		} 
		else if (go == btn_Reduce10) 
		{
			DestroyFish (10);
		} 

		isClickIng = false;
	}

	// num：加载的数量
	private void LoadFish(int loadCount)
	{
		// i advances only when a prefab instantiates. A failed load retries with a new random
		// type, so the loop runs until loadCount fish exist.
		for (int i = 0; i < loadCount;) 
		{
			// Integer Random.Range excludes the upper bound, so fish types are 1 to 99.
			int fishNum = UnityEngine.Random.Range(1, 100);
			GameObject go_Fish = Sdk.Tools.makeInstance ("BY/Game/fish/prefab/"+fishNum, root_Fish.transform, Vector3.zero, Quaternion.Euler (new Vector3 (0, 270, 0)), Vector3.one);
			Debug.Log(TAG + "fishNum=" + fishNum + ",go_Fish=" + go_Fish);
			if (go_Fish != null) 
			{
				// Hides the effect children named below so only the fish bodies are rendered.
				GameObject objTT = Sdk.Tools.findObjInChildAll (go_Fish, "eff_30");
				if (objTT != null) 
				{
					objTT.SetActive (false);
				}
				objTT = Sdk.Tools.findObjInChildAll (go_Fish, "eff_fish_bingdong");
				if (objTT != null) 
				{
					objTT.SetActive (false);
				}
				objTT = Sdk.Tools.findObjInChildAll (go_Fish, "eff_jiansu");
				if (objTT != null) 
				{
					objTT.SetActive (false);
				}
				objTT = Sdk.Tools.findObjInChildAll (go_Fish, "eff_special");
				if (objTT != null) 
				{
					objTT.SetActive (false);
				}

				id_Fish ++;
				BY_FishBase fishBase = new BY_FishBase ();
				fishBase.m_iFishType = fishNum;
				fishBase.m_iMainID = id_Fish;
				fishBase.m_iSubID = id_Fish;
				fishBase.m_pFishBodyInfo = go_Fish;
				fishBase.SetFishInfo (null);

				// x falls in -12..15 and the second value in -5..5. That second value is placed on
				// the local y axis, with z fixed at 0.
				int posX = UnityEngine.Random.Range (-12,16);
				int posZ = UnityEngine.Random.Range (-5,6);
				UnityEngine.Vector3 vec_Pos = new Vector3 (posX, posZ, 0);
				go_Fish.transform.localPosition = vec_Pos;

				i++;

				fishArr.Add (fishBase);
			}
		}
	}

	// 销毁鱼
	private void DestroyFish(int count)
	{
		// Removes the oldest fish first. Asking for more than exist removes all of them, and extra
		// iterations do nothing.
		for (int i = 0; i < count; i++) 
		{
			if (fishArr.Count > 0) {
				BY_FishBase fishBase = fishArr [0];
				BY_FishContain.m_animManage.Clear (fishBase);
				Destroy (fishBase.m_pFishBodyInfo);
				fishArr.RemoveAt (0);
			}
		}

	}
}
