/*
 * Shows an info popup for one lobby island room, opened through the static OpenUI only when the
 * common mode is selected. OpenUI packs the room ID and type into an object array, and ShowUI
 * unpacks it and passes it to ShowIsLandDetail. That method activates the detail child, maps the
 * room ID to the type ID used for the online count, fills the two info labels from TextLib strings
 * and the static tables, sets the title sprite and moves the detail to the island's position. Room
 * IDs index the five-entry tables as ID - 1, so they must be 1 to 5.
 */
using UnityEngine;
using ProtoBuf;
using PokerCommon.Util;
using Happy_BuYu.UITool;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Lobby;

namespace Happy_BuYu.Lobby
{
    /// <summary>
    /// 厅规则信息模块
    /// </summary>
    public class BY_LbRoomInfoPanel : BY_BasePanel
    {
        private const string TAG = "BY_LbRoomInfoPanel ";
        private const string pfbName = "BY_LbRoomInfoPanel";


        public static BY_LbRoomInfoPanel self;

        public UISprite bg_spr;
        public UILabel infoA_lab;
        public UILabel infoB_lab;
        public UISprite title_spr;

        /// <summary>
        /// Found in Awake; ShowIsLandDetail shows it and HideUI hides it again.
        /// </summary>
        private GameObject IslandRelic_Info;//规则详细
        private int m_iNowMouseLand;
        /// <summary>
        /// One detail position per room, indexed by room ID minus 1.
        /// </summary>
        private readonly Vector3[] IsLandPos = new Vector3[]{ 
            new Vector3(-230,150,0),
            new Vector3( 330, 195, 0 ), 
            new Vector3( -310, 8, 0 ),
            new Vector3( -36, -27, 0 ),
            new Vector3( 296, -15, 0)
        };

        /// <summary>
        /// Title sprite names, indexed by room ID minus 1 and passed to PicLib.SetUISpriteByNum.
        /// </summary>
        static string[] roomName = new string[] { "by_lobby_scene04", "0", "by_lobby_scene01"
            , "by_lobby_scene02", "0"};

        private static string[] roomTypeStrArr = new string[] {    "[ffff00]分数限制",
                                                                       "房间限制",
                                                                       "房间限制",
                                                                       "房间限制",
                                                                       "房间限制"};

        private static int[] roomLimit = new int[] { 0, 0, 6000, 8000, 12000 };
        private static string[] roomLimit02 = new string[] { "80000", "无", "无", "30000", "100000" };

        /// <summary>
        /// Cannon text per room for infoB_lab; only the first entry has a TextLib prefix, and it is
        /// built once when the class is first used.
        /// </summary>
        private static string[] roomCannon = new string[] { 
            TextLib.GetText("alert_469") + "100",
            "10000",
            "30",
            "300",
            "500"
        };

        public override void Awake()
        {
            self = this;
            base.Awake();
            
            //岛屿详细信息
            IslandRelic_Info = gameObject.transform.Find("IslandRelic_Info").gameObject;
            IslandRelic_Info.SetActive(false);
            
        }

        protected override void OnClick(GameObject go)
        {
            CPrint.printString(TAG + "OnClick() go=" + go.name);
        }

        public override void HideUI()
        {
            base.HideUI();
            IslandRelic_Info.SetActive(false);
        }

        public override void DestroyUI()
        {
            base.DestroyUI();
            self = null;
        }

        public override void ShowUI(object objEx)
        {
            base.ShowUI(objEx);
            int iRoomID = 0;
            int iRoomType = 0;
            // objEx must be the two-int array built by OpenUI; with null both values stay 0, which
            // is outside the 1 to 5 range ShowIsLandDetail needs.
            if (objEx != null)
            {
                object[] arrParam = (object[])objEx;
                iRoomID = (int)arrParam[0]; ;
                iRoomType = (int)arrParam[1];
            }

            
            ShowIsLandDetail(iRoomID, iRoomType);
        }

        //显示岛屿详细信息
        private void ShowIsLandDetail(int iRoomID, int iRoomType)
        {
            IslandRelic_Info.SetActive(true);
            // Maps room ID to the type ID for the online count: 1 and 2 keep their value, 3
            // becomes 2, 4 becomes 3, 5 becomes 4, and any other value passes through unchanged.
            // Rooms 2 and 3 therefore both show the online count of type 2.
            int id = iRoomID;
            if (id == 1)
            {
                id = iRoomID;
            }
            else if (id == 2)
            {
                id = iRoomID;
            }
            else if (id == 3)
            {
                id = 2;
            }
            else if (id == 4)
            {
                id = 3;
            }
            else if (id == 5)
            {
                id = 4;
            }

           infoA_lab.text = TextLib.GetText("alert_423",
               new object[] { "[ffff00]" + BY_LbMainCommand.getOnlineNumByTypeId(id) });

           // Room 3, for example, uses cannon text "30", sprite "by_lobby_scene01" and position
           // (-310, 8, 0).
           infoB_lab.text = TextLib.GetText("alert_424") + "[ffff00]" + roomCannon[iRoomID - 1] + 
               TextLib.GetText("alert_470") + "[-]";

            PicLib.SetUISpriteByNum(title_spr, roomName[iRoomID - 1], true, 0, 0);            
            IslandRelic_Info.transform.localPosition = IsLandPos[iRoomID - 1];
        }

        public static void OpenUI(int iRoomID, int iRoomType)
        {
            // In any other mode this call does nothing.
            if (UI_ModeSelect.index_ModeSelected == UI_ModeSelect.ModeIndex.Index_Common)
            {
                object[] arrParam = new object[2];
                arrParam[0] = iRoomID;
                arrParam[1] = iRoomType;
                UIManager.OpenUI(UI_Id.UIId_Lb_IslandInfo, arrParam, 0, 0);
            }
        }
    }
}
