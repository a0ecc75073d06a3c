/*
 * Drives a large fish that shoots bullets at player guns and can enter a timed violent state.
 * SetFishInfo resets the fish and caches per-type timing. HandleAttack aims the body at a gun slot
 * and starts the shot clip. AttackUpdate then counts ticks, calls ShotBullet once at
 * m_iShotAppearTime, and returns to swimming when the clip's tick count is reached. AddSpeStatus
 * with the violent status calls BecomeViolent, and VoilentUpdate ends that state after
 * m_iVoilentTotalTime ticks by swapping in the violent texture; Destory puts back the texture
 * saved at setup.
 */
using UnityEngine;
using Happy_BuYu.Game;
using PokerCommon.Util;
using System.Collections.Generic;

public class BY_GaintAttackFish : BY_FishBase {

    private const string TAG = "BY_GaintAttackFish ";
    public const string FISH_VIOLENT = "FishViolent";

    //狂暴时间
    protected uint m_iVoilentTotalTime=23;
    protected uint m_iVoilentCurTime = 0;

    private GameObject m_oVoilentEffect;

    /// <summary>
    /// Gun positions indexed by a player's display position (0 to 3), shared by all instances and
    /// also read by BY_GardenEels.
    /// </summary>
    public static Vector3[] m_AttackGunPos = new Vector3[] {
                                                        new Vector3(-4.87f,-103f,-3f),
                                                        new Vector3(-1.6f,-103f,-3f),
                                                        new Vector3(1.6f,-103f,-3f),
                                                        new Vector3(4.87f,-103f,-3f)
                                                        };

    /// <summary>
    /// Per fish type, the CommonShot clip length in 50 ms ticks, read by AttackUpdate, which needs
    /// the entry for its type to exist.
    /// </summary>
    public static Dictionary<int, int> m_iAttackTimeMax = new Dictionary<int, int>();

    protected int m_iAttackTimes;
    protected int m_iShotAppearTime;
    private Vector3 m_vLastPosion = new Vector3();
    protected Vector3 m_v3AttackTarget = new Vector3();

    protected int m_iAttackTarget;
    protected int m_iShotID;
    protected int m_iShotType;

    protected GameObject m_goFirePos;

    protected Texture m_oraignTexture;

    protected Animation m_kaungbaoAni;

    public override bool SetFishInfo(FishGeneralInfo fishGeneralInfo)
    {
        if (base.SetFishInfo(fishGeneralInfo) == false)
        {
            return false;
        }
        m_fishStatus = FishStatus.ENTER_SCREEN_STATUS;

        BY_FishContain.m_animManage.ChangeSpeed(this, 1);

        m_iVoilentCurTime = 0;

        // Rewritten on every setup: clip seconds times 1000 over 50, so a 1.5 s clip gives 1500 /
        // 50 = 30 ticks.
        m_iAttackTimeMax[m_iFishType] = (int)(BY_FishContain.m_animManage.GetAnimTime(this, BY_FishAnimManage.actNameArr_FishAniAct[(int)BY_FishAnimManage.FishAniAct.CommonShot])*1000 / 50f);

        // Saved before any texture swap so Destory can put the original back.
        m_oraignTexture = m_fishRender.material.mainTexture;

        m_iShotAppearTime = 15;

        //找到发子弹的位置
        if (m_goFirePos == null)
        {
            // Created only once per instance; a reused fish keeps its firePos child, which follows
            // the body because it is parented to it.
            m_goFirePos = new GameObject("firePos");
            m_goFirePos.transform.parent = m_pFishBodyInfo.transform;
            // GetShotStartPos(false) is the origin here; subclasses can override it to place the
            // muzzle.
            m_goFirePos.transform.localPosition = GetShotStartPos(false);
        }

        return true;
    }

