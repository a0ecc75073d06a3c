/*
 * Instantiates prefabs by resource path as children of AO_GameMain.self, which must already exist,
 * at zero position, identity rotation and unit scale; LoadUI uses the fixed root prefab path.
 */
using UnityEngine;

public class AO_UIManager {
	private const string TAG = "AO_UIManager";
	public AO_UIManager () {
	
	}
	
	public static void LoadUI(){
		string uill = "BY/SGamePrefab/AdvanceOn/AO_MyRoot";
		//加载UI
		GameObject uiRoot = Sdk.Tools.makeInstance(uill, AO_GameMain.self.transform, Vector3.zero, Quaternion.identity, Vector3.one);
	}
	
	public static void OpenUI(string path){
		GameObject ui = Sdk.Tools.makeInstance(path, AO_GameMain.self.transform, Vector3.zero, Quaternion.identity, Vector3.one);
	}
	
}
