// Stand-in for NGUI's tweens: UITweener, TweenVector3, TweenPosition, TweenScale, TweenRotation, TweenAlpha, TweenColor, and TypewriterEffect.
using System.Collections.Generic;
using UnityEngine;

/// <summary>Moves a value from <c>from</c> to <c>to</c> over duration seconds, after delay, each frame while enabled.
/// A tween that ends (style Once) disables itself and then calls onFinished, tweenFinish(gameObject, finishParam)
/// and eventReceiver's method callWhenFinished (sent this tween). Like a tween added in the editor, a tween whose
/// ends are still equal when it wakes takes both from its object's current value, so it holds the object where it is.</summary>
public abstract class UITweener : MonoBehaviour
{
    public enum Method { Linear, EaseIn, EaseOut, EaseInOut }
    public enum Style { Once, Loop, PingPong }

    public delegate void TweenFinish(GameObject go, object param);

    public Method method = Method.Linear;
    public Style style = Style.Once;
    public AnimationCurve animationCurve;
    public bool ignoreTimeScale = true;
    public float delay;
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    public GameObject eventReceiver;
    public string callWhenFinished;
    public TweenFinish tweenFinish;
    public object finishParam;

    float factor;
    float direction = 1f;
    float waited = -1f;   // time since the start while the delay runs; below 0 before the start

    void Update()
    {
        float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        if (waited < delay)
        {
            waited = Mathf.Max(waited, 0f) + dt;
            if (waited < delay)
                return;
            dt = waited - delay;
        }
        factor += (duration > 0f ? dt / duration : 1f) * direction;
        if (style == Style.Loop)
        {
            if (factor > 1f || factor < 0f)
                factor -= Mathf.Floor(factor);
        }
        else if (style == Style.PingPong)
        {
            if (factor > 1f)
            {
                factor = 2f - factor;
                direction = -1f;
            }
            else if (factor < 0f)
            {
                factor = -factor;
                direction = 1f;
            }
        }
        else if (factor >= 1f && direction > 0 || factor <= 0f && direction < 0)
        {
            factor = Mathf.Clamp01(factor);
            Sample(factor);
            enabled = false;
            Finish();
            return;
        }
        Sample(factor);
    }

    void Finish()
    {
        EventDelegate.Execute(onFinished);
        if (tweenFinish != null)
            tweenFinish(gameObject, finishParam);
        if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
            eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
    }

    void Sample(float f)
    {
        if (method == Method.EaseIn)
            f = 1f - Mathf.Cos(f * Mathf.PI / 2f);
        else if (method == Method.EaseOut)
            f = Mathf.Sin(f * Mathf.PI / 2f);
        else if (method == Method.EaseInOut)
            f = (1f - Mathf.Cos(f * Mathf.PI)) / 2f;
        OnUpdate(animationCurve != null ? animationCurve.Evaluate(f) : f);
    }

    /// <summary>Sets the tweened value at f (0 = from, 1 = to).</summary>
    protected abstract void OnUpdate(float f);

    public void PlayForward()
    {
        Play(true);
    }

    public void PlayReverse()
    {
        Play(false);
    }

    void Play(bool forward)
    {
        direction = forward ? 1f : -1f;
        enabled = true;
    }

    /// <summary>Back to the start of the current direction, with the delay to run again.</summary>
    public void ResetToBeginning()
    {
        waited = -1f;
        factor = direction < 0 ? 1f : 0f;
        Sample(factor);
    }
}

/// <summary>A tween of a Vector3 of its object's transform.</summary>
public abstract class TweenVector3 : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected abstract Vector3 current { get; set; }

    void Awake()
    {
        if (from == to)
            from = to = current;
    }

    protected override void OnUpdate(float f)
    {
        current = from + (to - from) * f;
    }
}

public class TweenPosition : TweenVector3
{
    protected override Vector3 current
    {
        get { return transform.localPosition; }
        set { transform.localPosition = value; }
    }
}

public class TweenScale : TweenVector3
{
    protected override Vector3 current
    {
        get { return transform.localScale; }
        set { transform.localScale = value; }
    }
}

/// <summary>Turns through the Euler angles between from and to (so 0 to 360 is a full turn).</summary>
public class TweenRotation : TweenVector3
{
    protected override Vector3 current
    {
        get { return transform.localEulerAngles; }
        set { transform.localEulerAngles = value; }
    }
}

/// <summary>Fades the widget or panel on its object (or the first one under it).</summary>
public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;
    float mValue = 1f;

    UIRect Target()
    {
        UIRect[] own = GetComponents<UIRect>();
        return own.Length > 0 ? own[0] : GetComponentInChildren<UIRect>();
    }

    public float value
    {
        get
        {
            UIRect r = Target();
            return r != null ? r.alpha : mValue;
        }
        set
        {
            mValue = value;
            UIRect r = Target();
            if (r != null)
                r.alpha = value;
        }
    }

    void Awake()
    {
        if (from == to)
            from = to = value;
    }

    protected override void OnUpdate(float f)
    {
        value = from + (to - from) * f;
    }
}

/// <summary>Tints the widget on its object (or the first one under it).</summary>
public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    protected override void OnUpdate(float f)
    {
        UIWidget[] own = GetComponents<UIWidget>();
        UIWidget w = own.Length > 0 ? own[0] : GetComponentInChildren<UIWidget>();
        if (w != null)
            w.color = Color.Lerp(from, to, f);
    }
}

/// <summary>Types its label's text out a few characters at a time: each new text the label gets is shown
/// from its start, charsPerSecond characters a second.</summary>
public class TypewriterEffect : MonoBehaviour
{
    public int charsPerSecond = 20;
    UILabel label;
    string full;
    string shown;
    float count;

    void Update()
    {
        if (label == null)
            label = GetComponent<UILabel>();
        if (label == null)
            return;
        if (label.text != shown)
        {
            full = label.text ?? "";
            shown = null;
            count = 0;
        }
        if (IsFinish())
            return;
        count += charsPerSecond * Time.deltaTime;
        Show(Mathf.Min((int)count, full.Length));
    }

    void Show(int n)
    {
        shown = full.Substring(0, n);
        label.text = shown;
    }

    public bool IsFinish()
    {
        return full == null || shown == full;
    }

    /// <summary>Shows the whole text at once.</summary>
    public void Finish()
    {
        if (full != null)
            Show(full.Length);
    }
}
