/*
 * Switches the asset loader to asset-bundle mode with a fixed base path, then loads a fixed set of
 * dependency bundles synchronously.
 */
using UnityEngine;


public class TestAsset : MonoBehaviour 
{
	
	void Awake()
	{
		// This runs in Awake so the loader is set up before any Start method loads through it.
		AsLoader.SetLoadType(ResourceLoadType.RLT_ASSETBUNDLE);
		AsLoader.GetLoader().SetBasePath("E:/pro/garvirix/client2/DDPK/packages/win32/Resources");
	}
	
	// Use this for initialization
	void Start () 
	{
		// Each return value is discarded.
		AsLoader.GetLoader().LoadAssetSync("dependency/ddpk_gameui");
		AsLoader.GetLoader().LoadAssetSync("dependency/ddpk_gongyong_szi1");
		AsLoader.GetLoader().LoadAssetSync("dependency/ddpk_lobby_ui");
		AsLoader.GetLoader().LoadAssetSync("dependency/ddpk_public_ui");
		AsLoader.GetLoader().LoadAssetSync("dependency/ddpo_zaha_tu1");
		AsLoader.GetLoader().LoadAssetSync("dependency/ddpo_zaha_tu2");
		AsLoader.GetLoader().LoadAssetSync("dependency/fullbody_texture");
	}
}
