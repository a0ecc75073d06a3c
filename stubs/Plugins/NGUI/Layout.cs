// Stand-in for NGUI's layout classes: UIScrollView, UIDragScrollView, SpringPanel, UIWidgetContainer, UIGrid, UITable, UIAnchor, UIFollowTarget.
using System.Collections.Generic;
using UnityEngine;

/// <summary>Scrolls the content under its panel: dragging (Press, Drag) moves the panel and shifts its clip
/// offset the other way, so the content slides under a fixed view. On release the content springs back inside
/// the view. Positions are in the panel's own units.</summary>
public class UIScrollView : MonoBehaviour
{
    public enum Movement { Horizontal, Vertical, Unrestricted, Custom }

    public delegate void OnDragFinished();
    public delegate void OnRestrictWithinBounds(Vector3 constraint);

    public Movement movement = Movement.Vertical;
    public Vector2 customMovement = new Vector2(1f, 0f);
    public OnDragFinished onDragFinished;
    /// <summary>Told the move that would bring the content back inside the view.</summary>
    public OnRestrictWithinBounds onRestrictWithinBounds;
    /// <summary>False: the content stays where it was dragged instead of springing back.</summary>
    public bool NeedbackPosition = true;
    /// <summary>The last drag along the scroll axis: above 0 towards the end of the list (content up, or left).</summary>
    public float dir;
    public bool isDragFinished = true;
    /// <summary>When the last drag ended, the start or the end of the content was in view.</summary>
    public bool isToTopOrBottom;
    UIPanel mPanel;

    public UIPanel panel
    {
        get
        {
            if (mPanel == null)
                mPanel = GetComponent<UIPanel>();
            return mPanel;
        }
    }

    public bool canMoveHorizontally
    {
        get { return movement == Movement.Horizontal || movement == Movement.Unrestricted || movement == Movement.Custom && customMovement.x != 0; }
    }

    public bool canMoveVertically
    {
        get { return movement == Movement.Vertical || movement == Movement.Unrestricted || movement == Movement.Custom && customMovement.y != 0; }
    }

    public void MoveRelative(Vector3 relative)
    {
        NGUITools.MovePanel(gameObject, relative);
    }

    /// <summary>Shows the start of the content: its top (vertical) or left edge at the view's.</summary>
    public void ResetPosition()
    {
        bool atEdge;
        Vector3 c = Constraint(true, out atEdge);
        NGUITools.StopSpring(gameObject);
        if (c.sqrMagnitude > 0)
            MoveRelative(c);
    }

    /// <summary>Brings the content back inside the view (at once, or with a SpringPanel). False when it is inside.</summary>
    public bool RestrictWithinBounds(bool instant)
    {
        bool atEdge;
        Vector3 c = Constraint(false, out atEdge);
        if (c.sqrMagnitude < 0.01f)
            return false;
        if (onRestrictWithinBounds != null)
            onRestrictWithinBounds(c);
        if (!NeedbackPosition)
            return true;
        if (instant)
            MoveRelative(c);
        else
            SpringPanel.Begin(gameObject, transform.localPosition + c, 13f);
        return true;
    }

    /// <summary>A touch on the content starts (true) or ends (false) a drag.</summary>
    public void Press(bool pressed)
    {
        if (!enabled)
            return;
        if (pressed)
        {
            isDragFinished = false;
            NGUITools.StopSpring(gameObject);
            return;
        }
        if (isDragFinished)
            return;
        Constraint(false, out isToTopOrBottom);
        isDragFinished = true;
        RestrictWithinBounds(false);
        if (onDragFinished != null)
            onDragFinished();
    }

    /// <summary>Moves the content by a drag of delta along the axes it may move on.</summary>
    public void Drag(Vector2 delta)
    {
        if (!enabled)
            return;
        Vector3 move = new Vector3(canMoveHorizontally ? delta.x : 0, canMoveVertically ? delta.y : 0, 0);
        if (move.sqrMagnitude == 0)
            return;
        isDragFinished = false;
        dir = canMoveVertically ? move.y : -move.x;
        MoveRelative(move);
    }

