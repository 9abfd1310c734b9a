/*
 * End-to-end xUnit checks that drive the game through scripted GameRun sessions and then read back
 * both its text dump and its stored entries. They cover the hub windows from WndMain through
 * roles, weapons, the shop, sign-in, settings, combat revives and rewards. Every test builds a run
 * in a using declaration, mostly with GameRun.AtHub and save entries given as key, value argument
 * pairs. It then plays a newline-separated script of frames, click and show commands and gets back
 * the text of every show. The tests cut that text at "== WndName" headers with Split, Substring or
 * the imported LastWindow helper, and assert label, sprite and button states in the pieces.
 * run.Saved then checks the stored values, and Assert.Null on it marks an entry that must stay
 * unwritten.
 */
using System;
using System.IO;
using Xunit;
using static Game.Tests.Shown;

namespace Game.Tests
{
    // Jobs of the local-account windows M..Z and the service stand-ins.
    public class WindowsMZTests
    {
        // A sign-in date in the future keeps WndSign from opening by itself at the hub.
        const string NoSign = "1/1/3000";

        // The lines of the window `name` in the last `show` of a screen (up to the next window).
        [Fact]
        public void NavigateTheMainMenuToTheRolesTabAndBack()
        {
            // The arguments after AtHub pair up as save key and value, so here SignDate is preset
            // to NoSign before the game starts.
            using var run = GameRun.AtHub("SignDate", NoSign);
            // Script commands are separated by newlines: frames advances the game, click presses a
            // widget, and show appends a dump of the open windows to the returned text.
            string screen = run.Play("frames 120\nclick Button_Role\nframes 3\nshow\nclick Button_Return\nframes 3\nshow");
            // Cutting at the last WndMain header puts the first show into `first` and leaves the
            // final show's WndMain section and whatever follows it for `back`.
            string first = screen.Substring(0, screen.LastIndexOf("== WndMain", StringComparison.Ordinal));
            Assert.Contains("Label_WndName: label \"Roles\"", first);
            // While the roles tab is open its own tab button reads off, and after Return it reads
            // on again, so the two asserts together show the tab toggled both ways.
            Assert.Contains("Button_Role: sprite , button off", first);
            Assert.Contains("== WndRoles", first);
            string back = screen.Substring(first.Length);
            Assert.DoesNotContain("== WndRoles", back);
            Assert.Contains("Button_Role: sprite , button on", back);
        }

        // the boss challenge before level 15 only prompts
        [Fact]
        public void MainMenuBossChallengeBeforeLevel15OnlyPrompts()
        {
            // WaitPassLevelIDIndex 14 keeps the player just short of the level the prompt asks
            // for.
            using var run = GameRun.AtHub("SignDate", NoSign, "WaitPassLevelIDIndex", "14");
            // Clicking the nonexistent widget "#" writes a "no such widget" line into the output,
            // which serves as a marker between the two shows.
            string screen = run.Play("frames 120\nclick Button_BossChallenge\nframes 3\nshow\nclick #\nframes 60\nshow");
            // shows[0] is everything up to the marker click and shows[1] is what came after,
            // including the second show taken 60 frames later.
            string[] shows = screen.Split("no such widget: #\n");
            Assert.Contains("Label_Prompt: label \"Pass level 15 to open the boss challenge\"", shows[0]);
            Assert.DoesNotContain("== WndBossChallenge", screen);
            // the prompt closes itself when its fade-out tween ends
            Assert.DoesNotContain("== WndCostPrompt", shows[1]);
        }

        // with the ad stand-in, a finished video credits 2 diamonds; during the 30 s cooldown another click only prompts; after it, a video pays again
        [Fact]
        public void WatchAVideoAdOnTheMainMenuForDiamonds()
        {
            // The run starts at 5 diamonds so each paid video can be traced as a step of 2.
            using var run = GameRun.AtHub("SignDate", NoSign, "PlayerDiamond", "5");
            // The three shows come after the first video, after a second click inside the
            // cooldown, and after 900 frames, which the test relies on to outlast the 30 s
            // cooldown.
            string screen = run.Play("frames 120\nclick Button_VideoAd\nframes 3\nshow\nclick Button_VideoAd\nframes 3\nshow\nframes 900\nclick Button_VideoAd\nframes 3\nshow");
            // Splitting on the WndMain header gives one piece per show from the first show onward,
            // so shows[1], shows[2] and shows[3] line up with the three shows in the script.
            string[] shows = screen.Split("== WndMain");
            // 5 starting diamonds plus the 2 from the first video give 7.
            Assert.Contains("Label_Diamond: label \"7\"", shows[1]);
            Assert.Contains("Label_SpoilsNum: label \"2\"", LastWindow(shows[1], "WndLevelGetSpoils"));
            Assert.Contains("Label_Prompt: label \"The next video is not ready yet\"", LastWindow(shows[2], "WndCostPrompt"));
            // The count stays 7 because the click during the cooldown only raises the prompt.
            Assert.Contains("Label_Diamond: label \"7\"", shows[2]);
            // The third video adds 2 more, 7 + 2 = 9, and the saved entry below must match the
            // label.
            Assert.Contains("Label_Diamond: label \"9\"", shows[3]);
            Assert.Equal("9", run.Saved("PlayerDiamond"));
        }

        // with the store stand-in, a diamond pack (the 3rd) ends unpaid and nothing is credited
        [Fact]
        public void BuyADiamondPackEndsUnpaidWithNothingCredited()
        {
            using var run = GameRun.AtHub("SignDate", NoSign, "PlayerDiamond", "5");
            // The first show is the shop opened by Button_Pay, and the second comes after "click
            // Button_Pay 3", which picks the third pack.
            string screen = run.Play("frames 120\nclick Button_Pay\nframes 3\nshow\nclick Button_Pay 3\nframes 3\nshow");
            Assert.Contains("Label_FixedNum: label \"Diamonds 20\"", screen);
            Assert.Contains("Label_Cost: label \"$0.99 USD\"", screen);
            // The message is read from the last WndPaymentOptions window, so it reflects the state
            // after the purchase attempt.
            Assert.Contains("Label_Message: label \"Payment not completed. Nothing was charged.\"", LastWindow(screen, "WndPaymentOptions"));
            Assert.Contains("Label_Diamond: label \"5\"", LastWindow(screen, "WndMain"));
            // The stored balance must stay at the starting 5, so the unpaid purchase left both the
            // label and the save untouched.
            Assert.Equal("5", run.Saved("PlayerDiamond"));
        }

