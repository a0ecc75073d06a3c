// Stand-in for NGUI's widgets: UIRect, UIWidget, UILabel, UISprite, UITexture, UIPanel, UIAtlas, UIFont, NGUIText.
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>Something drawn in the UI that has an alpha: a widget or a panel.</summary>
public abstract class UIRect : MonoBehaviour
{
    public abstract float alpha { get; set; }

    /// <summary>The nearest UIRect above this one in the hierarchy.</summary>
    public UIRect parent
    {
        get { return transform.parent == null ? null : transform.parent.GetComponentInParent<UIRect>(); }
    }
}

/// <summary>The render queue a widget is drawn in: the panels' queues start at 3000 and follow their depth.</summary>
public class UIDrawCall
{
    public int renderQueue;
}

public class UIWidget : UIRect
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

    public Color color = Color.white;
    public Pivot pivot = Pivot.Center;
    public int width = 100;
    public int height = 100;
    public int depth;

    public override float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }

    /// <summary>The draw call of the panel that shows this widget; null when no panel is above it.</summary>
    public UIDrawCall drawCall
    {
        get
        {
            UIPanel p = GetComponentInParent<UIPanel>();
            return p == null ? null : new UIDrawCall { renderQueue = 3000 + p.depth };
        }
    }

    /// <summary>Corners in the widget's own space: bottom-left, top-left, top-right, bottom-right.</summary>
    internal Vector3[] localCorners
    {
        get
        {
            int i = (int)pivot;
            float x0 = -(i % 3) * 0.5f * width, y0 = -(1f - i / 3 * 0.5f) * height;
            float x1 = x0 + width, y1 = y0 + height;
            return new[] { new Vector3(x0, y0), new Vector3(x0, y1), new Vector3(x1, y1), new Vector3(x1, y0) };
        }
    }

    internal Vector3[] worldCorners
    {
        get
        {
            Vector3[] c = localCorners;
            for (int i = 0; i < 4; i++)
                c[i] = transform.TransformPoint(c[i]);
            return c;
        }
    }

    /// <summary>Puts the widget on whole pixels.</summary>
    public virtual void MakePixelPerfect()
    {
        Vector3 p = transform.localPosition;
        transform.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), p.z);
    }
}

public class UILabel : UIWidget
{
    public string text = "";
    public int fontSize = 16;
    public int spacingY;
    public Color effectColor = Color.black;
    public UIFont bitmapFont;
    public Font trueTypeFont;

    /// <summary>The size the text takes unwrapped: lines split at '\n', a wide (non-ASCII) character is
    /// fontSize across, a narrow one half that; colour and style codes take no room.</summary>
    public Vector2 printedSize
    {
        get
        {
            string[] lines = (text ?? "").Split('\n');
            float w = 0;
            foreach (string line in lines)
                w = Mathf.Max(w, Measure(line, 0, line.Length));
            return new Vector2(w, lines.Length * fontSize + (lines.Length - 1) * spacingY);
        }
    }

    /// <summary>Wraps text at the label's width and keeps the lines that fit in height.
    /// True when all of the text fits.</summary>
    public bool Wrap(string text, out string final, int height)
    {
        List<string> lines = new List<string>();
        foreach (string para in (text ?? "").Split('\n'))
        {
            int start = 0;
            float w = 0;
            for (int i = 0; i < para.Length;)
            {
                int next = NGUIText.SkipSymbol(para, i);
                float cw = next > i ? 0 : CharWidth(para[i]);
                if (next == i)
                    next = i + 1;
                if (width > 0 && w + cw > width && i > start)
                {
                    lines.Add(para.Substring(start, i - start));
                    start = i;
                    w = 0;
                }
                w += cw;
                i = next;
            }
            lines.Add(para.Substring(start));
        }
        int fit = height < fontSize ? 0 : 1 + (height - fontSize) / Mathf.Max(1, fontSize + spacingY);
        final = string.Join("\n", lines.GetRange(0, Mathf.Min(fit, lines.Count)));
        return lines.Count <= fit;
    }

    /// <summary>Sizes the label to its printed text.</summary>
    public override void MakePixelPerfect()
    {
        Vector2 s = printedSize;
        width = Mathf.CeilToInt(s.x);
        height = Mathf.CeilToInt(s.y);
        base.MakePixelPerfect();
    }

    float CharWidth(char c)
    {
        return c < 128 ? fontSize * 0.5f : fontSize;
    }

