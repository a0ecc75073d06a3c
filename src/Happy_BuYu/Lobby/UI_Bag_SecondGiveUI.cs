/*
 * Lets the player gift a bag item, either to a typed user ID or to a friend picked elsewhere.
 * ShowUI takes the item ID and UUID from the current player node and shows either the ID-entry
 * root or the count root. It then sets the cap maxCount as the smallest of 99, a VIP-based
 * remaining quota and the amount held, and sets a starting count. Add, reduce and typed input
 * change the count and always write it back to both the label and the input. The give button
 * stores the target ID and count on the player node, requests the nickname and hides the panel, so
 * ShowUI must run before any click.
 */
using UnityEngine;
using System;


namespace Happy_BuYu.Lobby
{
    public class UI_Bag_SecondGiveUI : Happy_BuYu.UITool.BY_BasePanel
    {
        private const string TAG = "UI_Bag_SecondGiveUI";
        /// <summary>
        /// Serves three roles for non-gun items: the step used by the add and reduce buttons, the
        /// starting count and the minimum count.
        /// </summary>
        private const int m_iMinProp = 10;      // 道具起始10个

        public static UI_Bag_SecondGiveUI self;

        public UIButton close_btn;
        public UIButton confirm_btn;

        public UISprite goods_spr;
        public UILabel goods_name_lab;
        public UIInput userid_input;    // 赠送用户的ID

        private int m_iGoodsID; //道具ID

        /// <summary>
        /// ShowUI runs the quota, name and starting-count setup only when this is zero.
        /// </summary>
        private uint m_iUUID;   //炮台赠送 炮台UUID
        public UILabel prop_num_lab;

        public UISprite spr_font_pic;

        private int m_iConfirmType; // 玩家指定确认操作的类型
        private int m_iPropChangeNum;    //玩家增减道具的个数

        private int m_iCurPropNum = 1;  //当前道具的数量,初始为1个
        private int m_iMaxPropNum;      //可以赠送道具的最大数目
        private BY_LbPlayerNode pLBPlayerNode;

        // 新设计的赠送UI,用于背包界面
        private GameObject tm_input_id_ui;  // 输入用户ID的根节点
        private GameObject tm_give_ui;      // 确认赠送的根节点
        public UISprite spr_icon_give_ui; // 赠送道具的图标
        public UILabel lab_name_give_ui;  // 赠送道具的名称
        public UIButton btn_add;          // 增加赠送数量的按钮
        public UIButton btn_reduce;       // 减少赠送数量的按钮
        public UILabel lab_count_give_ui; // 赠送道具的数量（可以点击弹出输入）
        public UIButton btn_close_give_ui;// 关闭赠送界面的按钮
        public UIButton btn_give_ui;      // 确认赠送按钮
        public UISprite spr_btn_give_ui_pic;// 赠送按钮的图片资源

        /// <summary>
        /// ShowUI resets this to 99 on every show and can only lower it from there.
        /// </summary>
        public int maxCount = 99;       // 最大赠送数量
        public int minCount = 1;        // 最小赠送数量
        public UIInput input_count;
        /// <summary>
        /// Records which cap set maxCount, so the add button can pick its message: 0 means the 99
        /// default stands, 1 means the VIP quota and 2 means the amount held.
        /// </summary>
        public int countType = 0;       // 数量上限的来源类型
        public bool isFromFriend;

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

