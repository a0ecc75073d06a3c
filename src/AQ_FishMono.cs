/*
 * Unity component wrapping one AQ_Fish; both setters simply make it re-check its state.
 */
using UnityEngine;
using DG.Tweening;

public class AQ_FishMono : MonoBehaviour
{
    const string TAG = "AQ_FishMono";

    public AQ_Fish fish;
    /// <summary>
    /// Static, so shared by every instance; nothing here assigns it.
    /// </summary>
    public static AQ_FishMono helpUIFishMono;

    public AQ_FishMono() { }

    public void SetFishProduce() {
        fish.CheckFishState();
    }
    public void SetFishIllness() {
        fish.CheckFishState();
    }
}
