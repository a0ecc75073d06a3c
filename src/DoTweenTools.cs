using System;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Static wrappers that start a DOTween tween on a GameObject and return nothing, so callers cannot
/// kill or chain the tween afterwards.
/// </summary>
public class DoTweenTools 
{
    /// <summary>
    /// 物体局部坐标 位移动画
    /// </summary>
    /// <param name="obj">物体</param>
    /// <param name="tagetPos">目标坐标</param>
    /// <param name="durationTime">持续时间</param>
    /// <param name="delayTime">延迟时间</param>
    /// <param name="ease">缓动类型，默认Linear(线性)</param>
    /// <param name="action">结束后回调</param>
    public static void DOLocalMove(GameObject obj, Vector3 tagetPos, float durationTime, float delayTime, Ease ease= Ease.Linear, Action<GameObject> action=null)
    {
        Tweener DOLocalMove = obj.transform.DOLocalMove(tagetPos, durationTime);
        // SetUpdate(true) makes the tween run on unscaled time, so it still plays while
        // Time.timeScale is 0, for example in a paused menu.
        DOLocalMove.SetUpdate(true);
        DOLocalMove.SetEase(ease);
        DOLocalMove.SetDelay(delayTime);
        if (action != null)
        {
            // The callback receives the moved object itself, so one handler can serve many
            // objects.
            DOLocalMove.OnComplete(() => { action(obj); });
        }
    }

    /// <summary>
    /// 物体局部缩放 动画
    /// </summary>
    /// <param name="obj">物体</param>
    /// <param name="tagetScale">目标缩放</param>
    /// <param name="durationTime">持续时间</param>
    /// <param name="delayTime">延迟时间</param>
    /// <param name="ease">缓动类型，默认Linear(线性)</param>
    /// <param name="action">结束后回调</param>
    public static void DOLocalScale(GameObject obj, Vector3 tagetScale, float durationTime, float delayTime, Ease ease = Ease.Linear, Action<GameObject> action = null)
    {
        // Same setup as DOLocalMove but tweens localScale; the local variable name is reused from
        // the move helper.
        Tweener DOLocalMove = obj.transform.DOScale(tagetScale, durationTime);
        DOLocalMove.SetUpdate(true);
        DOLocalMove.SetEase(ease);
        DOLocalMove.SetDelay(delayTime);
        if (action != null)
        {
            DOLocalMove.OnComplete(() => { action(obj); });
        }
    }

}
