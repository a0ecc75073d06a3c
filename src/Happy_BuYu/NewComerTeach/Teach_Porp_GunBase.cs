/*
 * Gun-base drops reuse the multi-item burst but give each object its own entry animation. The
 * first three initialised objects are pinned to fixed offsets instead of random ones. Each starts
 * at scale 0.1 with a vertical punch and grows by m_globalGunBaseScale. All objects then fly to
 * the aim point after a one-second delay.
 */
using UnityEngine;
using System.Collections;
using Happy_BuYu.Game;
namespace Happy_BuYu.NewComerTeach
{
    public class Teach_Porp_GunBase : Teach_MultiItem
    {

        private int m_iCurInitIndex;
        public override void SetDropPropInfo(PropGeneralInfo generalInfo, Vector3 vAimPos,GameObject parent)
        {
            // Reset before the base call, because the base loop calls SubPropInit for each extra
            // and this counter picks the layout in call order.
            m_iCurInitIndex = 0;
            base.SetDropPropInfo(generalInfo, vAimPos, parent);
            m_propFlayType = BY_GameGlobalParam.PropFlayClassType.GUN_BASE_FLAY;
        }

        protected override void SubPropInit(GameObject subDropPropObj)
        {
            // Index 0 sits on the appear point, 1 at +60,+60 and 2 at -60,-60; later indexes keep
            // the random offset set by the caller.
            if (m_iCurInitIndex == 0)
            {
                subDropPropObj.transform.localPosition = m_vAppearPos ;
            }
            else if (m_iCurInitIndex == 1)
            {
                subDropPropObj.transform.localPosition = m_vAppearPos  +new Vector3(60,60,0);
            }
            else if (m_iCurInitIndex == 2)
            {
                subDropPropObj.transform.localPosition = m_vAppearPos +new Vector3(-60,-60,0);
            }
            subDropPropObj.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);

            Hashtable paramsHt = new Hashtable();

            //出现抖动震动
            paramsHt.Add("amount", new Vector3(0f, 0.2f, 0));
            paramsHt.Add("time", 3.0f);
            paramsHt.Add("easetype", iTween.EaseType.linear);
            iTween.PunchPosition(subDropPropObj, paramsHt);



            paramsHt = new Hashtable();
            paramsHt.Add("amount", m_globalGunBaseScale);
            paramsHt.Add("time", 0.2f);
            // ScaleAdd adds m_globalGunBaseScale to the 0.1 start scale over 0.2 seconds.
            iTween.ScaleAdd(subDropPropObj, paramsHt);

            m_iCurInitIndex += 1;
        }
        protected override void AddShowTween()
        {
            SubPropInit(m_dropPropObj);
        }
        protected override void SubMoveTarget(float fAddDelay, GameObject subDropPropObj)
        {
            Hashtable paramsHt = null;

            paramsHt = new Hashtable();
            paramsHt.Add("position", m_vAimPos);
            paramsHt.Add("time", 0.8f);
            paramsHt.Add("islocal", true);
            // The 1-second delay plus fAddDelay gives the entry punch and scale-up time to play
            // before the flight.
            paramsHt.Add("delay", 1 + fAddDelay);
            paramsHt.Add("easetype", iTween.EaseType.easeInBack);
            iTween.MoveTo(subDropPropObj, paramsHt);

            paramsHt = new Hashtable();
            // Shrinks to 0.5 while flying.
            paramsHt.Add("scale", Vector3.one * 1.5f / 3);
            paramsHt.Add("time", 0.8f);
            paramsHt.Add("delay", 1 + fAddDelay);
            paramsHt.Add("easetype", iTween.EaseType.linear);
            // Only the main object carries the completion callback, so it fires once per drop.
            if (subDropPropObj == m_dropPropObj)
                paramsHt.Add("myoncomplete", this);
            iTween.ScaleTo(subDropPropObj, paramsHt);
        }
    }
}
