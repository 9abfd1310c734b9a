/*
 * Drives the game host with scripted command strings against a local game server and checks the
 * window dumps the host prints, covering the online account: login into the city hub under the
 * menu bar, gold, diamond and stamina purchases, the shop tabs and mystery shop, bag level-ups and
 * stars, the loadout, endless and activity levels, leaderboards and refused requests. Most tests
 * go through Play, which gives each call a fresh server and a fresh hub save, so no account state
 * carries from one test to the next. Tests that need a preset save, two players or a server
 * stopped mid-run build their own ServerRun and GameRun. Scripts insert Mark(n) clicks, which the
 * host answers with "no such widget: #n", and Step cuts the output at those answers so each
 * assertion sees only what was printed between two marks.
 */
using System;
using System.Buffers.Binary;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using VALLANIA;
using Xunit;
using static Game.Tests.Shown;

namespace Game.Tests
{
    // The online account: the start's login, the hub WndMainCity under the WndMenu bar, and the jobs of
    // the server's windows, each against its own server stand-in (ServerRun). A new account holds 5000 gold,
    // 50 diamonds, 50 stamina.
    public class OnlineTests
    {
        // The login: both links answer within the first frames.
        const string Login = "frames 60\n";

        // A line the host prints between two steps: "no such widget: #n".
        static string Mark(int n) => "click #" + n + "\n";

        // What the host printed between mark n-1 (or the start) and mark n (or the end).
        static string Step(string screen, int n)
        {
            // Step 0 starts at the very beginning of the output; any later step starts at the
            // host's answer to mark n-1, so that answer line is part of the slice. The trailing
            // "\n" in the searched text keeps mark 1 from matching inside the answer to mark 10 or
            // 11.
            int start = n == 0 ? 0 : screen.IndexOf("no such widget: #" + (n - 1) + "\n", StringComparison.Ordinal);
            // A result of -1 means mark n was never answered, which is normal for the last step of
            // a script, since nothing follows it; the slice then runs to the end of the output.
            int end = screen.IndexOf("no such widget: #" + n + "\n", StringComparison.Ordinal);
            // With n == 0 the start is 0 and this check cannot fail; for later steps it fails the
            // test with the missing mark's number instead of letting Substring throw on a start of
            // -1.
            Assert.True(start >= 0, "mark " + (n - 1) + " missing");
            // Example: the answer to #0 starting at offset 100 and the answer to #1 at offset 250
            // make Step(screen, 1) return the 150 characters from offset 100; with no #1 answer
            // the slice is everything from offset 100 onward.
            return end < 0 ? screen.Substring(start) : screen.Substring(start, end - start);
        }

        // The lines of the window `name` in a screen (up to the next window).
        static string Play(string commands)
        {
            // Each Play call gets a server of its own and a save that opens at the hub, and both
            // are disposed when the call returns, so every test using Play starts from the same
            // new account.
            using var server = new ServerRun();
            using var run = GameRun.AtHub();
            // The Login frames go in front of the commands so the login replies have arrived
            // before the first click; the address is the "host:port" text that is split apart
            // further down.
            return run.Play(Login + commands, server.Address);
        }

        // the saved player logs in, the hub opens under the bar, each hub button opens its
        // window and the bar's Button_Return brings the hub back.
        [Fact]
        public void LoginOpensTheOnlineHubAndTheTopBarReturnsFromEachWindow()
        {
            // Each name is used twice: as the hub button Button_<name> clicked in the loop, and as
            // the window that click has to open.
            string[] windows = { "WndLevel", "WndBag", "WndActivity", "WndShop", "WndTopUp", "WndEndless", "WndLottery" };
            // The hub is shown before mark 0 so that Step 0 holds only the state right after
            // login.
            string commands = "show\n" + Mark(0);
            // Window i is opened and shown before mark 2i+1, then closed with the bar's Return and
            // shown before mark 2i+2; for example WndLevel (i = 0) uses marks 1 and 2, and the
            // seven windows use marks 0 to 14.
            for (int i = 0; i < windows.Length; i++)
                commands += "click Button_" + windows[i] + "\nframes 3\nshow\n" + Mark(2 * i + 1) + "click Button_Return\nframes 3\nshow\n" + Mark(2 * i + 2);
            string screen = Play(commands);

            string start = Step(screen, 0);
            Assert.Contains("== WndMainCity", start);
            Assert.Contains("Label_PlayerName: label \"Tester\"", LastWindow(start, "WndMenu"));
            // 5000 gold and 50 diamonds (Money and Masonry here) are the amounts a new account
            // starts with.
            Assert.Contains("Label_Money: label \"5000\"", start);
            Assert.Contains("Label_Masonry: label \"50\"", start);
            for (int i = 0; i < windows.Length; i++)
            {
                string open = Step(screen, 2 * i + 1);
                // The trailing "\n" makes the check match this window's own header and not a
                // longer window name that begins with the same text.
                Assert.Contains("== " + windows[i] + "\n", open);
                Assert.DoesNotContain("== WndMainCity", open);
                // Only the bar's last dump in the step is checked: while another window is open,
                // the bar has to offer its Return button.
                Assert.Contains("Button_Return: sprite", LastWindow(open, "WndMenu"));
                string back = Step(screen, 2 * i + 2);
                // After Return, the opened window's header must be gone and the hub's header must
                // be printed again.
                Assert.DoesNotContain("== " + windows[i] + "\n", back);
                Assert.Contains("== WndMainCity", back);
                Assert.Contains("Label_PlayerName: label \"Tester\"", LastWindow(back, "WndMenu"));
            }
        }

        /// <summary>
        /// Money opens the gold offer; its Buy trades the diamonds shown under Consume for the gold
        /// shown under Get.
        /// </summary>
        [Fact]
        public void BuyGoldWithDiamondsFromTheTopBar()
        {
            string screen = Play("click Button_Money\nframes 3\nshow\n" + Mark(0) + "click Button_Buy\nframes 3\nshow");
            string offer = LastWindow(Step(screen, 0), "WndStructBuy");
            Assert.Contains("Label_Consume: label \"10\"", offer);
            Assert.Contains("Label_Get: label \"1000\"", offer);
            string bought = Step(screen, 1);
            Assert.Contains("Label_Tips: label \"恭喜！购买成功。\"", bought);
            // 5000 starting gold plus the 1000 bought gives 6000.
            Assert.Contains("Label_Money: label \"6000\"", bought);
            // 50 starting diamonds minus the 10 spent leaves 40.
            Assert.Contains("Label_Masonry: label \"40\"", bought);
        }

