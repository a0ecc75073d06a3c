/*
 * Confirmation panel for a caught fish that offers to share it, carrying the fish type and gun
 * counts from ShowUI to the UI_GameShare panel it opens. Closing without pressing share reports
 * the decline through UI_GameShare.HandleNotShare before the panel is destroyed.
 */
using UnityEngine;
using Happy_BuYu.UITool;
using Happy_BuYu.GlobalVO;


namespace Happy_BuYu.Lobby
{
    public class UI_ConfirmShare : BY_BasePanel
    {
        private const string TAG = "UI_ConfirmShare ";

        //--------------------------------
        private static UI_ConfirmShare self;

        //--------------------------------
        public UIButton btn_Close;
        public UIButton btn_Share;
        public UILabel messageContent;
        public UILabel lb_AwardTips;

        /// <summary>
        /// Reset in every ShowUI and set once share is pressed, so a later close skips the decline
        /// report.
        /// </summary>
        public bool isPressShare;

        //--------------------------------

        private int iDeadFishType;
        private int goldGunNum;
        private int silverGunNum;
        //--------------------------------

        public static UI_ConfirmShare GetInstance()
        {
            return self;
        }

        public override void Awake()
        {
            self = this;
            base.Awake();
        }

        public override void HideUI()
        {
            base.HideUI();
        }

        public override void DestroyUI()
        {
            base.DestroyUI();
        }

        public override void ShowUI(object objEx)
        {
            if (objEx == null)
            {
                return;
            }

            // objEx must be an int[] with at least three elements in this order: fish type, gold
            // gun count, silver gun count; a null argument returns before base.ShowUI runs.
            int[] tep = (int[])objEx;
            iDeadFishType = tep[0];
            goldGunNum = tep[1];
            silverGunNum = tep[2];
            isPressShare = false;

            messageContent.text = "恭喜你捕到了" + BY_FishProfiles.GetFishName(iDeadFishType);
            // At five or more shares today the award hint is hidden and isGetAward is left
            // unchanged; below five the hint shows and isGetAward is set to 1.
            if (BY_GlobalData.todayShareTimes >= 5)
            {
                lb_AwardTips.gameObject.SetActive(false);
            }
            else
            {
                lb_AwardTips.gameObject.SetActive(true);
                UI_GameShare.isGetAward = 1;
            }
            base.ShowUI(objEx);
        }

        protected override void OnClick(GameObject go)
        {
            if (go == btn_Close.gameObject)
            {
                if (!isPressShare)
                {
                    UI_GameShare.HandleNotShare(2);   //发送请求关闭分享净值界面
                }
                UIManager.DestroyUI(UI_Id.UIId_ConfirmShare);
            }
            else
                if (go == btn_Share.gameObject)
                {
                    // Only g_pid "1" or "2" can share; any other value shows an alert and leaves
                    // isPressShare false.
                    if (BY_GlobalData.g_pid == "" + 1 || BY_GlobalData.g_pid == "" + 2)
                    {
                        isPressShare = true;
                        lb_AwardTips.gameObject.SetActive(false);
                        // A leading 2 precedes the three values received in ShowUI, kept in their
                        // original order.
                        UIManager.OpenUI(UI_Id.UIId_GameShare, 
                            new int[] { 2, iDeadFishType, goldGunNum, silverGunNum });
                    }
                    else
                    {
                        BY_AlertPanel.m_instance.Display(TextLib.GetText("游客无法进行分享"), "", null, false, null, 5, null, false, BY_AlertPanel.ShowType.type_Common);
                        return;
                    }
                }
        }
    }
}
