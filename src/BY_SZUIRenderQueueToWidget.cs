/*
 * Each frame, puts a renderer's material at its widget's draw-call render queue plus an offset, so
 * it draws in step with that widget; it also runs in the editor.
 */
using UnityEngine;
[ExecuteInEditMode]
internal class BY_SZUIRenderQueueToWidget : MonoBehaviour
{
    public UIWidget widget;
    public bool runOnlyOnce;
    public int rendererQOffset = 3000;
    //是否修改为共享材质球
    public bool IsChangeShareMaterial = true;
    private void Update()
    {
        Renderer renderer = GetComponent<Renderer>();
        // Falls back to a UIWidget on the same object when none is assigned.
        if (widget == null)
        {
            widget = GetComponent<UIWidget>();
        }

        if (widget != null && widget.drawCall != null && renderer != null)
        {
            int renderQueue = widget.drawCall.renderQueue + rendererQOffset;
            // Example: draw-call queue 3000 plus offset 3000 gives 6000; a sum of 0 or less leaves
            // the queue unchanged.
            if (renderQueue > 0)
            {
                // The shared material changes every object that uses it; renderer.material gives
                // this renderer its own instance.
                if (IsChangeShareMaterial)
                {
                    if (renderer != null && renderer.sharedMaterial != null)
                    {
                        renderer.sharedMaterial.renderQueue = renderQueue;
                    }
                }
                else
                {
                    renderer.material.renderQueue = renderQueue;
                }
            }
        }

        if (runOnlyOnce && Application.isPlaying)
        {
            enabled = false;
        }
    }
}