        /// <summary>
        /// The shop's video gives 20 diamonds at once and then starts a 4 h cooldown; 5 starting
        /// diamonds plus 20 give the 25 asserted on screen and in the save.
        /// </summary>
        [Fact]
        public void WatchAVideoInTheDiamondShopFor20Diamonds()
        {
            using var run = GameRun.AtHub("SignDate", NoSign, "PlayerDiamond", "5");
            string screen = run.Play("frames 120\nclick Button_Pay\nframes 3\nclick Button_PlayVideo\nframes 3\nshow");
            Assert.Contains("Label_Diamond: label \"25\"", LastWindow(screen, "WndMain"));
            string pay = LastWindow(screen, "WndPay");
            // Once the video has been claimed its button is gone from the shop window until the
            // cooldown ends.
            Assert.DoesNotContain("Button_PlayVideo", pay);
            // The cooldown has only just started, so the remaining time falls between 03:59:50 and
            // 03:59:59; matching up to the tens digit of the seconds tolerates the few frames that
            // pass.
            Assert.Contains("Label_RemindTime: label \"Free after 03:59:5", pay);
            Assert.Contains("Label_SpoilsNum: label \"20\"", LastWindow(screen, "WndLevelGetSpoils"));
            Assert.Equal("25", run.Saved("PlayerDiamond"));
        }

        // within the 4 h cooldown the video button is hidden and nothing can be claimed
        [Fact]
        public void DiamondShopVideoDuringItsCooldownIsHidden()
        {
            using var run = GameRun.AtHub("SignDate", NoSign, "PlayerDiamond", "5",
                "LastPlayVideoTime_2", DateTime.UtcNow.AddHours(-1).Ticks.ToString());
            string screen = run.Play("frames 120\nclick Button_Pay\nframes 3\nclick Button_PlayVideo\nframes 3\nshow");
            string pay = LastWindow(screen, "WndPay");
            Assert.DoesNotContain("Button_PlayVideo", pay);
            // One hour into the 4 h cooldown leaves 02:59 and some seconds, and only the minutes
            // are matched because the seconds drift while the script runs.
            Assert.Contains("Label_RemindTime: label \"Free after 02:59:", pay);
            // The click on the hidden button does nothing, so the balance stays at the starting 5.
            Assert.Contains("Label_Diamond: label \"5\"", LastWindow(screen, "WndMain"));
        }

        /// <summary>
        /// The leaderboard opens from the main menu and shows the player first with name Tester and
        /// fight value 110; after Return it must be gone from the final show.
        /// </summary>
        [Fact]
        public void ViewTheLeaderboard()
        {
            using var run = GameRun.AtHub("SignDate", NoSign);
            // Five frames are given after the click, compared with three in most other tests,
            // before the leaderboard is dumped.
            string screen = run.Play("frames 120\nclick Button_Ranking\nframes 5\nshow\nclick Button_Return\nframes 2\nshow");
            string first = screen.Substring(0, screen.LastIndexOf("== WndMain", StringComparison.Ordinal));
            string rank = LastWindow(first, "WndRank");
            Assert.Contains("Sprite_RankMedal: sprite ui_ph_no.1", rank);
            Assert.Contains("Label_Name: label \"Tester\"", rank);
            Assert.Contains("Label_Fight: label \"110\"", rank);
            Assert.DoesNotContain("== WndRank", screen.Substring(first.Length));
        }

        // the sign window opens by itself; today's claim pays once, and the claimed button is disabled
        [Fact]
        public void SignInDailyClaimsTodayOnce()
        {
            // Without a preset SignDate the sign window opens by itself at the hub, so the script
            // can click the day button straight away.
            using var run = GameRun.AtHub("PlayerGold", "100");
            // Button_Sign#0 is clicked twice; the second click must not pay again.
            string screen = run.Play("frames 120\nclick Button_Sign#0\nframes 3\nclick Button_Sign#0\nframes 3\nshow");
            string sign = LastWindow(screen, "WndSign");
            Assert.Contains("Button_Sign#0: sprite , button off", sign);
            Assert.Contains("Sprite_Signed#0", sign);
            Assert.Contains("Button_Close: sprite , button on", sign);
            // 100 starting gold plus the first day's 500 gives 600, and the unchanged diamond
            // count shows that day pays only gold.
            Assert.Contains("Label_Gold: label \"600\"", LastWindow(screen, "WndMain"));
            Assert.Contains("Label_Diamond: label \"0\"", LastWindow(screen, "WndMain"));
            Assert.Equal("1", run.Saved("SignIndex"));
            // The first of the seven comma-separated day flags is set to 1 and SignIndex moves
            // from 0 to 1.
            Assert.Equal("1,0,0,0,0,0,0", run.Saved("WeekSignStates"));
        }

        // on a day already signed the window does not open by itself and the next day's button stays disabled
        [Fact]
        public void SignInOnADayAlreadySignedGivesNothing()
        {
            using var run = GameRun.AtHub("PlayerDiamond", "0", "SignIndex", "1", "WeekSignStates", "1,0,0,0,0,0,0",
                "SignDate", DateTime.Now.ToShortDateString());
            // The first show is taken before any click to prove the window stayed shut, then
            // Button_Sign on the main menu opens it by hand.
            string screen = run.Play("frames 120\nshow\nclick Button_Sign\nframes 3\nclick Button_Sign#1\nframes 3\nshow");
            string first = screen.Substring(0, screen.LastIndexOf("== WndMain", StringComparison.Ordinal));
            Assert.DoesNotContain("== WndSign", first);
            string sign = LastWindow(screen, "WndSign");
            Assert.Contains("Button_Sign#1: sprite , button off", sign);
            // Clicking the disabled day-2 button pays nothing, so diamonds stay at 0 and SignIndex
            // stays at 1.
            Assert.Contains("Label_Diamond: label \"0\"", LastWindow(screen, "WndMain"));
            Assert.Equal("1", run.Saved("SignIndex"));
        }

