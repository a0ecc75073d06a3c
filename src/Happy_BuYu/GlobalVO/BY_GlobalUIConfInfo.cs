/*
 * Lazily builds two static lists of UI panel descriptors, one for persistent panels and one for
 * child panels tied to a UI root path. The first call to GetCommonPanel or GetSonPanel runs Init,
 * which lets UIManager fill both lists and then appends fixed in-game child panels under
 * GAME_UIROOT_PATH. The path getters return only m_path from each entry. Clear drops both lists so
 * that the next getter rebuilds them.
 */
using System.Collections.Generic;
namespace Happy_BuYu.GlobalVO
{
    /// 全局UI配置信息
    public class BY_GlobalUIConfInfo
    {
        private static string m_commonClassNameSpace = string.Empty;

        private const string TAG = "BY_GlobalUIConfInfo ";
        /// <summary>
        /// GameUIRoot路径
        /// </summary>
        public const string GAME_UIROOT_PATH = "Common/uiRoot/prefab/HappyUI_li";

		/// <summary>
		/// 子面板信息
		/// </summary>
		private static List<BY_SonPanelInfo> m_sonPanel = null;

        /// <summary>
        /// 常驻窗体信息
        /// </summary>
        private static List<BY_SonPanelInfo> m_commonPanel = null;
 
		/// <summary>
		/// 获取常驻页面名称
		/// </summary>
		public static List<BY_SonPanelInfo> GetCommonPanel()
		{
			// Init rebuilds both lists, so this null check also refreshes the child list.
			if(m_commonPanel==null)
			{
				Init();
			}
			return m_commonPanel;
		}

		/// <summary>
		/// 获取常驻页面路径
		/// </summary>
		public static List<string> GetCommonPathPanel()
		{
			var list=GetCommonPanel();
			var listPath=new List<string>();
			for (int i = 0; i < list.Count; i++)
			{
				listPath.Add(list[i].m_path);
			}
			return listPath;
		}

		/// <summary>
		/// 获取当前界面的路径
		/// </summary>
		public static List<BY_SonPanelInfo> GetSonPanel(string uiRoot)
		{
			// Init replaces both lists with new ones, not just the child list.
			if(m_sonPanel == null)
			{
				Init();
			}	
			List<BY_SonPanelInfo> list=new List<BY_SonPanelInfo>();
			for (int i = 0; i <m_sonPanel.Count; i++)
			{
				// Root paths must match exactly, by ordinal string equality.
				if(m_sonPanel[i].m_uiRootPath == uiRoot)
				{
					list.Add(m_sonPanel[i]);
				}				
			}
			return list;
		}

		/// <summary>
		/// 获取当前页面的路径
		/// </summary>
		public static List<string> GetSonPathPanel(string uiRoot)
		{
			var list=GetSonPanel(uiRoot);
			var listPath=new List<string>();
			for (int i = 0; i < list.Count; i++)
			{
				listPath.Add(list[i].m_path);
			}
			return listPath;
		}

		/// <summary>
		/// 获取已通过UIRoot添加的所有页面路径
		/// </summary>
		public static List<string> GetAllSonPathPanel()
		{
			List<string> list=new List<string>();
			// This getter does not call Init; before the first GetCommonPanel or GetSonPanel, or
			// after Clear, m_sonPanel is null and Count throws.
			for (int i = 0; i <m_sonPanel.Count; i++)
			{
				list.Add(m_sonPanel[i].m_path);
			}
			return list;
		}

		/// <summary>
		/// 重置
		/// </summary>
		public static void Clear()
		{
			// Both lists become null, so the next GetCommonPanel or GetSonPanel runs Init again
			// and asks UIManager for fresh entries.
			m_commonPanel=null;
			m_sonPanel=null;
		}

