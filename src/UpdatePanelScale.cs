/*
 * Rescales a panel so that one chosen world scale applies on both x and y, then compensates its
 * clip region, clip offset and children. SetPanel runs once from Start. It takes the reference
 * scale from the scroll axis when a UIScrollView is present, otherwise from the world scale
 * itself. Each axis's local scale is then set to that value divided by the current world scale,
 * and the clip values and each child's scale are divided by the new local scale.
 */
using UnityEngine;

public class UpdatePanelScale : MonoBehaviour
{
    public const string TAG = "UpdatePanelScale ";
    public static bool isHaveNavigationBar;
    void Start()
    {
        SetPanel();
    }
    private void SetPanel()
    {
        UIScrollView scrollView = transform.GetComponent<UIScrollView>();
        UIScrollView.Movement movement = UIScrollView.Movement.Vertical;
        float scale = 1;

        if (scrollView != null)
        {
            movement = scrollView.movement;
            if (movement == UIScrollView.Movement.Vertical || (movement == UIScrollView.Movement.Custom && scrollView.customMovement == Vector2.up))
            {
                scale = transform.lossyScale.y;
            }
            else if (movement == UIScrollView.Movement.Horizontal || (movement == UIScrollView.Movement.Custom && scrollView.customMovement == Vector2.right))
            {
                scale = transform.lossyScale.x;
            }
        }
        else
        {
            // Uses y when x differs from both y and z, otherwise x; for example, (2, 1, 1) gives 1
            // from y and (1, 1, 2) gives 1 from x.
            if (transform.lossyScale.x != transform.lossyScale.y && transform.lossyScale.x != transform.lossyScale.z)
            {
                scale = transform.lossyScale.y;
            }
            else
            {
                scale = transform.lossyScale.x;
            }
        }

        // Example: a vertical scroll view with world scale (0.5, 0.8, 1) takes 0.8 and sets local
        // scale to (1.6, 1, 1).
        transform.localScale = new Vector3(scale / transform.lossyScale.x, scale / transform.lossyScale.y, transform.lossyScale.z / transform.lossyScale.z);
        UIPanel panel = transform.GetComponent<UIPanel>();

        panel.baseClipRegion = new Vector4(panel.baseClipRegion.x / transform.localScale.x, panel.baseClipRegion.y / transform.localScale.y, panel.baseClipRegion.z / transform.localScale.x, panel.baseClipRegion.w / transform.localScale.y);
        panel.clipOffset = new Vector2(panel.clipOffset.x / transform.localScale.x, panel.clipOffset.y / transform.localScale.y);


        for (int temp_i = 0; temp_i < transform.childCount; temp_i++)
        {
            // Each child gets the inverse of the new local scale, so the extra stretch applied to
            // the panel is taken back out of its children.
            transform.GetChild(temp_i).localScale = new Vector3(1 / transform.localScale.x, 1 / transform.localScale.y, 1 / transform.localScale.z);
        }
    }
}
