/*
 * Shows a one-time prompt when the player first catches a red-packet fish. ShowUI closes the panel
 * at once when the current cannon bet is at or below
 * BY_GlobalData.openFirstKillRedPacketFishUI_paobei. Otherwise it marks the prompt as shown in
 * PlayerPrefs under a per-user key, fills its texts and reveals the panel. The enter button closes
 * it and shows the award pool's faction button. The static self is set in Awake and cleared in
 * DestroyUI.
 */
using UnityEngine;
using PokerCommon.Music;
using PokerCommon.Util;
using Happy_BuYu.Game;
using Happy_BuYu.UITool;
using Happy_BuYu.GlobalVO;

namespace Happy_BuYu.Lobby
{
    ////////////////////////////////////////////////////////////////////////////////////
    /// UI: UI_FirstKillRedPacketFish    
    ///玩家首次捕获可获取红包的鱼时提示
    ///////////////////////////////////////////////////////////////////////////////////
    public class UI_FirstKillRedPacketFish : BY_BasePanel
    {
        //以用户id为关键字，弹出提示只弹一次
        public const string firstKillRedPacketFish = "FirstKillRedPacketFish_UI";

        public static UI_FirstKillRedPacketFish self;
        //领取按钮
        public UIButton BtnPresent;
        public UIButton btn_enter;
        //标题
        public UILabel title_lab;
        public UILabel goods_des_lab;
        public UILabel goods_des_lab2;
        public UISprite spr_font_enter;
        public UISprite select_prop_spr;
        public UI_FirstKillRedPacketFish()
        {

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

            Happy_BuYu.Game.BY_GamePlayerNode seft = GDUtil.myPlay as BY_GamePlayerNode;
            // Returning here skips the PlayerPrefs flag below, so a catch at a low bet does not
            // use up the one-time prompt.
            if (seft.GetCurBetValue() <= BY_GlobalData.openFirstKillRedPacketFishUI_paobei)
            {
                FishSceneOpenSpecialUI.CloseUI(Num);
                HideUI();
                return;
            }

            PlayUIOpenVClose(0);

            //弹出一次就记录已经弹出
            PlayerPrefs.SetString(firstKillRedPacketFish + BY_GlobalData.Instance.m_iUserId, "1");
            PlayerPrefs.Save();

            title_lab.text = TextLib.GetText("alert_370");
            goods_des_lab.text = TextLib.GetText("alert_371");
            goods_des_lab2.text = TextLib.GetText("alert_372");

            PicLib.SetUISpriteByNum(select_prop_spr, "by_jlhb_hb", false, 0, 0);

            LabReadMoreFormLib();

            gameObject.SetActive(true);
        }


        /// <summary>
        /// 设置按钮点击响应
        /// </summary>
        /// <param name="go"></param>
        protected override void OnClick(GameObject go)
        {
            CPrint.printString("click" + go.name);
            if (go == btn_enter.gameObject)
            {
                // Closes through FishSceneOpenSpecialUI before destroying, the same way the
                // low-bet path in ShowUI does.
                FishSceneOpenSpecialUI.CloseUI(Num);
                DestroyUI();
                Happy_BuYu.Game.BY_UIMediator.Instance.m_awardPoolPanel.ShowBtn_Faction(true);
            }
        }
        void LabReadMoreFormLib()
        {
            if (!isReadFromLib)
            {
                return;
            }

            GameTools.SetPicUISprite(spr_font_enter, "by_tk_btn_ok", true);
        }
    }
}
