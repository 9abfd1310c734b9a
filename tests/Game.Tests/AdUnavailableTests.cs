using System;
using Xunit;
using static Game.Tests.Shown;

namespace Game.Tests
{
    // The one test that runs the host inside the test process: only this process's own call can make the ads
    // stand-in report that no video is ready. Every other test runs the host as a process of its own.
    public class AdUnavailableTests
    {
        // J21's fallback: with no video ready, WndGold's free-gold video offers the same gold for diamonds instead.
        [Fact]
        public void NoVideoReadyOffersTheGoldForDiamondsInstead()
        {
            using var run = GameRun.AtHub("SignDate", "1/1/3000", "PlayerGold", "0", "PlayerDiamond", "50");
            Environment.SetEnvironmentVariable("GAME_PREFS", run.PrefsPath);
            Ads.UnityAdsManager.FailForTest = true;
            var host = new Player.Host();
            host.Execute("frames 120");
            host.Execute("click Button_Gold");
            host.Execute("click Button_PlayVideo");
            string offer = host.Execute("show");
            host.Execute("click Button_Purchase");
            host.Execute("frames 5");
            string screen = host.Execute("show");
            host.Execute("quit");

            Assert.Contains("Label_Context: label \"Still pay 5 diamond and get 5000 gold?\"", Window(offer, "WndAdsFaile"));
            Assert.DoesNotContain("== WndAdsFaile", screen);
            Assert.Contains("Label_Gold: label \"5000\"", Window(screen, "WndMain"));
            Assert.Equal("5000", run.Saved("PlayerGold"));
            Assert.Equal("45", run.Saved("PlayerDiamond"));
        }
    }
}
