using System;
using Xunit;
using static Game.Tests.Shown;

namespace Game.Tests
{
    // The tests that run the host inside the test process: only this process's own call can set a stand-in's test
    // switch or read the engine's state. They share the class, so they run one at a time (GAME_PREFS is the
    // process's); every other test runs the host as a process of its own.
    public class InProcessTests
    {
        // with no video ready, WndGold's free-gold video offers the same gold for diamonds instead.
        [Fact]
        public void NoVideoReadyOffersTheGoldForDiamondsInstead()
        {
            using var run = GameRun.AtHub("SignDate", "1/1/3000", "PlayerGold", "0", "PlayerDiamond", "50");
            var host = new HostInProcess(run);
            host.Switch("Ads.UnityAdsManager", "FailForTest");
            string offer = host.Play("frames 120\nclick Button_Gold\nclick Button_PlayVideo\nshow");
            string screen = host.Play("click Button_Purchase\nframes 5\nshow\nquit");

            Assert.Contains("Label_Context: label \"Still pay 5 diamond and get 5000 gold?\"", Window(offer, "WndAdsFaile"));
            Assert.DoesNotContain("== WndAdsFaile", screen);
            Assert.Contains("Label_Gold: label \"5000\"", Window(screen, "WndMain"));
            Assert.Equal("5000", run.Saved("PlayerGold"));
            Assert.Equal("45", run.Saved("PlayerDiamond"));
        }

        // with no video ready, the lottery's free diamond draw grants nothing and stays offered, with no cooldown
        [Fact]
        public void NoVideoReadyKeepsTheFreeDiamondDrawOffered()
        {
            using var run = GameRun.AtHub("SignDate", "1/1/3000", "PlayerDiamond", "100");
            var host = new HostInProcess(run);
            host.Switch("Ads.UnityAdsManager", "FailForTest");
            string screen = host.Play("frames 120\nclick Button_Lottery\nframes 60\nclick Button_PlayVedio\nframes 5\nshow\nquit");

            Assert.Contains("Label_Tips: label \"Advertising temporarily unavailable\"", Window(screen, "WndMsgBox"));
            Assert.DoesNotContain("Label_NextDrawTime", Window(screen, "WndLuckDraw"));
            Assert.DoesNotContain("== WndLevelGetSpoils", screen);
            Assert.Null(run.Saved("lottery_2"));
        }

        // the store made to pay: pack 3 credits its 680 + 80 diamonds to the save and the hub
        [Fact]
        public void APaidDiamondPackCreditsItsDiamonds()
        {
            using var run = GameRun.AtHub("SignDate", "1/1/3000", "PlayerDiamond", "5");
            var host = new HostInProcess(run);
            host.Switch("BeldeVia.Store", "PaidForTest");
            string screen = host.Play("frames 120\nclick Button_Pay\nframes 3\nclick Button_Pay 3\nframes 3\nshow\nquit");

            Assert.Contains("Label_Message: label \"Payment completed.\"", LastWindow(screen, "WndPaymentOptions"));
            Assert.Contains("Label_Diamond: label \"765\"", LastWindow(screen, "WndMain"));
            Assert.Equal("765", run.Saved("PlayerDiamond"));
        }

        // The level pause window's music toggle mutes the music that plays at once, and unmutes it
        [Fact]
        public void PauseMusicToggleMutesTheMusicAtOnce()
        {
            using var run = GameRun.AtHub("SignDate", "1/1/3000");
            var host = new HostInProcess(run);
            host.Play("frames 120\nclick Button_CommonLevel\nframes 3\nclick Button_LevelBegin\nframes 3\nclick Button_Fight\nframes 100\n"
                + "click Button_Pause\nframes 3\nclick Button_Music");
            bool muted = host.Manager("BeldeVia.AudioManager").BgmSource.mute;
            host.Play("click Button_Music");

            Assert.True(muted);
            Assert.False(host.Manager("BeldeVia.AudioManager").BgmSource.mute);
            Assert.Equal("0", run.Saved("MuteMusic"));
        }
    }
}
