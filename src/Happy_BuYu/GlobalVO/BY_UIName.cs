/*
 * Gives the gold-rush screens readable aliases of their UI_Id numbers, and keeps other screen
 * numbers as string constants named after the number itself.
 */
namespace Happy_BuYu.GlobalVO
{
    /// <summary>
    /// 掘金狂潮界面在UI配置表中的编号（与UI_Id中的编号相同）
    /// </summary>
    public class BY_UIName
    {
        /// <summary>
        /// Each alias holds the same value as its UI_Id constant, so opening by either name opens
        /// the same screen.
        /// </summary>
        public const string UI_MinerEntryAlert = UI_Id.UIId_MinerEntryAlert;       //关卡进入提示
        public const string UI_MineProp = UI_Id.UIId_MinerChoiceProp;              //选择道具
        public const string UI_MinerUpTo3Star = UI_Id.UIId_MinerStarAlert;         //星星不足提示
        public const string UI_MinerFriendRankGo = UI_Id.UIId_MinerFriendRank;     //好友排行
        public const string UI_MinerBg = UI_Id.UIId_MinerMapTop;                   //地图顶栏
    }

    /// <summary>
    /// 以编号命名的界面编号
    /// </summary>
    public class UINum
    {
        /// <summary>
        /// Here the name repeats the value: g113 holds "113".
        /// </summary>
        public const string g113 = "113";
        public const string g190 = "190";
        public const string g219 = "219";
        public const string g220 = "220";
        public const string g256 = "256";
    }
}
