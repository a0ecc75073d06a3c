/*
 * Serves as the base for large fish that attack gun positions. SetFishInfo stores the attack
 * clip's frame length per fish type in a static table and creates a fire-point child. A violent
 * status triggers an effect; after m_iVoilentTotalTime frames the fish swaps to a "_2" texture,
 * grows to 1.2 scale and resumes swimming. HandleAttack aims at a target and plays the attack
 * clip. AttackUpdate fires a bullet on frame m_iShotAppearTime and returns to normal once the
 * stored length is reached. Destory puts the original texture back.
 */
using UnityEngine;
using Happy_BuYu.Game;
using Happy_BuYu.NewComerTeach;
using System.Collections.Generic;

public class Teach_GaintAttackFish : Teach_FishBase
{
    const string TAG = "Teach_GaintAttackFish ";

    //鱼发起攻击的汗毛，不直接执行攻击动作，响应消息之后再进入攻击状态
    public const string FISH_VIOLENT = "FishViolent";


    /// <summary>
    /// Four fixed gun positions, held in a static array shared by all instances.
    /// </summary>
    public static Vector3[] m_AttackGunPos = new Vector3[]
        { 
            new Vector3(-4.87f, -103.0f, -3.0f),
            new Vector3(-1.6f, -103.0f, -3.0f),
            new Vector3(1.6f, -103.0f, -3.0f),
            new Vector3(4.87f, -103.0f, -3.0f)
        };

    /// <summary>
    /// Static and keyed by fish type, so every instance of a type shares one entry; the latest
    /// SetFishInfo call writes it.
    /// </summary>
    public static Dictionary<int, int> m_iAttackTimeMax = new Dictionary<int, int>();
    /// <summary>
    /// AttackUpdate-style frame count for the violent effect; the swap happens on the 24th
    /// VoilentUpdate, because the check uses "&gt;".
    /// </summary>
    protected uint m_iVoilentTotalTime = 23;
    protected uint m_iVoilentCurTime = 0;

    GameObject m_oVoilentEffect;

    protected int m_iAttackTimes;
    protected int m_iShotAppearTime;
    protected Vector3 m_v3AttackTarget = new Vector3();
    protected int m_iAttackTarget;
    protected int m_iShotID;
    protected int m_iShotType;
    protected GameObject m_goFirePos;
    Vector3 m_vLastPosion = new Vector3();      //当前位置
    protected Texture m_oraignTexture;
    protected Animation m_kaungbaoAni;

    public override bool SetFishInfo(FishGeneralInfo fishGeneralInfo)
    {
        if (!base.SetFishInfo(fishGeneralInfo))
        {
            return false;
        }
        m_fishStatus = FishStatus.ENTER_SCREEN_STATUS;
        Teach_FishContain.m_animManage.ChangeSpeed(this, 1.0f);
        m_iVoilentCurTime = 0;


        // Attack clip seconds times 1000, divided by the frame time, gives a frame count that
        // AttackUpdate compares against.
        m_iAttackTimeMax[m_iFishType] = (int)(Teach_FishContain.m_animManage.GetAnimTime(this, Teach_FishAnimManage.actNameArr_FishAniAct[(int)Teach_FishAnimManage.EN_ACINAME.ATTACK]) * 1000 / BY_GameGlobalParam.FRAME_TIME);
        // Kept so Destory can restore the normal look after a violent texture swap.
        m_oraignTexture = m_fishRender.material.mainTexture;
        // The bullet is released on the 15th attack frame.
        m_iShotAppearTime = 15;
        // Created only once per instance, so later SetFishInfo calls reuse the existing fire point
        // and its position.
        if (m_goFirePos == null)
        {
            m_goFirePos = new GameObject("firePos");
            m_goFirePos.transform.parent = m_pFishBodyInfo.transform;
            // GetShotStartPos returns zero here, placing the fire point at the body origin unless
            // a subclass overrides it.
            m_goFirePos.transform.localPosition = GetShotStartPos(false);
        }

        return true;
    }

    public override void AddSpeStatus(BY_GameGlobalParam.FishSpeStatus speStatus)
    {
        base.AddSpeStatus(speStatus);

        if (speStatus == BY_GameGlobalParam.FishSpeStatus.VIOLENT_FISH_STATUS)
        {
            // The status is set before the effect starts, so VoilentUpdate begins counting on the
            // next update.
            m_fishStatus = FishStatus.VIOLENT_FISH_STATUS;
            //简单表现 真正的狂暴需要后台同意才可变身
            BecomeViolent();
        }
        
    }

