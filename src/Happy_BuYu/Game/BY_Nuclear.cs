/*
 * Shows a nuclear bomb prop as a stationary gun, rising out of a gun base. Init places the base
 * and a hidden, doubled-size body slightly below and in front of it. For the player's own gun, a
 * one-second base tween ends in DoTweenCallBack, which plays the base animation, shows the body
 * and raises it over one second; for other players the body stays hidden. Destroy slides the base
 * back and, after 0.6 s, DestroyFinally returns it and sets the DESTROY status.
 */
using UnityEngine;
using System.Collections;
using Happy_BuYus.Util;

namespace Happy_BuYu.Game
{
    /// <summary>
    /// 核弹： 摆地炮
    /// </summary>
    public class BY_Nuclear : BY_GunBase, IMyTweenCallBack
    {
        /// <summary>
        /// Added to the base position to place the bomb body.
        /// </summary>
        public static Vector3 m_nuclearOffset = new Vector3(0, 0.3f, 0.3f);
        public override void Init(int iBetValue, bool bSelf, int iPos, int iDisplayPos,GameObject parentObj)
        {            
            m_bSelf = bSelf;
            m_iPos = iPos;

            m_iBetValue = iBetValue;
            m_iDisplayPos = iDisplayPos;
            m_parentObj = parentObj;

            m_gunBody = BY_GameContain.Instance().GetGameObject("Game/zhiyuan/prefab/hedan/prop3D_368");
            // The start is 0.7 lower and 0.587 further back than base plus offset, and
            // DoTweenCallBack moves it to +0.465 and +0.39, a rise of 1.165 in y and 0.977 in z.
            m_gunBody.transform.localPosition = BY_GunContain.m_arrGunPos[m_iDisplayPos] + m_gunBaseOffset + m_nuclearOffset - new Vector3(0, 0.7f, 0.587f);
            m_gunBody.transform.localScale= new Vector3(2,2,2);
            m_gunBody.transform.parent = parentObj.transform;
            // Kept hidden until DoTweenCallBack shows it.
            m_gunBody.SetActive(false);
            BY_GameObjectUtil.SetLayer(m_gunBody.transform, "Gun");

            m_gunBaseBody = BY_GameContain.Instance().GetGameObject("Game/gunBase/prefab/gunBase2");
            m_gunBaseBody.transform.localPosition = BY_GunContain.m_arrGunPos[m_iDisplayPos] + m_gunBaseOffset;
            m_gunBaseBody.transform.parent = m_parentObj.transform;
            m_gunBaseBody.SetActive(true);
            m_pAniInfo = m_gunBaseBody.GetComponentInChildren<Animation>();
            m_pAniInfo.Stop();

            if (bSelf)
            {
                Hashtable hashInfo = new Hashtable();
                // The target equals the position just set, so the tween acts as a one-second wait;
                // this object is passed under "myoncomplete", matching its DoTweenCallBack from
                // IMyTweenCallBack.
                Vector3 toPosition = BY_GunContain.m_arrGunPos[iDisplayPos] + m_gunBaseOffset;
                hashInfo.Add("position", toPosition);
                hashInfo.Add("time", 1f);
                hashInfo.Add("islocal", true);
                hashInfo.Add("easetype", "linear");
                hashInfo.Add("myoncomplete", this);
                
                iTween.MoveTo(m_gunBaseBody, hashInfo);
            }

            // The "effect_zhangdouji" effect under the body starts hidden.
            Transform transform = PokerUtil.TransforUtil.GetBone("effect_zhangdouji", m_gunBody.transform);
            transform.gameObject.SetActive(false);
        }

        /// <summary>
        /// 炮台摆放状态下，不需要再更新枪身
        /// </summary>
        public override void UpdateGun()
        {
            
        }

        public override void Destroy()
        {
            Hashtable hashInfo = new Hashtable();
            Vector3 toPosition = BY_GunContain.m_arrGunPos[m_iDisplayPos] + m_gunBaseOffset - new Vector3(0, 0, 1.2f);

            hashInfo.Add("position", toPosition);
            hashInfo.Add("time", 0.5f);
            hashInfo.Add("islocal", true);

            iTween.MoveTo(m_gunBaseBody, hashInfo);


            Invoke("DestroyFinally", 0.6f);
        }

        public void DestroyGunBody()
        {
            if (m_gunBody != null)
            {
                BY_GameContain.Instance().ReturnGameObject("Game/zhiyuan/prefab/hedan/prop3D_368", m_gunBody, true);
                m_gunBody = null;
            }
        }

        public void DoTweenCallBack(Hashtable hashParam)
        {
            // Runs after the base tween: the base animation plays once while the now-visible body
            // moves up to its raised spot.
            m_pAniInfo.wrapMode = WrapMode.Once;
            m_pAniInfo.Play();
            m_gunBody.SetActive(true);

            Hashtable hashInfo = new Hashtable();
            Vector3 toPosition = BY_GunContain.m_arrGunPos[m_iDisplayPos] + m_gunBaseOffset + m_nuclearOffset + new Vector3(0, 0.465f, 0.39f);
            hashInfo.Add("position", toPosition);
            hashInfo.Add("time", 1f);
            hashInfo.Add("islocal", true);
            hashInfo.Add("easetype", "linear");

            iTween.MoveTo(m_gunBody,hashInfo);
        }

        /// <summary>
        /// Returns only the base; the bomb body goes back through DestroyGunBody.
        /// </summary>
        private void DestroyFinally()
        {
            if (m_gunBaseBody != null)
            {
                BY_GameContain.Instance().ReturnGameObject("Game/gunBase/prefab/gunBase2", m_gunBaseBody, true);
                m_gunBaseBody = null;
            }

            m_status = GunStatus.DESTROY;
        }
    }
}
