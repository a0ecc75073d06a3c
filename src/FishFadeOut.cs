/*
 * Fades out every material on this object and its children whose shader name contains WaveLight,
 * then ends the fade. Start collects those materials and sets their _Alpha to 1. A timed chain of
 * fadeOut calls then lowers _Alpha by step each interval. When alpha reaches zero, the object is
 * deactivated, alpha is set back to 1, the renderer's material is swapped back to sharedMat_Init,
 * and only this component is destroyed, so the object itself stays in place.
 */
using UnityEngine;
using System.Collections.Generic;

public class FishFadeOut:MonoBehaviour {
	private Renderer[] renderers;
	private List<Material> matList;
	public Renderer render;
	public Material sharedMat_Init;
	public float period=1.0f;
	private float currAlpha=1.0f;
	private float step=0.1f;
	private float interval=0.1f;
	public int m_iFishType = -1;
	void Start () {		
		// With period 1 and interval 0.1 the step is 0.1, so alpha reaches zero in about ten
		// calls, roughly one second.
		step = 1.0f/period*interval;
		matList = new List<Material>();
		renderers = this.GetComponentsInChildren<Renderer> (true);
		if(renderers!=null) {
			for(int i=0;i<renderers.Length;i++) {
				// Renderer.materials gives per-renderer copies, so setting _Alpha here does not
				// change other objects that use the same material asset.
				Material[] _matArr = renderers [i].materials;
				if(_matArr!=null) {
					for(int j=0;j<_matArr.Length;j++) {
						if(_matArr[j].shader.name.IndexOf("WaveLight")!=-1 || _matArr[j].shader.name.IndexOf("WaveLightTwoPass")!=-1) {
							matList.Add (_matArr [j]);
							_matArr [j].SetFloat ("_Alpha",currAlpha);
						}
					}
				}
			}
		}
		Invoke("fadeOut",interval);
	}
	private void fadeOut() {
		currAlpha -= step;		
		if(currAlpha<=0.0f) {
			this.gameObject.SetActive (false);
			currAlpha = 1.0f;
			for(int i=0;matList!=null && i<matList.Count;i++) {
				matList[i].SetFloat("_Alpha",currAlpha);
			}
			if(render!=null) {
				bool _replaced = false;
				Material[] _materials = render.materials;
				if (_materials != null && _materials.Length > 1) {
					for(int i=0;i<_materials.Length;i++) {
						// Picks the first slot whose name begins with the fish type number but not
						// with that number and an underscore. For type 12, "12_body" is skipped
						// and "12glow" is replaced. The array is assigned back because materials
						// returns a copy.
						if(!_materials[i].name.StartsWith(m_iFishType + "_") && _materials[i].name.StartsWith(m_iFishType.ToString())) {
							_materials [i] = sharedMat_Init;
							render.materials = _materials;
							_replaced = true;
							break;
						}
					}
				}
				if(!_replaced) {
					render.material = sharedMat_Init;
				}
			}
			Destroy(this);
			return;
		}
		for(int i=0;matList!=null && i<matList.Count;i++) {
			matList[i].SetFloat("_Alpha",currAlpha);
		}
		Invoke("fadeOut",interval);
	}
}