        // recharge goods are paid in the store, which answers unpaid: the server refuses them.
        [Fact]
        public void TopUpDiamondsIsRefusedWithoutAStorePayment()
        {
            // The 10 frames give the purchase request time to be answered before the screen is
            // shown.
            string screen = Play("click Button_Masonry\nframes 3\nshow\n" + Mark(0) + "click Button_Buy\nframes 10\nshow");
            string packs = LastWindow(Step(screen, 0), "WndTopUp");
            Assert.Contains("Label_Get: label \"60\"", packs);
            Assert.Contains("Label_Price: label \"6\"", packs);
            string after = Step(screen, 1);
            // Diamonds stay at the starting 50, and no message box is printed for the refusal.
            Assert.Contains("Label_Masonry: label \"50\"", after);
            Assert.DoesNotContain("== WndMsgBox", after);
        }

        [Fact]
        public void BrowseTheShopTabs()
        {
            string screen = Play("click Button_WndShop\nframes 3\nshow\n" + Mark(0) + "click Button_Prop\nframes 3\nshow\n" + Mark(1)
                + "click Button_Weapon\nframes 3\nshow\n" + Mark(2) + "click Button_Rec\nframes 3\nshow");
            // On opening, the Rec tab button carries the same sprite and off state that Prop and
            // Weapon carry once their own tab is picked, so that pair marks the current tab.
            Assert.Contains("Button_Rec: sprite ui_bb_qy_2, button off", Step(screen, 0));
            Assert.Contains("Texture_RecBg: texture ui_sd_bg", Step(screen, 0));
            string props = LastWindow(Step(screen, 1), "WndShop");
            Assert.Contains("Button_Prop: sprite ui_bb_qy_2, button off", props);
            Assert.Contains("Sprite_Icon: sprite ui_cl_icon_1", props);
            string weapons = LastWindow(Step(screen, 2), "WndShop");
            Assert.Contains("Button_Weapon: sprite ui_bb_qy_2, button off", weapons);
            Assert.Contains("Label_NowPrice: label \"5000\"", weapons);
            // The prop page's icon must be gone from the weapon page, so switching tabs replaces
            // the list instead of adding to it.
            Assert.DoesNotContain("Sprite_Icon: sprite ui_cl_icon_1", weapons);
            Assert.Contains("Button_Rec: sprite ui_bb_qy_2, button off", Step(screen, 3));
        }

        // the banner's buy opens the prop page, which lists its four goods with their limits.
        [Fact]
        public void TheBannersBuyShowsEveryProp()
        {
            // Only the shop's last dump is checked, after the banner's buy has moved the shop to
            // its prop tab.
            string page = LastWindow(Play("click Button_WndShop\nframes 3\nclick Button_RecBuy\nframes 3\nshow"), "WndShop");
            Assert.Contains("Button_Prop: sprite ui_bb_qy_2, button off", page);
            Assert.Contains("Sprite_Icon: sprite ui_sd_icon_201", page);
            Assert.Contains("Label_LimitInfo: label \"(限购十次)\"", page);
            // Four limit labels on the page means four goods are listed.
            Assert.Equal(4, Count(page, "Label_LimitInfo"));
        }

        // the goods may be bought 5 times; once sold out its Buy opens nothing.
        [Fact]
        public void BuyAPropInTheShopUpToItsLimit()
        {
            // Five Add clicks take the picker's count up to the goods' limit; the Buy, the Ok and
            // the second Buy on the same goods come after marks 0 and 1.
            string screen = Play("click Button_WndShop\nframes 3\nclick Button_Prop\nframes 3\nclick Button_Buy 3\nframes 3\n"
                + "click Button_Add\nclick Button_Add\nclick Button_Add\nclick Button_Add\nclick Button_Add\nshow\n" + Mark(0)
                + "click Button_Buy\nframes 3\nshow\n" + Mark(1) + "click Button_Ok\nframes 3\nclick Button_Buy 3\nframes 3\nshow");
            string picker = LastWindow(Step(screen, 0), "WndBuyProp");
            Assert.Contains("Label_BuyNum: label \"5\"", picker);
            // At a count of 5 the Add button is off, so the limit caps the picker.
            Assert.Contains("Button_Add: sprite , button off", picker);
            string bought = Step(screen, 1);
            Assert.Contains("Label_Tips: label \"恭喜！购买【2150001】x5成功。\"", bought);
            // 5000 minus 4500 means 500 gold for five, that is 100 each.
            Assert.Contains("Label_Money: label \"4500\"", bought);
            Assert.Contains("Label_LimitInfo: label \"已售完\"", bought);
            string soldOut = Step(screen, 2);
            // A sold-out item's Buy opens no picker, and the gold on the next line stays at 4500,
            // so nothing more was charged.
            Assert.DoesNotContain("== WndBuyProp", soldOut);
            Assert.Contains("Label_Money: label \"4500\"", soldOut);
        }

        [Fact]
        public void BuyAWeaponInTheMysteryShop()
        {
            // The first weapon's Buy is followed by the tip, which Ok dismisses before the shop is
            // shown again.
            string screen = Play("click Button_WndShop\nframes 3\nclick Button_Weapon\nframes 3\nclick Button_Buy\nframes 3\nshow\n" + Mark(0)
                + "click Button_Ok\nframes 3\nshow");
            string bought = Step(screen, 0);
            Assert.Contains("Label_Tips: label \"恭喜！购买【2010002】x1成功。\"", bought);
            // The weapon's price of 5000, seen on the weapon tab, takes the whole starting gold.
            Assert.Contains("Label_Money: label \"0\"", bought);
            string shop = LastWindow(Step(screen, 1), "WndShop");
            Assert.Contains("Sprite_SaleInfo: sprite", shop);
            // After the sale the item carries the sale sprite and its Buy button is off.
            Assert.Contains("Button_Buy: sprite , button off", shop);
        }

