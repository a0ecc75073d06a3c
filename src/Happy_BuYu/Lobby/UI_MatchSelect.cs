/*
 * Runs a lobby panel with four activity buttons, of which only the first can be selected and
 * entered. ShowUI resets the stored selection to -1 and then selects index 0, which moves the
 * shared highlight sprite under the first button and shows only its info sprite. Clicking buttons
 * two to four posts an inside message with localized text and leaves the selection unchanged.
 * Enter works only while index 0 is selected: it sends the scene panel to room 3 and hides this
 * panel. Close hides the panel and returns to mode selection.
 */
namespace Happy_BuYu.Lobby
{
    using Happy_BuYu.GlobalVO;
    using Happy_BuYu.UITool;
    using PokerCommon.Util;
    using UnityEngine;

    public class UI_MatchSelect : BY_BasePanel
    {
        private const string TAG = "UI_MatchSelect ";
        private const string pfbName = "UI_MatchSelect";
        /// <summary>
        /// Set in Awake and cleared in DestroyUI, so it is null whenever no panel instance exists.
        /// </summary>
        public static UI_MatchSelect self;
        public UIButton btn_Activity1;
        public UIButton btn_Activity2;
        public UIButton btn_Activity3;
        public UIButton btn_Activity4;
        /// <summary>
        /// One highlight sprite shared by all four buttons; selecting an activity re-parents it
        /// under that button rather than toggling separate sprites.
        /// </summary>
        public UISprite spr_ActivityBtnSelected;
        public UISprite spr_ActivityInfo1;
        public UISprite spr_ActivityInfo2;
        public UISprite spr_ActivityInfo3;
        public UISprite spr_ActivityInfo4;
        public UIButton btn_Close;
        public UIButton btn_Enter;
        /// <summary>
        /// Holds 0 to 3 for the selected activity, or -1 right after ShowUI so that the next
        /// selection always repaints.
        /// </summary>
        private int index_ActivitySelected;

        public override void Awake()
        {
            self = this;
            base.Awake();
        }

        protected override void OnClick(GameObject go)
        {
            // Each button is compared in turn with the clicked object; a click matching none of
            // them does nothing.
            if (go == this.btn_Close.gameObject)
            {
                UIManager.HideUI( base.Num);
                UI_ModeSelect.BackToModeSelect();
            }
            else if (go == this.btn_Activity1.gameObject)
            {
                this.Logic_ClickActivityBtn(0);
            }
            else if (go == this.btn_Activity2.gameObject)
            {
                // Buttons two to four only post the message and never call Logic_ClickActivityBtn,
                // so the selection stays at index 0.
                InsideMsgUtil.SendInsideMsg("-206", TextLib.GetText("alert_161"));
            }
            else if (go == this.btn_Activity3.gameObject)
            {
                InsideMsgUtil.SendInsideMsg("-206", TextLib.GetText("alert_161"));
            }
            else if (go == this.btn_Activity4.gameObject)
            {
                InsideMsgUtil.SendInsideMsg("-206", TextLib.GetText("alert_161"));
            }
            else if ((go == this.btn_Enter.gameObject) && (this.index_ActivitySelected == 0))
            {
                BY_LbChooseScenePanel.self.GotoRoom(3);
                UIManager.HideUI( base.Num);
            }
        }

        public override void HideUI()
        {
            base.HideUI();
        }

        public override void DestroyUI()
        {
            base.DestroyUI();
            // The static handle is cleared after the base teardown, so other code cannot reach a
            // destroyed panel through it.
            self = null;
        }

        public override void ShowUI(object objEx)
        {
            base.ShowUI(objEx);
            // Without the -1 reset, a panel reshown with index already 0 would fail the equality
            // check below, and the highlight and info sprites would keep whatever state they had.
            this.index_ActivitySelected = -1;
            this.Logic_ClickActivityBtn(0);
        }

        /// <summary>
        /// Returns at once when the index is already selected. Otherwise it stores the index, moves
        /// the highlight under the matching button and activates only that button's info sprite. An
        /// index outside 0 to 3 is stored, but no visuals change.
        /// </summary>
        private void Logic_ClickActivityBtn(int index)
        {
            if (index != this.index_ActivitySelected)
            {
                this.index_ActivitySelected = index;
                if (index == 0)
                {
                    this.spr_ActivityBtnSelected.transform.parent = this.btn_Activity1.transform;
                    // The offset is set after re-parenting because localPosition is relative to
                    // the new parent button. For example, it sits 1 unit left and 5 down of the
                    // button's origin.
                    this.spr_ActivityBtnSelected.transform.localPosition = new Vector3(-1f, -5f, 0f);
                    this.spr_ActivityInfo1.gameObject.SetActive(true);
                    this.spr_ActivityInfo2.gameObject.SetActive(false);
                    this.spr_ActivityInfo3.gameObject.SetActive(false);
                    this.spr_ActivityInfo4.gameObject.SetActive(false);
                }
                else if (index == 1)
                {
                    this.spr_ActivityBtnSelected.transform.parent = this.btn_Activity2.transform;
                    this.spr_ActivityBtnSelected.transform.localPosition = new Vector3(-1f, -5f, 0f);
                    this.spr_ActivityInfo1.gameObject.SetActive(false);
                    this.spr_ActivityInfo2.gameObject.SetActive(true);
                    this.spr_ActivityInfo3.gameObject.SetActive(false);
                    this.spr_ActivityInfo4.gameObject.SetActive(false);
                }
                else if (index == 2)
                {
                    this.spr_ActivityBtnSelected.transform.parent = this.btn_Activity3.transform;
                    this.spr_ActivityBtnSelected.transform.localPosition = new Vector3(-1f, -5f, 0f);
                    this.spr_ActivityInfo1.gameObject.SetActive(false);
                    this.spr_ActivityInfo2.gameObject.SetActive(false);
                    this.spr_ActivityInfo3.gameObject.SetActive(true);
                    this.spr_ActivityInfo4.gameObject.SetActive(false);
                }
                else if (index == 3)
                {
                    this.spr_ActivityBtnSelected.transform.parent = this.btn_Activity4.transform;
                    this.spr_ActivityBtnSelected.transform.localPosition = new Vector3(-1f, -5f, 0f);
                    this.spr_ActivityInfo1.gameObject.SetActive(false);
                    this.spr_ActivityInfo2.gameObject.SetActive(false);
                    this.spr_ActivityInfo3.gameObject.SetActive(false);
                    this.spr_ActivityInfo4.gameObject.SetActive(true);
                }
            }
        }
    }
}
