/*
 * Shows the fast-match rank list for the current activity: a header, a note, and up to 80 rows,
 * each with a crown or number, an award and a player, plus the player's own rank and win count.
 * ShowUI creates the single instance from a prefab and defers ActiveGameObject, which finds or
 * creates this activity's entry in the static list_RankInfo cache and asks the server for the
 * player's rank. Page replies are drawn by UpdateFastMatchRankList, SetListShow and RemoveLoad,
 * and dragging to the end of the list requests the next page of 10 through OnDragFinished. Rows
 * are reused by index and named so the table orders them correctly, and the static cache lasts
 * until Destroy.
 */
using Happy_BuYu.GlobalVO;
using Sdk;
using UnityEngine;

namespace Happy_BuYu.CustomActivity
{
    public class UI_ActivityFastMatch : MonoBehaviour
    {
        /// <summary>
        /// The single instance: Awake sets it and Destroy clears it, and ShowUI and HideUI reach
        /// the panel through it.
        /// </summary>
        public static UI_ActivityFastMatch self;
        //!------------------------------------------------
        #region UI需要设置的组件
        //Parent
        public Transform trans_FastMatchRank;           //排行榜物体
        public Transform trans_FastMatchRankTag;        //排行榜的表头

        public UILabel lb_FastMatchActivityNote;        //活动描述
        public UILabel lb_FastMatchRank;                //排行名次描述
        public UILabel lb_MyRankText;                   //我的排名
        public UILabel lb_MyWinText;                    //我的胜点数

        public UILabel lb_MyRank;                       //我的排名
        public UILabel lb_MyWin;                        //我的胜点数 
        public UITexture tex_FastMatchAwardIcon;        //奖项图标

        public UILabel lb_FastMatchNullTips;            //空白排行描述
        public GameObject clone_FastMatchRank;            //排行 克隆
        #endregion
        private const string TAG = "UI_ActivityFastMatch ";

        /// <summary>
        /// Creates the prefab under parent at x 130, inactive, only when no instance exists. self
        /// is assigned only in Awake, so the check below depends on Awake having run during
        /// creation. A panel that is already active is left as it is; otherwise ActiveGameObject is
        /// scheduled through Invoke with zero delay.
        /// </summary>
        public static void ShowUI(Transform parent)
        {
            if (self == null)
            {
                string path = "BY/UIPrefab/CustomizeActivity/";
                Vector3 localPos = Vector3.zero;
                localPos.x = 130f;
                GameObject go = Sdk.Tools.makeInstance(path + "UI_ActivityFastMatch", parent, localPos, Quaternion.identity, Vector3.one);
                go.name = "UI_ActivityFastMatch";
                go.SetActive(false);
            }

            if (self.gameObject.activeSelf) return;

            self.Invoke("ActiveGameObject", 0f);
        }

        /// <summary>
        /// Hooks OnDragFinished to the scroll view, finds the header, the rank list and the row
        /// template by child path, hides the empty-list tip, and starts with an empty row list.
        /// </summary>
        void Awake()
        {
            self = this;
            Sdk.Tools.SetUIFieldValue(gameObject, this);
            scroll_List_FastMatchRank.onDragFinished = OnDragFinished;
            trans_FastMatchRank = transform.transform.FindChild("trans_FastMatchRank");
            trans_FastMatchRankTag = transform.FindChild("trans_FastMatchRankTag");

            clone_FastMatchRank = transform.FindChild("Clone/FastMatchRank").gameObject;

            lb_FastMatchNullTips.gameObject.SetActive(false);

            list_FastMatchRank = new System.Collections.Generic.List<GameObject>();
        }

        /// <summary>
        /// Clears the static rank cache along with the instance, so the next ShowUI starts every
        /// activity's list from a new, empty entry.
        /// </summary>
        public static void Destroy()
        {
            if (self == null) return;
            list_RankInfo.Clear();
            Destroy(self.gameObject);
            isloadOver = true;
            self = null;
        }