    /// <summary>The move that fits the content to the view on the axes it moves on. Content smaller than the view,
    /// or toStart, keeps to the view's start (top, left). atEdge: the content's start or end is in view.</summary>
    Vector3 Constraint(bool toStart, out bool atEdge)
    {
        Vector3 min, max;
        atEdge = true;
        if (!NGUITools.CalculateBounds(transform, transform, out min, out max))
            return Vector3.zero;
        Vector4 r = panel.finalClipRegion;
        bool edgeX, edgeY;
        float x = Fit(min.x, max.x, r.x - r.z / 2, r.x + r.z / 2, toStart, out edgeX);
        float y = -Fit(-max.y, -min.y, -r.y - r.w / 2, -r.y + r.w / 2, toStart, out edgeY);
        atEdge = canMoveVertically ? edgeY : edgeX;
        return new Vector3(canMoveHorizontally ? x : 0, canMoveVertically ? y : 0, 0);
    }

    /// <summary>On one axis, from the start side: content [a0, a1] against view [v0, v1].</summary>
    static float Fit(float a0, float a1, float v0, float v1, bool toStart, out bool atEdge)
    {
        atEdge = a0 >= v0 - 1f || a1 <= v1 + 1f;
        if (toStart || a1 - a0 <= v1 - v0 || a0 > v0)
            return v0 - a0;
        return a1 < v1 ? v1 - a1 : 0f;
    }
}

/// <summary>Passes the drags on its object to a scroll view (the one set, or the nearest above it).</summary>
public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;

    UIScrollView Target()
    {
        if (scrollView == null)
            scrollView = GetComponentInParent<UIScrollView>();
        return enabled ? scrollView : null;
    }

    void OnPress(bool pressed)
    {
        if (Target() != null)
            scrollView.Press(pressed);
    }

    void OnDrag(Vector2 delta)
    {
        if (Target() != null)
            scrollView.Drag(delta);
    }
}

/// <summary>Moves a panel to target, closing a share of the distance each frame (more with more strength),
/// shifting its clip offset as a scroll view does.</summary>
public class SpringPanel : MonoBehaviour
{
    public Vector3 target;
    public float strength = 10f;

    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = NGUITools.AddMissingComponent<SpringPanel>(go);
        sp.target = pos;
        sp.strength = strength;
        sp.enabled = true;
        return sp;
    }

    void Update()
    {
        Vector3 before = transform.localPosition;
        Vector3 after = Vector3.Lerp(before, target, 1f - Mathf.Exp(-strength * Time.deltaTime));
        if ((after - target).sqrMagnitude < 0.0001f)
        {
            after = target;
            enabled = false;
        }
        NGUITools.MovePanel(gameObject, after - before);
    }
}

/// <summary>What grids and tables share: they lay out their children when they start, and on the next frame
/// after repositionNow is set. sorted: by name; hideInactive: inactive children take no place.</summary>
public abstract class UIWidgetContainer : MonoBehaviour
{
    public bool sorted;
    public bool hideInactive = true;
    public bool repositionNow;

    void Start()
    {
        Reposition();
    }

    void Update()
    {
        if (!repositionNow)
            return;
        repositionNow = false;
        Reposition();
    }

    public abstract void Reposition();

    protected List<Transform> Children()
    {
        List<Transform> list = new List<Transform>();
        foreach (Transform t in transform)
            if (!hideInactive || t.gameObject.activeSelf)
                list.Add(t);
        if (sorted)
            list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
        return list;
    }
}

/// <summary>Puts its children in cells of cellWidth by cellHeight from its origin, rightwards (Horizontal) or
/// downwards (Vertical), starting a new line after maxPerLine (0: one line).</summary>
public class UIGrid : UIWidgetContainer
{
    public enum Arrangement { Horizontal, Vertical }

    public Arrangement arrangement = Arrangement.Horizontal;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public int maxPerLine;

