/*
 * Single-object special drop: after the base setup it sets the SPE_FLAY_NORAML fly type and
 * returns a fixed prefab path as its effect key.
 */
using UnityEngine;
using PokerCommon.Util;
using Happy_BuYus.Util;
using DG.Tweening;
using Happy_BuYu.GlobalVO;
namespace Happy_BuYu.Game{
    public class BY_SpeItem : BY_Item
    {
        public BY_SpeItem()
        {
        }
        public override void SetDropPropInfo(PropGeneralInfo generalInfo, Vector3 vAimPos, GameObject parent)
        {
            base.SetDropPropInfo(generalInfo, vAimPos, parent);
            m_propFlayType = BY_GameGlobalParam.PropFlayClassType.SPE_FLAY_NORAML;
        }
        protected override string GetEffectKey()
        {
            return "Game/uieffect/prefab/effect_zhiyuan_card_tixing";
        }
    }
}