        // a refresh puts sold goods on sale again.
        [Fact]
        public void RefreshTheMysteryShop()
        {
            // A weapon is bought first so that the refresh has something sold to put back on sale.
            string screen = Play("click Button_WndShop\nframes 3\nclick Button_Weapon\nframes 3\nclick Button_Buy\nframes 3\nclick Button_Ok\nframes 3\n"
                + "click Button_RefreshWeapon\nframes 3\nshow\n" + Mark(0) + "click Button_Ok\nframes 3\nshow");
            string refreshed = Step(screen, 0);
            Assert.Contains("Label_Tips: label \"刷新成功。\"", refreshed);
            // 50 diamonds minus 20 for one refresh leaves 30.
            Assert.Contains("Label_Masonry: label \"30\"", refreshed);
            string shop = LastWindow(Step(screen, 1), "WndShop");
            Assert.Contains("Label_NowPrice: label \"5000\"", shop);
            Assert.DoesNotContain("Sprite_SaleInfo", shop);
            // Only the text from the first price label onward is searched, and none of it may be
            // an off button, so every Buy on the refreshed page is enabled again; the Contains
            // check two lines earlier makes sure the label exists before Substring uses its index.
            Assert.DoesNotContain("button off", shop.Substring(shop.IndexOf("Label_NowPrice", StringComparison.Ordinal)));
        }

        // with too few diamonds (50, 20 a refresh) the third refresh is refused and the page stays.
        [Fact]
        public void RefreshTheMysteryShopWithTooFewDiamondsKeepsItsPage()
        {
            // Three refreshes at 20 diamonds each: 50 goes to 30 and then to 10, and the third one
            // needs 20 while only 10 are left.
            string refresh = "click Button_RefreshWeapon\nframes 3\n";
            // The Ok clicks dismiss each success tip before the next refresh, as after the single
            // refresh in the previous test.
            string screen = Play("click Button_WndShop\nframes 3\nclick Button_Weapon\nframes 3\n" + refresh + "click Button_Ok\nframes 3\n"
                + refresh + "click Button_Ok\nframes 3\n" + refresh + "show");
            Assert.Contains("== WndLackDiamond", screen);
            // The 10 diamonds left after two refreshes show that the refused refresh took nothing.
            Assert.Contains("Label_Masonry: label \"10\"", screen);
            string shop = LastWindow(screen, "WndShop");
            Assert.Contains("Button_Weapon: sprite ui_bb_qy_2, button off", shop);
            Assert.Contains("Label_NowPrice: label \"5000\"", shop);
        }

        // the fill-in feeds the one unequipped item, the strategic prop; a second tap
        // while the effects play sends no second request for the consumed item.
        [Fact]
        public void LevelUpABagItemByConsumingOtherItems()
        {
            // The two Up clicks have no frames between them, so the second one lands while the
            // first upgrade's effects are still playing.
            string screen = Play("click Button_WndBag\nframes 3\nclick Button_UpLv\nframes 3\nclick Button_Assemble\nframes 3\nshow\n" + Mark(0)
                + "click Button_Up\nclick Button_Up\nframes 100\nshow\n" + Mark(1) + "click WndUpSucceed\nframes 3\nshow");
            string filled = LastWindow(Step(screen, 0), "WndUpLevel");
            // Before the upgrade the level reads 1/5, and the fill-in puts exactly one item into
            // the first slot; slot #1 stays empty.
            Assert.Contains("Label_LevelPData: label \"1/5\"", filled);
            Assert.Contains("Sprite_UptakeIcon#0: sprite ui_tt_dj_4", filled);
            Assert.DoesNotContain("Sprite_UptakeIcon#1", filled);
            Assert.Contains("Label_Spend: label \"500\"", filled);
            string done = LastWindow(Step(screen, 1), "WndUpSucceed");
            Assert.Contains("Sprite_Tips: sprite ui_cz_sjcg", done);
            // No message box in the step means the second tap produced no error reply.
            Assert.DoesNotContain("== WndMsgBox", Step(screen, 1));
            Assert.Contains("Label_LevelBData: label \"2(2)/5\"", done);
            string back = LastWindow(Step(screen, 2), "WndUpLevel");
            Assert.Contains("Label_LevelPData: label \"2/5\"", back);
            // 5000 gold minus the 500 shown under Spend gives 4500.
            Assert.Contains("Label_Money: label \"4500\"", LastWindow(Step(screen, 2), "WndMenu"));
        }

        // a weapon at its level cap takes 2 upgrade parts to its next star.
        [Fact]
        public void RaiseABagItemsStar()
        {
            // The script buys props in the shop, goes to the bag and levels the weapon there, so
            // that the weapon reaches its cap of 5/5 by mark 0.
            string screen = Play("click Button_WndShop\nframes 3\nclick Button_Prop\nframes 3\nclick Button_Buy 3\nframes 3\nclick Button_Add\nclick Button_Add\n"
                + "click Button_Buy\nframes 3\nclick Button_Ok\nclick Button_Return\nframes 3\nclick Button_WndBag\nframes 3\nclick Button_UpLv\nframes 3\n"
                + "click Button_Assemble\nframes 3\nclick Button_Up\nframes 100\nclick WndUpSucceed\nframes 3\nclick Button_Return\nframes 3\nshow\n" + Mark(0)
                + "click Button_UpStar\nframes 3\nshow\n" + Mark(1) + "click Button_Assemble\nframes 10\nshow");
            string bag = LastWindow(Step(screen, 0), "WndBag");
            Assert.Contains("Label_SWLevel: label \"5/5\"", bag);
            // At the level cap the bag turns on the star button.
            Assert.Contains("Button_UpStar: sprite , button on", bag);
            string before = LastWindow(Step(screen, 1), "WndUpStar");
            Assert.Contains("Sprite_BStar: sprite ui_zp_wq_xj_1", before);
            // Two of the two needed parts are held, so the star raise can go ahead.
            Assert.Contains("Label_MaterialNum#0: label \"2/2\"", before);
            string after = LastWindow(Step(screen, 2), "WndUpStar");
            Assert.Contains("Sprite_BStar: sprite ui_zp_wq_xj_2", after);
            // After the raise the star sprite moves up by one and Assemble is turned off.
            Assert.Contains("Button_Assemble: sprite , button off", after);
        }