        // the claim of the week's last day hides the main menu's sign button
        [Fact]
        public void SignInOnTheLastDayOfTheWeekHidesTheSignButton()
        {
            // A SignDate in the past makes today claimable, and SignIndex 6 with six set flags
            // leaves only the seventh day open.
            using var run = GameRun.AtHub("SignIndex", "6", "WeekSignStates", "1,1,1,1,1,1,0", "SignDate", "1/1/2020");
            string screen = run.Play("frames 120\nclick Button_Sign#6\nframes 3\nclick Button_Close\nframes 3\nshow");
            Assert.DoesNotContain("Button_Sign", LastWindow(screen, "WndMain"));
            // After the claim all seven flags are 1.
            Assert.Equal("1,1,1,1,1,1,1", run.Saved("WeekSignStates"));
            // The seventh day's reward is checked through the WQ12003_Lock entry, which is saved
            // as 0.
            Assert.Equal("0", run.Saved("WQ12003_Lock"));
        }

        /// <summary>
        /// Three setting clicks are checked together: after the Button_OnMusic click the off-music
        /// highlight shows and MuteMusic is saved as 1, sound effects stay on with MuteEffect 0,
        /// and Button_Present sets AutoPresent to 1.
        /// </summary>
        [Fact]
        public void ChangeAudioAndDialogueAutoAdvanceSettings()
        {
            using var run = GameRun.AtHub("SignDate", NoSign);
            // The clicks are issued with no frames in between, so all three happen before the
            // first show.
            string screen = run.Play("frames 120\nclick Button_Set\nclick Button_OnMusic\nclick Button_Present\nframes 2\nshow\nclick Button_Close\nframes 2\nshow");
            string first = screen.Substring(0, screen.LastIndexOf("== WndMain", StringComparison.Ordinal));
            string set = LastWindow(first, "WndSetting");
            Assert.Contains("Sprite_OffMusicHighlight", set);
            Assert.DoesNotContain("Sprite_OnMusicHighlight", set);
            Assert.Contains("Sprite_OnSoundHighlight", set);
            Assert.Contains("Sprite_OnPresentHighlight", set);
            // After Button_Close the final show no longer lists the settings window.
            Assert.DoesNotContain("== WndSetting", screen.Substring(first.Length));
            Assert.Equal("1", run.Saved("MuteMusic"));
            Assert.Equal("0", run.Saved("MuteEffect"));
            Assert.Equal("1", run.Saved("AutoPresent"));
        }

        // in the save tutorial step (17) only Save and Load answer; Load ends the step, then Close works again
        [Fact]
        public void SettingsDuringTheSaveTutorialStepAnswerOnlySaveAndLoad()
        {
            // A plain GameRun is used here instead of AtHub, and the entries are written with
            // run.Save before Play so the game starts at tutorial step 17.
            using var run = new GameRun();
            run.Save("TeachStep", "17");
            run.Save("PlayerName", "Tester");
            run.Save("SignDate", NoSign);
            // During step 17 Button_OnMusic and Button_Close are ignored, so the first show still
            // lists WndSetting with music on.
            string screen = run.Play("frames 120\nclick Button_Set\nframes 3\nclick Button_OnMusic\nclick Button_Close\nframes 2\nshow\n"
                + "click Button_SaveGame\nframes 3\nclick Button_LoadGame\nframes 3\nclick Button_Close\nframes 3\nshow");
            // shows[1] holds the first show's main menu and settings window, and shows[2] holds
            // the final show after Load ended the step.
            string[] shows = screen.Split("== WndMain");
            Assert.Contains("Sprite_OnMusicHighlight", LastWindow(shows[1], "WndSetting"));
            Assert.DoesNotContain("== WndSetting", shows[2]);
            // MuteMusic was never written, which proves the ignored music click changed nothing.
            Assert.Null(run.Saved("MuteMusic"));
            // The Load click moves the tutorial from step 17 to 18.
            Assert.Equal("18", run.Saved("TeachStep"));
        }

        // leaderboard and achievements while signed out start the sign-in; the label follows on the next open; sign-out
        [Fact]
        public void UseGooglePlaySignInAchievementsAndLeaderboards()
        {
            using var run = GameRun.AtHub("SignDate", NoSign);
            // Each Close followed by Set reopens the settings so the label is read on a fresh
            // open; the three shows come after the leaderboard click, the sign-out click and the
            // achievements click.
            string screen = run.Play("frames 120\nclick Button_Set\nclick Button_Leaderboard\nclick Button_Close\nclick Button_Set\nframes 1\nshow\n"
                + "click Button_LoginOrLogout\nclick Button_Close\nclick Button_Set\nframes 1\nshow\n"
                + "click Button_Achievements\nclick Button_Close\nclick Button_Set\nframes 1\nshow");
            // Four pieces mean exactly three WndSetting headers, one per show.
            string[] shows = screen.Split("== WndSetting");
            Assert.Equal(4, shows.Length);
            // The leaderboard click while signed out has signed in, so the label offers Sign out.
            Assert.Contains("Label_LoginOrLogout: label \"Sign out\"", shows[1]);
            Assert.Contains("Label_LoginOrLogout: label \"Sign in\"", shows[2]);
            // The achievements click while signed out signs in again.
            Assert.Contains("Label_LoginOrLogout: label \"Sign out\"", shows[3]);
        }

