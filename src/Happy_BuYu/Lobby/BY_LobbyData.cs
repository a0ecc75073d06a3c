using Happy_BuYu.GlobalVO;

namespace Happy_BuYu.Lobby
{
    /// <summary>
    /// 大厅数据: the lobby's places by the names the back key and top bar use.
    /// </summary>
    public class BY_LobbyData
    {
        /// <summary>
        /// 大厅节点: the mode select itself is the lobby's main page.
        /// </summary>
        public static class eNodeType
        {
            public const UI_ModeSelect.ModeIndex Lobby = UI_ModeSelect.ModeIndex.Index_No;
        }
    }

    /// <summary>
    /// 选中的模式: the classic mode is the fishing rooms' mode.
    /// </summary>
    public static class eUI_ModeSelected
    {
        public const UI_ModeSelect.ModeIndex classical = UI_ModeSelect.ModeIndex.Index_Common;
    }

    /// <summary>
    /// 游戏状态: the states the lobby panels compare against.
    /// </summary>
    public static class STATE
    {
        public const BY_GlobalData.State_Game LOBBY = BY_GlobalData.State_Game.State_Lobby;
    }
}