        /// <summary>
        /// 显示UI param:非0表示从好友界面跳转进来
        /// </summary>
        public override void ShowUI(object objEx)
        {
            base.ShowUI(objEx);

            // 区分是好友界面跳转进来的
            isFromFriend = false;
            // A non-null objEx must be a boxed int, since any other type throws on this cast.
            if (objEx != null && (int)objEx != 0)
            {
                isFromFriend = true;
            }

            // The `as` cast yields null when the current player is not a BY_LbPlayerNode, and the
            // next line would then throw.
            pLBPlayerNode = PokerCommon.Util.GDUtil.myPlay as BY_LbPlayerNode;

            m_iGoodsID = pLBPlayerNode.m_iPresentPropID;
            m_iUUID = pLBPlayerNode.m_iPresentUUID;

            tm_input_id_ui = transform.FindChild("tm_input_id_ui").gameObject;
            tm_give_ui = transform.FindChild("tm_give_ui").gameObject;
            if (isFromFriend)
            {
                tm_input_id_ui.SetActive(false);
                tm_give_ui.SetActive(true);
            }
            else
            {
                tm_input_id_ui.SetActive(true);
                tm_give_ui.SetActive(false);
            }

            EventDelegate.Add(input_count.onSubmit, OnInputComplete);

            countType = 0;

            maxCount = 99;

            // Starts above 99, so when the quota path is skipped maxCount stays at 99 and
            // countType stays 0.
            int iMaxCount = 1000;
            //  炮台赠送UI显示,或者炮台仓库显示赠送界面
            if (m_iUUID == 0)
            {
                GlobalVO.PropDescription pPropDesp = GlobalVO.BY_PropManage.GetPropDes(m_iGoodsID);
                // Total top-up is integer-divided by 100 before the VIP lookup, so for example
                // 12345 becomes 123.
                int iVipLevel = GlobalVO.BY_VipProfiles.GetVipLevel(pLBPlayerNode.m_iTotalInfullNum / 100);
                // Only a level exactly equal to the limit level uses the vip1 quotas, and every
                // other level uses the vip2Up quotas.
                if (iVipLevel == GlobalVO.BY_GlobalData.presentLimitVipLv)
                {
                    if (pPropDesp.iPropType == GlobalVO.PropDescription.PropType.Type_Gun)
                    {
                        iMaxCount = pLBPlayerNode.vip1_haveGunPresentCount_max - pLBPlayerNode.haveSendGunCount;
                    }
                    else
                    {
                        // 读取本地赠送物品数量
                        int iLocalSendCount = PlayerPrefs.GetInt(UI_Bag_InfoUI.vip1_giveItemCount_cur_readLocal + GlobalVO.BY_GlobalData.m_iUserId);
                        iMaxCount = pLBPlayerNode.vip1_haveItemPresentCount_max - iLocalSendCount;
                    }
                }
                else
                {
                    if (pPropDesp.iPropType == GlobalVO.PropDescription.PropType.Type_Gun)
                    {
                        iMaxCount = pLBPlayerNode.vip2Up_haveGunPresentCount_max - pLBPlayerNode.haveSendGunCount;
                        // 赠送炮台数量可以手动改变
                        Collider box = input_count.GetComponent<BoxCollider>();
                        // The collider controls whether the count input can be tapped for typing,
                        // and the limit-level branch above leaves it unchanged.
                        box.enabled = true;
                    }
                    else
                    {
                        // 其他道具数量不可手动更改
                        Collider box = input_count.GetComponent<BoxCollider>();
                        box.enabled = false;
                    }
                }
            }

            // countType keeps the last cap that lowered maxCount. For example, a quota of 30 gives
            // maxCount 30 with type 1, and then holding 20 gives maxCount 20 with type 2.
            if (maxCount > iMaxCount)
            {
                maxCount = iMaxCount;
                countType = 1;
            }


            // Requires the bag info panel to exist and its amount label to hold a plain integer,
            // otherwise int.Parse throws.
            int haveCount = int.Parse(UI_Bag_InfoUI.self.lab_amountNumber_r.text);
            if (maxCount > haveCount)
            {
                maxCount = haveCount;
                countType = 2;
            }

            Sdk.Tools.SetUICloseBtnBoxCollider(close_btn);

            if (m_iUUID == 0)
            {
                GlobalVO.PropDescription pPropDes = GlobalVO.BY_PropManage.GetPropDes(m_iGoodsID);
                if (pPropDes != null)
                {
                    goods_name_lab.text = pPropDes.GetPropName();

                    lab_name_give_ui.text = pPropDes.GetPropName();
                }

                // Guns start at 1 with a minimum of 1, while other items start at m_iMinProp
                // clipped to maxCount. For example, maxCount 6 gives a start of 6 while minCount
                // stays 10.
                if (GlobalVO.BY_PropManage.GetPropDes(m_iGoodsID).iPropType == GlobalVO.PropDescription.PropType.Type_Gun)
                {
                    prop_num_lab.text = "1";
                    m_iCurPropNum = 1;
                    minCount = 1;
                }
                else
                {
                    prop_num_lab.text = "10";
                    m_iCurPropNum = m_iMinProp;
                    minCount = m_iMinProp;
                    if (m_iCurPropNum > maxCount)
                    {
                        m_iCurPropNum = maxCount;
                    }
                }

                // 最大道具数目
                m_iMaxPropNum = pLBPlayerNode.GetPropNum(pLBPlayerNode.m_iPresentPropID);
            }
            // The icon comes from the bag's static selection and is set even when the UUID is
            // nonzero.
            goods_spr.spriteName = UI_Bag.selectIconName;
            goods_spr.MakePixelPerfect();


            spr_icon_give_ui.spriteName = UI_Bag.selectIconName;
            spr_icon_give_ui.MakePixelPerfect();
            // The label and the input always receive the same value, and the give button later
            // reads the count back from this label.
            lab_count_give_ui.text = m_iCurPropNum.ToString();  // 赠送初始量
            input_count.value = m_iCurPropNum.ToString();  // 赠送初始量
            PokerCommon.Music.MusicManage.PlayMusicByNum("by_popup");
            LabReadMoreFormLib();

            gameObject.SetActive(true);
        }