        // with the cloud-save stand-in, Button_SaveGame, then a load brings the save back (screen and save file)
        [Fact]
        public void SaveTheGameInTheCloudThenALoadBringsItBack()
        {
            using var run = GameRun.AtHub("SignDate", NoSign, "PlayerDiamond", "5");
            // The script signs in, saves with 5 diamonds, earns 2 from a video (7), loads the
            // cloud save back to 5, then takes 20 from the shop video; 5 + 20 = 25, whereas a load
            // that did nothing would leave 27.
            string screen = run.Play("frames 120\nclick Button_Set\nclick Button_LoginOrLogout\nclick Button_SaveGame\nclick Button_Close\n"
                + "click Button_VideoAd\nframes 2\nclick Button_Set\nclick Button_LoadGame\nclick Button_Close\nframes 2\nclick Button_Pay\nclick Button_PlayVideo\nframes 2\nshow");
            Assert.True(File.Exists(Path.Combine(run.Folder, "CloudSave.txt")));
            Assert.Contains("Label_Diamond: label \"25\"", LastWindow(screen, "WndMain"));
            Assert.Equal("25", run.Saved("PlayerDiamond"));
        }

        // signed out, save and load only start the sign-in; a load with no cloud save changes nothing
        [Fact]
        public void CloudSaveOrLoadWhileSignedOutOnlySignsIn()
        {
            using var run = GameRun.AtHub("SignDate", NoSign, "PlayerDiamond", "5");
            // Save is clicked while signed out, so it only signs in and writes no file; the later
            // load finds no cloud save.
            string screen = run.Play("frames 120\nclick Button_Set\nclick Button_SaveGame\nclick Button_LoadGame\nclick Button_Close\nclick Button_Set\nframes 1\nshow");
            Assert.False(File.Exists(Path.Combine(run.Folder, "CloudSave.txt")));
            // The reopened settings show Sign out, so the first click did sign in.
            Assert.Contains("Label_LoginOrLogout: label \"Sign out\"", LastWindow(screen, "WndSetting"));
            Assert.Contains("Label_Diamond: label \"5\"", LastWindow(screen, "WndMain"));
            Assert.Equal("5", run.Saved("PlayerDiamond"));
        }

        // a new save plays the combat tutorial through its five prompts, then asks for the login
        [Fact]
        public void PlayTheCombatTutorial()
        {
            // A fresh GameRun with no preset entries starts a new save, which begins in the combat
            // tutorial.
            using var run = new GameRun();
            // The frame counts between the clicks give each tutorial prompt time to appear before
            // the next button is pressed.
            string screen = run.Play("frames 150\nclick Button_Move\nframes 200\nclick Button_Roll\nframes 300\nclick Button_Attack\nframes 300\n"
                + "click Button_Prop\nframes 300\nshow\nclick Button_End\nframes 300\nshow");
            // The login window must appear after some other output, so its index has to be above
            // 0.
            int login = screen.IndexOf("== WndLogin", StringComparison.Ordinal);
            Assert.True(login > 0);
            // The last tutorial window before the login still carries Button_End, so the login
            // comes only after the final prompt.
            Assert.Contains("Button_End", LastWindow(screen.Substring(0, login), "WndTeach"));
        }

        // the replay from the settings ends back at the main menu, not the login
        [Fact]
        public void ReplayTheCombatTutorialFromTheSettings()
        {
            using var run = GameRun.AtHub("SignDate", NoSign);
            // Button_Xinshou in the settings starts the replay; the same five prompt clicks as in
            // PlayTheCombatTutorial follow.
            string screen = run.Play("frames 120\nclick Button_Set\nclick Button_Xinshou\nframes 150\nshow\nclick Button_Move\nframes 200\nclick Button_Roll\nframes 300\n"
                + "click Button_Attack\nframes 300\nclick Button_Prop\nframes 300\nclick Button_End\nframes 300\nshow");
            int main = screen.IndexOf("== WndMain", StringComparison.Ordinal);
            Assert.True(main > 0);
            // The tutorial window has to appear before the first main menu that follows.
            Assert.Contains("== WndTeach", screen.Substring(0, main));
            Assert.DoesNotContain("== WndLogin", screen);
        }

        // the first list entry (not the equipped role) is previewed, then equipped
        [Fact]
        public void PreviewAndEquipARole()
        {
            // Role 2 is owned (2_Lock 0) and equipped, so the first list entry, role 1, can be
            // previewed and equipped.
            using var run = GameRun.AtHub("SignDate", NoSign, "CurRoleID", "2", "2_Lock", "0");
            string screen = run.Play("frames 120\nclick Button_Role\nframes 3\nclick Button_Select\nframes 3\nshow\nclick Button_Equip\nframes 3\nshow");
            string first = screen.Substring(0, screen.LastIndexOf("== WndMain", StringComparison.Ordinal));
            Assert.Contains("Label_Name: label \"Rookie\"", LastWindow(first, "WndRoleInfo"));
            // Before Equip the button is on; afterwards it is off and the label reads Equipped.
            Assert.Contains("Button_Equip: sprite , button on", LastWindow(first, "WndRoleInfo"));
            string info = LastWindow(screen, "WndRoleInfo");
            Assert.Contains("Button_Equip: sprite , button off", info);
            Assert.Contains("Label_Equip: label \"Equipped\"", info);
            // Equipping writes the first entry's role id, 1, into CurRoleID.
            Assert.Equal("1", run.Saved("CurRoleID"));
        }

