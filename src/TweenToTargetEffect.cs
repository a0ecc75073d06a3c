using UnityEngine;

/// <summary>
/// 飞向目标: moves its object in world space from `from` to `to` (a reward flying from a fish to the
/// top bar, AQ_FishTopUI), where TweenPosition works in the parent's space.
/// </summary>
public class TweenToTargetEffect : TweenVector3
{
    protected override Vector3 current
    {
        get { return transform.position; }
        set { transform.position = value; }
    }
}