        // the leaderboard fills from the server's list (a row, 8 spaces in, ranks from 1).
        [Fact]
        public void StartAnEndlessRunFromTheOldEndlessScreen()
        {
            // Mark 0 follows the old endless screen; the Fight click then starts a run, and after
            // 200 frames the combat window is shown.
            string screen = Play("click Button_WndEndless\nframes 3\nshow\n" + Mark(0) + "click Button_Fight\nframes 200\nshow");
            string endless = LastWindow(Step(screen, 0), "WndEndless");
            Assert.Contains("Sprite_Primary: sprite ui_wq_bag_WQ02001", endless);
            // A new account shows 5 here; the settled run in the next test lowers it to 4.
            Assert.Contains("Label_Num: label \"5\"", endless);
            Assert.Contains("        Label_PlayerName: label \"Tester\"", endless);
            // The trailing "\n" keeps the first rank's sprite from matching a longer sprite name
            // that begins the same way.
            Assert.Contains("        Sprite_Ranking: sprite ui_wj_ph_1\n", endless);
            Assert.Contains("Label_TargetName: label \"Score\"", LastWindow(Step(screen, 1), "WndCombat"));
        }

        // the run is settled with the server: one run fewer, and the board holds the run's score.
        [Fact]
        public void AnEndlessRunIsSettledWithTheServer()
        {
            // This test builds its own server and save because it needs AutoPresent on, so the
            // taps fire at the monsters.
            using var server = new ServerRun();
            using var run = GameRun.AtHub("AutoPresent", "1");
            // After the taps, 2700 frames let the monsters kill the player, and Back gives up,
            // which ends the run; at mark 0 the last combat dump still holds the score.
            string screen = run.Play(Login + "click Button_WndEndless\nframes 3\nclick Button_Fight\nframes 250\n" + Taps(12) + "frames 2700\nshow\nclick Button_Back\n"
                + "frames 300\n" + Mark(0) + "click Button_Return\nframes 200\nclick Button_WndEndless\nframes 3\nshow", server.Address);
            // The score is read from the last combat window's target label, cut between its quotes
            // and trimmed.
            string score = LastWindow(Step(screen, 0), "WndCombat").Split("Label_TargetValue: label \"")[1].Split('"')[0].Trim();
            Assert.NotEqual("0", score);
            string endless = LastWindow(Step(screen, 1), "WndEndless");
            // 5 before the run and 4 after it shows the run was counted by the server.
            Assert.Contains("Label_Num: label \"4\"", endless);
            // The indentation places the score inside a board row, and it is the same number the
            // run ended with.
            Assert.Contains("        Label_Integral: label \"" + score + "\"", endless);
        }

        // the normal level costs 5 stamina; quitting it returns to the online hub.
        [Fact]
        public void PlayTheDailyChallenge()
        {
            // Step 0 is the daily window, step 1 the fight it starts, and step 2 the screen after
            // pausing and giving up.
            string screen = Play("click Button_WndActivity\nframes 3\nclick Button_Daily\nframes 3\nshow\n" + Mark(0) + "click Button_Start\nframes 200\nshow\n" + Mark(1)
                + "frames 100\nclick Button_Pause\nframes 3\nclick Button_Back\nframes 200\nshow");
            string daily = LastWindow(Step(screen, 0), "WndActivityDaily");
            Assert.Contains("Sprite_Normal: sprite ui_hdb_ndxz_7\n", daily);
            Assert.Contains("Label_StrengthNormal: label \"5\"", daily);
            Assert.Contains("== WndCombat", Step(screen, 1));
            string back = Step(screen, 2);
            Assert.Contains("== WndMainCity", back);
            // 50 starting stamina minus the level's 5 leaves 45.
            Assert.Contains("Label_Power: label \"45\"", LastWindow(back, "WndMenu"));
            // "\n" after WndMain keeps the check from matching WndMainCity, so this shows the game
            // did not fall back to the offline hub.
            Assert.DoesNotContain("== WndMain\n", back);
        }

        [Fact]
        public void PlayTheWeeklyChallenge()
        {
            // Start is clicked twice: the first opens the difficulty view and the second starts
            // the level, the same order as the legend script further down.
            string screen = Play("click Button_WndActivity\nframes 3\nclick Button_Week\nframes 3\nclick Button_Start\nframes 3\nshow\n" + Mark(0)
                + "click Button_Start\nframes 200\nshow");
            string week = LastWindow(Step(screen, 0), "WndActivityWeek");
            // 35 stamina is the legend difficulty's cost, which the refusal test below relies on.
            Assert.Contains("Label_StrengthLegend: label \"35\"", week);
            Assert.Contains("== WndCombat", Step(screen, 1));
        }

        // each difficulty plays its own level: daily Hell kills 6, weekly Normal 4 (campaign level 1: 3).
        [Fact]
        public void DailyHellAndWeeklyNormalPlayTheirOwnLevels()
        {
            // Hell is picked before Start; after giving up, the weekly view is opened and its
            // default difficulty is started.
            string screen = Play("click Button_WndActivity\nframes 3\nclick Button_Daily\nframes 3\nclick Button_Hell\nclick Button_Start\nframes 250\nshow\n" + Mark(0)
                + "click Button_Pause\nframes 3\nclick Button_Back\nframes 200\nclick Button_WndActivity\nframes 3\nclick Button_Week\nframes 3\nclick Button_Start\nframes 3\n"
                + "click Button_Start\nframes 250\nshow");
            // The wildcards allow for the colour codes around the kill count, so only the count of
            // 0 and the target of 6 are compared.
            Assert.Matches("Label_TargetValue: label \"Kill the enemies  .*0.*/6\"", LastWindow(Step(screen, 0), "WndCombat"));
            Assert.Matches("Label_TargetValue: label \"Kill the enemies  .*0.*/4\"", LastWindow(Step(screen, 1), "WndCombat"));
        }

