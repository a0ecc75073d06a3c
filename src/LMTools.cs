/*
 * Replaces the scene's lightmaps with a single texture loaded from Resources and turns fog off, or
 * clears all lightmaps.
 */
using UnityEngine;

public class LMTools {
	public static bool LoadLightmaps(string lightmapPath) {
		LightmapSettings.lightmaps = null;
		RenderSettings.fog = false;
		LightmapData[] lmDatas = new LightmapData[1];
		lmDatas [0] = new LightmapData ();
		Texture2D _tex = Resources.Load (lightmapPath) as Texture2D;
		// Resources.Load gives null for a missing path, and the method still returns true in that
		// case.
		lmDatas [0].lightmapFar = Resources.Load (lightmapPath) as Texture2D;
		LightmapSettings.lightmaps = lmDatas;
		return true;
	}
	public static void ClearLightmaps() {
		LightmapSettings.lightmaps = null;
	}
}
