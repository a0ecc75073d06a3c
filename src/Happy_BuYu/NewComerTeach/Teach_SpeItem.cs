/*
 * Special items behave as plain Teach_Items, but they file themselves under SPE_FLAY_NORAML for
 * pooling and use their own light-effect prefab.
 */
using UnityEngine;
using Happy_BuYu.Game;

namespace Happy_BuYu.NewComerTeach
{
    public class Teach_SpeItem : Teach_Item
    {
        public override void SetDropPropInfo(PropGeneralInfo generalInfo, Vector3 vAimPos,GameObject parent)
        {
            base.SetDropPropInfo(generalInfo, vAimPos, parent);
            // Set after the base call so this type, not the base one, keys the idle-pool list when
            // the item is recycled.
            m_propFlayType = BY_GameGlobalParam.PropFlayClassType.SPE_FLAY_NORAML;
        }


        protected override string GetEffectKey()
        {
            return "Game/uieffect/prefab/effect_zhiyuan_card_tixing";
        }
    }
}
