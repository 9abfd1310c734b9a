/*
 * Each test starts the player host as a separate process through GameRun, from a save that Hub or
 * a bare GameRun writes first. The host is fed one command string built from the ToHub, ToReady
 * and ToFight prefixes plus clicks, frame waits and "show" dumps. Mark makes the host answer "no
 * such widget: |", so Screens cuts the output into s[0], s[1] and so on, in the order the marks
 * occur. The assertions read window text with Window and read the save with Saved once Play has
 * returned and the process is done. PlayLog repeats GameRun.Play but also returns the host's
 * standard error.
 */
using System;
using System.Linq;
using Xunit;
using static Game.Tests.Shown;

namespace Game.Tests
{
    // The jobs of the windows src/Wnd[A-L]*.cs played on the local (offline) account.
    public class WindowsALTests
    {
        // Separates the screens of one run: the host answers "no such widget: |".
        const string Mark = "click |";

        // The hub with today's sign-in done (so WndSign stays shut) and auto-aim on (taps fire).
        static GameRun Hub(params string[] keyValues)
        {
            // The sign-in stamp is today's date in this process's short date form. The keys a test
            // passes are appended after these two, and after AtHub's TeachStep and PlayerName
            // lines, each as one "key=value" line.
            string[] hub = { "SignDate", DateTime.Now.ToShortDateString(), "AutoPresent", "1" };
            return GameRun.AtHub(hub.Concat(keyValues).ToArray());
        }

        /// <summary>
        /// Every command string waits these 120 frames before its first click, so the start-up has
        /// reached WndMain. The other prefixes build on this one.
        /// </summary>
        const string ToHub = "frames 120\n";
        /// <summary>
        /// Button_CommonLevel opens WndLevel with the next level to pass selected, and
        /// Button_LevelBegin opens WndLevelReady for it. The 5-frame waits give each window time to
        /// open before the next click.
        /// </summary>
        const string ToReady = ToHub + "click Button_CommonLevel\nframes 5\nclick Button_LevelBegin\nframes 5\n";
        /// <summary>
        /// The 150 frames after Button_Fight let the level start before any shot. Taps then adds
        /// click-and-wait pairs of 10 frames each.
        /// </summary>
        const string ToFight = ToReady + "click Button_Fight\nframes 150\n";

        [Fact]
        public void LogInAndEnterTheGamePickingAPlayerNameOnFirstLaunch()
        {
            // No save is written before the run, so the host meets an empty prefs path and starts
            // as on a first launch. AtHub would have set TeachStep 18 and a name.
            using var run = new GameRun();
            // Three screens result. s[0] is shown after the opening buttons are clicked through.
            // s[1] follows the attempt with the placeholder typed into Input_ID. s[2] follows the
            // attempt with "Neo". Each "type" replaces the field's text before Button_Login is
            // clicked.
            string[] s = Screens(run.Play(
                "frames 150\nclick Button_Move\nframes 100\nclick Button_Roll\nframes 300\nclick Button_Attack\nframes 300\n" +
                "click Button_Prop\nframes 300\nclick Button_End\nframes 60\nshow\n" +
                "type Input_ID 输入名字\nclick Button_Login\nframes 30\n" + Mark + "\nshow\n" +
                "type Input_ID Neo\nclick Button_Login\nframes 200\n" + Mark + "\nshow"));
            // The first screen must still hold the login panel with its button, so the tutorial
            // clicks have not skipped past it.
            Assert.Contains("Button_Login", Window(s[0], "WndLogin"));
            // the placeholder is refused: still on the login panel, no name kept
            Assert.Contains("Button_Login", Window(s[1], "WndLogin"));
            Assert.DoesNotContain("== WndMain", s[1]);
            // The accepted name reaches both the hub's label and the save. TeachStep is then saved
            // as 1, replacing the absent key.
            Assert.Contains("Label_Name: label \"Neo\"", Window(s[2], "WndMain"));
            Assert.Equal("Neo", run.Saved("PlayerName"));
            Assert.Equal("1", run.Saved("TeachStep"));
        }

        [Fact]
        public void ChooseAndStartACampaignLevel()
        {
            // With WaitPassLevelIDIndex 12, the next level to pass is level 13, which sits in
            // chapter 2.
            using var run = Hub("WaitPassLevelIDIndex", "12");
            // There are four screens. s[0] is WndLevel as opened. s[1] follows Fight on the
            // preselected level. s[2] follows Button_Close, picking slot #1 and LevelBegin. s[3]
            // follows Fight on that level.
            string[] s = Screens(run.Play(
                ToHub + "click Button_CommonLevel\nframes 5\nshow\n" +
                "click Button_LevelBegin\nframes 5\nclick Button_Fight\nframes 5\n" + Mark + "\nshow\n" +
                "click Button_Close\nclick Button_Level#1\nclick Button_LevelBegin\nframes 5\n" + Mark + "\nshow\n" +
                "click Button_Fight\nframes 100\n" + Mark + "\nshow"));
            // Slot #1 reading "Level 12" in s[2] puts slot #0 at level 11. Slot #3 is then level
            // 14, one past the next level to pass, so it is shown off.
            string level = Window(s[0], "WndLevel");
            Assert.Contains("Label_Chapter: label \"Chapter 2\"", level);
            Assert.Contains("Button_Level#1: sprite ui_tt_gq_icon, button on", level);
            Assert.Contains("Button_Level#3: sprite ui_tt_gq_icon_4, button off", level);   // locked
            // level 13 asks for 120 power, the player has 110: sent to power up instead
            Assert.Contains("== WndUpPWR", s[1]);
            Assert.DoesNotContain("== WndCombat", s[1]);
            // Slot #1 was picked after Button_Close, so the ready window now names level 12 rather
            // than 13.
            Assert.Contains("Label_LevelNum: label \"Level 12\"", Window(s[2], "WndLevelReady"));
            // Level 12 needs no more power than the player has, so Fight enters combat this time.
            Assert.Contains("== WndCombat", s[3]);
        }

