/*
 * Turns a mine prop into a stationary gun. Init fetches the mine body and a gun base from
 * BY_GameContain by path, places them at the display slot, puts the body on layer 18 and stops its
 * animations. UpdateGun is empty, so the body is never rotated. Destroy slides the base 1.2 back
 * along z over 0.5 s and, 0.6 s later, DestroyFinally returns the base and sets the DESTROY
 * status; DestroyGunBody returns the mine body separately.
 */
using UnityEngine;
using System.Collections;

namespace Happy_BuYu.Game
{
    /// <summary>
    /// 水雷： 摆地炮
    /// </summary>
    public class BY_Mine : BY_GunBase
    {
        /// <summary>
        /// Added to the silo position of the display slot to place the mine body.
        /// </summary>
        public static Vector3 m_mineOffset = new Vector3(0, 0.3f, 0.3f);
        public override void Init(int iBetValue, bool bSelf, int iPos, int iDisplayPos, GameObject parentObj)
        {
            m_bSelf = bSelf;
            m_iPos = iPos;

            m_iBetValue = iBetValue;
            m_iDisplayPos = iDisplayPos;
            m_parentObj = parentObj;
            
            // This path must match the one DestroyGunBody passes to ReturnGameObject.
            m_gunBody = BY_GameContain.Instance().GetGameObject("Game/zhiyuan/prefab/shuilei/prop3D_365");
            m_gunBody.transform.localPosition = BY_GunContain.m_arrSiloPos[m_iDisplayPos] + m_mineOffset;
            m_gunBody.transform.parent = parentObj.transform;
            m_gunBody.SetActive(true);
            m_gunBody.layer = 18;
            NGUITools.SetChildLayer(m_gunBody.transform, 18);
            // Every Animation under the body is stopped, so none plays when the mine appears.
            Animation[] arrAni = m_gunBody.transform.GetComponentsInChildren<Animation>();
            for (int i = 0; i < arrAni.Length; i++)
            {
                arrAni[i].Stop();
            }
            

            m_gunBaseBody = BY_GameContain.Instance().GetGameObject("Game/gunBase/prefab/gunBase2");
            m_gunBaseBody.transform.localPosition = BY_GunContain.m_arrGunPos[m_iDisplayPos];
            m_gunBaseBody.transform.parent = m_parentObj.transform;
            m_gunBaseBody.SetActive(true);
            // The base animation is set to play once; PlayAni runs its "open" clip at half speed.
            m_pAniInfo = m_gunBaseBody.GetComponentInChildren<Animation>();
            m_pAniInfo.wrapMode = WrapMode.Once;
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

            // The 0.6 s delay lets the 0.5 s tween finish before the base is returned.
            Invoke("DestroyFinally", 0.6f);
        }

        public void DestroyGunBody()
        {
            if (m_gunBody != null)
            {
                BY_GameContain.Instance().ReturnGameObject("Game/zhiyuan/prefab/shuilei/prop3D_365", m_gunBody, true);
                m_gunBody = null;
            }
        }

        public void PlayAni()
        {
            m_pAniInfo["open"].speed = 0.5f;
            m_pAniInfo.Play();
        }

        /// <summary>
        /// Returns only the base; the mine body goes back through DestroyGunBody.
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
