using UnityEngine;
using Happy_BuYu.GlobalVO;
using PokerCommon.Util;

namespace Happy_BuYu.Lobby
{
    /// <summary>
    /// 大厅岛屿: the classic mode's sea with one island a room (island_1 is the first room of the
    /// room list). It lives on the lobby scene's "God" object; clicking an island plays the leave
    /// effect (UI 201), whose end enters that island's room (BY_LbIslandMediator, msg104).
    /// </summary>
    public class BY_LbIslandPanel : MonoBehaviour
    {
        private const string TAG = "BY_LbIslandPanel ";

        private const string islandPath = "NewLobby/island/LbIsland";

        /// <summary>
        /// 岛屿名前缀 (island_1, island_2 ...)
        /// </summary>
        private const string islandName = "island_";

        public static BY_LbIslandPanel instance;

        /// <summary>
        /// 点岛后到进入房间前, 大厅不响应点击
        /// </summary>
        private static bool m_bLockClick = false;

        /// <summary>
        /// 岛屿根节点
        /// </summary>
        public GameObject m_goIsland;

        /// <summary>
        /// 选中的岛屿id, -1 未选
        /// </summary>
        public int m_iNowIslandID = -1;

        private Camera m_islandCamera;

        /// <summary>
        /// 岛屿信息
        /// </summary>
        public class IslandInfo
        {
            public int m_iIslandID;
            /// <summary>
            /// 房间列表里的序号
            /// </summary>
            public int m_iRoomIndex;
        }

        void Awake()
        {
            instance = this;

            m_goIsland = AssetUtil.GetAsset(0, islandPath, true) as GameObject;
            m_goIsland.transform.parent = transform;
            m_goIsland.transform.localPosition = Vector3.zero;
            m_goIsland.SetActive(true);
            m_islandCamera = m_goIsland.GetComponentInChildren<Camera>();

            foreach (Transform child in m_goIsland.transform)
            {
                if (child.name.StartsWith(islandName))
                {
                    UIEventListener.Get(child.gameObject).onClick = OnClickIsland;
                }
            }
        }

        void OnDestroy()
        {
            if (instance == this)
            {
                instance = null;
            }
        }

        public static bool isAllowOnClick()
        {
            return !m_bLockClick;
        }

        /// <summary>
        /// 重置: nothing chosen, clicks allowed
        /// </summary>
        public static void ResetParameter()
        {
            m_bLockClick = false;
            if (instance != null)
            {
                instance.m_iNowIslandID = -1;
            }
        }

        /// <summary>
        /// 全屏界面打开时关闭岛屿相机
        /// </summary>
        public static void Set_IslandCamera(bool isShow)
        {
            if (instance != null && instance.m_islandCamera != null)
            {
                instance.m_islandCamera.enabled = isShow;
            }
        }

        public void SetVisible(bool bVisible)
        {
            m_goIsland.SetActive(bVisible);
        }

        public IslandInfo GetSelectedIsland()
        {
            if (m_iNowIslandID <= 0)
            {
                return null;
            }
            IslandInfo info = new IslandInfo();
            info.m_iIslandID = m_iNowIslandID;
            info.m_iRoomIndex = m_iNowIslandID - 1;
            return info;
        }

        void OnClickIsland(GameObject go)
        {
            if (!isAllowOnClick() || UIManager.isOpenIng)
            {
                return;
            }
            int id = Sdk.Tools.str2int(go.name.Substring(islandName.Length));
            if (CPrint.isPrint)
            {
                Debug.Log(TAG + "点击岛屿 id=" + id);
            }
            m_iNowIslandID = id;
            m_bLockClick = true;
            UIManager.OpenUI(UI_Id.UIId_Lb_Eff_EnterFishSceneByIsland);
            // The effect leads into the room; when the room cannot be entered the lobby is usable
            // again once it ends.
            Invoke("EndEnterEffect", 1f);
        }

        void EndEnterEffect()
        {
            m_bLockClick = false;
            UIManager.HideUI(UI_Id.UIId_Lb_Eff_EnterFishSceneByIsland);
        }

        /// <summary>
        /// 开始加载渔场
        /// </summary>
        public void StartLoadGame()
        {
            BY_LbChooseScenePanel.self.StartLoadGame();
        }

        /// <summary>
        /// 海鸥: the effect on the islands makes the next one (BY_LbIslandOtherEff schedules it here)
        /// </summary>
        public void CreateSeamew()
        {
            if (BY_LbIslandOtherEff.self != null)
            {
                BY_LbIslandOtherEff.self.CreateSeamew();
            }
        }
    }
}