        [Fact]
        public void StockSupportPropsBeforeALevelWithDiamondsOrByAd()
        {
            // The player has 25 diamonds, and the prop counts start absent.
            using var run = Hub("PlayerDiamond", "25");
            // s[0] follows one diamond purchase of prop #0 and Button_Black. s[1] follows a second
            // purchase. s[2] follows Button_Close and the ad for prop #1.
            string[] s = Screens(run.Play(
                ToReady + "click Button_Buy#0\nframes 5\nclick Button_Black\nshow\n" +
                "click Button_Buy#0\nframes 5\n" + Mark + "\nshow\n" +
                "click Button_Close\nclick Button_PlayVideo#1\nframes 5\n" + Mark + "\nshow"));
            // One purchase stocks two of prop #0.
            Assert.Contains("Label_PropNum#0: label \"2\"", Window(s[0], "WndLevelReady"));
            // The purchase leaves 25 − 20 = 5 diamonds.
            Assert.Contains("Label_Diamond: label \"5\"", Window(s[0], "WndMain"));
            // 5 diamonds left, two kits cost 20: nothing bought
            Assert.Contains("== WndLackDiamond", s[1]);
            // The refused second purchase leaves the count at 2.
            Assert.Contains("Label_PropNum#0: label \"2\"", Window(s[1], "WndLevelReady"));
            // The ad grants three of prop #1. It also starts a cooldown, shown as the "Free after"
            // label in place of the video button.
            string ready = Window(s[2], "WndLevelReady");
            Assert.Contains("Label_PropNum#1: label \"3\"", ready);
            Assert.Contains("Label_RemindTime#1: label \"Free after", ready);
            Assert.DoesNotContain("Button_PlayVideo#1", ready);
            // PlayerPropNums holds one count per prop slot, comma-separated. Here it is slot #0
            // from diamonds and slot #1 from the ad.
            Assert.Equal("2,3,0,0", run.Saved("PlayerPropNums"));
            // The refused purchase spent nothing, so the five diamonds are still there.
            Assert.Equal("5", run.Saved("PlayerDiamond"));
        }

        [Fact]
        public void FightALevelToVictory()
        {
            using var run = Hub();
            // s[0] is shown right after the fight opens, before any shot. s[1] comes after 150 tap
            // rounds (1500 frames) and a 300-frame wait.
            string[] s = Screens(run.Play(ToFight + "show\n" + Taps(150) + "frames 300\n" + Mark + "\nshow"));
            Assert.Contains("Label_TargetValue: label \"Kill the enemies  [ff0000]0[-]/3\"", Window(s[0], "WndCombat"));
            Assert.Contains("== WndLevelEnd", s[1]);
            Assert.Equal("1", run.Saved("WaitPassLevelIDIndex"));
            // uint.Parse throws on a null from Saved, so this also requires the gold to have been
            // saved at all.
            Assert.True(uint.Parse(run.Saved("PlayerGold")) > 0);
        }

        [Fact]
        public void UseABattlePropAndBuyMoreWhenOut()
        {
            // The save holds one heal prop in slot 0 and 25 diamonds.
            using var run = Hub("PlayerDiamond", "25", "PlayerPropNums", "1,0,0,0");
            // s[0] follows using the only heal prop. s[1] follows clicking it with none left. s[2]
            // follows Button_CommonBuy in the dialog that opens.
            string[] s = Screens(run.Play(
                ToFight + "click Button_PropAddHp\nframes 5\nshow\n" +
                "click Button_PropAddHp\nframes 5\n" + Mark + "\nshow\n" +
                "click Button_CommonBuy\nframes 30\n" + Mark + "\nshow"));
            Assert.Contains("Label_PropAddHp: label \"0\"", Window(s[0], "WndCombat"));
            Assert.DoesNotContain("== WndBuyStrategyProp", s[0]);
            // none left: the buy dialog instead
            Assert.Contains("Label_CommonCost: label \"20\"", Window(s[1], "WndBuyStrategyProp"));
            // The purchase stocks two heals and closes the dialog.
            Assert.Contains("Label_PropAddHp: label \"2\"", Window(s[2], "WndCombat"));
            Assert.DoesNotContain("== WndBuyStrategyProp", s[2]);
            // 25 − 20 = 5 diamonds are left after the one purchase.
            Assert.Equal("5", run.Saved("PlayerDiamond"));
        }

        [Fact]
        public void PauseALevelResumeAndQuitKeepingEarnings()
        {
            // Hub sets AutoPresent to 1 and leaves MuteMusic unset. The toggles below are checked
            // against that start.
            using var run = Hub();
            // s[0] is the pause window after three shots. s[1] follows toggling music and auto-aim
            // and clicking Continue. s[2] follows pausing again and going Back to the hub.
            string[] s = Screens(run.Play(
                ToFight + Taps(3) + "frames 90\nclick Button_Pause\nframes 30\nshow\n" +
                "click Button_Music\nclick Button_Present\nclick Button_Continue\nframes 5\n" + Mark + "\nshow\n" +
                "click Button_Pause\nclick Button_Back\nframes 150\n" + Mark + "\nshow"));
            string pause = Window(s[0], "WndLevelPause");
            Assert.Contains("Label_Item0_Name: label \"Gold\"", pause);
            Assert.DoesNotContain("== WndCombat", s[0]);
            // The run's gold is read from the pause window, so the later checks compare the hub
            // and the save with the same figure.
            string gold = pause.Split("Label_Gold: label \"")[1].Split('"')[0];
            Assert.NotEqual("0", gold);   // a kill dropped gold
            Assert.Contains("== WndCombat", s[1]);
            Assert.DoesNotContain("== WndLevelPause", s[1]);
            // Quitting through Back still pays what the run had dropped, so the hub shows exactly
            // that gold.
            Assert.Contains("Label_Gold: label \"" + gold + "\"", Window(s[2], "WndMain"));
            Assert.Equal(gold, run.Saved("PlayerGold"));
            // Both toggles in the pause window are saved. MuteMusic becomes 1 and AutoPresent
            // flips from Hub's 1 to 0.
            Assert.Equal("1", run.Saved("MuteMusic"));
            Assert.Equal("0", run.Saved("AutoPresent"));
        }

        // Level 6 drops the gun WQ13001 (300 diamonds) in its second round; the offer shows once it is picked up.
        static string FightLevelSixTryingToBuyTheDroppedGun()
        {
            // Thirty rounds of a shot, 10 frames and a click on Button_BuyWeapon cover 300 frames.
            // The buy click is tried soon after the offer appears. Before that, each click is
            // answered "no such widget: Button_BuyWeapon", which contains no "|", so it never
            // splits screens.
            return ToReady + "click Button_Fight\nframes 150\n" +
                string.Concat(Enumerable.Repeat("click Button_Attack\nframes 10\nclick Button_BuyWeapon\n", 30));
        }

        // Level 6's offer holds its gift (300 diamonds: the gun and 2000 gold); the gift button goes with the offer.
        [Fact]
        public void BuyTheGiftOfTheWeaponOfferedDuringALevel()
        {
            // WaitPassLevelIDIndex 5 makes level 6 the next level, and 500 diamonds cover the 300
            // the gift costs.
            using var run = Hub("WaitPassLevelIDIndex", "5", "PlayerDiamond", "500");
            // The gift is bought through Button_BuyGift and Button_BuyAd#1, and Button_Continue
            // resumes the fight before the screen is shown.
            string screen = run.Play(ToFight + "frames 60\nclick Button_BuyGift\nclick Button_BuyAd#1\nframes 3\nclick Button_Continue\nframes 3\nshow");
            // Any click that found no widget would print "no such widget". This passes only if
            // every button in the sequence was there when clicked.
            Assert.DoesNotContain("no such widget", screen);
            Assert.DoesNotContain("Button_BuyGift", Window(screen, "WndCombat"));
            // 500 − 300 leaves 200 diamonds. The gift's 2000 gold is the only gold saved, and the
            // gun becomes the current weapon.
            Assert.Equal("200", run.Saved("PlayerDiamond"));
            Assert.Equal("2000", run.Saved("PlayerGold"));
            Assert.Equal("WQ13001", run.Saved("CurWeaponID"));
        }