        // the week view's leaderboard (filled from the server's list, ranks from 1) and
        // reward lists open and return to it.
        [Fact]
        public void ViewTheWeeklyEventLeaderboardAndRewards()
        {
            // After the three buttons, marks 0, 2 and 4 follow each opened list, and marks 1, 3
            // and 5 follow each return.
            string commands = "click Button_WndActivity\nframes 3\nclick Button_Week\nframes 3\n";
            string[] buttons = { "Button_Rank", "Button_Reward", "Button_Points" };
            for (int i = 0; i < buttons.Length; i++)
                commands += "click " + buttons[i] + "\nframes 3\nshow\n" + Mark(2 * i) + "click Button_Return\nframes 3\nshow\n" + Mark(2 * i + 1);
            string screen = Play(commands);
            Assert.Contains("== WndActivityWeekRanking\n", Step(screen, 0));
            Assert.Contains("Label_RankingSelf", Step(screen, 0));
            string board = LastWindow(Step(screen, 0), "WndActivityWeekRanking");
            Assert.Contains("Label_PlayerName: label \"Tester\"", board);
            Assert.Contains("Sprite_Ranking: sprite ui_wj_ph_1\n", board);
            Assert.Contains("== WndActivityWeekRankingAward", Step(screen, 2));
            // Index #2 in the award icons means at least three rewards are listed.
            Assert.Contains("Sprite_AwardIcon#2", Step(screen, 2));
            Assert.Contains("== WndActivityWeekIntegral", Step(screen, 4));
            // Steps 1, 3 and 5 each come after a Return; the prefix "WndActivityWeekR" covers both
            // ranking windows at once.
            for (int i = 1; i < 6; i += 2)
            {
                Assert.Contains("== WndActivityWeekView", Step(screen, i));
                Assert.DoesNotContain("== WndActivityWeekR", Step(screen, i));
                Assert.DoesNotContain("== WndActivityWeekIntegral", Step(screen, i));
            }
        }

        // a gold draw costs 1000 gold and gives 500 gold or a strategic prop.
        [Fact]
        public void DrawFromTheOldLottery()
        {
            // The left button opens the gold draw before mark 0, and the draw itself happens after
            // it.
            string screen = Play("click Button_WndLottery\nframes 3\nclick Button_Left\nframes 3\nshow\n" + Mark(0)
                + "click Button_NormalLottery\nframes 3\nshow");
            Assert.Contains("Button_NormalLottery", Step(screen, 0));
            string drawn = Step(screen, 1);
            // 5000 minus the 1000 cost gives 4000 if a prop was drawn, or 4500 if 500 gold came
            // back; either is accepted, and the step is printed if neither matches.
            Assert.True(drawn.Contains("Label_Money: label \"4000\"") || drawn.Contains("Label_Money: label \"4500\""), drawn);
        }

        // the slots show the worn items; the primary weapon taken off loses its equipped mark.
        [Fact]
        public void AssembleTheLoadout()
        {
            // Step 0 shows the slots, step 1 the primary list with the first item picked, and step
            // 2 the screen after its equip button is pressed.
            string screen = Play("click Button_WndAssembly\nframes 3\nshow\n" + Mark(0) + "click Button_Primary\nframes 3\nclick ItemAssemblyGrid0\nframes 3\nshow\n"
                + Mark(1) + "click Button_Equip\nframes 10\nshow");
            string slots = LastWindow(Step(screen, 0), "WndAssembly");
            Assert.Contains("Button_Head: sprite ui_js_head_1, button on", slots);
            Assert.Contains("Button_Primary: sprite ui_wq_bag_WQ02001, button on", slots);
            Assert.Contains("Button_Secondary: sprite ui_wq_bag_WQ14003, button on", slots);
            Assert.Contains("Button_Prop: sprite ui_tt_dj_4, button on", slots);
            string details = LastWindow(Step(screen, 1), "WndAssembly");
            Assert.Contains("Label_Name: label \"2010001\"", details);
            Assert.Contains("Label_Equip: label \"卸 下\"", details);
            // Exactly one equipped mark shows in the list before, on the worn primary, whose
            // button reads the take-off text.
            Assert.Equal(1, Count(details, "Sprite_Equip"));
            string after = LastWindow(Step(screen, 2), "WndAssembly");
            // After the take-off no item in the list keeps a mark, and the equip button leaves the
            // details.
            Assert.Equal(0, Count(after, "Sprite_Equip"));
            Assert.DoesNotContain("Button_Equip", after);
        }

        // after the bar's return the loadout window opens again and shows the player.
        [Fact]
        public void AssembleTheLoadoutOpensAgainAfterReturn()
        {
            // The window is opened, left through the bar's Return and opened again; the player
            // name shows that the second opening filled it.
            string screen = Play("click Button_WndAssembly\nframes 3\nclick Button_Return\nframes 3\nclick Button_WndAssembly\nframes 3\nshow");
            Assert.Contains("Label_PlayerName: label \"Tester\"", LastWindow(screen, "WndAssembly"));
        }

        // a material picked by hand (the prop, 100 exp) fills the level-up and raises the weapon to level 2.
        [Fact]
        public void LevelUpABagItemWithAMaterialPickedByHand()
        {
            // The first material slot opens the picker, the first goods entry is chosen and
            // confirmed, and Up raises the level.
            string screen = Play("click Button_WndBag\nframes 3\nclick Button_UpLv\nframes 3\nclick Button_UptakeBg#0\nframes 3\nclick ItemGoodsSelectGrid0\nframes 3\n"
                + "click Button_Select\nframes 3\nclick Button_Up\nframes 100\nshow");
            Assert.Contains("Label_LevelBData: label \"2(2)/5\"", LastWindow(screen, "WndUpSucceed"));
        }

        // the secondary slot lists the worn WQ14003 and a bought WQ13001; equipping it moves the mark.
        [Fact]
        public void EquipAnotherSecondaryWeapon()
        {
            // The second weapon in the mystery shop is bought, the loadout's secondary slot is
            // opened before mark 0, and after mark 0 the bought weapon is picked and equipped.
            string screen = Play("click Button_WndShop\nframes 3\nclick Button_Weapon\nframes 3\nclick Button_Buy 2\nframes 3\nclick Button_Ok\nframes 3\n"
                + "click Button_Return\nframes 3\nclick Button_WndAssembly\nframes 3\nclick Button_Secondary\nframes 3\nshow\n" + Mark(0)
                + "click ItemAssemblyGrid1\nframes 3\nclick Button_Equip\nframes 10\nshow");
            // Each pair gives a step and how many equipped marks appear before the bought weapon's
            // icon: at step 0 that is 1, for the worn WQ14003, and 0 after it; at step 1 it is 0
            // before and 1 after.
            foreach (var (step, worn) in new[] { (0, 1), (1, 0) })
            {
                string list = LastWindow(Step(screen, step), "WndAssembly");
                // The list is split at the bought weapon's icon, so marks before it belong to the
                // worn weapon's entries.
                int bought = list.IndexOf("ui_wq_bag_WQ13001", StringComparison.Ordinal);
                Assert.Contains("Sprite_Icon: sprite ui_wq_bag_WQ14003", list);
                Assert.Equal(worn, Count(list.Substring(0, bought), "Sprite_Equip"));
                Assert.Equal(1 - worn, Count(list.Substring(bought), "Sprite_Equip"));
            }
        }

