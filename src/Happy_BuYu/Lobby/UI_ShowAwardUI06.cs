/*
 * Shows a one-off reward notice with a fixed background and text. LoadUI opens it hidden, and
 * ShowUI displays it later. Clicks on the gain button or the collision area are ignored for the
 * first second. After that they close the notice and, if the new-task panel is visible, advance it
 * to its next task.
 */
using UnityEngine;
using Happy_BuYu;
using Happy_BuYu.UITool;

namespace Happy_BuYu.Lobby
{
    public class UI_ShowAwardUI06 : BY_BasePanel
    {
        private const string TAG = "UI_ShowAwardUI06 ";
        public static UI_ShowAwardUI06 self = null;

        public UIButton gain_btn;
        public UISprite spr_bg;
        public UILabel lab_info;
        private GameObject collision;
        private bool isOnClick = false;
        public UISprite spr_qhlb_libpic, spr_ok_libpic;

        /// <summary>
        /// Opens the panel through the UI manager and hides it at once. self is assigned in Awake,
        /// so the open call must have woken the panel before the next line runs.
        /// </summary>
        public static void LoadUI()
        {
            GlobalVO.UIManager.OpenUI(GlobalVO.UI_Id.UIId_Lb_ShowAwardUI06, 1);
            self.gameObject.SetActive(false);
        }

        public override void Awake()
        {
            self = this;

            base.Awake();
        }

        public override void HideUI()
        {
            base.HideUI();
            gameObject.SetActive(false);
        }

        public override void DestroyUI()
        {
            base.DestroyUI();
            self = null;
        }

        public override void ShowUI(object objEx)
        {
            base.ShowUI(objEx);

            // Setup runs only when ShowUI gets a null parameter; any other value leaves the panel
            // as it was.
            if(objEx != null)
            {
                return;
            }

            collision = transform.FindChild("collision").gameObject;
            AddClick(collision);

            GameTools.SetPicUISprite(spr_bg, "by_xsrw_jszjf");
            lab_info.text = TextLib.GetText("alert_590");
            LabReadMoreFormLib();

            // Clicks stay blocked until SetOnClick runs one second later through Invoke.
            isOnClick = false;
            gameObject.SetActive(true);
            PlayUIOpenVClose(0);

            Invoke("SetOnClick", 1F);
        }

        private void SetOnClick()
        {
            isOnClick = true;
        }

        protected override void OnClick(GameObject go)
        {
            if (go == gain_btn.gameObject || go == collision)
            {
                if(!isOnClick)
                {
                    return;
                }
                // Closing deactivates the object directly rather than going through HideUI.
                if (UI_NewTask.self != null && UI_NewTask.self.gameObject.activeSelf)
                {
                    gameObject.SetActive(false);
                    UI_NewTask.self.EnterIntoNextTask(true);
                } else
                {
                    gameObject.SetActive(false);
                }

            }
        }

        /// <summary>
        /// 标签读取文件中
        /// </summary>
        private void LabReadMoreFormLib()
        {
            // When isReadFromLib is set, the title and button sprites are replaced with named
            // library pictures.
            if(!isReadFromLib) return;

            GameTools.SetPicUISprite(spr_qhlb_libpic, "by_gxnhd");
            GameTools.SetPicUISprite(spr_ok_libpic, "zs_ui_21");
        }
    }
}
