/*
 * Moves a GameObject between two local positions with an NGUI TweenPosition, then removes both the
 * tween and this component and passes the object to the caller's callback. CreateEffect adds both
 * components and links the tween's finish event back to OnFinished_Tween by method name.
 */
using UnityEngine;

public class NguiTweenEffect_Pos : NguiTweenEffect_Base
{
    private const string TAG = "NguiTweenEffect_Pos ";
    public NguiTweenEffect_Pos() { }

    private TweenPosition twP;

    public static NguiTweenEffect_Pos CreateEffect(GameObject go,
        Vector3 from, Vector3 to, float time_Duration, float time_Delay, OnFinished_Delegate_NguiTween onFinished_Effect,
        AnimationCurve animationCurve = null)
    {
        if (go == null) return null;

        // Places the object at the start point before the tween runs.
        go.transform.localPosition = from;

        var nguiTween = go.AddComponent<NguiTweenEffect_Pos>();

        nguiTween.onFinished_Delegate_NguiTween = onFinished_Effect;

        nguiTween.twP = go.AddComponent<TweenPosition>();
        nguiTween.twP.ignoreTimeScale = false;

        // The string must match the method name below, or the finish callback is never reached.
        EventDelegate.Add(nguiTween.twP.onFinished, new EventDelegate(nguiTween, "OnFinished_Tween"));

        nguiTween.twP.from = from;
        nguiTween.twP.to = to;
        nguiTween.twP.duration = time_Duration;
        nguiTween.twP.delay = time_Delay;

        if (animationCurve != null) nguiTween.twP.animationCurve = animationCurve;

        go.SetActive(true);

        return nguiTween;
    }

    public void OnFinished_Tween()
    {
        Destroy(this);
        Destroy(twP);
        // Unity defers Destroy to the end of the frame, so gameObject is still usable for the
        // callback here.
        if (onFinished_Delegate_NguiTween != null) onFinished_Delegate_NguiTween(gameObject);
    }
}
