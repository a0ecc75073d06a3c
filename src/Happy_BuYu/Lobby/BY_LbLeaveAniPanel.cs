/*
 * Plays a leave animation: showing the panel makes the MaskHole on child "loading_heiquan" shrink,
 * and when the shrink ends it sends the inside message "msg104" with no payload. The static self
 * points at the live instance from Awake until DestroyUI clears it; clicks are only logged.
 */
using UnityEngine;
using ProtoBuf;
using PokerCommon.Util;
using Happy_BuYu.Lobby;
using Happy_BuYu.UITool;
using Happy_BuYu.GlobalVO;


namespace Happy_BuYu.Lobby
{
    public class BY_LbLeaveAniPanel : BY_BasePanel
    {
        private const string TAG = "BY_LbLeaveAniPanel ";
        private const string pfbName = "BY_LbLeaveAniPanel";

        public static BY_LbLeaveAniPanel self;
        private MaskHole maskHole;

        public override void Awake()
        {
            self = this;
            base.Awake();
            maskHole = gameObject.transform.Find("loading_heiquan").GetComponent<MaskHole>();
        }

        protected override void OnClick(GameObject go)
        {
            CPrint.printString(TAG + "OnClick() go=" + go.name);
        }

        public override void HideUI()
        {
            base.HideUI();
        }

        public override void DestroyUI()
        {
            base.DestroyUI();
            self = null;
        }

        public override void ShowUI(object objEx)
        {
            base.ShowUI(objEx);
            // End_Eff is the completion callback, so the message is sent only after the shrink
            // finishes.
            maskHole.Shrink(End_Eff);
        }
        private void End_Eff()
        {
            InsideMsgUtil.SendInsideMsg("msg104", null);
        }
    }
}
