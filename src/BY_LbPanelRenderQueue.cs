/*
 * Keeps the renderer's shared material at a set render queue, in the editor as well as in play
 * mode.
 */
using UnityEngine;
[ExecuteInEditMode]
public class BY_LbPanelRenderQueue : MonoBehaviour {

    public bool runOnlyOnce;
    public int renderQueue = 3000;
    private Renderer renderer;
    private Material sharedMaterial;

    // Use this for initialization
    void Start () {
        renderer = GetComponent<Renderer>();
        // The material is shared, so every object that uses it moves to this queue.
        sharedMaterial = renderer.sharedMaterial;
        // Applies the queue at once; with runOnlyOnce in play mode, this first call also disables
        // the component.
        Update();
	}
	
	// Update is called once per frame
	void Update () {
        if (renderer && sharedMaterial != null)
        {
            sharedMaterial.renderQueue = renderQueue;
        }
        if (runOnlyOnce && Application.isPlaying)
        {
            enabled = false;
        }
    }
}
