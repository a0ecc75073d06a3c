/*
 * Red gem drop built on BY_MultiItem. Its copies keep their random scatter, because SubPropInit
 * does nothing, and the base hides their shadow. At MoveTarget each object pops, flies to the aim
 * position and shrinks, and CallBack_tw reports the pick-up once for the whole group.
 */
using UnityEngine;
using PokerCommon.Util;
using Happy_BuYus.Util;
using DG.Tweening;
using Happy_BuYu.GlobalVO;

namespace Happy_BuYu.Game
{
    public class BY_RedGem : BY_MultiItem
    {
        public BY_RedGem()
        { }

        public override void SetDropPropInfo(PropGeneralInfo generalInfo, Vector3 vAimPos, GameObject parent)
        {
            base.SetDropPropInfo(generalInfo, vAimPos, parent);
            m_propFlayType = BY_GameGlobalParam.PropFlayClassType.RED_GEM_FLAY;
        }
        protected override void SubPropInit(GameObject subDropPropObj)
        {
        }
        protected override void AddShowTween()
        {
            SubPropInit(m_dropPropObj);

        }

        /// <summary>
        /// Adds nothing to the base, which runs SubMoveTarget on every copy and then the main
        /// object.
        /// </summary>
        public override void MoveTarget(float fAddDelay)
        {
            base.MoveTarget(fAddDelay);
        }

        protected override void SubMoveTarget(float fAddDelay, GameObject subDropPropObj)
        {
            // Each object gets its own random start, so the group does not move in step. With
            // delay 0.1 and fAddDelay 0.5, the grow to 1.2 runs from 0.1 to 0.4 seconds, while
            // flight and the shrink to 0.5 begin at 0.9 seconds.
            float delay = Random.Range(0.0f, 0.3f);
            //几个不同的时间间隔增大然后缩小
            DoTweenTools.DOLocalScale(subDropPropObj, Vector3.one * 1.2f, 0.3f, delay, Ease.Linear, null);
            BY_GoldFly.UseBy_GoldFly(subDropPropObj, m_vAimPos, 0.3f + delay + fAddDelay, 0, 35f, 1, CallBack_tw);
            DoTweenTools.DOLocalScale(subDropPropObj, Vector3.one * 0.5f, 0.8f, 0.3f + delay + fAddDelay, Ease.Linear, null);

        }

        private void CallBack_tw(GameObject obj)
        {
            // Only the first object to arrive reports; later callbacks return here.
            if (m_bIsAlreadyCallBack)
            {
                return;
            }
            m_bIsAlreadyCallBack = true;

            InsideMsgUtil.SendInsideMsg(ITEM_REACH_TARGET, new object[] { m_iPropId, m_iPropNum, m_iPos }, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
            if (m_bSelf)
            {
                HandleOtherTweenCallBack(null);
            }
            //方法1，金币飞到指定的俯视上,查找是否有对应的OPerationPaenl是否有要跳转的对象 召唤1号方案
            if (!BY_OperationPanel.instance.PropFlyToCountEff(m_iPropId))
            {
                BY_UIMediator.Instance.m_dropPanel.Eff_DropGet(this);
            }
            // Hands over to the delayed destroy of BY_MultiItem.
            Destroy();
        }
    }
}