        // the fight shown follows the server's share data: a bought WQ12003 (100) for WQ02001 (50).
        [Fact]
        public void FightRisesAfterEquippingAStrongerWeapon()
        {
            // The loadout is shown before mark 0 with the starting weapon; after it the bought
            // WQ12003 is equipped as primary and the window is shown again.
            string screen = Play("click Button_WndShop\nframes 3\nclick Button_Weapon\nframes 3\nclick Button_Buy\nframes 3\nclick Button_Ok\nframes 3\n"
                + "click Button_Return\nframes 3\nclick Button_WndAssembly\nframes 3\nshow\n" + Mark(0) + "click Button_Primary\nframes 3\n"
                + "click ItemAssemblyGrid1\nframes 3\nclick Button_Equip\nframes 10\nclick Button_Return\nframes 3\nshow");
            Assert.Contains("Label_FightPoint: label \"310\"", LastWindow(Step(screen, 0), "WndAssembly"));
            // 310 plus the 50 by which 100 exceeds 50 gives 360.
            Assert.Contains("Label_FightPoint: label \"360\"", LastWindow(Step(screen, 1), "WndAssembly"));
        }

        // the bar's return from the material picker closes it and shows level-up again.
        [Fact]
        public void ReturnFromTheMaterialPickerShowsLevelUp()
        {
            // The material picker is opened from the first slot and then closed with the bar's
            // Return.
            string screen = Play("click Button_WndBag\nframes 3\nclick Button_UpLv\nframes 3\nclick Button_UptakeBg#0\nframes 3\nclick Button_Return\nframes 3\nshow");
            Assert.Contains("== WndUpLevel", screen);
            Assert.DoesNotContain("== WndGoodsSelect", screen);
        }

        // the bag opens on its weapons; its level-up returns to it; a role shows its details.
        [Fact]
        public void BrowseTheBagAndGoToLevelUp()
        {
            // The steps are the bag, its level-up, the return to the bag, and the role tab with
            // its first entry picked.
            string screen = Play("click Button_WndBag\nframes 3\nshow\n" + Mark(0) + "click Button_UpLv\nframes 3\nshow\n" + Mark(1)
                + "click Button_Return\nframes 3\nshow\n" + Mark(2) + "click Button_Role\nframes 3\nclick ItemBagGrid0\nframes 3\nshow");
            string weapons = LastWindow(Step(screen, 0), "WndBag");
            // A new account's bag holds 4 of its 200 places.
            Assert.Contains("Label_BagNum: label \"4/200\"", weapons);
            Assert.Contains("Sprite_Icon: sprite ui_wq_bag_WQ02001", weapons);
            Assert.Contains("Label_SWAttack: label \"10\"", weapons);
            Assert.Contains("== WndUpLevel", Step(screen, 1));
            string back = Step(screen, 2);
            Assert.DoesNotContain("== WndUpLevel", back);
            Assert.Contains("== WndBag", back);
            string role = LastWindow(Step(screen, 3), "WndBag");
            Assert.Contains("Button_Role: sprite ui_bb_qy_2, button off", role);
            // The role tab is marked as current, and the first role shows 550 health.
            Assert.Contains("Label_SRHp: label \"550\"", role);
        }

        // Rules: a purchase the account can't pay. Gold short for a level-up: the server's code is shown;
        // diamonds short for a quick buy: WndLackDiamond, and nothing is taken.
        [Fact]
        public void PurchasesTheAccountCannotPayAreRefused()
        {
            // The bought weapon spends all the gold, so the level-up that follows has none to pay
            // with; after Ok, the stamina button's Buy is pressed five times before mark 1 and a
            // sixth time after it.
            string screen = Play("click Button_WndShop\nframes 3\nclick Button_Weapon\nframes 3\nclick Button_Buy\nframes 3\nclick Button_Ok\n"
                + "click Button_Return\nframes 3\nclick Button_WndBag\nframes 3\nclick Button_UpLv\nframes 3\nclick Button_Assemble\nframes 3\n"
                + "click Button_Up\nframes 100\nshow\n" + Mark(0) + "click Button_Ok\nframes 3\nclick Button_Power\nframes 3\n"
                + "click Button_Buy\nframes 3\nclick Button_Buy\nframes 3\nclick Button_Buy\nframes 3\nclick Button_Buy\nframes 3\nclick Button_Buy\nframes 3\nshow\n" + Mark(1)
                + "click Button_Buy\nframes 3\nshow");
            string levelUp = Step(screen, 0);
            // The server's error code is shown as the tip's text, and the level stays at 1/5.
            Assert.Contains("Label_Tips: label \"ERR_NOT_ENOUGH_GOLD\"", levelUp);
            Assert.DoesNotContain("== WndUpSucceed", levelUp);
            Assert.Contains("Label_LevelPData: label \"1/5\"", LastWindow(levelUp, "WndUpLevel"));
            string fifth = Step(screen, 1);
            // Five buys take stamina from 50 to 75 and diamonds from 50 to 0, so each buy costs 10
            // diamonds and gives 5 stamina.
            Assert.Contains("Label_Power: label \"75\"", fifth);
            Assert.Contains("Label_Masonry: label \"0\"", fifth);
            Assert.DoesNotContain("== WndLackDiamond", fifth);
            string sixth = Step(screen, 2);
            // The sixth buy finds 0 diamonds and opens WndLackDiamond, and stamina stays at 75.
            Assert.Contains("== WndLackDiamond", sixth);
            Assert.Contains("Label_Power: label \"75\"", sixth);
        }

