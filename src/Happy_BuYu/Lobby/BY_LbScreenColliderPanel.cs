/*
 * Shows a blocking panel under the id "-104" that can close itself after a timeout. OpenUI passes
 * a lock time and a mask flag; ShowUI turns a positive lock time into an end time measured from
 * Time.time and shows or hides the mask sprite. Update hides the panel once that time passes and,
 * outside the lobby state, shows the circle sprite once the remaining time falls to 18 seconds or
 * less. HideUI hides the sprites and resets the end time to 0, which stops the Update checks.
 * IsShowScreenCollider returns false only for message type 105.
 */
using UnityEngine;
using Happy_BuYu.UITool;
using Happy_BuYu.GlobalVO;
using PokerCommon.Music;


namespace Happy_BuYu.Lobby
{
    /// <summary>
    /// 厅规则信息模块
    /// </summary>
    public class BY_LbScreenColliderPanel : BY_BasePanel
    {
        private const string TAG = "BY_LbScreenColliderPanel ";
        private const string pfbName = "BY_LbScreenColliderPanel";
        public const float default_LockTime = 28;

        public static BY_LbScreenColliderPanel self;

        public UISprite SpriteBg;
        public UISprite mask;
        public UISprite circle_spr;

        /// <summary>
        /// Absolute Time.time at which the panel hides itself; 0 means no timeout is running.
        /// </summary>
        private float endTime_LockScreen;//锁屏截止时间

        public override void Awake()
        {
            self = this;
            base.Awake();
        }

        private void Update()
        {
            if (endTime_LockScreen > 0)
            {
                if (endTime_LockScreen <= Time.time)
                {
                    UIManager.HideUI("-104");
                }
                else if (BY_GlobalData.GetGameState() != STATE.LOBBY)
                {
                    // The threshold is default_LockTime - 10 = 18 s remaining, so a 28 s lock
                    // shows the circle after 10 s and a 20 s lock after 2 s.
                    if (endTime_LockScreen - Time.time <= default_LockTime-10)
                    {
                        circle_spr.gameObject.SetActive(true);
                    }
                }
            }
        }
        
        protected override void OnClick(GameObject go)
        {
            if (CPrint.isPrint)
            {
                Debug.Log(TAG + "OnClick() go=" + go.name);
            }
        }

        public override void HideUI()
        {
            base.HideUI();
            SpriteBg.gameObject.SetActive(false);
            mask.gameObject.SetActive(false);
            circle_spr.gameObject.SetActive(false);
            endTime_LockScreen = 0;
        }

        public override void DestroyUI()
        {
            base.DestroyUI();
            self = null;
        }

        public override void ShowUI(object objEx)
        {
            // With null objEx the defaults give no timeout and no mask.
            float lockScreenTime = -1;
            bool isShowMask = false;
            if (objEx != null)
            {
                object[] arrParam = (object[])objEx;
                lockScreenTime = (float)arrParam[0];
                isShowMask = (bool)arrParam[1];
            }

            // A zero or negative time leaves any end time already set unchanged.
            if (lockScreenTime>0)
            {
                endTime_LockScreen = Time.time + lockScreenTime;
            }

            if (mask != null)
            {
                mask.gameObject.SetActive(isShowMask);
            }

            base.ShowUI(objEx);
        }


        //打开此UI，传入锁屏时间
        public static void OpenUI(float lockTime = -1, bool isShowMask = false)
        {
            // The third slot is null; ShowUI reads only the first two.
            object[] arrParam = new object[3] { lockTime, isShowMask, null };
            UIManager.OpenUI("-104",
                "Common/ui/prefab/Lobby/BY_LbScreenColliderPanel",
                "Happy_BuYu.Lobby.BY_LbScreenColliderPanel", 
                "UI_Root/Camera_UI_Info/Anchor", "UI_Info", arrParam,0,0,1);
        }

        public static bool IsShowScreenCollider(short byMsgType)
        {
            switch (byMsgType)
            {
                case 105:
                    return false;
                default:
                    break;
            }

            return true;
        }
    }
}
