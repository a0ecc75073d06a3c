/*
 * Runs the panel for sending a friend request to another user. ShowUI takes a string array holding
 * the target's id and name, fills the name label and picks a random default message. OnClick
 * checks the typed message, runs the keyword mask over it and applies a time throttle. It then
 * records the id, sends the request and closes the panel. The static self and isSending fields are
 * shared with other code.
 */
#region

using System;
using Happy_BuYu.UITool;
using UnityEngine;

#endregion

namespace Happy_BuYu.Lobby
{
    //申请加好友界面
    public class UI_AQ_AddFriend : BY_BasePanel
    {
        private const string TAG = "UI_AQ_AddFriend ";
        /// <summary>
        /// Pool for randomMessage; the chosen text shows in lab_yanzheng and is sent when the input
        /// is left empty.
        /// </summary>
        public static string[] RANDOM_MESSAGES =
        {
            "加我为好友吧",
            "你的水族箱真赞",
            "你好厉害呀",
            "求加好友",
            "大神，求带！"
        };
        /// <summary>
        /// While true, OnClick returns before handling any button; ShowUI resets it to false each
        /// time the panel opens.
        /// </summary>
        public static bool isSending = false;
        /// <summary>
        /// Set in Awake and cleared in DestroyUI, so it is null whenever no instance exists.
        /// </summary>
        public static UI_AQ_AddFriend self;

        public UIButton btn_close;
        public UIInput yanzhenginput;

        public UIButton btn_add;
        public UIButton btn_changeText;
        public UILabel lab_name;

        public UILabel lab_yanzheng;
        private int userID;
        private string userName;


        public override void Awake()
        {
            self = this;
            base.Awake();
        }

        public override void Start()
        {
            base.Start();
        }

        protected override void OnClick(GameObject go)
        {
            CPrint.printString(TAG + "OnClick() go=" + go.name + ",isSending=" + isSending);
            if (isSending) return;
            if (go == btn_close.gameObject)
            {
                UI_Friend_SceondInfoUI.friend_Add = null;
                PlayUIOpenVClose(1, "Close");
            }
            else if (go == btn_add.gameObject)
            {
                //判断内容是否合法
                if (yanzhenginput.value.Contains("#") || yanzhenginput.value.Contains("|"))
                    BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_322"),
                        null, null, false, null, 10);
                else
                {
                    // A message containing '#' or '|' never reaches here; it only gets alert_322.
                    string rightValue = yanzhenginput.value;
                    //执行关键词库
                    rightValue = GlobalVO.BY_GlobalData.MaskWork(rightValue);
                    // If masking changed the text, the masked version replaces the input and
                    // nothing is sent, so the user must click add again.
                    if (rightValue != yanzhenginput.value)
                    {
                        BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_323"),
                            null, null, false, null, 10);
                        yanzhenginput.value = rightValue;
                    }
                    else
                    {
                        //如果是空的发送个默认值
                        if (rightValue.Equals(string.Empty)) rightValue = lab_yanzheng.text;
                        //判断是否经常发送相同名星申请加好友
                        if (GlobalVO.BY_GlobalData.GetServerTime() - UI_RoleInfo.time_SendAdd < 10*1000)
                        {
                            BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_356"),
                                null, null, false, null, 10);
                        }
                        else
                        {
                            // The target id is recorded before the request goes out.
                            Game.BY_PlaneInfoPanel.haveAddFriendIdList.Add(userID);
                            //发送加好友协议
                            UI_Friend.SendMsg_ApplyAddFriend(userID, rightValue, 0,
                                int.Parse(GlobalVO.BY_GlobalData.g_pid));

                            yanzhenginput.value = string.Empty;
                            PlayUIOpenVClose(1, "Close");
                        }
                    }
                }
            }
            else if (go == btn_changeText.gameObject)
            {
                lab_yanzheng.text = randomMessage();
            }
        }

        private void Close()
        {
            HideUI();
        }

        public override void HideUI()
        {
            base.HideUI();
            //清空输入框
            yanzhenginput.value = string.Empty;
        }

        public override void DestroyUI()
        {
            base.DestroyUI();
            self = null;
        }

        public override void ShowUI(object objEx)
        {
            base.ShowUI(objEx);
            isSending = false;
            lab_yanzheng.text = randomMessage();
            //获得数据
            var userInfo = (string[]) objEx;
            // objEx must be a string array with a parsable int at index 0 and the name at index 1,
            // or the cast or parse throws.
            userID = int.Parse(userInfo[0]);
            userName = userInfo[1];
            // Names over seven characters are cut, e.g. "abcdefghij" becomes "abcdefg...", before
            // masking and yellow colour tags.
            if (userName.Length > 7)
                userName = userName.Remove(7) + "...";
            lab_name.text = TextLib.GetText("alert_394",
                "[ffff00]" + GlobalVO.MaskWordNew.MaskWork(userName) + "[ffffff]");
            PlayUIOpenVClose(0, null);
        }

        public string randomMessage()
        {
            // Next excludes its upper bound, so the index runs from 0 to Length - 1.
            int index = Sdk.Tools.ran.Next(0, RANDOM_MESSAGES.Length);
            return RANDOM_MESSAGES[index];
        }
    }
}
