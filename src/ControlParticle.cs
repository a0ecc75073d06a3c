/*
 * Copies renderQueue onto this renderer's shared material every frame, or once and then disables
 * itself while playing when runOnlyOnce is set.
 */
using UnityEngine;
using Utilities;

public class ControlParticle : MonoBehaviour {

	public bool runOnlyOnce;

	public int renderQueue = 30000;

	// Use this for initialization
	void Start () {

		Update();
	}
	
	// Update is called once per frame
	void Update ()
	{
        if (GetComponent<Renderer>() != null && GetComponent<Renderer>().sharedMaterial != null)
            GetComponent<Renderer>().sharedMaterial.renderQueue = renderQueue;
        // Start calls Update directly so the queue is applied before the first rendered frame.
        if (runOnlyOnce && Application.isPlaying)
            this.enabled = false;
	}
}