        [Fact]
        public void BuyTheWeaponOfferedDuringALevel()
        {
            using var run = Hub("WaitPassLevelIDIndex", "5", "PlayerDiamond", "500");
            run.Play(FightLevelSixTryingToBuyTheDroppedGun());
            // The purchase writes the gun's lock key as 0 and equips it, as the gift purchase
            // above does.
            Assert.Equal("0", run.Saved("WQ13001_Lock"));
            Assert.Equal("WQ13001", run.Saved("CurWeaponID"));
            // 500 − 300 = 200 diamonds remain.
            Assert.Equal("200", run.Saved("PlayerDiamond"));
        }

        [Fact]
        public void WeaponOfferedDuringALevelNeedsTheDiamonds()
        {
            // With 100 diamonds the 300-diamond gun is out of reach.
            using var run = Hub("WaitPassLevelIDIndex", "5", "PlayerDiamond", "100");
            string screen = run.Play(FightLevelSixTryingToBuyTheDroppedGun() + "show");
            Assert.Contains("== WndLackDiamond", screen);
            // The lock key is never written, so Saved returns null rather than a value.
            Assert.Null(run.Saved("WQ13001_Lock"));
            Assert.Equal("100", run.Saved("PlayerDiamond"));
        }

        [Fact]
        public void StartABossChallengeSpendingPointTickets()
        {
            // Level 15 is reached and the fourth prop slot holds one challenge ticket.
            using var run = Hub("WaitPassLevelIDIndex", "15", "PlayerPropNums", "0,0,0,1");
            // s[0] is WndBossChallenge as opened. s[1] follows LevelBegin and 100 frames.
            string[] s = Screens(run.Play(
                ToHub + "click Button_BossChallenge\nframes 5\nshow\nclick Button_LevelBegin\nframes 100\n" + Mark + "\nshow"));
            // The ticket count shows owned against needed, here one of one.
            Assert.Contains("Label_IntegralReelCount: label \"1/1\"", Window(s[0], "WndBossChallenge"));
            Assert.Contains("Label_TargetValue: label \"Defeat the boss\"", Window(s[1], "WndCombat"));
            // Starting the challenge spends the ticket, so the fourth slot drops from 1 to 0.
            Assert.Equal("0,0,0,0", run.Saved("PlayerPropNums"));
        }

        [Fact]
        public void BossChallengeRefusedWithoutTicketsOrBeforeLevelFifteen()
        {
            // The first save has a ticket but is one level short. Each GameRun keeps its own
            // folder and is disposed when the method ends.
            using var early = Hub("WaitPassLevelIDIndex", "14", "PlayerPropNums", "0,0,0,1");
            string screen = early.Play(ToHub + "click Button_BossChallenge\nframes 5\nshow");
            Assert.DoesNotContain("== WndBossChallenge", screen);
            // Short of level 15, the button opens a prompt instead of the challenge window.
            Assert.Contains("== WndCostPrompt", screen);

            // The second save is at level 15 but has no PlayerPropNums, so it has no ticket.
            using var run = Hub("WaitPassLevelIDIndex", "15");
            // The run reaches LevelBegin, and the refusal comes there rather than at
            // Button_BossChallenge.
            screen = run.Play(ToHub + "click Button_BossChallenge\nframes 5\nclick Button_LevelBegin\nframes 10\nshow");
            Assert.Contains("Label_Prompt: label \"Not enough challenge reels\"", Window(screen, "WndCostPrompt"));
            // Without a ticket the level never starts.
            Assert.DoesNotContain("== WndCombat", screen);
        }

        [Fact]
        public void ClaimABossChallengePointsRewardOnlyWhenEarned()
        {
            // stamped today, so a run on the weekly reset day (Monday) keeps the points
            using var run = Hub("WaitPassLevelIDIndex", "15", "ChallengeIntergral2001", "150", "RefreshIntegralTime", DateTime.Now.ToString());
            // s[0] follows one claim of the points reward. s[1] follows Button_Black and a second
            // claim.
            string[] s = Screens(run.Play(
                ToHub + "click Button_BossChallenge\nframes 5\nclick Button_Recieve\nframes 5\nshow\n" +
                "click Button_Black\nclick Button_Recieve\nframes 5\n" + Mark + "\nshow"));
            // The claim pays 500 gold and takes 100 of the 150 points. The label then reads 50
            // against the next step of 200.
            Assert.Contains("Label_SpoilsNum: label \"500\"", Window(s[0], "WndLevelGetSpoils"));
            Assert.Contains("Label_Intergral: label \"50/200\"", Window(s[0], "WndBossChallenge"));
            // 50 of 200 points: the mask covers the button, a second tap grants nothing
            Assert.Contains("Sprite_RecieveMask", Window(s[1], "WndBossChallenge"));
            Assert.Contains("Label_Intergral: label \"50/200\"", Window(s[1], "WndBossChallenge"));
            // Only gold was granted, so PlayerDiamond is never written and Saved returns null.
            Assert.Equal("500", run.Saved("PlayerGold"));
            Assert.Equal("50", run.Saved("ChallengeIntergral2001"));
            Assert.Null(run.Saved("PlayerDiamond"));
        }
            [Fact]
        public void ViewABossChallengesWeeklyRewards()
        {
            // This save has reached the challenge but holds no points or tickets.
            using var run = Hub("WaitPassLevelIDIndex", "15");
            // s[0] is the weekly award window. s[1] follows opening an item's detail. s[2] follows
            // Button_Return.
            string[] s = Screens(run.Play(
                ToHub + "click Button_BossChallenge\nframes 5\nclick Button_Check\nframes 5\nshow\n" +
                "click Button_detail\nframes 5\n" + Mark + "\nshow\n" +
                "click Button_Return\nframes 5\n" + Mark + "\nshow"));
            string award = Window(s[0], "WndBossChallengeWeekAward");
            Assert.Contains("Label_Intergral: label \"100\"", award);
            Assert.Contains("Label_Amount: label \"X500\"", award);
            // The trailing newline matters: without it "== WndBossChallenge" would also match the
            // header of WndBossChallengeWeekAward.
            Assert.DoesNotContain("== WndBossChallenge\n", s[0]);
            string detail = Window(s[1], "WndItemDetail");
            Assert.Contains("Label_Name: label \"Gold\"", detail);
            Assert.Contains("Label_Amount: label \"500\"", detail);
            // Return closes the award window and the detail together, leaving the challenge
            // window.
            Assert.Contains("== WndBossChallenge\n", s[2]);
            Assert.DoesNotContain("== WndBossChallengeWeekAward", s[2]);
            Assert.DoesNotContain("== WndItemDetail", s[2]);
        }