        /// <summary>
        /// Only logs the clicked object's name through CPrint.printError.
        /// </summary>
        void OnClick(GameObject go)
        {
            CPrint.printError(TAG + " , " + go.name);
        }


        /// <summary>
        /// Hides the table and the panel but keeps the instance and the cache.
        /// </summary>
        public static void HideUI()
        {
            if (self == null) return;
            self.table_FastMatchRank.gameObject.SetActive(false);
            self.gameObject.SetActive(false);
        }

        /// <summary>
        /// Reparents the shared note and the header into the table as FastMatchRank_00 and
        /// FastMatchRank_01. By name they then sort ahead of the rows, which start at _02.
        /// </summary>
        public void ActiveGameObject()
        {
            Vector3 pos = Vector3.zero;
            pos.x = 298.5f;
            pos.y = -147f;

            UI_CustomizeActivity.self.SetNoteParent(table_FastMatchRank.transform, "FastMatchRank_00");
            UI_CustomizeActivity.self.SetNoteVec(pos);
            UI_CustomizeActivity.self.SetBgClick(scroll_List_FastMatchRank);

            trans_FastMatchRankTag.parent = table_FastMatchRank.transform;
            pos.y = -161f;
            trans_FastMatchRankTag.localPosition = pos;
            trans_FastMatchRankTag.name = "FastMatchRank_01";
            trans_FastMatchRankTag.gameObject.SetActive(true);
            // The award icon URL is staticUrl plus the title picture name, with an MD5 key added.
            // The image is downloaded into the activityTex folder under resFullPath and shown in
            // tex_FastMatchAwardIcon.
            string url = UI_CustomizeActivity.staticUrl + "/" + CustomizeActivityManage.self.curActivity.mTitlePic + ".png";
            url = PicLib.AddDownloadResMd5Key(url, CustomizeActivityManage.self.curActivity.mTitlePic);//资源MD5
            DownloadPicture.DownloadPic(url, GameSet.resFullPath + "activityTex/" + CustomizeActivityManage.self.curActivity.mTitlePic + ".png", false, tex_FastMatchAwardIcon);

            // Assumes the current activity is a CustomizeActivity_Ordinary; its mId is the cache
            // key.
            CustomizeActivity_Ordinary CAO = (CustomizeActivity_Ordinary)CustomizeActivityManage.self.curActivity;
            if (list_RankInfo == null) list_RankInfo = new System.Collections.Generic.List<RankListInfo>();
            bool isCached = false;
            // The flag is set when a cache entry for this activity already exists.
            for (int i = 0; i < list_RankInfo.Count; i++)
            {
                // RankListInfo is a struct, so curRankInfo is a copy. Later changes to its page
                // and count fields stay on this instance, while list_Info is the same List object
                // as in the cached entry.
                if (list_RankInfo[i].rankListId == CAO.mId)
                {
                    isCached = true;
                    curRankInfo = list_RankInfo[i];
                    break;
                }
            }

            if (!isCached)
            {
                // A new entry starts at page 1 with no rows, and a copy of it is stored in the
                // cache.
                curRankInfo = new RankListInfo();
                curRankInfo.rankListId = CAO.mId;
                curRankInfo.list_Info = new System.Collections.Generic.List<CustomizeActivityNetSender.MsgFastMatchRankResDef>();
                curRankInfo.rankCurPage = 1;
                curRankInfo.addCount = 0;
                curRankInfo.listShowCount = 0;
                list_RankInfo.Add(curRankInfo);
            }

            // Marks the next layout as the first one after entering, so it resets the scroll
            // position and, on page 1, fills empty ranks.
            isClickButtonEnter = true;

            CustomizeActivityNetSender.SendGetMyFastMatchRank(curRankInfo.rankListId);
        }