    public override void AddSpeStatus(BY_GameGlobalParam.FishSpeStatus speStatus)
    {
        base.AddSpeStatus(speStatus);

        // Only the violent status switches the fish state and starts the violent effect.
        if (speStatus == BY_GameGlobalParam.FishSpeStatus.VIOLENT_FISH_STATUS)
        {
            m_fishStatus = FishStatus.VIOLENT_FISH_STATUS;

            BecomeViolent();
        }
    }
    public virtual void BecomeViolent()
    {
        m_oVoilentEffect.transform.localPosition = m_pFishBodyInfo.transform.localPosition;
        // Turning the effect off and on again re-enables it even if it was already active, so
        // whatever starts on enable starts over.
        m_oVoilentEffect.SetActive(false);
        m_oVoilentEffect.SetActive(true);

        m_iVoilentCurTime = 0;
        m_kaungbaoAni.Stop();
        m_kaungbaoAni.Play("eff_fish_kuangbao");

        // Announces the violent state through an inside message with no payload, routed by the
        // fish child key.
        InsideMsgUtil.SendInsideMsg(FISH_VIOLENT, null, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
    }
    protected override void VoilentUpdate()
    {
        m_iVoilentCurTime++;

        // With m_iVoilentTotalTime 23 this runs on the 24th call after BecomeViolent reset the
        // counter.
        if (m_iVoilentCurTime > m_iVoilentTotalTime)
        {
            // The violent texture goes on the material, and the current shared material and its
            // shader are recorded in m_orginMaterial and m_orginShader, so later uses of those
            // fields see the textured material.
            m_fishRender.material.mainTexture = GetViolentTexture();

            m_orginMaterial = m_fishRender.sharedMaterial;
            m_orginShader = m_fishRender.sharedMaterial.shader;

            m_oVoilentEffect.SetActive(false);
            m_kaungbaoAni.Stop();
            m_iVoilentCurTime = 0;
            m_fishStatus = FishStatus.NORMAL_FISH_STATUS;
            m_pFishBodyInfo.transform.localScale = new Vector3(1.2f,1.2f,1.2f);
            showSwimAnimation();
        }
    }

    public virtual Texture2D GetViolentTexture()
    {
        // The asset name is the fish type plus _2, e.g. type 12 gives Game/fish/Texture/12_2; a
        // copy of the loaded texture is returned.
        string path = "Game/fish/Texture/" + m_iFishType + "_2";
        return GameObject.Instantiate(AssetUtil.GetAsset((int)GameGlobal.GameId.BUYU_GAME, path, true)) as Texture2D;
    }

    /// <summary>
    /// Empty override: nothing runs for this fish on pause updates.
    /// </summary>
    public override void HandlePauseUpdate()
    {
    }

    public virtual Vector3 GetShotStartPos(bool violent)
    {
        return new Vector3(0, 0, 0);
    }

    protected override void HandleAttack(int iTarget, int iShotId, int iShotType)
    {
        // GetAttackTarget also writes the display slot into m_iAttackTarget, which ShotBullet
        // later sends as the bullet's target.
        m_v3AttackTarget = GetAttackTarget(iTarget,ref m_iAttackTarget);

        m_pFishBodyInfo.transform.LookAt(m_v3AttackTarget);

        BY_FishContain.m_animManage.Play(this, BY_FishAnimManage.actNameArr_FishAniAct[(int)BY_FishAnimManage.FishAniAct.CommonShot]);

        // Reset so AttackUpdate counts this attack from zero.
        m_iAttackTimes = 0;
        m_iShotID = iShotId;
        m_iShotType = iShotType;
    }

    protected override void AttackUpdate()
    {
        m_iAttackTimes++;
        // Equality sends the bullet once, on the 15th tick; if the type's clip is shorter than 15
        // ticks the attack ends before any bullet.
        if (m_iAttackTimes == m_iShotAppearTime)
        {
            ShotBullet();
        }
        if (m_iAttackTimes >= m_iAttackTimeMax[m_iFishType])
        {
            m_fishStatus = FishStatus.NORMAL_FISH_STATUS;

            showSwimAnimation();
        }
    }

    protected virtual void ShotBullet()
    {
        //记录鱼发子弹运动方向
        FishShotGeneralInfo shotGeneral = BY_GameContain.Instance().GetIdleFishShotGeneral();
        shotGeneral.targetPosition = m_v3AttackTarget;
        shotGeneral.iShotID = m_iShotID;
        shotGeneral.iShotType = (BY_GameGlobalParam.FishShotClassType)m_iShotType;
        // World position of the firePos child, so the muzzle follows the rotation set in
        // HandleAttack.
        shotGeneral.position = m_goFirePos.transform.position;

        shotGeneral.iFishType = m_iFishType;
        shotGeneral.iMainID = m_iMainID;
        shotGeneral.iSubID = m_iSubID;
        shotGeneral.iTarget = m_iAttackTarget;

        BY_GameContain.Instance().AddFishShotGeneralInfo(shotGeneral);
    }

    public virtual Vector3 GetAttackTarget(int target, ref int index)
    {
        // Maps the seat index to the player's display position, which must be 0 to 3 to index
        // m_AttackGunPos.
        index = (GDUtil.tableItem.m_ArrSPlayers[target] as BY_GamePlayerNode).m_iDisplayPos;
        return m_AttackGunPos[index];
    }

    public override void Destory(bool isHide)
    {
        // Restored before the base teardown so a reused fish starts with its original texture.
        m_fishRender.material.mainTexture = m_oraignTexture;
        m_oraignTexture = null;
        base.Destory(isHide);
    }
}