        // Rules: a level start the stamina can't pay. The legend weekly level costs 35 of the 50: the second
        // start is refused with the server's code and takes nothing.
        [Fact]
        public void ALevelStartTheStaminaCannotPayIsRefused()
        {
            // The first Start opens the difficulty view, Legend picks the hardest difficulty, and
            // the second Start begins the level.
            const string legend = "click Button_WndActivity\nframes 3\nclick Button_Week\nframes 3\nclick Button_Start\nframes 3\nclick Button_Legend\nframes 3\nclick Button_Start\n";
            string screen = Play(legend + "frames 300\nclick Button_Pause\nframes 3\nclick Button_Back\nframes 200\nshow\n" + Mark(0) + legend + "frames 30\nshow");
            // 50 minus the legend's 35 leaves 15, too little for a second start.
            Assert.Contains("Label_Power: label \"15\"", LastWindow(Step(screen, 0), "WndMenu"));
            string refused = Step(screen, 1);
            Assert.Contains("Label_Tips: label \"ERR_NOT_ENOUGH_ITEM\"", refused);
            Assert.Contains("Label_Power: label \"15\"", refused);
            // The refused start leaves the weekly window open and prints no combat window.
            Assert.Contains("== WndActivityWeek\n", refused);
            Assert.DoesNotContain("== WndCombat", refused);
        }

        // A new player plays the tutorial, picks a name, and is logged in under it: the online hub opens.
        [Fact]
        public void NewPlayerEndsTheTutorialInTheOnlineHub()
        {
            // A GameRun built with no preset save starts at the tutorial instead of the hub.
            using var server = new ServerRun();
            using var run = new GameRun();
            // The tutorial's steps are clicked in order, and the name typed into Input_ID is sent
            // with Login.
            string screen = run.Play("frames 150\nclick Button_Move\nframes 200\nclick Button_Roll\nframes 300\nclick Button_Attack\nframes 300\n"
                + "click Button_Prop\nframes 300\nclick Button_End\nframes 300\ntype Input_ID Neo\nclick Button_Login\nframes 300\nshow", server.Address);
            Assert.Contains("== WndMainCity", screen);
            Assert.Contains("Label_PlayerName: label \"Neo\"", screen);
            Assert.DoesNotContain("== WndMain\n", screen);
        }

        // Rules: the login sends the saved name with no password (src/WndMainCity.cs), so an account that
        // another client made with a password refuses it: the refusal is told and the start falls back to the
        // local hub. So does a login with no server to answer it.
        [Fact]
        public void LoginToAnAccountWithAnotherPasswordIsRefused()
        {
            using var server = new ServerRun();
            using var run = GameRun.AtHub("SignDate", "1/1/3000");
            string[] address = server.Address.Split(':');
            // A raw TCP client sets up the account with a password before the game logs in.
            using (var other = new TcpClient(address[0], int.Parse(address[1])))
            {
                var body = new MemoryStream();
                ProtoBuf.Serializer.Serialize(body, new CS_PKG_ACCOUNT_LOGIN_REQ { accountName = "Tester", password = "secret" });
                // The frame is an 8-byte header, the message id and then the body length, each a
                // big-endian 32-bit integer, followed by the protobuf body.
                var frame = new byte[8 + body.Length];
                BinaryPrimitives.WriteInt32BigEndian(frame, (int)MsgID.CS_MSG_ACCOUNT_LOGIN_REQ);
                BinaryPrimitives.WriteInt32BigEndian(frame.AsSpan(4), (int)body.Length);
                body.ToArray().CopyTo(frame, 8);
                other.GetStream().Write(frame);
                // Reading the 8-byte reply header waits until the server has answered, so the
                // account exists before the game's login.
                other.GetStream().ReadExactly(new byte[8]);
            }
            // The extra 60 frames give time for the refusal's tip and the fall-back to the offline
            // hub.
            string screen = run.Play(Login + "frames 60\nshow", server.Address);
            Assert.Contains("Label_Tips: label \"ERR_WRONG_PASSWORD\"", screen);
            Assert.Contains("== WndMain\n", screen);
            Assert.DoesNotContain("== WndMainCity", screen);
            Assert.DoesNotContain("== WndMenu", screen);

            // No server listening: the login reports its failure and the game plays offline.
            var closed = new TcpListener(IPAddress.Loopback, 0);
            // Listening on port 0 gets a free port from the system; stopping the listener right
            // away leaves that port with nothing listening, so the connect fails.
            closed.Start();
            int port = ((IPEndPoint)closed.LocalEndpoint).Port;
            closed.Stop();
            screen = run.Play(Login + "frames 60\nshow", "127.0.0.1:" + port);
            Assert.Contains("Label_Tips: label \"ERR_NETWORK_FAILECONNECT\"", screen);
            Assert.Contains("== WndMain\n", screen);
        }