    public override void Reposition()
    {
        List<Transform> list = Children();
        for (int i = 0; i < list.Count; i++)
        {
            int line = maxPerLine > 0 ? i / maxPerLine : 0, place = maxPerLine > 0 ? i % maxPerLine : i;
            bool h = arrangement == Arrangement.Horizontal;
            list[i].localPosition = new Vector3((h ? place : line) * cellWidth, -(h ? line : place) * cellHeight, list[i].localPosition.z);
        }
    }
}

/// <summary>Lays its children out in rows of <c>columns</c> (0: one row) from its origin downwards, each cell as
/// large as the widgets of the largest child in its row and column, plus padding on each side. (NGUI's default is
/// 0 columns; a prefab sets it. Here the default is 1, a list, as the game's tables are.)</summary>
public class UITable : UIWidgetContainer
{
    public int columns = 1;
    public Vector2 padding;

    public override void Reposition()
    {
        List<Transform> list = Children();
        int cols = columns > 0 ? columns : Mathf.Max(1, list.Count);
        int rows = (list.Count + cols - 1) / cols;
        Vector3[] min = new Vector3[list.Count], max = new Vector3[list.Count];
        float[] colW = new float[cols], rowH = new float[rows];
        for (int i = 0; i < list.Count; i++)
        {
            if (NGUITools.CalculateBounds(transform, list[i], out min[i], out max[i]))
            {
                min[i] -= list[i].localPosition;
                max[i] -= list[i].localPosition;
            }
            colW[i % cols] = Mathf.Max(colW[i % cols], max[i].x - min[i].x);
            rowH[i / cols] = Mathf.Max(rowH[i / cols], max[i].y - min[i].y);
        }
        float y = 0;
        for (int r = 0, i = 0; r < rows; r++)
        {
            float x = 0;
            for (int c = 0; c < cols && i < list.Count; c++, i++)
            {
                list[i].localPosition = new Vector3(x + padding.x - min[i].x, y - padding.y - max[i].y, list[i].localPosition.z);
                x += colW[c] + 2 * padding.x;
            }
            y -= rowH[r] + 2 * padding.y;
        }
    }
}

/// <summary>Places its object at a side of the screen when it starts, in its parent's units (screen pixels
/// from the centre), moved by pixelOffset.</summary>
public class UIAnchor : MonoBehaviour
{
    public enum Side { BottomLeft, Left, TopLeft, Top, TopRight, Right, BottomRight, Bottom, Center }

    static readonly int[] SideX = { -1, -1, -1, 0, 1, 1, 1, 0, 0 };
    static readonly int[] SideY = { -1, 0, 1, 1, 1, 0, -1, -1, 0 };

    public Side side = Side.Center;
    public Vector2 pixelOffset;

    void Start()
    {
        float x = SideX[(int)side] * Screen.width / 2f, y = SideY[(int)side] * Screen.height / 2f;
        transform.localPosition = new Vector3(x + pixelOffset.x, y + pixelOffset.y, transform.localPosition.z);
    }
}

/// <summary>Keeps its UI object over a 3D target: where the camera drawing the target's layer sees it, seen by
/// the camera drawing this object's layer, moved by width and height in local units.</summary>
public class UIFollowTarget : MonoBehaviour
{
    public Transform target;
    public float width;
    public float height;
    Camera gameCamera;
    Camera uiCamera;

    /// <summary>Finds the cameras again and moves over the target now.</summary>
    public void init()
    {
        gameCamera = null;
        LateUpdate();
    }

    void LateUpdate()
    {
        if (target == null)
            return;
        if (gameCamera == null)
        {
            gameCamera = NGUITools.FindCameraForLayer(target.gameObject.layer);
            uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
        }
        if (gameCamera == null || uiCamera == null)
            return;
        transform.position = uiCamera.ViewportToWorldPoint(gameCamera.WorldToViewportPoint(target.position));
        Vector3 p = transform.localPosition;
        transform.localPosition = new Vector3(p.x + width, p.y + height, 0f);
    }
}