        [Fact]
        public void BossChallengeResultsFlipRewardCardsThenGoOn()
        {
            // The save has one ticket and 1000 gold, enough for the two gold-priced flips.
            using var run = Hub("WaitPassLevelIDIndex", "15", "PlayerPropNums", "0,0,0,1", "PlayerGold", "1000");
            // s[0] is the end window after the boss run. s[1] follows the free first flip. s[2]
            // follows flips 2 to 4. s[3] follows Close and Play Again. s[4] follows Next Level.
            string[] s = Screens(run.Play(
                ToHub + "click Button_BossChallenge\nframes 5\nclick Button_LevelBegin\nframes 250\n" + Taps(200) +
                "frames 300\nshow\nclick Button_Item0\nframes 60\nclick Button_Black\n" + Mark + "\nshow\n" +
                "click Button_Item1\nframes 60\nclick Button_Black\nclick Button_Item2\nframes 60\nclick Button_Black\n" +
                "click Button_Item3\nframes 60\n" + Mark + "\nshow\n" +
                "click Button_Close\nclick Button_PlayAgain\nframes 10\n" + Mark + "\nshow\n" +
                "click Button_NextLevel\nframes 150\n" + Mark + "\nshow"));
            string end = Window(s[0], "WndBossChallengeLevelEnd");
            Assert.Contains("Label_Consume: label \"First card is free\"", end);
            // The gold the run dropped is read here, so the final check can add it. For example,
            // 40 dropped would make the expected savings 740, or 1240 when a card drew 500.
            uint dropped = uint.Parse(end.Split("Label_Gold: label \"")[1].Split('"')[0]);
            end = Window(s[1], "WndBossChallengeLevelEnd");
            // A flipped card's button turns off and cannot be flipped again.
            Assert.Contains("Button_Item0: sprite , button off", end);
            Assert.Contains("Label_Consume: label \"Flip cost   100\"", end);
            // flips 2 and 3 take 100 and 200 gold; the 4th wants 10 diamonds, the player has none
            end = Window(s[2], "WndBossChallengeLevelEnd");
            // Card 4 stays on because the 10-diamond flip was refused.
            Assert.Contains("Button_Item3: sprite , button on", end);
            Assert.Contains("Label_Consume: label \"Flip cost   10\"", end);
            Assert.Contains("== WndLackDiamond", s[2]);
            // the one ticket went on the run: no replay
            Assert.Contains("Label_Prompt: label \"Not enough challenge reels\"", Window(s[3], "WndCostPrompt"));
            Assert.DoesNotContain("== WndCombat", s[3]);
            Assert.Contains("== WndBossChallenge\n", s[4]);
            Assert.Contains("== WndMain", s[4]);
            Assert.EndsWith(",0", run.Saved("PlayerPropNums"));   // the ticket slot
            // 1000 + the gold dropped - 300 for the flips, maybe + 500 drawn
            Assert.Contains(run.Saved("PlayerGold"), new[] { (dropped + 700).ToString(), (dropped + 1200).ToString() });
        }

        /// <summary>
        /// The run opens the endless window and starts a run from the local account.
        /// </summary>
        [Fact]
        public void PrepareAndStartAnEndlessRun()
        {
            using var run = Hub();
            // s[0] is WndEndlessReady. s[1] follows Start and 200 frames.
            string[] s = Screens(run.Play(
                ToHub + "click Button_EndlessLevel\nframes 30\nshow\nclick Button_StartEndless\nframes 200\n" + Mark + "\nshow"));
            string ready = Window(s[0], "WndEndlessReady");
            Assert.Contains("Label_Describe: label \"Kill 50 monsters in endless mode\"", ready);
            Assert.Contains("Label_TaskDegree: label \"0/1000\"", ready);
            // The name comes from the save AtHub writes.
            Assert.Contains("Label_Name: label \"Tester\"", ready);
            Assert.Contains("== WndCombat", s[1]);
            Assert.DoesNotContain("== WndEndlessReady", s[1]);
        }

        [Fact]
        public void ClaimAnEndlessTaskReward()
        {
            // The gold task's progress of 1200 is past its first step of 1000, with nothing
            // claimed yet.
            using var run = Hub("Task_gold_Degree", "1200");
            // s[0] includes the show and also the failure of the second Receive click. That click
            // comes before the mark, so the "no such widget" answer lands at the end of s[0].
            string[] s = Screens(run.Play(
                ToHub + "click Button_EndlessLevel\nframes 30\nclick Button_Receive\nframes 5\nshow\n" +
                "click Button_Receive\nframes 5\n" + Mark + "\nshow"));
            string ready = Window(s[0], "WndEndlessReady");
            // After the claim the ready window describes the task's next step, the 2000-gold one.
            Assert.Contains("Label_Describe: label \"Collect 2000 gold in endless mode\"", ready);
            Assert.Contains("Label_Gold: label \"1000\"", Window(s[0], "WndMain"));
            // nothing more to claim: the button is gone
            Assert.Contains("no such widget: Button_Receive", s[0]);
            Assert.Equal("1000", run.Saved("PlayerGold"));
            // The claimed step is saved as the task's level, 1.
            Assert.Equal("1", run.Saved("Task_gold_Level"));
        }

        [Fact]
        public void FinishAnEndlessRunAndReturn()
        {
            using var run = Hub();
            // The run lasts 1100 frames before Back. s[0] follows 5 frames, during the count-up.
            // s[1] follows 300 more frames. s[2] follows Return and 150 frames.
            string[] s = Screens(run.Play(
                ToHub + "click Button_EndlessLevel\nframes 30\nclick Button_StartEndless\nframes 1100\n" +
                "click Button_Back\nframes 5\nshow\nframes 300\n" + Mark + "\nshow\nclick Button_Return\nframes 150\n" + Mark + "\nshow"));
            // the buttons wait for the count-up
            Assert.Contains("Button_Return: sprite , button off", Window(s[0], "WndEndlessEnd"));
            string end = Window(s[1], "WndEndlessEnd");
            Assert.Contains("Button_Return: sprite , button on", end);
            Assert.Contains("Button_Again: sprite , button on", end);
            Assert.Contains("== WndMain", s[2]);
            Assert.DoesNotContain("== WndEndlessEnd", s[2]);
            // No monster-task step was claimed, so its level is saved as 0.
            Assert.Equal("0", run.Saved("Task_monster_Level"));
        }