        /// <summary>
        /// The first weapon entry, Pistol with id WQ02001, is previewed while WQ12003 is equipped,
        /// and equipping it saves WQ02001 as CurWeaponID.
        /// </summary>
        [Fact]
        public void PreviewAndEquipAWeapon()
        {
            using var run = GameRun.AtHub("SignDate", NoSign, "CurWeaponID", "WQ12003", "WQ12003_Lock", "0");
            string screen = run.Play("frames 120\nclick Button_Weapon\nframes 3\nclick Button_Select\nframes 3\nshow\nclick Button_Equip\nframes 3\nshow");
            string first = screen.Substring(0, screen.LastIndexOf("== WndMain", StringComparison.Ordinal));
            Assert.Contains("Label_Name: label \"Pistol\"", LastWindow(first, "WndWeaponInfo"));
            Assert.Contains("Button_Equip: sprite , button on", LastWindow(first, "WndWeaponInfo"));
            Assert.Contains("Label_Equip: label \"Equipped\"", LastWindow(screen, "WndWeaponInfo"));
            Assert.Equal("WQ02001", run.Saved("CurWeaponID"));
        }

        // a role not owned yet is tried in the trial level
        [Fact]
        public void TryARoleInTheTrialLevel()
        {
            // 1_Lock 1 leaves role 1 locked, so its info window offers Try instead of Equip.
            using var run = GameRun.AtHub("SignDate", NoSign, "CurRoleID", "2", "2_Lock", "0", "1_Lock", "1");
            string screen = run.Play("frames 120\nclick Button_Role\nframes 3\nclick Button_Select\nframes 3\nclick Button_Try\nframes 200\nshow");
            Assert.Contains("Button_TryReturn: sprite , button on", LastWindow(screen, "WndCombat"));
            // The trial never returns to the main menu within the script.
            Assert.DoesNotContain("== WndMain", screen);
            // The trial does not unlock the role, so 1_Lock stays 1.
            Assert.Equal("1", run.Saved("1_Lock"));
        }

        // one gold step raises the equipped role's level and takes its price
        [Fact]
        public void LevelUpARoleWithGold()
        {
            // The equipped role starts at level 1 and the first gold step costs 600, so 1000 - 600
            // leaves 400.
            using var run = GameRun.AtHub("SignDate", NoSign, "PlayerGold", "1000");
            string screen = run.Play("frames 120\nclick Button_Role\nframes 3\nclick Button_Uplv\nframes 3\nclick Button_CommonUpLv\nframes 30\nshow");
            string up = LastWindow(screen, "WndUpLv");
            Assert.Contains("Label_Curlv: label \"LV.2\"", up);
            // The next step's price, 1200, is shown after the upgrade.
            Assert.Contains("Label_CommonCost: label \"1200\"", up);
            Assert.Contains("Label_Lv: label \"2\"", LastWindow(screen, "WndRoleInfo"));
            Assert.Contains("Label_Gold: label \"400\"", LastWindow(screen, "WndMain"));
            Assert.Equal("400", run.Saved("PlayerGold"));
            // The role's level is stored under its id, "1", and now reads 2.
            Assert.Equal("2", run.Saved("1"));
        }

        // with too little gold the step only prompts; with too few diamonds the one-click max offers a top-up
        [Fact]
        public void LevelUpWithTooLittleGoldOrDiamondsChangesNothing()
        {
            // 100 gold is below the 600 step and 1 diamond is below the max upgrade's price.
            using var run = GameRun.AtHub("SignDate", NoSign, "PlayerGold", "100", "PlayerDiamond", "1");
            string screen = run.Play("frames 120\nclick Button_Role\nframes 3\nclick Button_Uplv\nframes 3\nclick Button_CommonUpLv\nframes 3\nshow\n"
                + "click Button_SuperUpLv\nframes 3\nshow");
            Assert.Contains("Label_Prompt: label \"Not enough gold\"", screen);
            Assert.Contains("== WndLackDiamond", screen);
            Assert.Contains("Label_Lv: label \"1\"", LastWindow(screen, "WndUpLv"));
            Assert.Contains("Label_Gold: label \"100\"", LastWindow(screen, "WndMain"));
            Assert.Contains("Label_Diamond: label \"1\"", LastWindow(screen, "WndMain"));
            // The level entry for role 1 was never written.
            Assert.Null(run.Saved("1"));
        }

        // the one-click max for diamonds
        [Fact]
        public void LevelUpARoleToMaxWithDiamonds()
        {
            // With no gold the diamond button alone takes the role from level 1 to 5 for 100
            // diamonds, so 150 - 100 leaves 50.
            using var run = GameRun.AtHub("SignDate", NoSign, "PlayerGold", "0", "PlayerDiamond", "150");
            string screen = run.Play("frames 120\nclick Button_Role\nframes 3\nclick Button_Uplv\nframes 3\nclick Button_SuperUpLv\nframes 30\nshow");
            Assert.Contains("Label_Lv: label \"5\"", LastWindow(screen, "WndRoleInfo"));
            Assert.Contains("Label_Diamond: label \"50\"", LastWindow(screen, "WndMain"));
            Assert.Equal("5", run.Saved("1"));
            Assert.Equal("50", run.Saved("PlayerDiamond"));
        }

        // at max level neither button charges anything
        [Fact]
        public void LevelUpAtMaxLevelDoesNothing()
        {
            // The entry "1" preset to 5 puts role 1 at max level before either button is pressed.
            using var run = GameRun.AtHub("SignDate", NoSign, "PlayerGold", "5000", "PlayerDiamond", "500", "1", "5");
            string screen = run.Play("frames 120\nclick Button_Role\nframes 3\nclick Button_Uplv\nframes 3\nclick Button_CommonUpLv\nframes 3\nclick Button_SuperUpLv\nframes 3\nshow");
            Assert.Contains("Label_Lv: label \"MAX\"", LastWindow(screen, "WndUpLv"));
            // Both balances stay at their preset values.
            Assert.Equal("5000", run.Saved("PlayerGold"));
            Assert.Equal("500", run.Saved("PlayerDiamond"));
        }

