using System;
using System.Linq;
using Xunit;

namespace Game.Tests
{
    // Playing a level (design/gameplay.md §5) and the rules its settlement rests on (design/data.md §4).
    public class GameplayTests
    {
        // Separates the screens of one run: the host answers "no such widget: |".
        const string Mark = "click |";

        const string ToHub = "frames 120\n";
        // WndMain → WndLevel (the next level to pass is selected) → WndLevelReady → play; the monsters are out after 250 frames
        const string ToFight = ToHub + "click Button_CommonLevel\nframes 3\nclick Button_LevelBegin\nframes 3\nclick Button_Fight\nframes 250\n";

        // The hub with today's sign-in done (so WndSign stays shut) and auto-aim on (taps fire).
        static GameRun Hub(params string[] keyValues)
        {
            string[] hub = { "SignDate", "1/1/3000", "AutoPresent", "1" };
            return GameRun.AtHub(hub.Concat(keyValues).ToArray());
        }

        static string[] Screens(string output)
        {
            return output.Split("no such widget: |\n");
        }

        // The lines of window NAME in a screen ("" when it is not shown).
        static string Window(string screen, string name)
        {
            int at = screen.IndexOf("== " + name + "\n");
            if (at < 0) return "";
            int end = screen.IndexOf("\n== ", at + 1);
            return end < 0 ? screen.Substring(at) : screen.Substring(at, end + 1 - at);
        }

        static string Label(string window, string name)
        {
            return window.Split(name + ": label \"")[1].Split('"')[0];
        }

        static string Taps(int count)
        {
            return string.Concat(Enumerable.Repeat("click Button_Attack\nframes 10\n", count));
        }

        // G1 + data job 13/14: three kills win level 1; the settlement counts the run up and pays it; the first clear
        // advances the campaign and unlocks the level's weapon and role for purchase
        [Fact]
        public void PlayAnOrdinaryLevelToVictory()
        {
            using var run = Hub();
            string[] s = Screens(run.Play(ToFight + Taps(12) + "frames 300\nshow\nclick Button_Home\nframes 150\n" + Mark + "\nshow"));
            string end = Window(s[0], "WndLevelEnd");
            Assert.Equal("30", Label(end, "Label_Score"));
            Assert.Equal("15", Label(end, "Label_Gold"));
            Assert.Equal("15", Label(Window(s[1], "WndMain"), "Label_Gold"));
            Assert.Equal("15", run.Saved("PlayerGold"));
            Assert.Equal("1", run.Saved("WaitPassLevelIDIndex"));
            Assert.Equal("1", run.Saved("WQ12003_Lock"));
            Assert.Equal("1", run.Saved("2_Lock"));
        }

        // data job 13: a level cleared before pays its gold again, but neither advances the campaign nor unlocks again
        [Fact]
        public void WinningAClearedLevelAgainNeitherAdvancesNorUnlocks()
        {
            using var run = Hub("WaitPassLevelIDIndex", "3");
            run.Play(ToHub + "click Button_CommonLevel\nframes 3\nclick Button_Level#0\nclick Button_LevelBegin\nframes 3\nclick Button_Fight\nframes 250\n"
                + Taps(12) + "frames 300\nshow");
            Assert.Equal("15", run.Saved("PlayerGold"));
            Assert.Equal("3", run.Saved("WaitPassLevelIDIndex"));
            Assert.Null(run.Saved("WQ12003_Lock"));
        }
    }
}