        /// <summary>
        /// 数量输入完毕
        /// </summary>
        public void OnInputComplete()
        {
            // An empty entry leaves the current count untouched.
            if (string.IsNullOrEmpty(input_count.value))
            {
                return;
            }
            try
            {
                // Text that is not an integer, or one out of int range, throws here and is caught
                // below, so the count stays as it was.
                int count = int.Parse(input_count.value);

                // The clamps run in a set order: minCount, then max, then 1, then the special
                // item, so maxCount and item 606 take priority over minCount.
                if (count < minCount)
                {
                    count = minCount;
                    PokerCommon.Util.InsideMsgUtil.SendInsideMsg("-206", TextLib.GetText("alert_652", minCount));
                }
                if (count > maxCount)
                {
                    count = maxCount;
                }
                // This case occurs when maxCount is zero or negative, for example after a used-up
                // quota gives maxCount 0. With minCount 10, a typed 3 becomes 10, then 0, then 1.
                if (count < 1)
                {
                    count = 1;
                }
                if (m_iGoodsID == 606)   // 该道具只能赠送1个
                {
                    PokerCommon.Util.InsideMsgUtil.SendInsideMsg("-206", TextLib.GetText("alert_654"));
                    count = 1;
                }

                m_iCurPropNum = count;
                lab_count_give_ui.text = m_iCurPropNum.ToString();   // 手动输入数量，赠送数量就会改变
                input_count.value = m_iCurPropNum.ToString();
            }
            catch (Exception e)
            {
                Debug.LogError("UI_Bag_SecondGiveUI " + e.StackTrace);
            }
        }

