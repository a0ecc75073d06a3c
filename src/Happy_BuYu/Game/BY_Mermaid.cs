/*
 * Egg-type fish whose shader setup also finds the child "<type>_1" under the child named by its
 * fish type and hides it; freeze handling passes to the base.
 */
using UnityEngine;

namespace Happy_BuYu.Game
{
public class BY_Mermaid : BY_Egg {
	public BY_Mermaid() : base() { }

	private GameObject m_fishRender_1;

	protected override void InitShader() {
		base.InitShader();
		m_fishRender_1 = m_pFishBodyInfo.transform.FindChild(m_iFishType.ToString() + string.Empty).FindChild(m_iFishType+"_1").gameObject;
		m_fishRender_1.SetActive(false);
	}

	public override void HandleAddFreezeStatus() {
		base.HandleAddFreezeStatus();
	}

	public override void HandleRemoveFreezeStatus() {
		base.HandleRemoveFreezeStatus();
	}
}
}
