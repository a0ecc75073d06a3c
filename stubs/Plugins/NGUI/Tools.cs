// Stand-in for NGUI's NGUITools, with the shared helpers of the NGUI stand-in (panel moves, widget bounds).
using UnityEngine;

public static class NGUITools
{
    /// <summary>The object's component of that type, added when it has none.</summary>
    public static T AddMissingComponent<T>(GameObject go) where T : Component
    {
        T[] own = go.GetComponents<T>();
        return own.Length > 0 ? own[0] : go.AddComponent<T>();
    }

    /// <summary>The first camera that draws the layer.</summary>
    public static Camera FindCameraForLayer(int layer)
    {
        foreach (Camera c in Camera.allCameras)
            if ((c.cullingMask & (1 << layer)) != 0)
                return c;
        return null;
    }

    /// <summary>Puts every object under t (not t itself) on the layer.</summary>
    public static void SetChildLayer(Transform t, int layer)
    {
        foreach (Transform child in t)
        {
            child.gameObject.layer = layer;
            SetChildLayer(child, layer);
        }
    }

    /// <summary>Moves an object by relative and the clip offset of its panel the other way, so the panel's view
    /// stays in place and its content slides.</summary>
    internal static void MovePanel(GameObject go, Vector3 relative)
    {
        go.transform.localPosition += relative;
        foreach (UIPanel panel in go.GetComponents<UIPanel>())
            panel.clipOffset -= new Vector2(relative.x, relative.y);
    }

    internal static void StopSpring(GameObject go)
    {
        foreach (SpringPanel sp in go.GetComponents<SpringPanel>())
            sp.enabled = false;
    }

    /// <summary>The box around the active widgets on and under root, in space's coordinates. False when there are none.</summary>
    internal static bool CalculateBounds(Transform space, Transform root, out Vector3 min, out Vector3 max)
    {
        min = new Vector3(float.MaxValue, float.MaxValue, 0);
        max = new Vector3(float.MinValue, float.MinValue, 0);
        UIWidget[] widgets = root.GetComponentsInChildren<UIWidget>();
        foreach (UIWidget w in widgets)
            foreach (Vector3 corner in w.worldCorners)
            {
                Vector3 p = space.InverseTransformPoint(corner);
                min = new Vector3(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y), 0);
                max = new Vector3(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y), 0);
            }
        if (widgets.Length > 0)
            return true;
        min = max = Vector3.zero;
        return false;
    }
}