        // below the recommended power, Fight offers WndUpPWR; its Role button leads to the roles tab
        [Fact]
        public void RaiseFightPowerBeforeALevel()
        {
            // WaitPassLevelIDIndex 12 is the level chosen in these tests, and the default role
            // falls below its recommended power.
            using var run = GameRun.AtHub("SignDate", NoSign, "WaitPassLevelIDIndex", "12");
            string screen = run.Play("frames 120\nclick Button_CommonLevel\nframes 3\nclick Button_LevelBegin\nframes 3\nclick Button_Fight\nframes 3\nshow\n"
                + "click Button_Role\nframes 3\nshow");
            string first = screen.Substring(0, screen.LastIndexOf("== WndMain", StringComparison.Ordinal));
            // WndUpPWR appears in the part of the output before the last main menu.
            Assert.Contains("== WndUpPWR", first);
            string then = screen.Substring(first.Length);
            Assert.Contains("== WndRoles", then);
            Assert.DoesNotContain("== WndUpPWR", then);
            // "== WndLevel" is a prefix, so this also rules out any window whose name starts with
            // WndLevel.
            Assert.DoesNotContain("== WndLevel", then);
        }

        // the pause stops the clock; Continue resumes the run; Return goes back to the main menu and saves
        [Fact]
        public void PauseAnEndlessRun()
        {
            using var run = GameRun.AtHub("SignDate", NoSign, "WaitPassLevelIDIndex", "12", "PlayerGold", "100");
            // The game is left paused for 300 frames between the first two shows, so any clock
            // advance would show up in the timer.
            string screen = run.Play("frames 120\nclick Button_EndlessLevel\nframes 3\nclick Button_StartEndless\nframes 300\nclick Button_Pause\nframes 3\nshow\n"
                + "frames 300\nclick Button_Continue\nframes 1\nshow\nclick Button_Pause\nframes 3\nclick Button_Return\nframes 200\nshow");
            string[] shows = screen.Split("== WndMain");
            // Exactly one WndMain header exists, in the final show after Return.
            Assert.Equal(2, shows.Length);
            // The paused window is taken from before the last combat header in shows[0], so it
            // belongs to the first show.
            string paused = LastWindow(shows[0].Substring(0, shows[0].LastIndexOf("== WndCombat", StringComparison.Ordinal)), "WndPause");
            // The full Label_LevelTimeS line is cut from the pause window, up to its first
            // newline.
            string time = paused.Substring(paused.IndexOf("Label_LevelTimeS", StringComparison.Ordinal)).Split('\n')[0];
            // The timer line must read the same in the combat window shown after Continue, which
            // proves the clock stood still while paused.
            Assert.Contains(time, LastWindow(shows[0], "WndCombat"));
            Assert.DoesNotContain("== WndPause", shows[0].Substring(shows[0].LastIndexOf("== WndCombat", StringComparison.Ordinal)));
            Assert.Contains("Label_Gold: label \"100\"", shows[1]);
            // Task_monster_Level is written as 0 when Return goes back to the main menu.
            Assert.Equal("0", run.Saved("Task_monster_Level"));
        }

        // the first death in a run offers a free revive, which brings the player back at full health
        [Fact]
        public void ReviveAfterDeath()
        {
            using var run = GameRun.AtHub("SignDate", NoSign, "WaitPassLevelIDIndex", "12");
            // 1200 frames in the endless run are enough for the player to die under the default
            // setup.
            string screen = run.Play("frames 120\nclick Button_EndlessLevel\nframes 3\nclick Button_StartEndless\nframes 1200\nshow\nclick Button_Relive\nframes 5\nshow");
            string[] shows = screen.Split("== WndCombat");
            Assert.Contains("Label_tip: label \"First revive is free\"", shows[1]);
            // After the revive the health label reads 550 and the revive window has closed.
            Assert.Contains("Label_Hp: label \"550\"", shows[2]);
            Assert.DoesNotContain("== WndRevive", shows[2]);
        }

        // later revives spend a token first, then diamonds; with too few diamonds only the top-up offer comes
        [Fact]
        public void ReviveSpendsATokenThenDiamondsAndTooFewDiamondsDoNotRevive()
        {
            // One revive token and 3 diamonds are preset, so the third death finds too few
            // diamonds for the 20-diamond price.
            using var run = GameRun.AtHub("SignDate", NoSign, "WaitPassLevelIDIndex", "12", "ReliveCurrency", "1", "PlayerDiamond", "3");
            string screen = run.Play("frames 120\nclick Button_EndlessLevel\nframes 3\nclick Button_StartEndless\nframes 1200\nclick Button_Relive\nframes 1200\nshow\n"
                + "click Button_Relive\nframes 1200\nshow\nclick Button_Relive\nframes 10\nshow");
            string[] shows = screen.Split("== WndCombat");
            // On the second death the window shows the single token.
            Assert.Contains("Label_HaveNum: label \"(You have 1)\"", shows[1]);
            // On the third death the token is used up and the price switches to 20 diamonds.
            Assert.Contains("Label_CostNum: label \"20\"", shows[2]);
            // The last Relive click does not revive, so health stays 0 and only the top-up window
            // opens.
            Assert.Contains("Label_Hp: label \"0\"", shows[3]);
            Assert.Contains("== WndLackDiamond", shows[3]);
            Assert.Equal("0", run.Saved("ReliveCurrency"));
            // The token entry drops from 1 to 0 while the 3 diamonds stay.
            Assert.Equal("3", run.Saved("PlayerDiamond"));
        }

        // giving up after death in an endless run settles it
        [Fact]
        public void GiveUpAfterDeathInAnEndlessRunSettlesIt()
        {
            using var run = GameRun.AtHub("SignDate", NoSign, "WaitPassLevelIDIndex", "12");
            // Button_Back on the death screen ends the endless run instead of reviving.
            string screen = run.Play("frames 120\nclick Button_EndlessLevel\nframes 3\nclick Button_StartEndless\nframes 1200\nclick Button_Back\nframes 300\nshow");
            Assert.Contains("== WndEndlessEnd", screen);
            Assert.DoesNotContain("== WndRevive", screen);
            Assert.DoesNotContain("== WndRecommendWeapon", screen);
        }