        [Fact]
        public void BuyGoldWithDiamonds()
        {
            // The player has 30 diamonds.
            using var run = Hub("PlayerDiamond", "30");
            // s[0] follows buying pack #0. s[1] follows Button_Black and trying pack #3.
            string[] s = Screens(run.Play(
                ToHub + "click Button_Gold\nframes 5\nclick Button_Pay#0\nframes 5\nshow\n" +
                "click Button_Black\nclick Button_Pay#3\nframes 5\n" + Mark + "\nshow"));
            Assert.Contains("Label_Gold1: label \"GoldX5000\"", Window(s[0], "WndGold"));
            Assert.Contains("Label_Gold: label \"5000\"", Window(s[0], "WndMain"));
            // Pack #0 trades 5 diamonds for 5000 gold, leaving 30 − 5 = 25.
            Assert.Contains("Label_Diamond: label \"25\"", Window(s[0], "WndMain"));
            // 500 diamonds wanted, 25 left
            Assert.Contains("== WndLackDiamond", s[1]);
            Assert.Equal("5000", run.Saved("PlayerGold"));
            // The refused pack #3 leaves the 25 diamonds.
            Assert.Equal("25", run.Saved("PlayerDiamond"));
        }

        [Fact]
        public void WatchAnAdForFreeGoldOncePerCooldown()
        {
            using var run = Hub();
            // As in the endless task test, the second PlayVideo click comes before the mark, so
            // its "no such widget" answer is in s[0].
            string[] s = Screens(run.Play(
                ToHub + "click Button_Gold\nframes 5\nclick Button_PlayVideo\nframes 5\nshow\n" +
                "click Button_Black\nclick Button_PlayVideo\nframes 5\n" + Mark + "\nshow"));
            Assert.Contains("Label_SpoilsNum: label \"5000\"", Window(s[0], "WndLevelGetSpoils"));
            // The cooldown label reads just under four hours a few frames after the ad pays out.
            Assert.Contains("Label_RemindTime: label \"Free after 03:59:59\"", Window(s[0], "WndGold"));
            Assert.Contains("no such widget: Button_PlayVideo", s[0]);
            Assert.Equal("5000", run.Saved("PlayerGold"));
        }

        [Fact]
        public void BuyAGiftBagInTheGiftShop()
        {
            // The gift flags mark the first of six bags as bought, and 300 diamonds pay for bag #1
            // exactly.
            using var run = Hub("PlayerDiamond", "300", "GiftBeenBoughts", "1,0,0,0,0,0");
            // s[0] is WndGift. s[1] follows buying bag #1. s[2] follows Button_Black and trying
            // bag #2.
            string[] s = Screens(run.Play(
                ToHub + "click Button_Gift\nframes 5\nshow\nclick Button_Buy#1\nframes 5\n" + Mark + "\nshow\n" +
                "click Button_Black\nclick Button_Buy#2\nframes 5\n" + Mark + "\nshow"));
            string gift = Window(s[0], "WndGift");
            // Bag #1 is shown with 600 against the 300 it costs.
            Assert.Contains("Label_SPLabel#1: label \"600\"", gift);
            Assert.Contains("Label_CPLabel#1: label \"300\"", gift);
            Assert.Contains("Label_SpoilsName: label \"Ranger\"", Window(s[1], "WndLevelGetSpoils"));
            gift = Window(s[1], "WndGift");
            // The bought bag's pack no longer appears, while bag #2 is still offered.
            Assert.DoesNotContain("Hero Pack", gift);
            Assert.Contains("Button_Buy#2", gift);
            // 200 wanted, none left
            Assert.Contains("== WndLackDiamond", s[2]);
            // The second flag is set, the bag's role is unlocked (2_Lock 0) and its 1000 gold is
            // paid. 300 − 300 leaves no diamonds.
            Assert.Equal("1,1,0,0,0,0", run.Saved("GiftBeenBoughts"));
            Assert.Equal("0", run.Saved("2_Lock"));
            Assert.Equal("1000", run.Saved("PlayerGold"));
            Assert.Equal("0", run.Saved("PlayerDiamond"));
        }

        [Fact]
        public void GiftShopReopensAndItsStorePackStaysUnpaid()
        {
            using var run = Hub();
            // Return and a second Button_Gift check that the shop opens again. Buy#0 then tries
            // the store-priced pack.
            string screen = run.Play(
                ToHub + "click Button_Gift\nframes 5\nclick Button_Return\nframes 5\nclick Button_Gift\nframes 5\n" +
                "click Button_Buy#0\nframes 5\nshow");
            Assert.Contains("Label_Text: label \"Starter Pack\"", Window(screen, "WndGift"));
            Assert.Contains("Nothing was charged", Window(screen, "WndPaymentOptions"));
            // The store reports the pack unpaid, so neither gold nor any bought flag is written.
            Assert.Null(run.Saved("PlayerGold"));
            Assert.Null(run.Saved("GiftBeenBoughts"));
        }

        [Fact]
        public void BuyALimitedOfferGiftPack()
        {
            // The player has 2000 diamonds.
            using var run = Hub("PlayerDiamond", "2000");
            // s[0] is the advertisement for limited offer 5. s[1] follows buying it. s[2] follows
            // Button_Black and trying offer 4.
            string[] s = Screens(run.Play(
                ToHub + "click Button_Gift_5\nframes 5\nshow\nclick Button_BuyAd#10\nframes 5\n" + Mark + "\nshow\n" +
                "click Button_Black\nclick Button_Gift_4\nframes 5\nclick Button_BuyAd#9\nframes 5\n" + Mark + "\nshow"));
            Assert.Contains("Button_BuyAd#10", Window(s[0], "WndAdvertisement"));
            Assert.Contains("Label_SpoilsName: label \"Laser Gun\"", Window(s[1], "WndLevelGetSpoils"));
            // A bought offer removes its button from the hub.
            Assert.DoesNotContain("Button_Gift_5", Window(s[1], "WndMain"));
            // a store pack: the store answers unpaid
            Assert.Contains("== WndPaymentOptions", s[2]);
            // 2000 − 1400 = 600 diamonds remain.
            Assert.Equal("600", run.Saved("PlayerDiamond"));   // the discount price, 1400
            Assert.Equal("10000", run.Saved("PlayerGold"));
            Assert.Equal("0", run.Saved("WQ14003_Lock"));
            // The fifth of the hub's five gift-bag flags records the bought offer. The bag's gold
            // and gun are saved.
            Assert.Equal("0,0,0,0,1", run.Saved("WndMainGiftBags"));
        }