        /// <summary>
        /// Requests more only when the list is dragged with dir above 0 to its end. The page is
        /// ceil(count / 10): a full last page moves on to the next page, and a partial one is asked
        /// for again. E.g. 20 entries request page 3, 25 also request page 3, 70 request page 8,
        /// and 80 entries (page 8) request nothing, which matches the 80-row limit.
        /// </summary>
        private void OnDragFinished()
        {
            if (scroll_List_FastMatchRank.dir > 0 && scroll_List_FastMatchRank.isDragFinished && scroll_List_FastMatchRank.isToTopOrBottom)
            {
                curRankInfo.rankCurPage = curRankInfo.list_Info.Count % 10 == 0 ? curRankInfo.list_Info.Count / 10 : (curRankInfo.list_Info.Count / 10) + 1;
                if (curRankInfo.rankCurPage < 8)
                {
                    if ((curRankInfo.rankCurPage) * 10 <= curRankInfo.list_Info.Count)
                    {
                        curRankInfo.rankCurPage++;
                    }

                    if (curRankInfo.rankCurPage > 8) curRankInfo.rankCurPage = 8;

                    CustomizeActivityNetSender.SendGetFastMatchRankByPage(curRankInfo.rankCurPage, curRankInfo.rankListId);
                }
            }
        }

        public void ShowFastMatchRankTable()
        {
            table_FastMatchRank.gameObject.SetActive(true);
        }

        //收到了刷新排行榜(第一页)
        public void UpdateFastMatchRankList()
        {
            // Ignores replies unless the current activity is the fast-match rank type and
            // UI_CustomizeActivity's pending request id equals this list's id.
            if (Happy_BuYu.GlobalVO.CustomizeActivityManage.self.curActivity.mType != BY_CustomizeActivityData.ActivityType.CA_FastMatchRaceRank || UI_CustomizeActivity.self.sendGetRankInfoId != curRankInfo.rankListId) return;

            if (list_FastMatchRank == null) list_FastMatchRank = new System.Collections.Generic.List<GameObject>();
            //如果是请求排行榜第一条数据，点击进去，TopBtn执行此方法
            if (curRankInfo.addCount == 10 - (curRankInfo.rankCurPage * 10 - curRankInfo.listShowCount) && curRankInfo.listShowCount != 0)
            {
                ShowFastMatchRankTable();
                if (isClickButtonEnter)//如果是点击按钮进来的重置列表
                {
                    //添加之前先重置列表
                    if (curRankInfo.rankCurPage == 1)
                    {
                        // Rows from addCount up to 9 are drawn as vacant; e.g. an addCount of 7
                        // leaves ranks 8 to 10 vacant.
                        for (int i = 0; i < 10; i++)
                        {
                            if (i >= curRankInfo.addCount) SetFastMatchRaceRank(i);
                        }
                    }

                    table_FastMatchRank.repositionNow = true;
                    table_FastMatchRank.Reposition();
                    scroll_List_FastMatchRank.ResetPosition();

                    isClickButtonEnter = false;
                }

                UI_CustomizeActivity.self.isSend = false;
            }
            else
            {
                //收到之前必然发了下一页请求，所以如果之前的为满10一页的数据，再次请求
                curRankInfo.rankCurPage = curRankInfo.list_Info.Count % 10 == 0 ? curRankInfo.list_Info.Count / 10 : (curRankInfo.list_Info.Count / 10) + 1;

                if (curRankInfo.list_Info.Count <= 0)//如果没有数据请求数据
                {
                    CustomizeActivityNetSender.SendGetFastMatchRankByPage(1, curRankInfo.rankListId);
                }
                else//如果有数据将第一页显示出来
                {
                    // With cached entries, this makes the first 10 rows vacant, hides the rest,
                    // and then redraws every cached entry from index 0.
                    this.gameObject.SetActive(true);
                    ResetList();
                    SetListShow(0);
                }
            }
        }

