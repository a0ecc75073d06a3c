/*
 * Runs a formation fish placed at one of three fixed slots chosen by its track ID, fading its
 * material in on arrival and out on leaving, and living for a frame count read from the table's
 * special-life data. SetFishInfo must run first, since it caches the body's effect children and
 * clones the material that the update and death handlers then change. Death hides the body, shows
 * a pooled death effect and holds the dead state for a set frame count before Destory returns the
 * effect and shows the body again. A static flag shared by all instances records once per run
 * whether this user has seen the fish before.
 */
using UnityEngine;
using System;
using Happy_BuYu.GlobalVO;

namespace Happy_BuYu.Game
{
public class BY_Mejillon : BY_FishBase {
	/// <summary>
	/// PlayerPrefs key prefix; the user ID is appended, so each account gets its own flag.
	/// </summary>
	public const string KEY_NEW_SPEAK = "MejillonNewSpeak";

	public BY_Mejillon()
		: base()
	{

	}

	/// <summary>
	/// Formation slot positions indexed by track ID; entry 0 is a placeholder so IDs 1 to
	/// 3 map to the three real slots.
	/// </summary>
	public static Vector3[] m_position = new Vector3[] { Vector3.zero,
		new Vector3(-1.7f, -101f, 0.95f), new Vector3(0.6f, -101f, 2.35f), new Vector3(3.05f, -101f, 1.9f) };
	/// <summary>
	/// Euler angles laid out by track ID in the same way as m_position, with index 0 as the
	/// placeholder.
	/// </summary>
	public static Vector3[] m_rotation = new Vector3[] { Vector3.zero,
		new Vector3(0f, 18f, 0f), new Vector3(0f, 40f, 0f), new Vector3(0f, -30f, 0f) };
	private GameObject m_effect = null; // 阵法出场光环特效
	private GameObject m_deadEffect;
	private GameObject m_appearEffect;
	private GameObject m_defenseEffect;
	/// <summary>
	/// Pool key used both to take the death effect in HandleDead and to return it in Destory, so
	/// the two uses must match.
	/// </summary>
	private string m_dead_effect_key = "Game/effect/fish/prefab/eff_dead_1002";

	/// <summary>
	/// -1 means not yet checked this run; 1 means the stored key was already there; 0 means this is
	/// the first time and the key has just been written.
	/// </summary>
	private static int m_newPlayerSpeak = -1;
	private int m_iPos;
	
	public override bool SetFishInfo(FishGeneralInfo fishGeneralInfo) {
		m_iPos = fishGeneralInfo.iTrackID;
		base.SetFishInfo(fishGeneralInfo);
		
		m_bCycle = true;
		// m_iPos comes from the track ID and indexes m_position directly, so track
		// IDs must be 1 to 3; index 0 of both tables is never read here.
		m_pFishBodyInfo.transform.localPosition = m_position[m_iPos];
		m_pFishBodyInfo.transform.rotation = Quaternion.Euler(Vector3.zero);

		BY_GameTableItem tableItem = (BY_GameTableItem) PokerCommon.Util.GDUtil.tableItem;
		m_iExistFrames = tableItem.m_dicLogicSpeLife[(uint)m_iMainID].iFishLeftTime; // 阵法鱼天生拥有生命时间与普通鱼的生命时间不同

		m_effect = m_pFishBodyInfo.transform.FindChild("eff").gameObject;
		m_effect.SetActive(true);
		
		if (!m_fishRender.material.name.Contains("Clone")) { // 本来的材质当中不含“（Clone）”则是第一次设置此种鱼，所以应该为其设置新的材质来阻挡原材质的改变
			m_fishRender.material = Material.Instantiate(m_fishRender.material);
			m_orginMaterial = m_fishRender.material;
		}
		// Starts fully transparent; NormalUpdate adds 0.1 alpha per frame, so the fish is opaque
		// after about 10 frames.
		m_fishRender.material.color = new Color(1f, 1f, 1f, 0f);
		m_appearEffect = m_pFishBodyInfo.transform.FindChild("eff_chuxian").gameObject; // 阵法鱼天生自带外面的圈圈特效
		// Turned off and then on, so the effect goes active from an inactive state even if an
		// earlier use left it active.
		m_appearEffect.SetActive(false);
		m_appearEffect.SetActive(true);

		m_defenseEffect = m_pFishBodyInfo.transform.FindChild("hudun").gameObject;
		m_defenseEffect.SetActive(false);

		if (m_newPlayerSpeak == -1) {
			if (PlayerPrefs.HasKey(KEY_NEW_SPEAK + BY_GlobalData.m_iUserId)) {
				m_newPlayerSpeak = 1;
			} else {
				m_newPlayerSpeak = 0;
				PlayerPrefs.SetInt(KEY_NEW_SPEAK + BY_GlobalData.m_iUserId, 1);
				PlayerPrefs.Save();
			}
		}

		return true;
	}

