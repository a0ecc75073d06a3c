/*
 * Gun-base drop that animates each object as it appears and flies it to the target.
 * SetDropPropInfo resets m_iCurInitIndex before calling the base, so the first three SubPropInit
 * calls can place objects at fixed points. Every object handled by SubPropInit pops up from a tiny
 * scale, and AddShowTween routes the main object through the same hook. On arrival, CallBack_tw
 * reports the pick-up once and starts the delayed destroy.
 */
using System.Collections;
using UnityEngine;
using PokerCommon.Util;
using Happy_BuYus.Util;
using DG.Tweening;
using Happy_BuYu.GlobalVO;
namespace Happy_BuYu.Game
{
    public class BY_Porp_GunBase : BY_MultiItem
    {
        /// <summary>
        /// Counts SubPropInit calls since the last SetDropPropInfo; calls 0, 1 and 2 get fixed
        /// positions, and later calls keep the base scatter.
        /// </summary>
        private int m_iCurInitIndex;//第几次执行，对不同的物品进行不同的处理


        public BY_Porp_GunBase()
        {
        }
        public override void SetDropPropInfo(PropGeneralInfo generalInfo, Vector3 vAimPos, GameObject parent)
        {
            // Must be reset before base.SetDropPropInfo, because the base calls SubPropInit for
            // every copy.
            m_iCurInitIndex = 0;
            base.SetDropPropInfo(generalInfo, vAimPos, parent);
            m_propFlayType = BY_GameGlobalParam.PropFlayClassType.GUN_BASE_FLAY;
        }
        protected override void SubPropInit(GameObject subDropPropObj)
        {
            //小一个圈位置
            if (m_iCurInitIndex == 0)
            {
                subDropPropObj.transform.localPosition = m_vAppearPos;
            }
            else if (m_iCurInitIndex == 1)
            {
                // With m_vAppearPos at (0,0), the second call lands at (60,60) and the third at
                // (-60,-60).
                subDropPropObj.transform.localPosition = m_vAppearPos + new Vector3(60, 60);
            }
            else if (m_iCurInitIndex == 2)
            {
                subDropPropObj.transform.localPosition = m_vAppearPos + new Vector3(-60, -60);
            }
            // The object starts at scale 0.1, wobbles through a 3-second linear punch on y and
            // grows by m_globalGunBaseScale over 0.2 seconds.
            subDropPropObj.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
            Hashtable args = new Hashtable();
            args.Add("amount", new Vector3(0, 0.2f, 0));
            args.Add("time", 3f);
            args.Add("easetype", iTween.EaseType.linear);
            iTween.PunchPosition(subDropPropObj, args);
            args = new Hashtable();
            args.Add("amount", m_globalGunBaseScale);
            args.Add("time", 0.2f);
            iTween.ScaleAdd(subDropPropObj, args);
            m_iCurInitIndex++;
        }
        protected override void AddShowTween()
        {
            SubPropInit(m_dropPropObj);
        }

        private void CallBack_tw(GameObject obj)
        {
            // Several objects fly with this callback, so only the first to arrive sends
            // ITEM_REACH_TARGET and triggers the effects; later arrivals return here.
            if (m_bIsAlreadyCallBack)
            {
                return;
            }
            m_bIsAlreadyCallBack = true;
            InsideMsgUtil.SendInsideMsg(ITEM_REACH_TARGET, new object[] { m_iPropId, m_iPropNum, m_iPos }, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
            //分派处理控制
            if (m_bSelf)
            {
                HandleOtherTweenCallBack(null);
            }

            //方法1，金币飞到指定的俯视上,查找是否有对应的OPerationPaenl是否有要跳转的对象 召唤1号方案
            if (!BY_OperationPanel.instance.PropFlyToCountEff(m_iPropId))
            {
                BY_UIMediator.Instance.m_dropPanel.Eff_DropGet(this);
            }

            // Starts the delayed destroy in BY_MultiItem instead of freeing objects at once.
            Destroy();
        }

        protected override void SubMoveTarget(float fAddDelay, GameObject subDropPropObj)
        {
            // Flight and the shrink to half scale both start after 1 + fAddDelay seconds; the
            // shrink lasts 0.8 seconds.
            BY_GoldFly.UseBy_GoldFly(subDropPropObj, m_vAimPos, 1.0f + fAddDelay, 0, 35f, 1, CallBack_tw);
            //飞行的过程中进行特效处理
            DoTweenTools.DOLocalScale(subDropPropObj, Vector3.one * 0.5f, 0.8f, 1.0f + fAddDelay, Ease.Linear, null);

        }


    }
}
