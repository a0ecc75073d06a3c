/*
 * Panel showing up to three friend-rank cards for the current miner level, with a switch between
 * the top-three list and the player's own rank. Every row is an int array read as [0] user id, [1]
 * score and [3] rank. ShowUI reads the shared arrays from BY_GoldenMinerData and decides whether
 * the switch is offered. SetFriendRankShow picks the array and tip sprite, ShowFriendRankList
 * places the cards and shows the panel, and SetRankShow fills each card, taking the player's own
 * card from local profile data and other cards from FriendManage.
 */
using System;
using UnityEngine;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.UITool;
using PokerCommon.Util;
using Happy_BuYu.Lobby;
using Sdk;

namespace Happy_BuYu.Miner
{
    public class UI_MinerFriendsRank : BY_BasePanel
    {
        const string TAG = "UI_MinerFriendsRank ";
        public static UI_MinerFriendsRank self;

        public GameObject[] goArr_FriendsRank;
        public Transform parentNode;

        public UIButton btn_Switch;
        public UISprite spr_TipsText;
        public UISprite spr_Bg;
        public UISprite spr_Bg2;

        /// <summary>
        /// Which list is on screen; OnClick reads it to toggle between the two.
        /// </summary>
        public SwtichState curSwtichState;

        BY_LbPlayerNode lobbyPlayerNode;
        public enum SwtichState
        {
            State_TopThree,
            State_MyRank
        }

        public override void ShowUI(object objEx)
        {
            UI_MinerModeSelect.self.isOpenFriendUI = false;
            bool curUserIsRank = false;
            // With no top-three data ShowUI returns before base.ShowUI is reached through
            // ShowFriendRankList, so the panel is not shown.
            if (BY_GoldenMinerData.m_FriendTopThreeRankDataArr != null)
            {
                for (int j = 0; j < BY_GoldenMinerData.m_FriendTopThreeRankDataArr.Length; j++)
                {
                    if (BY_GoldenMinerData.m_FriendTopThreeRankDataArr[j][0] == BY_GlobalData.m_iUserId)
                    {
                        curUserIsRank = true;
                        break;
                    }
                }
            }
            else
            {
                return;
            }
            // A missing own-rank row counts as already ranked, because there is nothing to switch
            // to.
            if (BY_GoldenMinerData.m_FriendMyRankDataArr[0] == null)
            {
                curUserIsRank = true;
            }
            if (curUserIsRank)
            {
                Vector3 pos = spr_Bg.transform.localPosition;
                // Without the switch the background moves to x -15 and the second background is
                // shown; with it the background sits at 0.
                pos.x = -15;
                spr_Bg.transform.localPosition = pos;
                btn_Switch.gameObject.SetActive(false);
                spr_Bg2.gameObject.SetActive(true);
            }
            else
            {
                Vector3 pos = spr_Bg.transform.localPosition;
                pos.x = 0;
                spr_Bg.transform.localPosition = pos;
                btn_Switch.gameObject.SetActive(true);
                spr_Bg2.gameObject.SetActive(false);
            }
            // Assigned before the first fill because the player's own card takes its nickname from
            // this node.
            lobbyPlayerNode = GDUtil.myPlay as BY_LbPlayerNode;
            SetFriendRankShow(SwtichState.State_TopThree);

            if (UI_ClassicMinerTeach.self != null && UI_ClassicMinerTeach.self.gameObject.activeSelf)
            {
                // Raises an active teaching panel one depth above this panel so it stays on top.
                UI_ClassicMinerTeach.self.transform.GetComponent<UIPanel>().depth = transform.GetComponent<UIPanel>().depth + 1;
            }
        }

        public override void HideUI()
        {
            base.HideUI();
        }
        void Awake()
        {
            self = this;
            base.Awake();

            goArr_FriendsRank = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                // Cards are found by fixed names spr_FriendsRank1..3 and start hidden until a list
                // fills them.
                goArr_FriendsRank[i] = transform.FindChild("spr_FriendsRank" + (i + 1)).gameObject;
                goArr_FriendsRank[i].SetActive(false);
            }
        }
        protected override void OnClick(GameObject go)
        {
            if (go == btn_Switch.gameObject)
            {
                if (this.curSwtichState == SwtichState.State_TopThree)//当前是显示前三排行
                {
                    // The own-rank view is entered only when that row exists; switching back is
                    // always allowed.
                    if (BY_GoldenMinerData.m_FriendMyRankDataArr[0] != null)
                    {
                        SetFriendRankShow(SwtichState.State_MyRank);
                    }
                }
                else
                {
                    SetFriendRankShow(SwtichState.State_TopThree);
                }
            }
        }

