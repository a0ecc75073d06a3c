/*
 * Per-fish component that other code calls to unfreeze, hide or shrink its fish, or to turn off
 * the camera twirl effect.
 */
using DG.Tweening;
using Happy_BuYu.Game;
using UnityEngine;

public class AO_FishMono : MonoBehaviour
{
	private const string TAG = "AO_FishMono";

	public AO_Fish fish;

	/// <summary>
	/// Resumes the animation recorded before freezing.
	/// </summary>
	public void Unfreeze()
	{
		fish.eff_fish_bingdong.SetActive(false);
		fish.isFrozen = false;
		AO_FishAnimManage.self.Play(fish, fish.m_freezeBeforeAnimName);
	}

	public void HideFishObj()
	{
		fish.HideFishObj();
	}

	/// <summary>
	/// Shrinks the body by 0.1 per call, repeating every 0.05 seconds until x falls below 0.7.
	/// </summary>
	public void DeadScaleAnim()
	{
		Vector3 localScale = fish.go_FishBody.transform.localScale - Vector3.one * 0.1f;
		fish.go_FishBody.transform.localScale = localScale;
		if (localScale.x >= 0.7f)
		{
			Invoke("DeadScaleAnim", 0.05f);
		}
	}

	public void SetCameraBackGround_twirlEffectDisAble()
	{
		AO_GameMain.self.CameraBackGround_twirlEffect.enabled = false;
	}
}
