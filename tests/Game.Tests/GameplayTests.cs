using System;
using System.Linq;
using Xunit;
using static Game.Tests.Shown;

namespace Game.Tests
{
    // Playing a level and the rules its settlement rests on.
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

        static string Label(string window, string name)
        {
            return window.Split(name + ": label \"")[1].Split('"')[0];
        }

        // three kills win level 1; the settlement counts the run up and pays it; the first clear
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

        // killed after a kill or two, the free revive stands the player up with full health and the run's gold, shielded
        // for a while; play goes on to victory and the gold of both lives is paid
        [Fact]
        public void DieAndReviveKeepingTheRunsGold()
        {
            using var run = Hub();
            string[] s = Screens(run.Play(ToFight + Taps(7) + "frames 2700\nshow\nclick Button_Relive\nframes 100\n" + Mark + "\nshow\n"
                + Taps(12) + "frames 300\n" + Mark + "\nshow"));
            string dead = Window(s[0], "WndCombat");
            Assert.Equal("0", Label(dead, "Label_Hp"));
            Assert.NotEqual("0", Label(dead, "Label_DropGold"));   // 7 shots killed at least one of the three
            Assert.Contains("== WndRevive", s[0]);
            string combat = Window(s[1], "WndCombat");
            Assert.Equal("550", Label(combat, "Label_Hp"));   // 3 s among the monsters without a scratch
            Assert.Equal(Label(dead, "Label_DropGold"), Label(combat, "Label_DropGold"));
            Assert.DoesNotContain("== WndRevive", s[1]);
            Assert.Equal("15", Label(Window(s[2], "WndLevelEnd"), "Label_Gold"));
            Assert.Equal("15", run.Saved("PlayerGold"));
        }

        // giving up when every recommended weapon is owned skips the offer and goes home, where the promotion shows
        [Fact]
        public void DieAndGiveUpWithNothingLeftToRecommend()
        {
            using var run = Hub("WQ12003_Lock", "0", "WQ13001_Lock", "0", "WQ14003_Lock", "0", "WQ04002_Lock", "0");
            string screen = run.Play(ToFight + "frames 1550\nclick Button_Back\nframes 150\nshow");
            Assert.Contains("== WndMain", screen);
            Assert.Contains("== WndPromote", screen);
            Assert.DoesNotContain("== WndRecommendWeapon", screen);
        }

        // while paused the level clock stands, and the monsters next to the player strike nothing for 40 s (they
        // would kill in 30); play goes on after Continue
        [Fact]
        public void PauseStopsTheClockAndTheMonsters()
        {
            using var run = Hub();
            string[] s = Screens(run.Play(ToFight + "frames 50\nclick Button_Pause\nshow\nframes 1200\n" + Mark + "\nshow\n"
                + "click Button_Continue\nframes 1\n" + Mark + "\nshow\nframes 100\n" + Mark + "\nshow"));
            string time = Label(Window(s[0], "WndLevelPause"), "Label_TimeS");
            Assert.Equal(time, Label(Window(s[1], "WndLevelPause"), "Label_TimeS"));
            Assert.DoesNotContain("== WndCombat", s[1]);
            Assert.NotEqual("0", Label(Window(s[2], "WndCombat"), "Label_Hp"));
            Assert.DoesNotContain("== WndRevive", s[2]);
            Assert.NotEqual(time, Label(Window(s[3], "WndCombat"), "Label_LevelTimeS"));
        }

        // the ammo prop refills the reserve and the bomb kills every enemy; each count drops to 0
        [Fact]
        public void UseTheAmmoAndBombProps()
        {
            using var run = Hub("PlayerPropNums", "0,1,1,0");
            string[] s = Screens(run.Play(ToFight + Taps(3) + "click Button_Reload\nframes 60\nshow\nclick Button_PropAddBullet\nframes 3\n"
                + "click Button_PropBomb\nframes 3\n" + Mark + "\nshow"));
            Assert.Equal("12/69", Label(Window(s[0], "WndCombat"), "Label_CurBullets"));
            string combat = Window(s[1], "WndCombat");
            Assert.Equal("12/72", Label(combat, "Label_CurBullets"));
            Assert.Contains("Label_TargetValue: label \"Kill the enemies  [ff0000]3[-]/3\"", combat);
            Assert.Equal("0", Label(combat, "Label_PropAddBullet"));
            Assert.Equal("0", Label(combat, "Label_PropBomb"));
            Assert.Equal("0,0,0,0", run.Saved("PlayerPropNums"));
        }