        void SetFriendRankShow(SwtichState state)
        {
            curSwtichState = state;
            if (this.curSwtichState == SwtichState.State_TopThree)//当前是显示前三排行
            {
                ShowFriendRankList(BY_GoldenMinerData.m_FriendTopThreeRankDataArr);
                PicLib.SetUISpriteByNum(spr_TipsText, "by_kg_ckpm_btn_wdpm", true);
            }
            else//否则不是显示
            {
                ShowFriendRankList(BY_GoldenMinerData.m_FriendMyRankDataArr);
                PicLib.SetUISpriteByNum(spr_TipsText, "by_kg_ckpm_btn_ckqs", true);
            }
        }
        /// <summary>
        /// 展示列表内容
        /// </summary>
        /// <param name="rankDataArr"></param>
        void ShowFriendRankList(int[][] rankDataArr)
        {
            if (rankDataArr == null) { return; }
            // base.ShowUI runs only for a non-empty list, so an empty list hides every card
            // without showing the panel. Cards past the list length are hidden.
            if (rankDataArr.Length > 0)
            {
                for (int i = 0; i < goArr_FriendsRank.Length; i++)
                {
                    if (i < rankDataArr.Length)
                    {
                        SetRankShow(i, rankDataArr);
                    }
                    else
                    {
                        goArr_FriendsRank[i].gameObject.SetActive(false);
                    }
                }

                base.ShowUI(null);
            }
            else
            {
                for (int i = 0; i < goArr_FriendsRank.Length; i++)
                {
                    goArr_FriendsRank[i].gameObject.SetActive(false);
                }
            }
        }
        void SetRankShow(int index, int[][] rankDataArr)
        {
            // A null row hides its card and skips all layout for it.
            if (rankDataArr[index] == null)
            {
                goArr_FriendsRank[index].SetActive(false);
                return;
            }
            Vector3 pos = goArr_FriendsRank[index].transform.localPosition;
            // Centres n cards 320 apart: x = -160(n-1) + 320i, so n=3 gives -320, 0, 320 and n=2
            // gives -160, 160.
            pos.x = (rankDataArr.Length - 1) * -160 + index * 320;
            goArr_FriendsRank[index].transform.localPosition = pos;

            UILabel lab_Name = goArr_FriendsRank[index].transform.FindChild("lb_FriendName").GetComponent<UILabel>();
            UILabel lab_Score = goArr_FriendsRank[index].transform.FindChild("lb_FriendScore").GetComponent<UILabel>();
            UISprite spr_bg = goArr_FriendsRank[index].transform.FindChild("spr_RankBg").GetComponent<UISprite>();
            UILabel lab_Rank = goArr_FriendsRank[index].transform.FindChild("lb_FriendRank").GetComponent<UILabel>();
            UITexture tex_Head = goArr_FriendsRank[index].transform.FindChild("tex_FriendHead").GetComponent<UITexture>();
            lab_Rank.text = rankDataArr[index][3].ToString();
            pos = lab_Rank.transform.localPosition;
            pos.x = -135;
            pos.y = 45;
            // Ranks 1 to 3 get medal backgrounds, and rank 1 nudges the label to x -136; higher
            // ranks keep the background until a branch below replaces it.
            if (rankDataArr[index][3] == 1)
            {
                PicLib.SetUISpriteByNum(spr_bg, "by_level_rank_1st", true);
                pos.x = -136;
            }
            else if (rankDataArr[index][3] == 2)
            {
                PicLib.SetUISpriteByNum(spr_bg, "by_level_rank_2nd", true);
            }
            else if (rankDataArr[index][3] == 3)
            {
                PicLib.SetUISpriteByNum(spr_bg, "by_level_rank_3rd", true);
            }
            // Defaults for medal ranks are half-size background and label with a dark brown label
            // colour; ranks above 3 switch to a full-size background and white text.
            Color labRankColor = Tools.GetColor(0.36f, 0.13f, 0.007f);
            Vector3 scaleBg = Vector3.one * 0.5f; ;
            Vector3 scaleLab = Vector3.one * 0.5f;
            // The player's own row uses local data. A rank above 3 gets label scale 0.7 at y 50,
            // against 0.5 at y 47 for a friend.
            if (rankDataArr[index][0] == BY_GlobalData.m_iUserId)
            {
                if (rankDataArr[index][3] > 3)
                {
                    PicLib.SetUISpriteByNum(spr_bg, "by_kg_ckpm_me", true);
                    scaleBg = Vector3.one;
                    scaleLab = Vector3.one * 0.7f;
                    pos.x = -136;
                    pos.y = 50;
                    labRankColor = Color.white;
                }
                Texture t;
                // When the lobby head texture is named by_lobby_head_, a fixed mail head asset is
                // used instead of that texture.
                if (UI_Lb_Top.self.tex_RoleHead.mainTexture.name.Equals("by_lobby_head_"))
                {
                    t = (Texture)AssetUtil.GetAsset(0, "Common/texture/by_mail_head", true);
                }
                else
                {
                    t = UI_Lb_Top.self.tex_RoleHead.mainTexture;
                }
                tex_Head.mainTexture = t;
                lab_Name.text = lobbyPlayerNode.m_szNickName;
                GameTools.SetLabText_LimitW(lab_Name, 150f, 110f);
                lab_Score.text = rankDataArr[index][1].ToString();
            }
            else
            {
                if (rankDataArr[index][3] > 3)
                {
                    PicLib.SetUISpriteByNum(spr_bg, "by_lobby_rank_4", true);
                    scaleBg = Vector3.one;
                    scaleLab = Vector3.one * 0.5f;
                    pos.x = -136;
                    pos.y = 47;
                    labRankColor = Color.white;
                }
                // Other rows look the friend up by user id and download the head image into
                // tex_Head.
                Friend rankFriend = FriendManage.GetRankFriendById(rankDataArr[index][0]);
                lab_Name.text = rankFriend.nickName;
                GameTools.SetLabText_LimitW(lab_Name, 150f, 110f);
                lab_Score.text = rankDataArr[index][1].ToString();
                FriendManage.DownloadFriendHead(rankFriend.headIconUrl, null, tex_Head, null);
            }

            spr_bg.transform.localScale = scaleBg;
            lab_Rank.transform.localScale = scaleLab;

            lab_Rank.transform.localPosition = pos;
            // Masking runs after the width limit was applied to the unmasked name, so the masked
            // text is what is finally shown.
            lab_Name.text = MaskWordNew.MaskWork(lab_Name.text);
            lab_Rank.color = labRankColor;

            goArr_FriendsRank[index].SetActive(true);
        }
        public override void DestroyUI()
        {
            base.DestroyUI();
            // Clears the static handle once the panel is destroyed.
            self = null;
        }
    }
}
