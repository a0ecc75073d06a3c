/*
 * Sets an assigned material's render queue to queueValue once, on Awake.
 */
using UnityEngine;

public class BY_RenderQueueChange : MonoBehaviour {
    public Material material;
    public int queueValue;

	void Awake () {
        if (material != null)
        {
            material.renderQueue = queueValue;
        }
	}
}