        // Reload shows the reload bar and then fills the clip from the reserve; Prop switches to the prop's weapon
        [Fact]
        public void ReloadAndSwitchToThePropWeapon()
        {
            using var run = Hub();
            string[] s = Screens(run.Play(ToFight + Taps(2) + "click Button_Reload\nframes 3\nshow\nframes 60\n" + Mark + "\nshow\n"
                + "click Button_Prop\nframes 3\n" + Mark + "\nshow"));
            Assert.Equal("10/72", Label(Window(s[0], "WndCombat"), "Label_CurBullets"));
            Assert.Contains("== WndWeaponReload", s[0]);
            Assert.Equal("12/70", Label(Window(s[1], "WndCombat"), "Label_CurBullets"));
            Assert.DoesNotContain("== WndWeaponReload", s[1]);
            string combat = Window(s[2], "WndCombat");
            Assert.Contains("Sprite_CurWeapon: sprite ui_wq_bag_WQ12003", combat);
            Assert.Equal("30/180", Label(combat, "Label_CurBullets"));
            Assert.Contains("Button_Prop: sprite , button off", combat);   // cooling down
        }

        // the first wave's five kills score 50; the run ends by death and giving up; the end window counts the run
        // up and pays it, and the endless tasks (the ranking's score) grow by the kills, the gold and the score
        [Fact]
        public void EndlessRunScoresForTheTasksAndIsPaid()
        {
            using var run = Hub("PlayerPropNums", "0,0,1,0");
            string screen = run.Play(ToHub + "click Button_EndlessLevel\nframes 3\nclick Button_StartEndless\nframes 330\nclick Button_PropBomb\nframes 1500\n"
                + "click Button_Back\nframes 600\nshow");
            string end = Window(screen, "WndEndlessEnd");
            Assert.Equal("50", Label(end, "Label_Score"));
            Assert.Equal("25", Label(end, "Label_Gold"));
            Assert.Contains("Label_TaskDegree: label \"50/500\"", end);
            Assert.Contains("Label_TaskDegree: label \"25/1000\"", end);
            Assert.Equal("25", run.Saved("PlayerGold"));
            Assert.Equal("5", run.Saved("Task_monster_Degree"));
            Assert.Equal("25", run.Saved("Task_gold_Degree"));
            Assert.Equal("50", run.Saved("Task_integral_Degree"));
        }

        // The campaign's last level (20) is a boss level of the campaign: its boss falls to a bomb and the win ends in the
        // level's results (not the boss challenge's), advancing the campaign to its end
        [Fact]
        public void WinTheLastCampaignLevel()
        {
            using var run = Hub("WaitPassLevelIDIndex", "19", "PlayerPropNums", "0,0,1,0", "1", "5", "WQ02001", "5");
            string screen = run.Play(ToFight + "click Button_PropBomb\nframes 400\nshow");
            Assert.Equal("100", Label(Window(screen, "WndLevelEnd"), "Label_Score"));
            Assert.DoesNotContain("== WndBossChallengeLevelEnd", screen);
            Assert.Equal("20", run.Saved("WaitPassLevelIDIndex"));
        }

        // the boss of the challenge is announced when it comes and when it falls; its points, gold and 1 % of the
        // points as experience are paid at the end (99 + 1 experience raises the player to level 2); Home goes home
        [Fact]
        public void BossChallengeAnnouncesTheBossAndPaysItsPoints()
        {
            using var run = Hub("WaitPassLevelIDIndex", "15", "PlayerPropNums", "0,0,1,1", "PlayerExp", "99");
            string[] s = Screens(run.Play(ToHub + "click Button_BossChallenge\nframes 3\nclick Button_LevelBegin\nframes 140\nshow\nframes 110\n"
                + "click Button_PropBomb\nframes 3\n" + Mark + "\nshow\nframes 400\n" + Mark + "\nshow\n"
                + "click Button_Item0\nframes 60\nclick Button_Home\nframes 150\n" + Mark + "\nshow"));
            Assert.Equal("Boss", Label(Window(s[0], "WndCombat"), "Label_BornBossName"));
            Assert.Equal("Boss", Label(Window(s[1], "WndCombat"), "Label_DeadBossName"));
            string end = Window(s[2], "WndBossChallengeLevelEnd");
            Assert.Equal("100/100", Label(end, "Label_Intergral"));
            Assert.Equal("50", Label(end, "Label_Gold"));
            Assert.Equal("Lv:2", Label(Window(s[3], "WndMain"), "Label_Level"));
            Assert.Equal("100", run.Saved("PlayerExp"));
        }