		/// <summary>
		/// 初始化
		/// </summary>
		private static void Init()
		{        
            m_commonClassNameSpace = "Happy_BuYu.Common";

			//常驻窗体
			m_commonPanel=new List<BY_SonPanelInfo>();
			m_sonPanel=new List<BY_SonPanelInfo>();

			// UIManager fills both lists first, so its child entries come before the fixed in-game
			// ones added below.
			UIManager.InitUIPanelInfo(m_commonPanel,m_sonPanel);
		 	//子页面
		 	m_sonPanel.Add(new BY_SonPanelInfo(GAME_UIROOT_PATH,"BottomAnchor","Common/ui/prefab/Game/BY_BullPanel"));
		 	m_sonPanel.Add(new BY_SonPanelInfo(GAME_UIROOT_PATH,"TopRightAnchor","Common/ui/prefab/Game/BY_OperationPanel"));
		 	m_sonPanel.Add(new BY_SonPanelInfo(GAME_UIROOT_PATH,"CenterAnchor","Common/ui/prefab/Game/BY_SpeakPanel"));

            m_sonPanel.Add(new BY_SonPanelInfo(GAME_UIROOT_PATH, "CenterAnchor", "Common/ui/prefab/Game/BY_DropPanel"));
		 	m_sonPanel.Add(new BY_SonPanelInfo(GAME_UIROOT_PATH,"CenterAnchor","Common/ui/prefab/Game/BY_PlaneInfoPanel"));
            m_sonPanel.Add(new BY_SonPanelInfo(GAME_UIROOT_PATH, "Anchor", "Common/ui/prefab/Game/BY_PlayMainPanel"));

            m_sonPanel.Add(new BY_SonPanelInfo(GAME_UIROOT_PATH, "CenterAnchor", "Common/ui/prefab/Game/BY_TipsPanel"));

            m_sonPanel.Add(new BY_SonPanelInfo(GAME_UIROOT_PATH, "TopLeftAnchor", "Common/ui/prefab/Game/BY_AwardPoolPanel"));
            m_sonPanel.Add(new BY_SonPanelInfo(GAME_UIROOT_PATH, "TopLeftAnchor", "Common/ui/prefab/Game/BY_LockBetPanel"));
            
            m_sonPanel.Add(new BY_SonPanelInfo(GAME_UIROOT_PATH, "TopLeftAnchor", "Common/ui/prefab/Game/BY_InfullTipsPanel"));
            m_sonPanel.Add(new BY_SonPanelInfo(GAME_UIROOT_PATH, "TopLeftAnchor", "UIPrefab/FastMatch/UI_FastMatchRanking"));

            m_sonPanel.Add(new BY_SonPanelInfo(GAME_UIROOT_PATH, "TopLeftAnchor", "UIPrefab/Fishery/UI_GameTypeChoose"));
            m_sonPanel.Add(new BY_SonPanelInfo(GAME_UIROOT_PATH, "TopRightAnchor", "UIPrefab/GrandPrix/UI_GrandPrixMain"));
		}
        
	}



	/// <summary>
	/// 页面信息
	/// </summary>
	public class BY_SonPanelInfo
	{
        /// <summary>
        /// 锚点名称
        /// </summary>
		public string m_anchorName=string.Empty;
        /// <summary>
        /// 路径
        /// </summary>
        public string m_path = string.Empty;
        /// <summary>
        /// 名称
        /// </summary>
        public string m_name = string.Empty;
        /// <summary>
        /// UIRoot路径
        /// </summary>
        public string m_uiRootPath = string.Empty;

        public UIInfo uIInfo;

		public BY_SonPanelInfo(string uiRootPath,string anchorName,string path,string name="",UIInfo uiInfo=null)
		{
			m_anchorName=anchorName;
			m_path=path;
			m_name=name;
            m_uiRootPath = uiRootPath;
			if(string.IsNullOrEmpty(name))
			{
				// When no name is given, it is the last path segment; for example,
				// "Common/ui/prefab/Game/BY_BullPanel" gives "BY_BullPanel". A path with no '/'
				// gives LastIndexOf -1, so the name is the whole path.
				m_name=path.Substring(path.LastIndexOf("/")+1);
			}
            uIInfo = uiInfo;
		}
	}
}