        // Rules: the server stops mid-session. The dropped link offers to reconnect; the three tries fail,
        // the account logs out and the start falls back to the local hub.
        [Fact]
        public void ServerStoppedMidSessionOffersToReconnectThenFallsBackOffline()
        {
            // The server is not in a using statement because it is disposed by hand part way
            // through the session.
            var server = new ServerRun();
            using var run = GameRun.AtHub("SignDate", "1/1/3000");
            // The host runs as a child process so the test can wait for its output before writing
            // the next commands, which a single Play call cannot do.
            var info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Player.dll"))
            {
                WorkingDirectory = run.Folder,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            info.Environment["GAME_PREFS"] = run.PrefsPath;
            info.Environment["GAME_SERVER"] = server.Address;
            using var process = Process.Start(info);
            // Reading standard error and dropping it keeps that pipe from filling up and blocking
            // the host.
            process.ErrorDataReceived += (s, e) => { };
            process.BeginErrorReadLine();
            process.StandardInput.Write(Login + "show\n" + Mark(0));
            process.StandardInput.Flush();
            string online = "";
            // Lines are read until the answer to mark 0 arrives, so the server is stopped only
            // after the online hub has been printed; a null line means the host has exited, and
            // the loop stops.
            while (!online.Contains("no such widget: #0"))
            {
                string line = process.StandardOutput.ReadLine();
                if (line == null) break;
                online += line + "\n";
            }
            server.Dispose();
            // the killed server's sockets close
            System.Threading.Thread.Sleep(500);
            // After 30 frames the drop is shown before mark 1; Ok asks to reconnect, and 200
            // frames leave time for the tries to fail.
            process.StandardInput.Write("frames 30\nshow\n" + Mark(1) + "click Button_Ok\nframes 200\nshow\nquit\n");
            process.StandardInput.Close();
            string screen = online + process.StandardOutput.ReadToEnd();
            // A host that has not exited within two minutes is killed along with its child
            // processes.
            if (!process.WaitForExit(120000))
                process.Kill(true);

            Assert.Contains("== WndMainCity", Step(screen, 0));
            string dropped = Step(screen, 1);
            Assert.Contains("Label_Tips: label \"你与服务器断开联系,是否重新连接?\"", dropped);
            string after = Step(screen, 2);
            Assert.Contains("== WndMain\n", after);
            Assert.DoesNotContain("== WndMainCity", after);
            Assert.DoesNotContain("== WndMenu", after);
        }

        // a won daily level ends in WndTaskEnd, settled with the server (the level's record takes the
        // score, the account the level's 2 gold). Restart plays it again (5 more stamina), Return goes to the hub,
        // Continue to the daily window.
        [Fact]
        public void FinishAnActivityLevelThenRetryReturnOrContinue()
        {
            // auto-aim on, so the taps kill the three monsters of the level
            const string win = "frames 250\n" + "click Button_Attack\nframes 10\nclick Button_Attack\nframes 10\nclick Button_Attack\nframes 10\n"
                + "click Button_Attack\nframes 10\nclick Button_Attack\nframes 10\nclick Button_Attack\nframes 10\nclick Button_Attack\nframes 10\n"
                + "click Button_Attack\nframes 10\nclick Button_Attack\nframes 10\nclick Button_Attack\nframes 10\nclick Button_Attack\nframes 10\n"
                + "click Button_Attack\nframes 10\nframes 300\n";
            // Step 0 is the daily window before any play, step 1 the end of the first win, step 2
            // the hub after Restart and Return, and step 3 the daily window after Continue.
            const string daily = "click Button_WndActivity\nframes 3\nclick Button_Daily\nframes 3\n";
            using var server = new ServerRun();
            using var run = GameRun.AtHub("AutoPresent", "1");
            string screen = run.Play(Login + daily + "show\n" + Mark(0) + "click Button_Start\n" + win + "show\n" + Mark(1)
                + "click Button_Restart\n" + win + "click Button_Return\nframes 200\nshow\n" + Mark(2)
                + daily + "click Button_Start\n" + win + "click Button_Continue\nframes 200\nshow", server.Address);
            Assert.Contains("Label_Exp: label \"0\"", LastWindow(Step(screen, 0), "WndActivityDaily"));
            string end = LastWindow(Step(screen, 1), "WndTaskEnd");
            Assert.Contains("Sprite_DeathTips: sprite ui_hdb_rwwc", end);
            Assert.Contains("Label_Gold: label \"2\"", end);
            Assert.Contains("Button_Continue: sprite , button on", end);
            string back = Step(screen, 2);
            Assert.Contains("== WndMainCity", back);
            // Two plays, the start and the restart, at 5 stamina each take 50 down to 40.
            Assert.Contains("Label_Power: label \"40\"", LastWindow(back, "WndMenu"));
            // 5000 plus the level's 2 gold for each of the two wins gives 5004.
            Assert.Contains("Label_Money: label \"5004\"", LastWindow(back, "WndMenu"));
            string next = Step(screen, 3);
            Assert.DoesNotContain("== WndTaskEnd", next);
            Assert.Contains("Label_Exp: label \"30\"", LastWindow(next, "WndActivityDaily"));
            // The third play takes stamina from 40 to 35.
            Assert.Contains("Label_Power: label \"35\"", LastWindow(next, "WndMenu"));
        }

        // killed in a daily level and giving up, the level is settled as lost: WndTaskEnd tells the loss
        // and pays nothing; the 5 stamina stay spent.
        [Fact]
        public void GivingUpADailyLevelEndsItAsLost()
        {
            // 1800 frames let the monsters kill the player, and Back gives up.
            string screen = Play("click Button_WndActivity\nframes 3\nclick Button_Daily\nframes 3\nclick Button_Start\nframes 1800\nclick Button_Back\nframes 200\nshow\n"
                + Mark(0) + "click Button_Return\nframes 200\nshow");
            string end = LastWindow(Step(screen, 0), "WndTaskEnd");
            Assert.Contains("Sprite_DeathTips: sprite ui_hdb_rwsb", end);
            Assert.Contains("Label_Lose: label", end);
            Assert.DoesNotContain("== WndRecommendWeapon", Step(screen, 0));
            // The lost level's 5 stamina are not returned (45), and no gold is added (5000).
            Assert.Contains("Label_Power: label \"45\"", LastWindow(Step(screen, 1), "WndMenu"));
            Assert.Contains("Label_Money: label \"5000\"", LastWindow(Step(screen, 1), "WndMenu"));
        }

        // two players' weekly wins: Ann's Hard (5 kills, 50 points) stands above Bob's Normal (4 kills, 40).
        [Fact]
        public void TheWeeklyBoardListsWeeklyPointsFromRankOne()
        {
            // Both players use the same server, so the second player's board lists both runs.
            const string week = "frames 60\nclick Button_WndActivity\nframes 3\nclick Button_Week\nframes 3\nclick Button_Start\nframes 3\n";
            using var server = new ServerRun();
            using var bob = GameRun.AtHub("PlayerName", "Bob", "AutoPresent", "1");
            using var ann = GameRun.AtHub("PlayerName", "Ann", "AutoPresent", "1");
            // The first player wins Normal with 20 taps; the second player picks Hard, wins with
            // 25 taps and then opens the board.
            bob.Play(week + "click Button_Start\nframes 250\n" + Taps(20) + "frames 300", server.Address);
            string screen = ann.Play(week + "click Button_Hard\nclick Button_Start\nframes 250\n" + Taps(25) + "frames 300\nclick Button_Return\nframes 200\n"
                + "click Button_WndActivity\nframes 3\nclick Button_Week\nframes 3\nclick Button_Rank\nframes 3\nshow", server.Address);
            string board = LastWindow(screen, "WndActivityWeekRanking");
            // the rows in order: rank sprite, head, name, fight points, weekly points
            Assert.Matches("ui_wj_ph_1\n.*\n.*\"Ann\"\n.*\n.*Label_Score: label \"50\"\n.*\n.*ui_wj_ph_2\n.*\n.*\"Bob\"\n.*\n.*Label_Score: label \"40\"", board);
        }

        /// <summary>
        /// Counts occurrences that may overlap, because each search restarts one character after
        /// the last hit; for example Count("aaa", "aa") is 2.
        /// </summary>
        static int Count(string text, string part)
        {
            int n = 0;
            for (int at = text.IndexOf(part, StringComparison.Ordinal); at >= 0; at = text.IndexOf(part, at + 1, StringComparison.Ordinal)) n++;
            return n;
        }
    }
}
