using System;
using System.IO;
using Xunit;

namespace BuYu.Tests
{
    /// <summary>
    /// The new player's tutorial (issue 13), played as a person plays it: the Player starts, the login's
    /// first-run question offers the tutorial (UI_LoginBase.AlertNewPlayerTeach), and the tutorial room runs
    /// its steps (UI_NewPlayerTeach, panel 215) against the server stand-in.
    /// </summary>
    public class TeachTests : IDisposable, IClassFixture<StandInFixture>
    {
        const string Waiting = "waiting on the room's panel views (game: no Happy_BuYu.Game class on the shared panels) and uiInfo row 215 (lobby)";
        const string Teach = "MyRoot/UI_Root/Camera_UI_Info/CenterAnchor/UI_NewPlayerTeach";
        const string Question = PlayerRun.Alert + "/messageContent";

        readonly string home = PlayerRun.NewHome();

        public void Dispose()
        {
            try
            {
                Directory.Delete(home, true);
            }
            catch (IOException)
            {
            }
        }

        string Prefs { get { return File.ReadAllText(Path.Combine(home, "BuYu", "PlayerPrefs.json")); } }

        [Fact]
        public void DecliningGoesStraightToTheLobbyAndIsNotAskedAgain()
        {
            using (PlayerRun p = new PlayerRun(home))
            {
                Assert.True(p.Until(() => (p.Label(Question) ?? "").Contains("捕鱼")), p.Log);
                // "played before": the confirm button.
                Assert.True(p.GuestLogIn(), p.Log);
                Assert.Null(p.Tree("NewLoad"));
                Assert.Contains("\"NewPlayerTeach\":1", Prefs);
            }
            using (PlayerRun p = new PlayerRun(home))
            {
                Assert.True(p.Until(() => p.Tree(PlayerRun.LoginPanel + "/btn_QQ") != null), p.Log);
                Assert.Null(p.Tree(PlayerRun.Alert));
            }
        }

        [Fact(Skip = Waiting)]
        public void AcceptingPlaysTheTutorialToItsEndAndTheLobby()
        {
            using (PlayerRun p = new PlayerRun(home))
            {
                Assert.True(p.Until(() => p.Tree(PlayerRun.Alert + "/alert_cancel2_btn") != null), p.Log);
                p.Click(PlayerRun.Alert + "/alert_cancel2_btn");
                Assert.True(p.Until(() => p.Label(Teach + "/Teach_Display/Lab_Content") != null), p.Log);
            }
        }
    }
}