        // at tutorial step 2 level 1 is won (step 3); Next leads to level 2, where low health pauses the game on the
        // heal prop; its click grants and uses one for free and play resumes; winning level 2 ends step 3
        [Fact]
        public void TutorialCombatStepsTeachTheHealProp()
        {
            using var run = Hub("TeachStep", "2");
            string[] s = Screens(run.Play(ToFight + Taps(12) + "frames 300\nclick Button_NextLevel\nframes 150\nclick Button_LevelBegin\nframes 3\n"
                + "click Button_Fight\nframes 1200\nshow\nframes 300\n" + Mark + "\nshow\nclick Button_PropAddHp\nframes 3\n" + Mark + "\nshow\n"
                + Taps(12) + "frames 300\n" + Mark + "\nshow"));
            string low = Window(s[0], "WndCombat");
            Assert.True(int.Parse(Label(low, "Label_Hp")) < 165);
            Assert.Contains("Sprite_Finger", Window(s[0], "WndTeachSecond"));
            Assert.Equal(low, Window(s[1], "WndCombat"));   // paused: nothing moved in 10 s
            string healed = Window(s[2], "WndCombat");
            Assert.True(int.Parse(Label(healed, "Label_Hp")) > int.Parse(Label(low, "Label_Hp")));
            Assert.Equal("0", Label(healed, "Label_PropAddHp"));
            Assert.Contains("== WndLevelEnd", s[3]);
            Assert.Equal("2", run.Saved("WaitPassLevelIDIndex"));
            Assert.Equal("4", run.Saved("TeachStep"));
            Assert.Equal("0,0,0,0", run.Saved("PlayerPropNums"));
        }

        // the trial level is played with the tried role (role 1: 550 health, the equipped role 2 has 600); death
        // stands the player up again by itself, with no revive offer; the win goes home and grants nothing
        [Fact]
        public void TryARoleThroughTheTrialLevel()
        {
            using var run = Hub("CurRoleID", "2", "2_Lock", "0", "1_Lock", "1");
            string[] s = Screens(run.Play(ToHub + "click Button_Role\nframes 3\nclick Button_Select\nframes 3\nclick Button_Try\nframes 150\nshow\n"
                + "frames 1200\n" + Mark + "\nshow\n" + Taps(12) + "frames 300\n" + Mark + "\nshow"));
            Assert.Equal("550", Label(Window(s[0], "WndCombat"), "Label_Hp"));
            Assert.Contains("Button_TryReturn", Window(s[0], "WndCombat"));
            string later = Window(s[1], "WndCombat");
            Assert.True(int.Parse(Label(later, "Label_LevelTimeS").Substring(8)) > 35);   // three monsters kill in about 30 s
            Assert.NotEqual("0", Label(later, "Label_Hp"));
            Assert.DoesNotContain("== WndRevive", s[1]);
            Assert.Contains("== WndMain", s[2]);
            Assert.Null(run.Saved("WaitPassLevelIDIndex"));
            Assert.Null(run.Saved("PlayerGold"));
            Assert.Equal("1", run.Saved("1_Lock"));
        }

        // Play Again on the level end plays the same level from the start; its second win pays again and does not
        // count as the next level
        [Fact]
        public void PlayALevelAgainFromItsEnd()
        {
            using var run = Hub();
            string[] s = Screens(run.Play(ToFight + Taps(12) + "frames 300\nclick Button_PlayAgain\nframes 250\nshow\n" + Taps(12) + "frames 300\n"
                + Mark + "\nshow"));
            string combat = Window(s[0], "WndCombat");
            Assert.Contains("Label_TargetValue: label \"Kill the enemies  [ff0000]0[-]/3\"", combat);
            Assert.Equal("0", Label(combat, "Label_DropGold"));
            Assert.Contains("== WndLevelEnd", s[1]);
            Assert.Equal("30", run.Saved("PlayerGold"));
            Assert.Equal("1", run.Saved("WaitPassLevelIDIndex"));
        }

        // with manual aim (the default) a hold of the attack button slid off its centre aims, and its release fires;
        // twelve win level 1
        [Fact]
        public void WinALevelWithManualAimByHoldingTheAttackButton()
        {
            using var run = GameRun.AtHub("SignDate", "1/1/3000");
            string screen = run.Play(ToFight + string.Concat(Enumerable.Repeat("hold Button_Attack 5 0 60\nframes 10\n", 12)) + "frames 300\nshow");
            Assert.Equal("30", Label(Window(screen, "WndLevelEnd"), "Label_Score"));
            Assert.Equal("1", run.Saved("WaitPassLevelIDIndex"));
        }

        // a survival level (8) is won by lasting its 30 s; the clock turns red for the last 10 s
        [Fact]
        public void SurviveTheTimeOfAChallengeLevel()
        {
            using var run = Hub("WaitPassLevelIDIndex", "7", "PlayerPropNums", "0,0,2,0");
            string[] s = Screens(run.Play(ToFight + "frames 300\nclick Button_PropBomb\nframes 360\nclick Button_PropBomb\nframes 100\nshow\nframes 300\n"
                + Mark + "\nshow"));
            string combat = Window(s[0], "WndCombat");
            Assert.Contains("Label_TargetValue: label \"Survive\"", combat);
            Assert.Equal("[ff0000]30", Label(combat, "Label_LevelTimeS"));
            Assert.Equal("30", Label(Window(s[1], "WndLevelEnd"), "Label_TimeS"));
            Assert.Equal("8", run.Saved("WaitPassLevelIDIndex"));
        }
    }
}