        // giving up a level offers the next recommended weapon at 90 %; one purchase unlocks and equips it
        [Fact]
        public void BuyTheDiscountedRecommendedWeaponAfterGivingUp()
        {
            // 16000 diamonds and three owned weapons make Machine Gun (WQ04002) the weapon offered
            // after giving up.
            using var run = GameRun.AtHub("SignDate", NoSign, "PlayerDiamond", "16000",
                "WQ12003_Lock", "0", "WQ13001_Lock", "0", "WQ14003_Lock", "0");
            string screen = run.Play("frames 120\nclick Button_CommonLevel\nframes 3\nclick Button_LevelBegin\nframes 3\nclick Button_Fight\nframes 2000\n"
                + "click Button_Back\nframes 10\nshow\nclick Button_Buy\nframes 3\nclick Button_Buy\nframes 3\nshow");
            // Only the output before the first WndLevelGetSpoils is searched, so the offer is read
            // before the purchase.
            string offer = LastWindow(screen.Substring(0, screen.IndexOf("== WndLevelGetSpoils", StringComparison.Ordinal)), "WndRecommendWeapon");
            Assert.Contains("Label_Name: label \"Machine Gun\"", offer);
            Assert.Contains("Label_OriginalCost: label \"[s]8000[/s]\"", offer);
            // 90 % of the 8000 list price is 7200, shown beside the struck-through original.
            Assert.Contains("Label_Spend: label \"7200\"", offer);
            // Buy is clicked twice but charged once: 16000 - 7200 = 8800.
            Assert.Equal("8800", run.Saved("PlayerDiamond"));
            Assert.Equal("0", run.Saved("WQ04002_Lock"));
            Assert.Equal("WQ04002", run.Saved("CurWeaponID"));
        }

        // with too few diamonds the offer only prompts; Back returns to the main menu
        [Fact]
        public void RecommendedWeaponWithTooFewDiamondsThenBackToTheMainMenu()
        {
            // 100 diamonds are far below the 7200 offer price.
            using var run = GameRun.AtHub("SignDate", NoSign, "PlayerDiamond", "100",
                "WQ12003_Lock", "0", "WQ13001_Lock", "0", "WQ14003_Lock", "0");
            string screen = run.Play("frames 120\nclick Button_CommonLevel\nframes 3\nclick Button_LevelBegin\nframes 3\nclick Button_Fight\nframes 2000\n"
                + "click Button_Back\nframes 10\nclick Button_Buy\nframes 3\nshow\nclick Button_Back\nframes 200\nshow");
            Assert.Contains("== WndLackDiamond", screen);
            Assert.Contains("Label_Diamond: label \"100\"", LastWindow(screen, "WndMain"));
            // Neither the unlock entry nor CurWeaponID was written.
            Assert.Null(run.Saved("WQ04002_Lock"));
            Assert.Null(run.Saved("CurWeaponID"));
        }

        // a reached task pays its reward once and moves to its next level (the claim lives in WndEndlessReady)
        [Fact]
        public void ClaimATaskReward()
        {
            // Task_monster_Degree 50 marks the task as reached at level 1.
            using var run = GameRun.AtHub("SignDate", NoSign, "WaitPassLevelIDIndex", "12", "PlayerGold", "100", "Task_monster_Degree", "50");
            // Button_Receive is clicked twice; the second click must not pay again.
            string screen = run.Play("frames 120\nclick Button_EndlessLevel\nframes 3\nclick Button_Receive\nframes 3\nclick Button_Receive\nframes 3\nshow");
            string ready = LastWindow(screen, "WndEndlessReady");
            Assert.Contains("Label_TaskLevel: label \"lV:2\"", ready);
            // The task moves to level 2 and its progress resets to 0 of a 100 target.
            Assert.Contains("Label_TaskDegree: label \"0/100\"", ready);
            Assert.DoesNotContain("Button_Receive", ready);
            // 100 gold plus the 1000 reward gives 1100.
            Assert.Contains("Label_Gold: label \"1100\"", LastWindow(screen, "WndMain"));
            Assert.Equal("1100", run.Saved("PlayerGold"));
        }

        // a priced role (Ranger, 5000 gold; second list row) is bought, unlocked and equipped
        [Fact]
        public void BuyAPricedRoleWithGold()
        {
            // 6000 gold covers Ranger's 5000 price and 2_Lock 1 keeps role 2 locked at the start.
            using var run = GameRun.AtHub("SignDate", NoSign, "PlayerGold", "6000", "2_Lock", "1");
            string screen = run.Play("frames 120\nclick Button_Role\nframes 3\nclick Button_Select 2\nframes 3\nshow\nclick Button_Buy\nframes 3\nshow");
            string first = screen.Substring(0, screen.LastIndexOf("== WndMain", StringComparison.Ordinal));
            Assert.Contains("Label_Spend: label \"5000\"", LastWindow(first, "WndRoleInfo"));
            // The price sprite for gold is hud_jb here, unlike the diamond-priced weapon below.
            Assert.Contains("Sprite_Spend: sprite hud_jb", LastWindow(first, "WndRoleInfo"));
            string info = LastWindow(screen, "WndRoleInfo");
            Assert.Contains("Label_Name: label \"Ranger\"", info);
            Assert.Contains("Label_Equip: label \"Equipped\"", info);
            // 6000 - 5000 leaves 1000 gold.
            Assert.Contains("Label_Gold: label \"1000\"", LastWindow(screen, "WndMain"));
            Assert.Equal("1000", run.Saved("PlayerGold"));
            Assert.Equal("0", run.Saved("2_Lock"));
            Assert.Equal("2", run.Saved("CurRoleID"));
        }