    float Measure(string s, int from, int to)
    {
        float w = 0;
        for (int i = from; i < to;)
        {
            int next = NGUIText.SkipSymbol(s, i);
            if (next == i)
                w += CharWidth(s[i++]);
            else
                i = next;
        }
        return w;
    }
}

public class UISprite : UIWidget
{
    public UIAtlas atlas;
    public string spriteName;
    float fill = 1f;

    /// <summary>How much of a filled sprite shows, 0 to 1.</summary>
    public float fillAmount
    {
        get { return fill; }
        set { fill = Mathf.Clamp01(value); }
    }
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
    [SerializeField] Material mat;

    /// <summary>The material; one of a prefab whose art is not written is blank, as a renderer's is.</summary>
    public Material material
    {
        get
        {
            if (mat == null && EngineHost.IsBlank(gameObject))
                mat = new Material(Shader.Find(""));
            return mat;
        }
        set { mat = value; }
    }
    public Rect uvRect = new Rect(0, 0, 1, 1);

    /// <summary>Sizes the widget to its texture.</summary>
    public override void MakePixelPerfect()
    {
        if (mainTexture != null)
        {
            width = mainTexture.width;
            height = mainTexture.height;
        }
        base.MakePixelPerfect();
    }
}

/// <summary>A panel draws the widgets under it, in the order of its depth, inside its clip region
/// (baseClipRegion: centre x, y and size z, w in the panel's space, moved by clipOffset; no clipping when the size is 0).</summary>
public class UIPanel : UIRect
{
    public int depth;
    public Vector4 baseClipRegion;
    public Vector2 clipOffset;
    float mAlpha = 1f;

    public override float alpha
    {
        get { return mAlpha; }
        set { mAlpha = Mathf.Clamp01(value); }
    }

    public Transform cachedTransform { get { return transform; } }

    bool clipped { get { return baseClipRegion.z > 0 && baseClipRegion.w > 0; } }

    /// <summary>The visible area in the panel's space: centre x, y and size z, w (the screen when not clipped).</summary>
    internal Vector4 finalClipRegion
    {
        get
        {
            Vector2 size = GetViewSize();
            return new Vector4(baseClipRegion.x + clipOffset.x, baseClipRegion.y + clipOffset.y, size.x, size.y);
        }
    }

    public Vector2 GetViewSize()
    {
        return clipped ? new Vector2(baseClipRegion.z, baseClipRegion.w) : new Vector2(Screen.width, Screen.height);
    }

    /// <summary>The corners of the visible area in world space: bottom-left, top-left, top-right, bottom-right.</summary>
    public Vector3[] worldCorners
    {
        get
        {
            Vector4 r = finalClipRegion;
            float x0 = r.x - r.z / 2, x1 = r.x + r.z / 2, y0 = r.y - r.w / 2, y1 = r.y + r.w / 2;
            return new[]
            {
                transform.TransformPoint(new Vector3(x0, y0)), transform.TransformPoint(new Vector3(x0, y1)),
                transform.TransformPoint(new Vector3(x1, y1)), transform.TransformPoint(new Vector3(x1, y0))
            };
        }
    }
}

/// <summary>A sprite atlas asset (its art is not here).</summary>
public class UIAtlas : MonoBehaviour
{
}

/// <summary>A bitmap font asset, or a reference to a dynamic (TrueType) font.</summary>
public class UIFont : MonoBehaviour
{
    public Font dynamicFont;

    public bool isDynamic { get { return dynamicFont != null; } }
}

/// <summary>NGUI's text markup: [rrggbb] / [rrggbbaa] colours, [-] to end one, [b] [i] [u] [s] [sub] [sup] and their ends.</summary>
public static class NGUIText
{
    static readonly Regex Symbol = new Regex(@"\G\[([0-9a-fA-F]{6}|[0-9a-fA-F]{8}|-|/?(b|i|u|s|sub|sup))\]");

    /// <summary>Makes every '[' print as itself instead of starting a code.</summary>
    public static string EscapeSymbols(string text)
    {
        return text?.Replace("[", "[[]");
    }

    /// <summary>The index after a code starting at i (after "[[]", an escaped '[', only the first two characters), or i.</summary>
    internal static int SkipSymbol(string s, int i)
    {
        if (s[i] != '[')
            return i;
        if (string.CompareOrdinal(s, i, "[[]", 0, 3) == 0)
            return i + 2;
        Match m = Symbol.Match(s, i);
        return m.Success ? i + m.Length : i;
    }
}