        /// <summary>
        /// 点击响应。
        /// </summary>
        /// <param name="go">Go.</param>
        protected override void OnClick(GameObject go)
        {
            if (go == close_btn.gameObject || go == btn_close_give_ui.gameObject)    // 界面关闭按钮
            {
                HideUI();
            }
            else if (go == btn_give_ui.gameObject)                       // 确认按钮
            {
                if (isFromFriend)
                {
                    // When opened from the friends list, the hidden ID field is filled with the
                    // chosen friend's ID before validation.
                    userid_input.value = UI_Bag.friendIDGive.ToString();    // 保存赠送好友的UID
                }
                if (IsNumeric(userid_input.value))
                {
                    pLBPlayerNode.m_iPresentUserID = int.Parse(userid_input.value);

                    GlobalVO.PropDescription pPropDes = GlobalVO.BY_PropManage.GetPropDes(pLBPlayerNode.m_iPresentPropID);
                    string sPropName = string.Empty;
                    if (pPropDes != null)
                    {
                        sPropName = pPropDes.GetPropName();
                    }

                    try
                    {
                        // The count is read back from the label, and a parse failure aborts the
                        // whole give step before any request is sent.
                        pLBPlayerNode.m_iPresentPropNum = int.Parse(lab_count_give_ui.text);
                    }
                    catch (Exception e)
                    {
                        Debug.LogError("UI_Bag_SecondGiveUI " + e.StackTrace);
                        return;
                    }

                    // 请求昵称
                    BY_LbHttpMsgReq.SendGetNickNameReq(pLBPlayerNode.m_iPresentUserID);
                    HideUI();

                    // Assigned after HideUI, so the panel is marked as having left the screen once
                    // the gift is handed off.
                    m_status = UITool.BY_BasePanel.PanelStatus.ALREADY_LEAVE_SCREEN;
                }
                else
                {

                    BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_009"));   // 赠送UID输入错误
                }
            }
            else if (go == confirm_btn.gameObject)                  // 显示赠送详情
            {
                if (IsNumeric(userid_input.value))
                {
                    pLBPlayerNode.m_iPresentUserID = int.Parse(userid_input.value);
                    // The player's own ID is rejected, and the ID page stays shown.
                    if (pLBPlayerNode.m_iPresentUserID == GlobalVO.BY_GlobalData.m_iUserId)
                    {
                        // 不能向自己赠送
                        BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_008"));
                        return;
                    }

                    tm_input_id_ui.SetActive(false);
                    tm_give_ui.SetActive(true);
                }
                else
                {
                    BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_009"));   // 赠送UID输入错误
                }
            }
            else if (go == btn_add.gameObject)
            {
                GlobalVO.PropDescription pPropDesp = GlobalVO.BY_PropManage.GetPropDes(m_iGoodsID);  // 指定道具信息
                bool isAtMax = false;

                if (pPropDesp.iPropType != GlobalVO.PropDescription.PropType.Type_Gun)       // 非炮台道具
                {
                    // A step that would exceed the cap is undone, so the count stays at the last
                    // multiple reached. For example, with maxCount 25, 20 goes to 30 and back to
                    // 20.
                    m_iCurPropNum += m_iMinProp;     // 道具加 m_iMinProp
                    if (m_iCurPropNum > maxCount)
                    {
                        m_iCurPropNum -= m_iMinProp;
                        // This flag is true when the add hit the cap, and it triggers the limit
                        // message.
                        isAtMax = true;
                    }
                }
                else
                {
                    m_iCurPropNum++;     // 炮台数量加1
                    if (m_iCurPropNum > maxCount)
                    {
                        m_iCurPropNum = maxCount;
                        isAtMax = true;
                    }
                }

                // 按钮操作失败，提示超出最大值
                if (isAtMax)
                {
                    if (countType == 0)
                    {
                        if (pPropDesp.iPropType != GlobalVO.PropDescription.PropType.Type_Gun)
                        {
                            // The message shows the largest multiple of m_iMinProp that fits
                            // within maxCount, for example 20 when maxCount is 25.
                            PokerCommon.Util.InsideMsgUtil.SendInsideMsg("-206", TextLib.GetText("alert_653", ((maxCount / m_iMinProp) * m_iMinProp) + "个道具"));
                        }
                        else
                        {
                            PokerCommon.Util.InsideMsgUtil.SendInsideMsg("-206", TextLib.GetText("alert_653", maxCount + "个炮座"));
                        }
                    }
                    else if (countType == 1)
                    {
                        PokerCommon.Util.InsideMsgUtil.SendInsideMsg("-206", TextLib.GetText("alert_651"));
                    }
                    else if (countType == 2)
                    {
                        PokerCommon.Util.InsideMsgUtil.SendInsideMsg("-206", TextLib.GetText("alert_650"));
                    }
                }

                // Item 606 is forced back to 1 after every add, whatever the step produced.
                if (m_iGoodsID == 606)   // 该道具只能赠送1个
                {
                    PokerCommon.Util.InsideMsgUtil.SendInsideMsg("-206", TextLib.GetText("alert_654"));
                    m_iCurPropNum = 1;
                }

                lab_count_give_ui.text = m_iCurPropNum.ToString();   // 赠送数量
                input_count.value = m_iCurPropNum.ToString();

            }
            else if (go == btn_reduce.gameObject)
            {
                GlobalVO.PropDescription pPropDesp = GlobalVO.BY_PropManage.GetPropDes(m_iGoodsID);  // 指定道具信息
                if (pPropDesp.iPropType != GlobalVO.PropDescription.PropType.Type_Gun)               // 非炮台道具
                {
                    // Going under the minimum snaps back to it with a message. For example, with
                    // minCount 10, a count of 10 drops to 0 and returns to 10.
                    m_iCurPropNum -= m_iMinProp;     // 道具减 m_iMinProp
                    if (m_iCurPropNum < minCount)     // 赠送数量出错
                    {
                        m_iCurPropNum = minCount;
                        PokerCommon.Util.InsideMsgUtil.SendInsideMsg("-206", TextLib.GetText("alert_652", (minCount + "个道具")));
                    }
                }
                else                                                                        // 其他炮台
                {
                    m_iCurPropNum--;      // 炮台数量减1
                    if (m_iCurPropNum < minCount)     // 赠送数量出错
                    {
                        m_iCurPropNum = minCount;
                        PokerCommon.Util.InsideMsgUtil.SendInsideMsg("-206", TextLib.GetText("alert_652", (minCount + "个炮座")));
                    }
                }
                lab_count_give_ui.text = m_iCurPropNum.ToString();   // 赠送数量
                input_count.value = m_iCurPropNum.ToString();
            }
        }

        /// <summary>
        /// 判定字符串是否都是数字
        /// </summary>
        /// <param name="number"></param>
        /// <returns></returns>
        private bool IsNumeric(string number)
        {
            // Accepts whatever int.Parse accepts, including a leading sign and surrounding
            // whitespace, so "-5" passes. Null, non-numeric text and out-of-range values return
            // false.
            try
            {
                int ivalue = int.Parse(number);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 读取引入配置表文件
        /// </summary>
        private void LabReadMoreFormLib()
        {
            if (!isReadFromLib)
            {
                return;
            }
            // Sets the ID input's displayed label text and the button art only when isReadFromLib
            // is true.
            userid_input.label.text = TextLib.GetText("alert_441");

            GameTools.SetPicUISprite(spr_font_pic, "by_bbsure_btn_send", true);

            // 赠送按钮图片资源
            GameTools.SetPicUISprite(spr_btn_give_ui_pic, "by_bb_btn_zs", true);
        }
    }
}
