/*
 * Runs a support card dropped in the teaching scene. Setup raises the local player's support count
 * and posts an add-card message. Picking the card up credits the prop to the teaching player and
 * flies it to its target. Destroy takes the count back down. A click counts only on the local
 * player's own card, and only while it waits for a click. While support is active, cards with prop
 * ids 365 and 368 cannot be picked up. When the fly tween ends on the local seat, the prop is
 * either used at once or opens the aim panel, depending on its id.
 */
#region

using System.Collections;
using Happy_BuYu.Game;
using UnityEngine;
using PokerCommon.Music;
using PokerCommon.Util;

#endregion

namespace Happy_BuYu.NewComerTeach
{
    public class Teach_Card : Teach_Item
    {
        public const string ADD_CARD = "addCard";
        public const string REMOVE_CARD = "removeCard";

        /// <summary>
        /// Taken from the drop info's extra data and only stored here.
        /// </summary>
        private int m_iPower;

        public Teach_Card ()
        {
        }

        public override void SetDropPropInfo( PropGeneralInfo generalInfo, Vector3 vAimPos, GameObject parent )
        {
            // Fetched before the base call, but used only when the card belongs to the local
            // player.
            var player = GDUtil.myPlay as BY_GamePlayerNode;
            m_iPower = generalInfo.m_iExtraData;
            base.SetDropPropInfo( generalInfo, vAimPos, parent );

            m_propFlayType = BY_GameGlobalParam.PropFlayClassType.CARD_FLAY;

            // Cards of other seats get only the base setup and the flight type. The support count
            // and the add-card message are for the local player only, which matches the decrement
            // in Destroy.
            if( ! m_bSelf )
            {
                return;
            }

            player.ChangeSupportNum( 1 );
            // The add-card notice carries this prop id and the fish child key from the global
            // params.
            InsideMsgUtil.SendInsideMsg( ADD_CARD, m_iPropId, ( GDUtil.globalParams as BY_GameGlobalParam ).m_strFishChildKey );
        }

        protected override string GetEffectKey()
        {
            return "Game/uieffect/prefab/effect_zhiyuan_card_tixing";
        }

        /// <summary>
        /// The local player's cards and other seats' cards load different prefabs from the object
        /// pool.
        /// </summary>
        protected override string GetKey()
        {
            if( m_bSelf )
            {
                return "Game/item/prefab/card";
            }
            else
            {
                return "Game/item/prefab/card_2";
            }
        }

        // 移动到目标 
        public override void MoveTarget( float fAddDelay )
        {
            base.MoveTarget( fAddDelay );
            MusicManage.PlayMusicByNum( "by_com_giveprop", -1 );
        }

        public override void PickUp( GameObject go )
        {
            if( ! m_bSelf )
            {
                return;
            }

            // 如果不是等待点击状态
            if( m_iDropPropStatus != PROP_STATUS.PROP_WAIT_CLICK )
            {
                return;
            }

            // 如果对象不是本对象
            if( m_dropPropObj != go )
            {
                return;
            }

            var p = Teach_PlayerNode.m_instance;

            // While support is active, a further card with id 365 or 368 stays on screen and
            // cannot be collected; other ids still go through.
            if( p.m_bSupport )
            {
                if( m_iPropId == 365 ||
                    m_iPropId == 368 )
                {
                    return;
                }
            }

            // 等待玩家点击状态
            m_iDropPropStatus = PROP_STATUS.PROP_MOVE_TARGET;
            m_goLight.SetActive( false );

            // The move-target state is set first, so a second click fails the state check above.
            // The card then flies off, and the prop is credited at once, before the tween
            // finishes.
            MoveTarget( 0 );
            HandleLogicItem( go );

            // Ids 365 and 368 turn on support and lock the bet. That makes the guard above reject
            // later cards with those ids.
            switch( m_iPropId )
            {
                case 365:
                case 368:
                    p.m_bSupport = true;
                    p.m_bLockBet = true;
                    break;
            }
        }

        protected override void HandleOtherTweenCallBack( Hashtable hashParam )
        {
            //如果本人
            if( m_iPos == GDUtil.myPlay.m_iTableNumExtra )
            {
                // Only runs when the tween ended on the local seat; other seats get nothing here.
                var p = Teach_PlayerNode.m_instance;

                // Ids 369, 305 to 308 and 361 are used right away. Ids 365 and 368 open the aim
                // panel instead. Any other id does nothing here.
                switch( m_iPropId )
                {
                    case 369:
                    case 305:
                    case 306:
                    case 307:
                    case 308:
                    case 361:
                        p.UseProp( m_iPropId );
                        break;
                    case 365:
                    case 368:
                        GlobalVO.UIManager.OpenUI( GlobalVO.UI_Id.UIId_FishScene_NbombAim );
                        break;
                }
            }
        }

        protected override void HandleLogicItem( GameObject go )
        {
            var p = Teach_PlayerNode.m_instance;
            var params_ = GDUtil.globalParams as BY_GameGlobalParam;

            var propDes =
                GlobalVO.BY_PropManage.GetPropDes( m_iPropId ).GetPropName();
            string strContext;

            strContext = propDes;

            // Credits m_iPropNum units of this prop id to the teaching player, passing 0 as the
            // third argument.
            p.AddProp( m_iPropId, m_iPropNum, 0 );
        }

        public override void Destroy()
        {
            // Balances the +1 that SetDropPropInfo made for the local player's cards, before the
            // base returns the object to the pool.
            if( m_bSelf )
            {
                Teach_PlayerNode.m_instance.ChangeSupportNum( -1 );
            }

            base.Destroy();
        }
    }
}