        // a video role (Scout, 3 videos; fourth list row) counts each finished video and is granted and equipped at the third
        [Fact]
        public void EarnARoleByWatchingVideos()
        {
            // 3_Lock 1 keeps the Scout locked until its third video.
            using var run = GameRun.AtHub("SignDate", NoSign, "3_Lock", "1");
            string screen = run.Play("frames 120\nclick Button_Role\nframes 3\nclick Button_Select 4\nframes 3\nclick Button_PlayVideo\nframes 3\nshow\n"
                + "click Button_PlayVideo\nframes 3\nclick Button_PlayVideo\nframes 3\nshow");
            string first = screen.Substring(0, screen.LastIndexOf("== WndMain", StringComparison.Ordinal));
            // After the first video the counter reads 1/3.
            Assert.Contains("Label_PlayTime: label \"1/3\"", LastWindow(first, "WndRoleInfo"));
            string info = LastWindow(screen, "WndRoleInfo");
            Assert.Contains("Label_Name: label \"Scout\"", info);
            Assert.Contains("Label_Equip: label \"Equipped\"", info);
            Assert.DoesNotContain("Button_PlayVideo", info);
            Assert.Equal("0", run.Saved("3_Lock"));
            Assert.Equal("3", run.Saved("CurRoleID"));
            // The video count is stored under LimitPlaytime_ followed by the role id.
            Assert.Equal("3", run.Saved("LimitPlaytime_3"));
        }

        // a priced weapon (Shotgun, 300 diamonds; third list row) is bought, unlocked and equipped
        [Fact]
        public void BuyAPricedWeaponWithDiamonds()
        {
            // 350 diamonds cover the Shotgun's 300 price, leaving 50.
            using var run = GameRun.AtHub("SignDate", NoSign, "PlayerDiamond", "350", "WQ13001_Lock", "1");
            string screen = run.Play("frames 120\nclick Button_Weapon\nframes 3\nclick Button_Select 3\nframes 3\nshow\nclick Button_Buy\nframes 3\nshow");
            string first = screen.Substring(0, screen.LastIndexOf("== WndMain", StringComparison.Ordinal));
            Assert.Contains("Label_Spend: label \"300\"", LastWindow(first, "WndWeaponInfo"));
            Assert.Contains("Sprite_Spend: sprite ui_zjm_zs", LastWindow(first, "WndWeaponInfo"));
            string info = LastWindow(screen, "WndWeaponInfo");
            Assert.Contains("Label_Name: label \"Shotgun\"", info);
            Assert.Contains("Label_Equip: label \"Equipped\"", info);
            Assert.Contains("Label_Diamond: label \"50\"", LastWindow(screen, "WndMain"));
            Assert.Equal("50", run.Saved("PlayerDiamond"));
            Assert.Equal("0", run.Saved("WQ13001_Lock"));
            Assert.Equal("WQ13001", run.Saved("CurWeaponID"));
        }

        // a video weapon (Laser Gun, 3 videos; fourth list row) counts each finished video and is granted and equipped at the third
        [Fact]
        public void EarnAWeaponByWatchingVideos()
        {
            // WQ14003_Lock 1 keeps the Laser Gun locked until its third video.
            using var run = GameRun.AtHub("SignDate", NoSign, "WQ14003_Lock", "1");
            string screen = run.Play("frames 120\nclick Button_Weapon\nframes 3\nclick Button_Select 4\nframes 3\nclick Button_PlayVideo\nframes 3\nshow\n"
                + "click Button_PlayVideo\nframes 3\nclick Button_PlayVideo\nframes 3\nshow");
            string first = screen.Substring(0, screen.LastIndexOf("== WndMain", StringComparison.Ordinal));
            Assert.Contains("Label_PlayTime: label \"1/3\"", LastWindow(first, "WndWeaponInfo"));
            string info = LastWindow(screen, "WndWeaponInfo");
            Assert.Contains("Label_Name: label \"Laser Gun\"", info);
            Assert.Contains("Label_Equip: label \"Equipped\"", info);
            Assert.DoesNotContain("Button_PlayVideo", info);
            Assert.Equal("0", run.Saved("WQ14003_Lock"));
            Assert.Equal("WQ14003", run.Saved("CurWeaponID"));
            // The weapon's video count is stored under LimitPlaytime_ followed by its weapon id.
            Assert.Equal("3", run.Saved("LimitPlaytime_WQ14003"));
        }

        // with too little gold a priced role only prompts; with too few diamonds a priced weapon offers a top-up
        [Fact]
        public void BuyARoleOrWeaponWithTooLittleCurrencyChangesNothing()
        {
            // 100 gold is below Ranger's 5000 and 10 diamonds are below the Shotgun's 300.
            using var run = GameRun.AtHub("SignDate", NoSign, "PlayerGold", "100", "PlayerDiamond", "10", "2_Lock", "1", "WQ13001_Lock", "1");
            string screen = run.Play("frames 120\nclick Button_Role\nframes 3\nclick Button_Select 2\nframes 3\nclick Button_Buy\nframes 3\nshow\n"
                + "click Button_Weapon\nframes 3\nclick Button_Select 3\nframes 3\nclick Button_Buy\nframes 3\nshow");
            string first = screen.Substring(0, screen.LastIndexOf("== WndMain", StringComparison.Ordinal));
            Assert.Contains("Label_Prompt: label \"Not enough gold\"", LastWindow(first, "WndCostPrompt"));
            // The Buy button stays on after the failed purchase, so it can be tried again.
            Assert.Contains("Button_Buy: sprite , button on", LastWindow(first, "WndRoleInfo"));
            Assert.Contains("== WndLackDiamond", screen.Substring(first.Length));
            Assert.Contains("Button_Buy: sprite , button on", LastWindow(screen, "WndWeaponInfo"));
            Assert.Contains("Label_Gold: label \"100\"", LastWindow(screen, "WndMain"));
            Assert.Contains("Label_Diamond: label \"10\"", LastWindow(screen, "WndMain"));
            // Both unlock entries keep their preset 1 and neither current id is written.
            Assert.Equal("1", run.Saved("2_Lock"));
            Assert.Equal("1", run.Saved("WQ13001_Lock"));
            Assert.Null(run.Saved("CurRoleID"));
            Assert.Null(run.Saved("CurWeaponID"));
        }
    }
}
