/*
 * Red gems use the multi-item burst with no entry animation: SubPropInit is empty, so extras keep
 * their random scatter. Each gem then flies to the aim point and shrinks to half size. Every gem
 * draws its own extra delay, so they arrive one after another.
 */
using UnityEngine;
using System.Collections;
using Happy_BuYu.Game;

namespace Happy_BuYu.NewComerTeach
{
    public class Teach_RedGem : Teach_MultiItem
    {


        public override void SetDropPropInfo(PropGeneralInfo generalInfo, Vector3 vAimPos,GameObject parent)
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

        public override void MoveTarget(float fAddDelay)
        {
            base.MoveTarget(fAddDelay);

        }


        /// <summary>
        /// Called once per extra and once for the main object, each time with a fresh random delay.
        /// </summary>
        protected override void SubMoveTarget(float fAddDelay, GameObject subDropPropObj)
        {
            // The float Random.Range includes both ends, so the extra delay lies in 0..0.3 seconds
            // and the total start delay in 0.3..0.6 plus fAddDelay.
            float fAddDelayTime = UnityEngine.Random.Range(0, 0.3f);

            Hashtable paramsHt = null;

            paramsHt = new Hashtable();
            paramsHt.Add("position", m_vAimPos);
            paramsHt.Add("time", 0.8f);
            paramsHt.Add("islocal", true);
            paramsHt.Add("delay", 0.3f + fAddDelayTime + fAddDelay);
            paramsHt.Add("easetype", iTween.EaseType.easeInBack);
            iTween.MoveTo(subDropPropObj, paramsHt);

            paramsHt = new Hashtable();
            paramsHt.Add("scale", Vector3.one * 1.5f / 3);
            paramsHt.Add("time", 0.8f);
            paramsHt.Add("delay", 0.3f + fAddDelayTime + fAddDelay);
            paramsHt.Add("easetype", iTween.EaseType.linear);
            // Only the main gem gets the completion callback, so it fires once even though its
            // delay may not be the longest.
            if (subDropPropObj == m_dropPropObj)
                paramsHt.Add("myoncomplete", this);
            iTween.ScaleTo(subDropPropObj, paramsHt);
        }
    }
}
