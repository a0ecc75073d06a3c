namespace Happy_BuYu.GlobalVO
{
    /// <summary>
    /// 比赛界面在UI配置表(uiInfo)里的编号, 给UIManager和FunctionControl用.
    /// </summary>
    public static class UIPanelExBLLayer
    {
        public const string panelStr_158 = "158";   // 快速赛报名 UI_FastMatchSignUp
        public const string panelStr_254 = "254";   // 每日赛选场 UI_DailyChoiceRoom
        public const string panelStr_256 = "256";   // 分享 UI_GameShare
        public const string panelStr_262 = "262";   // 每日赛结果 UI_DailyMatchResult
        public const string panelStr_274 = "274";   // 大奖赛 UI_GrandPrix_ConChallenge
    }
}
