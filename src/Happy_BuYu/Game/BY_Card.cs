/*
 * Handles card-type drop props. When a card lands for the local player, it raises the player's
 * support count and sends an add-card inside message; destroying the card reverses both. Picking a
 * card up shows its name, adds it to the player's props and starts its flight. When the flight
 * ends for the local seat, some ids are used at once, while ids 365 and 368 open an aiming UI.
 * While the player's support flag is set, those two ids refuse pick-up.
 */
using UnityEngine;
using System.Collections;
using PokerCommon.Util;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Game;

namespace Happy_BuYu.Game
{
    public class BY_Card : BY_Item
    {
        public const string ADD_CARD = "addCard";
        public const string REMOVE_CARD = "removeCard";
        int m_iPower = 0;
        public BY_Card()
        {

        }

        /// <summary>
        /// The extra data is stored before the base call. The ownership test comes after it because
        /// BY_PropBase.SetDropPropInfo is where m_bSelf is filled from the seat.
        /// </summary>
        public override void SetDropPropInfo(PropGeneralInfo generalInfo, Vector3 vAimPos, GameObject parent)
        {
            BY_GamePlayerNode myPlay = GDUtil.myPlay as BY_GamePlayerNode;
            m_iPower = generalInfo.m_iExtraData;
            base.SetDropPropInfo(generalInfo, vAimPos, parent);
            m_propFlayType = BY_GameGlobalParam.PropFlayClassType.CARD_FLAY;
            if (!m_bSelf)
            {
                return;
            }
            // Balanced by ChangeSupportNum(-1) in Destroy, so each owner's card adds exactly one
            // while it lives.
            myPlay.ChangeSupportNum(1);
            PokerCommon.Util.InsideMsgUtil.SendInsideMsg(ADD_CARD, m_iPropId, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
        }

        protected override string GetEffectKey()
        {
            return "Game/uieffect/prefab/effect_zhiyuan_card_tixing";
        }

        protected override string GetKey()
        {
            if (m_bSelf)
            {
                return "Game/item/prefab/card";
            }
            return "Game/item/prefab/card_2";
        }

        public override void MoveTarget(float fAddDelay)
        {
            base.MoveTarget(fAddDelay);
            PokerCommon.Music.MusicManage.PlayMusicByNum("by_com_giveprop", -1);
        }


        /// <summary>
        /// Acts only on the owner's card, only in PROP_WAIT_CLICK, and only when go is this card's
        /// own object. BY_PropContain.PropClick offers every click to every prop, so this object
        /// test picks out the clicked one.
        /// </summary>
        public override void PickUp(GameObject go)
        {
            if (!m_bSelf)
                return;
            if (m_iDropPropStatus != PROP_STATUS.PROP_WAIT_CLICK)
                return;
            if (m_dropPropObj != go)
                return;
            BY_GamePlayerNode myPlay = GDUtil.myPlay as BY_GamePlayerNode;
            if (myPlay.m_bSupport)
            {
                // With support already on, ids 365 and 368 show a tip 30 units above the card and
                // stay waiting.
                if (m_iPropId == 365 || m_iPropId == 368)
                {
                    PokerCommon.Util.InsideMsgUtil.SendInsideMsg("subTipsShow", new object[] { TextLib.GetText("alert_001"), go.transform.localPosition + new Vector3(0, 30, 0) }, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
                    return;
                }
            }
            // Leaving PROP_WAIT_CLICK first means a second click or the auto-pick sweep cannot
            // pick this card again.
            m_iDropPropStatus = PROP_STATUS.PROP_MOVE_TARGET;
            m_goLight.SetActive(false);
            MoveTarget(0);
            HandleLogicItem(go);
            // Picking up 365 or 368 turns support on and locks betting, so the next such card is
            // refused by the check above.
            switch (m_iPropId)
            {
                case 365:
                case 368:
                    myPlay.m_bSupport = true;
                    myPlay.m_bLockBet = true;
                    break;
            }
        }

        protected override void HandleOtherTweenCallBack(Hashtable hashParam)
        {
            // Only the local seat applies the card; other seats just end the flight.
            if (m_iPos == GDUtil.myPlay.m_iTableNumExtra)
            {
                BY_GamePlayerNode player = GDUtil.myPlay as BY_GamePlayerNode;
                switch (m_iPropId)
                {
                    case 369: case 305: case 306: case 307: case 308: case 361:
                        player.UseProp(m_iPropId);
                        break;
                    case 365: case 368:
                        UIManager.OpenUI(UI_Id.UIId_FishScene_NbombAim, null, 0f, 0f);
                        break;
                }
            }
        }

        protected override void HandleLogicItem(GameObject go)
        {
            BY_GamePlayerNode myPlay = GDUtil.myPlay as BY_GamePlayerNode;
            BY_GameGlobalParam globalParam = GDUtil.globalParams as BY_GameGlobalParam;
            string sName = BY_PropManage.GetPropDes(m_iPropId).GetPropName();
            string ss = sName;
            PokerCommon.Util.InsideMsgUtil.SendInsideMsg("subTipsShow", new object[] { ss, go.transform.localPosition + new Vector3(0, 30, 0) }, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
            myPlay.AddProp(m_iPropId, m_iPropNum, 0, 0);
        }

        public override void Destroy()
        {
            // Base Destroy clears m_bSelf, so a second Destroy call skips this block and the
            // support count is not lowered twice.
            if (m_bSelf)
            {
                (GDUtil.myPlay as BY_GamePlayerNode).ChangeSupportNum(-1);
                PokerCommon.Util.InsideMsgUtil.SendInsideMsg(REMOVE_CARD, m_iPropId, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
            }
            base.Destroy();
        }
    }

}