        /// <summary>
        /// Uses the same guards as UpdateFastMatchRankList. Places the table at x -300, with y 220
        /// the first time and 100 after that, then shows 10 vacant rows.
        /// </summary>
        public void HideFastMatchList()
        {
            if (Happy_BuYu.GlobalVO.CustomizeActivityManage.self.curActivity.mType != BY_CustomizeActivityData.ActivityType.CA_FastMatchRaceRank) return;

            if (UI_CustomizeActivity.self.sendGetRankInfoId != curRankInfo.rankListId) return;

            Vector3 pos = Vector3.zero;
            pos.x = -300f;
            if (isFirstOpenFastMatch)
                pos.y = 220f;
            else
                pos.y = 100f;

            table_FastMatchRank.transform.localPosition = pos;
            isFirstOpenFastMatch = false;

            ResetList();
            ShowFastMatchRankTable();

            if (isClickButtonEnter)
                scroll_List_FastMatchRank.ResetPosition();

            table_FastMatchRank.repositionNow = true;
            table_FastMatchRank.Reposition();

            isClickButtonEnter = false;
        }

        /// <summary>
        /// Makes rows 0 to 9 vacant, creating any that are missing, and hides every row past 9.
        /// E.g. 25 rows leave 0–9 vacant and 10–24 hidden, while 3 rows grow to 10. Indexes rise by
        /// one at a time, which SetFastMatchRaceRank needs in order to append new rows.
        /// </summary>
        public void ResetList()
        {
            if (list_FastMatchRank == null) return;

            int listCount = list_FastMatchRank.Count;
            if (listCount < 10) listCount = 10;
            for (int i = 0; i < listCount; i++)
            {
                if (i > 9)
                {
                    list_FastMatchRank[i].SetActive(false);
                }
                else
                {
                    SetFastMatchRaceRank(i);
                }
            }
        }

        /// <summary>
        /// Redraws all cached entries, but only while the current activity is the fast-match rank
        /// type.
        /// </summary>
        void RefreshList_invoke()
        {
            if (CustomizeActivityManage.self.curActivity.mType != BY_CustomizeActivityData.ActivityType.CA_FastMatchRaceRank) return;

            SetListShow(0);
        }

        /// <summary>
        /// 初始化/刷新 排行表
        /// </summary>
        /// <param name="startCount">开始添加的位置</param>
        /// <param name="showCount">一次添加几个</param>
        void SetListShow(int startCount = 0, int showCount = -1)
        {
            int length = curRankInfo.list_Info.Count;
            if (showCount > 0 && length > startCount + showCount) length = startCount + showCount;
            // A positive startCount is read as a count of newest entries, not as an index. With 25
            // cached entries, SetListShow(5) draws indexes 20 to 24 and sets listShowCount to 5,
            // while SetListShow(0) draws all 25. A showCount of -1 means no cap.
            if (startCount > 0)
            {
                startCount = curRankInfo.list_Info.Count - startCount;
                if (startCount < 0) startCount = 0;
            }

            curRankInfo.listShowCount = length - startCount;
            for (int i = startCount; i < length; i++)
            {
                SetFastMatchRaceRank(i, curRankInfo.list_Info[i]);
            }

            ShowFastMatchRankTable();

            if (isClickButtonEnter)//如果是点击按钮进来的就重置
                scroll_List_FastMatchRank.ResetPosition();

            table_FastMatchRank.repositionNow = true;
            table_FastMatchRank.Reposition();

            isClickButtonEnter = false;
            UI_CustomizeActivity.self.isSend = false;
        }

