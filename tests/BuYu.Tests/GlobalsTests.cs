/*
 * Tests for shared global state: the server clock, the daily use counter, the platform prefix on
 * ids and the background music switch. Each test changes static fields or stored prefs and puts
 * them back in a finally block, so tests that run after it see the current clock, no leftover
 * limits and music switched on.
 */
using System;
using Happy_BuYu.GlobalVO;
using PokerCommon.Model.GlobalData;
using PokerCommon.Music;
using UnityEngine;
using Xunit;

namespace BuYu.Tests
{
    /// <summary>
    /// Rules of the global state (BY_GlobalData, the table record) and of MusicManage.
    /// </summary>
    [Collection("stand-in")]
    public class GlobalsTests
    {
        /// <summary>
        /// Milliseconds since the Unix epoch in UTC, the same unit that SetServerTime takes.
        /// </summary>
        private static long JavaNow()
        {
            return (DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).Ticks / TimeSpan.TicksPerMillisecond;
        }

        [Fact]
        public void ServerTimeRunsOnFromTheTimeOfTheRoomLoginReply()
        {
            long javaNow = JavaNow();
            // The room login reply (0xE8) carries the server's time in seconds.
            new FactoryTableItem().m_iServerTime = (int)(javaNow / 1000 + 3600);
            // The server time was set one hour (3600 s) ahead, so the gap should be near 3,600,000
            // ms.
            long ahead = BY_GlobalData.GetServerTime() - Sdk.Tools.JavaTimeToUnityTime(javaNow);
            // Cutting the time down to whole seconds loses up to 999 ms, which the lower bound
            // allows for; the upper bound covers time spent running the test.
            Assert.InRange(ahead, 3600000 - 2000, 3600000 + 1000);

            // With local time on, the one-hour server offset is ignored and the gap falls to about
            // zero.
            GameSet.isUseLocalTime = true;
            try
            {
                long local = BY_GlobalData.GetServerTime() - Sdk.Tools.JavaTimeToUnityTime(javaNow);
                Assert.InRange(local, 0, 1000);
            }
            finally
            {
                GameSet.isUseLocalTime = false;
                BY_GlobalData.SetServerTime(JavaNow());
            }
        }

        [Fact]
        public void TodayUseReachesItsLimitAndStartsAgainOnTheNextServerDay()
        {
            BY_GlobalData.m_iUserId = 424242;
            BY_GlobalData.SetServerTime(JavaNow());
            // Deleting the counter key for use type 0 and this user id makes the count start from
            // zero.
            PlayerPrefs.DeleteKey("TodayUse_0_424242");
            PlayerPrefs.SetInt("TodayUseLimit_0", 100);
            try
            {
                BY_GlobalData.AddValue_TodayUse(0, 60);
                Assert.False(BY_GlobalData.IsOver_TodayUse(0));
                Assert.False(BY_GlobalData.IsOver_TodayUse(1));
                BY_GlobalData.AddValue_TodayUse(0, 40);
                // 60 + 40 = 100 reaches the limit of 100, so a count equal to the limit already
                // counts as over.
                Assert.True(BY_GlobalData.IsOver_TodayUse(0));

                // Moving the clock forward one day starts a new server day, and the count for type
                // 0 is no longer over its limit.
                BY_GlobalData.SetServerTime(JavaNow() + 24L * 3600 * 1000);
                Assert.False(BY_GlobalData.IsOver_TodayUse(0));
            }
            finally
            {
                PlayerPrefs.DeleteKey("TodayUseLimit_0");
                BY_GlobalData.SetServerTime(JavaNow());
            }
        }

        [Fact]
        public void IdsCarryTheServerPlatformPrefixOfTheLogin()
        {
            BY_GlobalData.g_pid = "2";
            string prefix = BY_GlobalData.GetServerPlatformIdStr();
            // With g_pid "2" the prefix is "21", and ids are built by putting it in front.
            Assert.Equal("21", prefix);
            Assert.Equal("2112345", BY_GlobalData.GetIdAndServerPlatformNoStr("12345"));
            Assert.True(BY_GlobalData.IsSameServerPlatform("2112345"));
            Assert.False(BY_GlobalData.IsSameServerPlatform("1112345"));
            // The prefix alone, with no id after it, does not count as the same platform.
            Assert.False(BY_GlobalData.IsSameServerPlatform("21"));
            Assert.Equal("12345", BY_GlobalData.GetRemoveFirstTwoIdStr("2112345"));
            BY_GlobalData.g_pid = string.Empty;
            Assert.Equal(string.Empty, BY_GlobalData.GetServerPlatformIdStr());
        }

        [Fact]
        public void MusicOffSilencesTheBackgroundMusicUntilItIsOnAgain()
        {
            // Starting from a fresh manager keeps earlier music state out of the test.
            MusicManage.Destroy();
            MusicManage.SetMusicOnOff(false);
            try
            {
                MusicManage.PlayMusic("Lobby/music/bg/by_bg", MusicManage.AudioSourceType.Type_BgMusic);
                Assert.False(MusicManage.IsPlayingMusic(MusicManage.AudioSourceType.Type_BgMusic));
                Assert.False(MusicManage.GetMusicOnOff());

                // Turning music on starts the music that was asked for while it was off.
                MusicManage.SetMusicOnOff(true);
                Assert.True(MusicManage.GetMusicOnOff());
                Assert.True(MusicManage.IsPlayingMusic(MusicManage.AudioSourceType.Type_BgMusic));

                MusicManage.StopMusic(MusicManage.AudioSourceType.Type_BgMusic);
                MusicManage.PlayMusic("Game/music/bg/goldminer", MusicManage.AudioSourceType.Type_BgMusic);
                // After StopMusic, a new PlayMusic stays silent until ResumeMusic is called.
                Assert.False(MusicManage.IsPlayingMusic(MusicManage.AudioSourceType.Type_BgMusic));
                MusicManage.ResumeMusic(MusicManage.AudioSourceType.Type_BgMusic);
                Assert.True(MusicManage.IsPlayingMusic(MusicManage.AudioSourceType.Type_BgMusic));
            }
            finally
            {
                MusicManage.SetMusicOnOff(true);
                MusicManage.Destroy();
            }
        }
    }
}
