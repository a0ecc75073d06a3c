using Happy_BuYu.UITool;

//大奖赛结算
public class UI_GrandPrix_WindUp : BY_BasePanel
{
    /// <summary>
    /// Set when the player leaves the room to challenge again from the lobby: the lobby then
    /// shares the loading bar and calls UI_GrandPrix_ConChallenge.EnterGame (BY_LobbyMain).
    /// </summary>
    public static bool isTryAgain = false;
}