        [Fact]
        public void CloseOrBuyTheFirstGiftButtonsLimitedOfferPackOnlyOnce()
        {
            // Again the player has 2000 diamonds.
            using var run = Hub("PlayerDiamond", "2000");
            // s[0] is the offer as opened. s[1] follows Button_CloseAd#1. s[2] follows buying the
            // offer, Button_Black, a mark, then a last click on Button_Gift_1 and a show.
            string[] s = Screens(run.Play(
                ToHub + "click Button_Gift_1\nframes 5\nshow\nclick Button_CloseAd#1\nframes 5\n" + Mark + "\nshow\n" +
                "click Button_Gift_1\nframes 5\nclick Button_BuyAd#1\nframes 5\nclick Button_Black\nframes 5\n" + Mark + "\n" +
                "click Button_Gift_1\nframes 5\nshow"));
            Assert.Contains("Button_BuyAd#1: sprite", Window(s[0], "WndAdvertisement"));
            // closing returns to the hub, the pack still offered
            Assert.DoesNotContain("== WndAdvertisement", s[1]);
            Assert.Contains("Button_Gift_1: sprite , button on", Window(s[1], "WndMain"));
            // bought with diamonds: its button gives way to MoreGift and is not offered again
            Assert.Contains("no such widget: Button_Gift_1", s[2]);
            Assert.DoesNotContain("== WndAdvertisement", s[2]);
            Assert.Contains("Button_MoreGift: sprite , button on", Window(s[2], "WndMain"));
            // The offer costs 300 diamonds, since 2000 − 300 = 1700. The purchase unlocks WQ13001
            // and sets the first gift-bag flag.
            Assert.Equal("1700", run.Saved("PlayerDiamond"));
            Assert.Equal("0", run.Saved("WQ13001_Lock"));
            Assert.Equal("1,0,0,0,0", run.Saved("WndMainGiftBags"));
            Assert.Equal("18", run.Saved("TeachStep"));   // the tutorial is not moved
        }

        [Fact]
        public void ClaimATimedFreeGiftBagOnlyWhenReady()
        {
            // Without AwardCurTime the first timed bag is not ready.
            using var early = Hub();
            // The test expects the click on Button_Get to be answered "no such widget" while the
            // show lists it as off. "click ItemAward 2" then opens an item's detail from the bag.
            string screen = early.Play(ToHub + "click Button_Award#0\nframes 5\nclick Button_Get\nframes 5\nclick ItemAward 2\nframes 5\nshow");
            Assert.Contains("no such widget: Button_Get", screen);
            Assert.Contains("Label_name: label \"Light Boots\"", Window(screen, "WndEquipDetail"));
            Assert.Contains("Button_Get: sprite , button off", Window(screen, "WndAwardGiftBag"));
            // Nothing was granted, so the backpack key is never written.
            Assert.Null(early.Saved("EquipmentBackpack"));

            // AwardCurTime "0,0,0" makes the first bag ready to claim.
            using var run = Hub("AwardCurTime", "0,0,0");
            screen = run.Play(ToHub + "click Button_Award#0\nframes 5\nclick Button_Get\nframes 5\nshow");
            Assert.Contains("Label_SpoilsName: label \"Combat Vest\"", Window(screen, "WndLevelGetSpoils"));
            Assert.DoesNotContain("== WndAwardGiftBag", screen);
            // The backpack is saved as the granted items. "\\=" in C# is a literal backslash
            // before "=" in the saved text.
            Assert.Equal("101|1\\=1;102|4\\=1;", run.Saved("EquipmentBackpack"));
            // GetAward marks the first bag as claimed.
            Assert.Equal("1,0", run.Saved("GetAward"));
        }

        [Fact]
        public void DrawFromTheLuckyDrawChests()
        {
            // The player has 3000 gold and 100 diamonds.
            using var run = Hub("PlayerGold", "3000", "PlayerDiamond", "100");
            // s[0] is WndLuckDraw. s[1] follows the gold chest draw, Button_Black and a one-time
            // draw. s[2] follows Button_Black and the ten-time draw.
            string[] s = Screens(run.Play(
                ToHub + "click Button_Lottery\nframes 5\nshow\nclick Button_GoldEquipt\nframes 5\nclick Button_Black\n" +
                "click Button_DoOneTime\nframes 5\n" + Mark + "\nshow\n" +
                "click Button_Black\nclick Button_DoTenTimes\nframes 5\n" + Mark + "\nshow"));
            string draw = Window(s[0], "WndLuckDraw");
            Assert.Contains("Label_GoldCount: label \"1000\"", draw);
            Assert.Contains("Label_TenTimesDiamondCount: label \"900\"", draw);
            Assert.Contains("Label_DiamondDescription: label \"10 more draws for a special prize\"", draw);
            Assert.Contains("== WndLevelGetSpoils", s[1]);
            // ten draws want 900 diamonds, none left
            Assert.Contains("== WndLackDiamond", s[2]);
            // The gold draw takes 1000 of the 3000. The accepted results 2000, 2500, 3000 and 3500
            // allow 0, 500, 1000 or 1500 of it drawn back.
            Assert.Contains(run.Saved("PlayerGold"), new[] { "2000", "2500", "3000", "3500" });
            // The one diamond draw spends all 100 diamonds, which is why the 900-diamond ten draws
            // are refused.
            Assert.Equal("0", run.Saved("PlayerDiamond"));
            // LotteryTimes keeps a draw count per chest. Chest 2 counts the one draw and chest 3
            // none.
            Assert.Contains("lottery_2:1,", run.Saved("LotteryTimes"));
            Assert.Contains("lottery_3:0,", run.Saved("LotteryTimes"));
        }

        [Fact]
        public void FreeDiamondDrawByWatchingAnAd()
        {
            using var run = Hub("PlayerDiamond", "100");
            // The 60-frame wait after opening the draw window comes before the video button is
            // clicked.
            string screen = run.Play(ToHub + "click Button_Lottery\nframes 60\nclick Button_PlayVedio\nframes 5\nshow");
            Assert.Contains("Label_NextDrawTime: label \"23:59:59\"", Window(screen, "WndLuckDraw"));
            Assert.Contains("== WndLevelGetSpoils", screen);
            // The free draw spends no diamonds.
            Assert.Equal("100", run.Saved("PlayerDiamond"));
            Assert.Contains("lottery_2:1,", run.Saved("LotteryTimes"));
            // The free draw writes a lottery_2 key of its own. The draw count is kept separately
            // in LotteryTimes.
            Assert.NotNull(run.Saved("lottery_2"));
        }

        [Fact]
        public void ViewTheEquipmentHandbook()
        {
            using var run = Hub();
            // s[0] is the handbook. s[1] follows Button_detail. s[2] follows Button_close.
            string[] s = Screens(run.Play(
                ToHub + "click Button_Lottery\nframes 5\nclick Button_EquipHandlBookSenior\nframes 5\nshow\n" +
                "click Button_detail\nframes 5\n" + Mark + "\nshow\nclick Button_close\nframes 5\n" + Mark + "\nshow"));
            string book = Window(s[0], "WndEquipHandBook");
            Assert.Contains("Sprite_icon: sprite ui_zb_icon_102", book);
            Assert.Contains("Sprite_icon: sprite ui_zb_icon_101", book);
            string detail = Window(s[1], "WndEquipDetail");
            Assert.Contains("Label_name: label \"Light Boots\"", detail);
            Assert.DoesNotContain("Button_action", detail);   // information only
            Assert.DoesNotContain("== WndEquipHandBook", s[2]);
        }