        /// <summary>
        /// index must be at most list_FastMatchRank.Count, because a new row is appended only when
        /// index equals the count and the lines after it read list_FastMatchRank[index]. Indexes
        /// above 79 are ignored, which caps the list at 80 rows.
        /// </summary>
        private void SetFastMatchRaceRank(int index, CustomizeActivityNetSender.MsgFastMatchRankResDef msg = null)
        {
            if (index > 79) return;

            Transform tar = null;
            if (index < list_FastMatchRank.Count)
            {
                tar = list_FastMatchRank[index].transform;
            }
            else
            {
                tar = Sdk.Tools.Instantiate(clone_FastMatchRank, table_FastMatchRank.transform).transform;
                list_FastMatchRank.Add(tar.gameObject);
            }
            //设置名称便于重置位置，不然排行显示会混乱
            if (index < 8)
            {
                list_FastMatchRank[index].name = "FastMatchRank_0" + (index + 2);
            }
            else
            {
                list_FastMatchRank[index].name = "FastMatchRank_" + (index + 2);
            }

            UILabel lb_Rank = list_FastMatchRank[index].transform.FindChild("lb_Rank").GetComponent<UILabel>();
            UISprite spr_RankIcon = list_FastMatchRank[index].transform.FindChild("spr_RankIcon").GetComponent<UISprite>();
            GameObject spr_Dise = list_FastMatchRank[index].transform.FindChild("spr_Dise").gameObject;
            GameObject trans_Award = list_FastMatchRank[index].transform.FindChild("trans_Award").gameObject;
            UISprite spr_AwardIcon = trans_Award.transform.FindChild("spr_AwardIcon").GetComponent<UISprite>();
            UILabel lb_AwardNote = trans_Award.transform.FindChild("lb_AwardNote").GetComponent<UILabel>();

            lb_Rank.gameObject.SetActive(false);

            // The rank is one more than the index. The award part is hidden when
            // BY_CustomizeActivityData has no award for that rank.
            int times = index + 1;
            ActivityFastMatchRankAward ActivityFMRA = BY_CustomizeActivityData.GetRankAwardDataByRank(times);

            spr_RankIcon.gameObject.SetActive(true);
            if (ActivityFMRA != null)
            {
                trans_Award.SetActive(true);
                PicLib.SetUISpriteByName(spr_AwardIcon, ActivityFMRA.sAwardIcon);
                lb_AwardNote.text = ActivityFMRA.sAwardNote;
            }
            else
            {
                trans_Award.SetActive(false);
            }

            // Ranks 1 to 3 show a crown sprite; other ranks hide the icon and show the number
            // instead.
            if (times == 1)
            {
                PicLib.SetUISpriteByNum(spr_RankIcon, "by_crown_jin");
            }
            else if (times == 2)
            {
                PicLib.SetUISpriteByNum(spr_RankIcon, "by_crown_yin");
            }
            else if (times == 3)
            {
                PicLib.SetUISpriteByNum(spr_RankIcon, "by_crown_tong");
            }
            else
            {
                lb_Rank.text = times.ToString();
                lb_Rank.gameObject.SetActive(true);
                spr_RankIcon.gameObject.SetActive(false);
            }

            Transform trans_PlayerInfo = list_FastMatchRank[index].transform.FindChild("trans_PlayerInfo");
            GameObject lb_Vacancy = list_FastMatchRank[index].transform.FindChild("lb_Vacancy").gameObject;

            // A null msg draws the row as vacant.
            if (msg != null)
            {
                lb_Vacancy.gameObject.SetActive(false);
                trans_PlayerInfo.gameObject.SetActive(true);

                UILabel lb_Name = trans_PlayerInfo.FindChild("lb_Name").GetComponent<UILabel>();
                UILabel lb_WinTime = trans_PlayerInfo.FindChild("lb_WinTime").GetComponent<UILabel>();
                UISprite spr_Sex = trans_PlayerInfo.FindChild("spr_Sex").GetComponent<UISprite>();
                UITexture tex_Icon = trans_PlayerInfo.FindChild("tex_Icon").GetComponent<UITexture>();

                // An empty head string falls back to a bundled default texture; otherwise the head
                // is downloaded, keyed by the user id.
                if (msg.sHead == null || msg.sHead.Equals(string.Empty))
                {
                    tex_Icon.mainTexture = (Texture)PokerCommon.Util.AssetUtil.GetAsset(0, "Common/texture/by_mail_head");
                }
                else
                {
                    FriendManage.DownloadFriendHead(msg.sHead, msg.iUserId + "", tex_Icon);
                }

                lb_Name.text = msg.sName;
                GameTools.SetLabText_LimitW(lb_Name, 140f, 100f);
                lb_WinTime.text = "win:" + msg.iChampionTime;

                // An iSex of 0 picks the male sprite, and any other value picks the female one.
                if (msg.iSex == 0)
                    PicLib.SetUISpriteByNum(spr_Sex, "by_lobby_rank_male");
                else
                    PicLib.SetUISpriteByNum(spr_Sex, "by_lobby_rank_female");
            }
            else
            {
                lb_Vacancy.gameObject.SetActive(true);
                trans_PlayerInfo.gameObject.SetActive(false);
            }

            list_FastMatchRank[index].SetActive(true);
        }

