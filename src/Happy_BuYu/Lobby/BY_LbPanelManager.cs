/*
 * Lobby panel manager that offers entry points for the show sequence, entering a game, button
 * presses and wiring of mediators and components. Every method body is empty, so calls have no
 * effect.
 */
using PokerCommon.MsgIntercept.Interface;

using System.Collections.Generic;

using UnityEngine;

namespace Happy_BuYu.Lobby {
    public class BY_LbPanelManager {

        #region constructor

        public BY_LbPanelManager() {

        }

        #endregion


        #region -- Handle click event

        /// <summary>
        /// These are the kinds of lobby button press; CLICK_MIN and CLICK_MAX sit at the two ends
        /// of the list, around the button kinds.
        /// </summary>
        public enum LBPressType {
            CLICK_MIN,
            CLICK_SIGN,
            CLICK_PACK,
            CLICK_RESEARCH,
            CLICK_SHOP,
            CLICK_NOBEL,
            CLICK_EXCHANGE,
            CLICK_NOTICE,
            CLICK_MONEY,
            CLICK_ICON,
            CLICK_INFULL,
            CLICK_FIRST_CHARGE,
            CLICK_DOUBLE_PACKAGE,
            CLICK_MAX,
        }

        public void BeforeShow() {

        }

        public void StartShow() {

        }

        public void StartEnterGame() {

        }

        public void HandleClickPanel(LBPressType panel) {

        }

        /// <summary>
        /// Takes the lists of mediators and components as arguments, but its body is empty, so it
        /// stores nothing from them.
        /// </summary>
        public void InitPanelReference(List<IGameLogicMediator> lisMediators, List<Component> lisComponents) {
            
        }

        #endregion
    }
}