        [Fact]
        public void BrowseTheBackpackByTab()
        {
            // The backpack holds two pieces of item 101 and one of 102, in the saved format the
            // timed gift bag test also expects.
            using var run = Hub("EquipmentBackpack", "101|1\\=2;102|4\\=1;");
            // s[0] is the backpack's default tab. s[1] is the Equip tab. s[2] is the first item's
            // detail. s[3] follows closing it.
            string[] s = Screens(run.Play(
                ToHub + "click Button_Backpack\nframes 5\nshow\nclick Button_Tab_Equip\nframes 5\n" + Mark + "\nshow\n" +
                "click Button_detail\nframes 5\n" + Mark + "\nshow\nclick Button_close\nframes 5\n" + Mark + "\nshow"));
            string all = Window(s[0], "WndBackpack");
            Assert.Contains("ui_zb_icon_101", all);
            Assert.Contains("ui_zb_icon_102", all);
            string equip = Window(s[1], "WndBackpack");
            Assert.Contains("Label_amount: label \"2\"", equip);
            // The Equip tab lists only the 101 stack, with its count of 2.
            Assert.DoesNotContain("ui_zb_icon_102", equip);
            Assert.Contains("Label_name: label \"Combat Vest\"", Window(s[2], "WndEquipDetail"));
            Assert.DoesNotContain("== WndBackpack", s[3]);
        }

        [Fact]
        public void SellEquipmentFromTheBackpack()
        {
            using var run = Hub("EquipmentBackpack", "101|1\\=2;102|4\\=1;");
            // s[0] follows selling the first item shown. s[1] follows opening the stack's sell
            // count and two Button_add clicks. s[2] follows confirming the sale.
            string[] s = Screens(run.Play(
                ToHub + "click Button_Backpack\nframes 5\nclick Button_detail\nframes 5\nclick Button_action\nframes 5\nshow\n" +
                "click Button_detail\nframes 5\nclick Button_action\nframes 5\nclick Button_add\nclick Button_add\n" + Mark + "\nshow\n" +
                "click Button_action\nframes 5\n" + Mark + "\nshow"));
            // a single piece sells at once
            Assert.Contains("Label_Prompt: label \"Sold for gold: 100\"", Window(s[0], "WndCostPrompt"));
            // The single piece is gone from the backpack as soon as it sells.
            Assert.DoesNotContain("ui_zb_icon_102", Window(s[0], "WndBackpack"));
            // a stack asks how many, up to what there is
            Assert.Contains("Input_num: input \"2\"", Window(s[1], "WndSelectNum"));
            Assert.Contains("Label_Prompt: label \"Sold for gold: 100\"", Window(s[2], "WndCostPrompt"));
            Assert.DoesNotContain("ui_zb_icon_101", Window(s[2], "WndBackpack"));
            // The two sales of 100 each bring the gold to 200.
            Assert.Contains("Label_Gold: label \"200\"", Window(s[2], "WndMain"));
            Assert.Equal("200", run.Saved("PlayerGold"));
            // Selling everything leaves the backpack saved as an empty string rather than a
            // missing key.
            Assert.Equal("", run.Saved("EquipmentBackpack"));
        }

        [Fact]
        public void WearAndTakeOffEquipment()
        {
            using var run = Hub("EquipmentBackpack", "101|1\\=2;102|4\\=1;");
            // s[0] follows clicking Sprite_Equip to wear the item. s[1] follows opening the worn
            // icon and taking it off with Button_action1.
            string[] s = Screens(run.Play(
                ToHub + "click Button_Equipment\nframes 5\nclick Sprite_Equip\nframes 30\nshow\n" +
                "click Sprite_Icon\nframes 5\nclick Button_action1\nframes 30\n" + Mark + "\nshow"));
            string worn = Window(s[0], "WndEquipment");
            Assert.Contains("Label_Power: label \"[FFC62EFF]Power: 130[-]\"", worn);
            Assert.Contains("Sprite_Icon: sprite ui_zb_icon_102", worn);
            Assert.DoesNotContain("Sprite_Lock1", worn);   // the 1-star page is open from the start
            // The power-up window shows the base 110 plus the piece's 20, the 130 the equipment
            // window and the hub show.
            Assert.Contains("Label_Context: label \"Power:110[14F701FF]+20[-]\"", Window(s[0], "WndFightPointUp"));
            Assert.Contains("Label_FightPoint: label \"130\"", Window(s[0], "WndMain"));
            string off = Window(s[1], "WndEquipment");
            Assert.Contains("Label_Power: label \"[FFC62EFF]Power: 110[-]\"", off);
            Assert.Contains("Sprite_EquipmentIcon: sprite ui_zb_icon_102", off);
            // Taking the piece off empties the worn list and returns it to the backpack, so the
            // saved backpack is unchanged.
            Assert.Equal("", run.Saved("CurEqiupeds"));
            Assert.Equal("101|1\\=2;102|4\\=1;", run.Saved("EquipmentBackpack"));
        }

        // a piece taken off (201: +10 attack for the worn gun) adds nothing when the window shows again
        [Fact]
        public void TakenOffEquipmentAddsNoAttackWhenTheEquipmentWindowShowsAgain()
        {
            // Level 12 is reached, and the backpack holds one piece 201. Button_Right pages to
            // where it can be worn.
            using var run = Hub("EquipmentBackpack", "201|7\\=1;", "WaitPassLevelIDIndex", "12");
            // s[0] follows wearing it. s[1] follows taking it off, closing the window and opening
            // it again.
            string[] s = Screens(run.Play(
                ToHub + "click Button_Equipment\nframes 5\nclick Button_Right\nframes 30\nclick Sprite_Equip\nframes 30\nshow\n" +
                "click Sprite_Icon\nframes 5\nclick Button_action1\nframes 30\nclick Button_Close\nframes 5\nclick Button_Equipment\nframes 5\n" + Mark + "\nshow"));
            Assert.Contains("Label_Attack: label \"[FFC62EFF]Attack：[-]10[2BDF13FF]+10[-]\"", Window(s[0], "WndEquipment"));
            Assert.Contains("Label_Attack: label \"[FFC62EFF]Attack：[-]10[2BDF13FF]+0[-]\"", Window(s[1], "WndEquipment"));
        }