	protected override void NormalUpdate() {
		// Counts down the life set in SetFishInfo; at zero the fish switches to leaving, and
		// FishOutBoardUpdate then fades it out.
		m_iExistFrames--;
		if (m_iExistFrames <= 0) {
			m_fishStatus = FishStatus.FISH_OUT_BOARD_STATUS;
			return;
		}

		// When the table orders every fish to leave, a cycling fish leaves too, even with life
		// left.
		if (m_bCycle && ((BY_GameTableItem)PokerCommon.Util.GDUtil.tableItem).m_screenStatus == BY_GameTableItem.ScreenStatus.ALL_FISH_LEAVE) {
			m_fishStatus = FishStatus.FISH_OUT_BOARD_STATUS;
			return;
		}

		Color color = m_fishRender.material.color; // 出现时慢慢出现鱼
		if (m_fishRender.material.color.a < 1) {
			m_fishRender.material.color = new Color(color.r, color.g, color.b, color.a + 0.1f);
		}
	}

	public override void HandleDead(bool bMan, int iExtraMoney) {
		base.HandleDead(bMan, iExtraMoney);

		m_effect.SetActive(false); // 特效的消失
		m_deadEffect = BY_GameContain.Instance().GetGameObject(m_dead_effect_key);
		m_deadEffect.transform.parent = m_pFishBodyInfo.transform.parent; // 死亡特效的位置设置为与鱼本体同级目录下
		m_deadEffect.transform.localPosition = m_pFishBodyInfo.transform.localPosition; // 根据本地坐标设置死亡特效坐标
		m_deadEffect.SetActive(true);

		// Writes the shared static dead-duration entry for type 1002 that DeadUpdate compares with
		// m_iCurDeadTime; every instance that reads this entry sees the change.
		BY_FishBase.m_iTotalDeadTimes[1002] = 40;
		m_pFishBodyInfo.SetActive(false);
		m_appearEffect.SetActive(false); // 出现特效的消失
		// Pushes the hidden body back by 0.7 on z; SetFishInfo sets localPosition again from the
		// slot table when the object is reused.
		m_pFishBodyInfo.transform.localPosition -= new Vector3(0f, 0f, 0.7f);
	}

	// 添加防护状态
	protected override void HandleAddDefenseStatus() {
		// If the status change is refused, neither the animation nor the shield effect changes.
		if (!ChangeFishStatus(FishStatus.PROTECTION_FISH_STATUS)) {
			return;
		}
		BY_FishContain.m_animManage.Play(this, BY_FishAnimManage.actNameArr_FishAniAct[(int)(BY_FishAnimManage.m_CutFishAniActIndex.ZhenFaIdle1)]); // 阵法鱼设置特殊状态下的动作类型
		m_defenseEffect.SetActive(true); // 设置防护状态特效
	}

	protected override void HandleRemoveDefenseStatus() {
		BY_FishContain.m_animManage.Play(this, BY_FishAnimManage.actNameArr_FishAniAct[(int)(BY_FishAnimManage.m_CutFishAniActIndex.Idle1)]);
		// The status is set directly, not through ChangeFishStatus.
		m_fishStatus = FishStatus.NORMAL_FISH_STATUS;
		m_defenseEffect.SetActive(false);
	}

	protected override void FishOutBoardUpdate() {
		m_effect.SetActive(false);
		Color color = m_fishRender.material.color;
		// Fades by 0.1 per frame, so from full opacity the base out-of-board handling runs after
		// about 10 frames.
		m_fishRender.material.color = new Color(color.r, color.g, color.b, color.a - 0.1f);
		if (m_fishRender.material.color.a <= 0f) { // 鱼彻底出界后
			base.FishOutBoardUpdate();
		}

		m_appearEffect.SetActive(false);
	}

	public override void DeadUpdate() {
		m_iCurDeadTime++;
		// Once the counter reaches this type's entry in the shared table (40 when HandleDead set
		// it for 1002), the fish is destroyed without hiding.
		if (m_iCurDeadTime >= m_iTotalDeadTimes[m_iFishType]) {
			m_fishStatus = FishStatus.FISH_DESTROY_STATUS;
			Destory(false);
			return;
		}
	}

	public override void Destory(bool isHide) {
		if (m_deadEffect != null) {
			BY_GameContain.Instance().ReturnGameObject(m_dead_effect_key, m_deadEffect, isHide);
			m_deadEffect = null;
		}

		// The body hidden at death is shown again before the base teardown, so a later SetFishInfo
		// starts with it visible.
		m_pFishBodyInfo.SetActive(true);
		base.Destory(isHide);
	}
}
}