    public virtual void BecomeViolent()
    {
        m_oVoilentEffect.transform.localPosition = m_pFishBodyInfo.transform.localPosition;
        // Toggling off and then on restarts the effect even when it is already active.
        m_oVoilentEffect.SetActive(false);
        m_oVoilentEffect.SetActive(true);
        m_iVoilentCurTime = 0;
        m_kaungbaoAni.Stop();
        m_kaungbaoAni.Play("eff_fish_kuangbao");

        // Broadcasts FISH_VIOLENT with no payload to the receiver keyed by m_strFishChildKey.
        PokerCommon.Util.InsideMsgUtil.SendInsideMsg(FISH_VIOLENT, null, (PokerCommon.Util.GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
    }

    protected override void VoilentUpdate()
    {
        m_iVoilentCurTime++;
        if (m_iVoilentCurTime > m_iVoilentTotalTime)
        {
            //特效播放完毕之后 回复原状否则 不停的变回原来的样子
            m_fishRender.material.mainTexture = GetViolentTexture();
            // Later restores of m_orginMaterial or m_orginShader now return to the violent look
            // instead of the old one.
            m_orginMaterial = m_fishRender.sharedMaterial;
            m_orginShader = m_fishRender.sharedMaterial.shader;
            m_oVoilentEffect.SetActive(false);
            m_kaungbaoAni.Stop();
            m_iVoilentCurTime = 0;
            m_fishStatus = FishStatus.NORMAL_FISH_STATUS;
            // The enlarged scale stays until something else resets it.
            m_pFishBodyInfo.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
            Teach_FishContain.m_animManage.Play(this, Teach_FishAnimManage.actNameArr_FishAniAct[(int)Teach_FishAnimManage.EN_ACINAME.SWIM1]);
            
        }

    }

    /// <summary>
    /// 获得狂暴图片资源
    /// </summary>
    /// <returns></returns>
    public virtual Texture2D GetViolentTexture()
    {
		string strSpritePath = "Game/fish/Texture/" +this.m_iFishType + "_2";
        Texture2D devilTexture = Instantiate(PokerCommon.Util.AssetUtil.GetAsset(strSpritePath)) as Texture2D;

        return devilTexture;
    }





    /// <summary>
    /// Empty, so pausing leaves this fish's state untouched.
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
        // The target index is written through ref into m_iAttackTarget, which ShotBullet later
        // copies.
        m_v3AttackTarget = GetAttackTarget(iTarget, ref m_iAttackTarget);

        // Turns the body toward the target before the attack clip plays.
        m_pFishBodyInfo.transform.LookAt(m_v3AttackTarget);

        Teach_FishContain.m_animManage.Play(this, Teach_FishAnimManage.actNameArr_FishAniAct[(int)Teach_FishAnimManage.EN_ACINAME.ATTACK]);//狂暴播攻击
        m_iAttackTimes = 0;
        m_iShotID = iShotId;
        m_iShotType = iShotType;
    }

    protected override void AttackUpdate()
    {
        m_iAttackTimes++;

        // Compared with "==", so exactly one bullet fires per attack.
        if (m_iAttackTimes == m_iShotAppearTime)
        {
            ShotBullet();
        }

        // For example, a 40-frame attack clip fires on frame 15 and returns to SWIM1 on frame 40.
        if (m_iAttackTimes >= m_iAttackTimeMax[m_iFishType])
        {
            m_fishStatus = FishStatus.NORMAL_FISH_STATUS;
            Teach_FishContain.m_animManage.Play(this, Teach_FishAnimManage.actNameArr_FishAniAct[(int)Teach_FishAnimManage.EN_ACINAME.SWIM1]);
        }
    }

    protected virtual void ShotBullet()
    {
        // A pooled entry filled here and handed back with AddFishShotGeneralInfo.
        FishShotGeneralInfo datInfo = Teach_GameContain.Instance().GetIdleFishShotGeneral();
        datInfo.targetPosition = m_v3AttackTarget;
        datInfo.iShotID = m_iShotID;
        datInfo.iShotType = (BY_GameGlobalParam.FishShotClassType)m_iShotType;
        // World position of the fire point, so the shot follows the body's current position and
        // rotation.
        datInfo.position = m_goFirePos.transform.position;
        datInfo.iFishType = m_iFishType;
        datInfo.iMainID = m_iMainID;
        datInfo.iSubID = m_iSubID;
        datInfo.iTarget = m_iAttackTarget;
        Teach_GameContain.Instance().AddFishShotGeneralInfo(datInfo);
    }

    public virtual Vector3 GetAttackTarget(int target, ref int index)
    {
        Vector3 tarPos = new Vector3();
        // Returns the first position from BY_GaintAttackFish's table whatever the target is, and
        // leaves index unchanged.
        tarPos = BY_GaintAttackFish.m_AttackGunPos[0];
        return tarPos;
    }

    /// <summary>
    /// 自己死亡 将自己的图片置为正常的图片
    /// </summary>
    public override void Destory(bool isHide)
    {
        //恢复图片资源
        m_fishRender.material.mainTexture = m_oraignTexture;
        // Cleared after the restore so it is taken fresh again on the next SetFishInfo.
        m_oraignTexture = null;
        base.Destory(isHide);
    }  
    

}