        #region  "下拉其余"
        /// <summary>
        /// Per-activity paging state. rankListId is the activity's mId and rankCurPage the page
        /// last requested or derived from list_Info. addCount is read as the number of newest
        /// entries to draw after a load, listShowCount is the rows drawn by the last SetListShow,
        /// and list_Info holds the entries received so far.
        /// </summary>
        public struct RankListInfo
        {
            public int rankListId;
            public int rankCurPage;
            public int addCount;
            public int listShowCount;
            public System.Collections.Generic.List<CustomizeActivityNetSender.MsgFastMatchRankResDef> list_Info;
        }

        /// <summary>
        /// Static, so entries survive hiding the panel and are cleared only by Destroy.
        /// </summary>
        public static System.Collections.Generic.List<RankListInfo> list_RankInfo = new System.Collections.Generic.List<RankListInfo>();

        public int sendGetRankInfoId;       //发送请求排行榜Id,收到返回消息时判断

        /// <summary>
        /// HideFastMatchList uses this to pick the y position for the first opening.
        /// </summary>
        public bool isFirstOpenFastMatch = true;
        public bool isClickButtonEnter = true;//是否是从按钮点击进入
        #endregion

        //加载完成标志
        public static bool isloadOver = true;       //下拉加载是否结束
        public UILabel lb_FastMatchLoad;            //加载

        public UIScrollView scroll_List_FastMatchRank;
        public UITable table_FastMatchRank;

        public System.Collections.Generic.List<GameObject> list_FastMatchRank;
        public RankListInfo curRankInfo;
        public System.Collections.Generic.List<CustomizeActivity> list_ShowActivity;

        /// <summary>
        /// Does nothing on page 1. On later pages it hides the loading label and, when addCount is
        /// positive, draws only the newest addCount entries, scrolls through
        /// GameTools.SetUIScrollViewScroll and sets isloadOver.
        /// </summary>
        public void RemoveLoad()
        {
            //加载结束
            if (curRankInfo.rankCurPage != 1)
            {
                lb_FastMatchLoad.gameObject.SetActive(false);

                if (curRankInfo.addCount <= 0) return;

                SetListShow(curRankInfo.addCount);
                GameTools.SetUIScrollViewScroll(scroll_List_FastMatchRank, table_FastMatchRank.transform);
                isloadOver = true;
            }
        }


        // 设置我的排行榜数据
        public void SetMyRank(int[] rankData)
        {
            string myRankStr = "我的排名：";
            string myWinStr = "我的胜场数：";
            if (rankData[0] <= 0)
            {
                myRankStr += "[cdff00]暂无[-]";
                lb_MyRank.gameObject.SetActive(false);
            }
            else
            {
                lb_MyRank.gameObject.SetActive(true);
                lb_MyRank.text = rankData[0] + "";
            }
            if (rankData[1] <= 0)
            {
                myWinStr += "[cdff00]暂无[-]";
                lb_MyWin.gameObject.SetActive(false);
            }
            else
            {
                lb_MyWin.gameObject.SetActive(true);
                lb_MyWin.text = rankData[1] + "";
            }
            lb_MyRankText.text = myRankStr;
            lb_MyWinText.text = myWinStr;
        }


    }
}