        [Fact]
        public void LevelUpAWornEquipmentItemWhenGoldAllows()
        {
            // The player has 2000 gold and one piece 102.
            using var run = Hub("PlayerGold", "2000", "EquipmentBackpack", "102|4\\=1;");
            // s[0] is the worn piece's detail. s[1] follows one level-up. s[2] follows a second
            // attempt.
            string[] s = Screens(run.Play(
                ToHub + "click Button_Equipment\nframes 5\nclick Sprite_Equip\nframes 30\nclick Sprite_Icon\nframes 5\nshow\n" +
                "click Button_action2\nframes 5\n" + Mark + "\nshow\nclick Button_action2\nframes 5\n" + Mark + "\nshow"));
            Assert.Contains("Label_levelupcost: label \"1200\"", Window(s[0], "WndEquipDetail"));
            Assert.Contains("Label_text1: label \"Level：2\"", Window(s[1], "WndEquipUpSuccess"));
            Assert.Contains("Label_Level: label \"Lv:2\"", Window(s[1], "WndEquipment"));
            // 2000 − 1200 leaves 800 gold.
            Assert.Contains("Label_Gold: label \"800\"", Window(s[1], "WndMain"));
            // the next level wants 1800, 800 left
            Assert.Contains("Label_Prompt: label \"Not enough gold\"", Window(s[2], "WndCostPrompt"));
            // The refused level-up leaves the piece at level 2.
            Assert.Contains("Label_level: label \"LV:2\"", Window(s[2], "WndEquipDetail"));
            Assert.Equal("800", run.Saved("PlayerGold"));
            // The worn list is saved after the level-up, with the piece's entry changed.
            Assert.Equal("1|1|102|5,", run.Saved("CurEqiupeds"));
        }

        [Fact]
        public void DailyTasksViewClaimAndGoDoATask()
        {
            // The date is formatted as Hub formats SignDate, so the tasks count as today's and
            // keep the saved progress.
            string today = DateTime.Now.ToShortDateString();
            using var run = Hub("DailyTaskDate", today, "DailyTask_d1_Degree", "5");
            // s[0] is WndDailyTask. s[1] follows claiming a finished task with Sprite_Get. s[2]
            // follows Button_Black and Sprite_Go.
            string[] s = Screens(run.Play(
                ToHub + "click Button_Task\nframes 5\nshow\nclick Sprite_Get\nframes 5\n" + Mark + "\nshow\n" +
                "click Button_Black\nclick Sprite_Go\nframes 5\n" + Mark + "\nshow"));
            string tasks = Window(s[0], "WndDailyTask");
            Assert.Contains("Label_TaskText: label \"Play 3 levels\"", tasks);
            // The show lists the window's widgets in order, so comparing the index positions
            // checks the list order.
            Assert.True(tasks.IndexOf("Sprite_Get") < tasks.IndexOf("Sprite_Go"));   // finished first
            Assert.Contains("Label_SpoilsNum: label \"500\"", Window(s[1], "WndLevelGetSpoils"));
            tasks = Window(s[1], "WndDailyTask");
            Assert.Contains("Sprite_Got", tasks);
            Assert.DoesNotContain("Sprite_Get", tasks);
            Assert.True(tasks.IndexOf("Sprite_Got") > tasks.IndexOf("Sprite_Go"));   // claimed last
            Assert.Contains("Label_Gold: label \"500\"", Window(s[1], "WndMain"));
            // The newline keeps the header of WndLevelReady or WndLevelPause from matching.
            Assert.Contains("== WndLevel\n", s[2]);
            Assert.DoesNotContain("== WndDailyTask", s[2]);
            Assert.Equal("500", run.Saved("PlayerGold"));
            // The claimed task's Got flag is saved, as is the 500 gold it paid.
            Assert.Equal("1", run.Saved("DailyTask_d1_Got"));
        }

        [Fact]
        public void ChangeTheLanguageTwice()
        {
            using var run = Hub();
            // Apply shows the language and settings windows after a mark. It then closes both,
            // adds a mark and shows the hub. Two uses give marks 1 to 4, so s[1] and s[2] belong
            // to the first language and s[3] and s[4] to the second. s[0] holds only the output
            // before the first mark.
            const string Apply = "click Button_Apply\nframes 5\n" + Mark + "\nshow\nclick Button_Close\nclick Button_Close\nframes 5\n" + Mark + "\nshow\n";
            string[] s = Screens(run.Play(
                ToHub + "click Button_Set\nframes 5\nclick Button_Language\nframes 5\nclick Button_Language_1\n" + Apply +
                "click Button_Set\nframes 5\nclick Button_Language\nframes 5\nclick Button_Language_2\n" + Apply));
            // "Selected_Flag" on the next, indented line is the selected button's child. The first
            // choice is marked.
            Assert.Contains("Button_Language_1: sprite ui_language_ch, button on\n      Selected_Flag", Window(s[1], "WndLanguage"));
            Assert.Contains("Label_LoginOrLogout: label \"登入\"", Window(s[1], "WndSetting"));
            Assert.Contains("Label_Sign: label \"簽到\"", Window(s[2], "WndMain"));
            Assert.Equal("23", run.Saved("LanguageEnum"));   // Korean, chosen on the second open
            Assert.Equal("kr", run.Saved("Language"));
            Assert.Contains("Button_Language_2: sprite ui_language_kr, button on\n      Selected_Flag", Window(s[3], "WndLanguage"));
            Assert.Contains("Label_LoginOrLogout: label \"로그인\"", Window(s[3], "WndSetting"));
            Assert.Contains("Label_Sign: label \"출석\"", Window(s[4], "WndMain"));
        }

        [Fact]
        public void OpenTheRecommendedGamesStorePage()
        {
            using var run = Hub();
            // PlayLog returns the standard error and hands back the standard output through
            // output.
            string log = PlayLog(run, ToHub + "click Button_Advertisement\nframes 5\nshow\nclick Button_DownLoad\nframes 5\nclick Button_Close\nframes 5\nshow", out string output);
            // Splitting on the hub's header makes the last piece everything shown after the last
            // hub header.
            string[] s = output.Split("== WndMain");
            Assert.Contains("== WndGameRecommendation", output);
            Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=", log);
            // The last hub show, after Button_Close, must not list the recommendation window.
            Assert.DoesNotContain("== WndGameRecommendation", s[s.Length - 1]);
        }

        // As GameRun.Play, keeping the host's log (standard error), where OpenURL is written.
        static string PlayLog(GameRun run, string commands, out string output)
        {
            // The process is set up as in GameRun.Play, but standard error is returned instead of
            // being discarded.
            var info = new System.Diagnostics.ProcessStartInfo("dotnet", System.IO.Path.Combine(AppContext.BaseDirectory, "Player.dll"))
            {
                WorkingDirectory = run.Folder,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            info.Environment["GAME_PREFS"] = run.PrefsPath;
            // Removing GAME_SERVER keeps the run on the local account whatever the test process's
            // environment holds.
            info.Environment.Remove("GAME_SERVER");
            using var process = System.Diagnostics.Process.Start(info);
            // Standard error is read by a pending task started before any input is written.
            // Standard output is then read on this thread, so both pipes are drained together and
            // neither can fill and stall the host.
            var log = process.StandardError.ReadToEndAsync();
            // The commands go in as given, and the trailing "quit" ends the host's read loop.
            process.StandardInput.Write(commands + "\nquit\n");
            process.StandardInput.Close();
            output = process.StandardOutput.ReadToEnd();
            // The wait's result is not checked. By now standard output has reached its end.
            process.WaitForExit(120000);
            // Result blocks until the host closes standard error.
            return log.Result;
        }
    }
}
