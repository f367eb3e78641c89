/*
 * Drives the example's game scenes through a Session whose server seed has 20-second draws, and
 * checks what the screens, the shared runtime variables and the server's state show after bets,
 * draws, claims, cancels, settings, keys and tool screens. Start logs a retailer in, waits until
 * enough of the current 20-second cycle is left, and opens a game by type. OpenDraw then waits for
 * an unlocked draw with time to spare, and PlayWinningRound bets, posts and follows that draw to
 * its payout and the next draw. Most reads and changes of s.State are made under a lock on it.
 */
using System;
using System.Linq;
using Assets.scripts.Common;
using Assets.scripts.Games;
using Static;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Draw rounds and the play around them, in the example's game scenes against the server
    /// stand-in with a short draw length.
    /// </summary>
    public class GameTests
    {
        /// <summary>
        /// The 20-second draw length is set first and adjust runs after it, so a test can change
        /// any other seed value and could also override the draw length. By default the login is
        /// retailer R1001; two tests use R1002.
        /// </summary>
        private static Session Start(int gameTypeID, string code = "R1001", string password = "pass123", Action<GameServer.Seed> adjust = null)
        {
            var s = new Session(seed =>
            {
                seed.DrawSeconds = 20;
                adjust?.Invoke(seed);
            });
            s.LoginToLobby(code, password);
            // Entered well before a draw, so that its result is collected in time.
            s.Until(() => 20 - (DateTime.Now - new DateTime(2000, 1, 1)).TotalSeconds % 20 > 12, 20);
            s.Run("click GameSelect " + gameTypeID);
            return s;
        }

        private static GameController Game => Session.Find<GameController>();

        /// <summary>
        /// Waits for a draw open to bets with more than the given seconds left.
        /// </summary>
        private static void OpenDraw(Session s, double seconds = 8)
        {
            // Three conditions must hold together, within 30: input is unlocked, the draw's GameID
            // is not 0, and more than the asked seconds remain until its DrawTime. Example: with
            // the default of 8, a DrawTime 9.5 s away passes and one 7 s away does not.
            Assert.True(s.Until(() => !Static_RuntimeVariable.LockUserInput && Static_RuntimeVariable.Draw_Data.GameID != 0
                && (Static_RuntimeVariable.Draw_Data.DrawTime - DateTime.Now).TotalSeconds > seconds, 30));
        }

        private static GameServer.Ticket LastTicket(Session s)
        {
            lock (s.State)
            {
                // Last throws on an empty list, so this is called only after a post has succeeded.
                return s.State.Tickets.Last();
            }
        }

        /// <summary>
        /// Bets on every cell of chance 1, at once or by a tap on each, then follows the round to
        /// its win and the next draw.
        /// </summary>
        private static void PlayWinningRound(Session s, int cells, float roundSeconds, Action<GameServer.Ticket> shown, bool tapEach = false)
        {
            // Tapping each cell takes two run commands per cell, so that path asks for 12 seconds
            // left instead of 8.
            OpenDraw(s, tapEach ? 12 : 8);
            int gameID = Static_RuntimeVariable.Draw_Data.GameID;
            if (tapEach)
            {
                // Cell names read "<code>/<chance>", as in "17/1" or "00/2", so the "/1" suffix
                // picks the chance-1 cells.
                foreach (var cell in Game._CardList.Where(c => c.name.EndsWith("/1")).ToList())
                {
                    Tap(s, cell.name);
                }
            }
            else
            {
                // The argument reads "<count>_<chance>", so "10_1" puts chips on ten chance-1
                // cells.
                s.Run("click ButtonClick_Random " + cells + "_1");
            }
            // Each cell holds one chip of 10, so the total is cells × 10: 52 cells show "520".
            Assert.Equal((cells * 10).ToString(), Game._TotalPlacedText.text);
            s.Run("click ButtonClick_Bet");
            Assert.True(s.Expect("popup: " + Static_FixedVariable.Message_TicketPostSucceded));
            Assert.Contains(Static_FixedVariable.Message_TicketPostSucceded + LastTicket(s).TicketID, Game._PopupMessageBox.txtMessage.text);
            Assert.True(s.Expect("printed: " + LastTicket(s).TicketID));
            // The retailer starts at 10000 here, so 10 cells leave 9900.
            Assert.Equal(10000m - cells * 10, Static_RuntimeVariable.Retailer_Data.Balance);

            // NoMoreBet marks betting closed. The result counts as shown once txtWinPoint has
            // text; roundSeconds is 20 for the wheel and ball and 40 for the horse race and Andar
            // Bahar.
            Assert.True(s.Expect("popup: " + Static_FixedVariable.Message_NoMoreBet, 20));
            Assert.True(s.Until(() => Game.txtWinPoint.text != "", roundSeconds));
            shown(LastTicket(s));
            decimal win;
            lock (s.State)
            {
                win = s.State.WinOf(LastTicket(s));
            }
            // Every chance-1 cell is on the ticket, so whatever the draw gives must win something.
            Assert.True(win > 0);
            Assert.Equal(win.ToString(), Static_RuntimeVariable.Result_Data.WinPoint.ToString());
            // The balance is start minus stake plus win: 10 cells that win 90 give 10000 − 100 +
            // 90 = 9990.
            Assert.Equal(10000m - cells * 10 + win, Static_RuntimeVariable.Retailer_Data.Balance);
            // The format "0.####" drops trailing zeros, so 9990.00 shows as "9990" and 9990.5 as
            // "9990.5".
            Assert.Equal(s.State.Seed.Retailers[0].Balance.ToString("0.####"), Game._HealthBar.txtRetailerBalance.text);

            // A new GameID means the next draw is loaded. The finished draw then heads the old
            // results, with its time in 12-hour "hh:mm".
            Assert.True(s.Until(() => Static_RuntimeVariable.Draw_Data.GameID != gameID, 10));
            Assert.Equal(LastTicket(s).Draw.DrawTime.ToString("hh:mm"), Game._OldResultList[0].txtDrawTime.text);
        }

        [Fact]
        public void AWheelGameDrawsPaysAndMovesToTheNextDraw()
        {
            using (var s = Start((int)GameType.Spin_to_Win))
            {
                // Ten cells cover chance 1 of the wheel, and the highlight must show the drawn
                // result.
                PlayWinningRound(s, 10, 20, ticket => Assert.Equal(ticket.Draw.Result, Game._ResultWheel.ResultHighlight_T1.text));
            }
        }

        /// <summary>
        /// A hundred and four commands for the chips: the game's clock keeps to the server's.
        /// </summary>
        [Fact]
        public void ABallGameShowsTheResultInTheBall()
        {
            using (var s = Start((int)GameType.Card52))
            {
                PlayWinningRound(s, 52, 20, ticket =>
                {
                    var picture = Example.SceneBuilder.Field<Image>(Game._BallSphere, "CenterImage");
                    // The sprite is named by the result's index in ResultList_52: a result at
                    // index 7 needs "ResultImages7".
                    Assert.Equal("ResultImages" + Static_ResultList.ResultList_52.IndexOf(ticket.Draw.Result), picture.sprite.name);
                    Assert.False(Game._BallSphere.RotateBall);
                }, true);
            }
        }

        [Fact]
        public void TheHorseRaceRunsToItsWinner()
        {
            using (var s = Start((int)GameType.LCHorse))
            {
                PlayWinningRound(s, 12, 40, ticket =>
                {
                    // FindObjectsOfTypeAll also finds inactive objects, and Single requires
                    // exactly one race.
                    var race = Resources.FindObjectsOfTypeAll<HorseRace>().Single();
                    Assert.Equal(ticket.Draw.Result, Example.SceneBuilder.Field<Text>(race, "WinHorseCode").text);
                });
            }
        }

        [Fact]
        public void AndarBaharDealsTheResultCard()
        {
            using (var s = Start((int)GameType.LCAB))
            {
                PlayWinningRound(s, 104, 40, ticket =>
                {
                    var window = Resources.FindObjectsOfTypeAll<AndarBaharResult>().Single();
                    var center = Example.SceneBuilder.Field<Image>(window, "Card_Center");
                    Assert.True(center.gameObject.activeSelf);
                });
            }
        }

        [Fact]
        public void LuckyCardDrawsAtOnceOnAManualSpin()
        {
            using (var s = Start((int)GameType.LCard))
            {
                // The manual-spin game has one pending draw whose Result the server state already
                // holds, so the test can bet on a known outcome.
                Assert.True(s.Until(() => !Static_RuntimeVariable.LockUserInput && s.State.PendingManual.Count == 1));
                string result = s.State.PendingManual.Values.Single().Result;
                string other = result == "AH-A" ? "AH-B" : "AH-A";
                Tap(s, other + "/1");
                Tap(s, result + "/1");
                // After two taps, only one chip's worth, 10, stays on the board, and the drawn
                // result was tapped last.
                Assert.Equal("10", Game._TotalPlacedText.text);
                // A spin the server refuses leaves the game open for the next one.
                lock (s.State)
                {
                    // A balance of 5 is below the 10 staked, so the spin is refused for low
                    // balance. The balance is set back to 10000 right after.
                    s.State.Seed.Retailers[0].Balance = 5;
                }
                s.Run("click ButtonClick_ManualSpin");
                Assert.True(s.Expect("popup: " + Static_FixedVariable.Message_TicketPostError + Static_FixedVariable.Message_LowBalance));
                lock (s.State)
                {
                    s.State.Seed.Retailers[0].Balance = 10000;
                }
                s.Run("click ButtonClick_ManualSpin");
                Assert.True(s.Until(() => Game.txtWinPoint.text != "", 20));
                Assert.Equal(result, Static_RuntimeVariable.Result_Data.Result);
                decimal win;
                lock (s.State)
                {
                    win = s.State.WinOf(LastTicket(s));
                }
                // The winning cell must pay at least 104 times its 10, which is 1040 or more.
                Assert.True(win >= 10 * 104);
                Assert.Equal(10000m - 10 + win, Static_RuntimeVariable.Retailer_Data.Balance);
            }
        }

        private static PlayCards Cell(string name) => Game._CardList.Single(c => c.name == name);

        /// <summary>
        /// A press and release on a cell, as the pointer gives them.
        /// </summary>
        private static void Tap(Session s, string cell, string button = "Left") =>
            s.Run("click " + cell + ".OnPointerDown " + button, "click " + cell + ".OnPointerUp " + button);

        [Fact]
        public void TheBoardTakesChipsPicksAndBoardButtons()
        {
            using (var s = Start((int)GameType.European_Roulette))
            {
                OpenDraw(s, 10);
                // Clicking a chip selects it: SelectedChip becomes 50, its Animator's Selected
                // flag is set, and Chip10's flag is clear.
                s.Run("click Chip50.OnPointerClick");
                Assert.Equal(50, Static_RuntimeVariable.SelectedChip);
                Assert.True(Session.Find<GameController>() != null && GameObject.Find("Chip50").GetComponent<Animator>().GetBool("Selected"));
                Assert.False(GameObject.Find("Chip10").GetComponent<Animator>().GetBool("Selected"));

                // Two left taps with chip 50 stack to 100, and a right tap takes one chip off,
                // back to 50.
                Tap(s, "17/1");
                Tap(s, "17/1");
                Assert.Equal(100, Cell("17/1").Quantity);
                Tap(s, "17/1", "Right");
                Assert.Equal(50, Cell("17/1").Quantity);
                // A press held for 0.7 s before the release clears the cell, from 50 to 0.
                s.Run("click 17/1.OnPointerDown", "wait 0.7", "click 17/1.OnPointerUp");
                Assert.Equal(0, Cell("17/1").Quantity);

                // A release over no object is a click too.
                Cell("17/1").OnPointerDown(new UnityEngine.EventSystems.PointerEventData(null));
                // This tap puts 50 on 17/1, and Double then makes the board total 100.
                Cell("17/1").OnPointerUp(new UnityEngine.EventSystems.PointerEventData(null));
                s.Run("click ButtonClick_Double");
                Assert.Equal("100", Game._TotalPlacedText.text);
                s.Run("click ButtonClick_Clear", "click ButtonClick_Random 5_1");
                Assert.Equal(5, Game._CardList.Count(c => c.Quantity == 50));

                // The left even-odd button with "r_1" fills the 18 cells tagged "r" and no others.
                s.Run("click ButtonClick_Clear", "click ButtonClick_EvenOdd_Left r_1");
                Assert.Equal(18, Game._CardList.Count(c => c.Quantity == 50 && c.customTag == "r"));
                Assert.Equal(18, Game._CardList.Count(c => c.Quantity > 0));
                // After the right button and the row pick "r_1_1", 12 cells of row 1 hold 50 each.
                s.Run("click ButtonClick_EvenOdd_Right r_1", "click ButtonClickLeft_SelectRowCol r_1_1");
                Assert.Equal(12, Game._CardList.Count(c => c.Quantity == 50 && c.RowPosition == 1));

                // Erase mode is on between the two clicks on _EraseButton, so the tap in between
                // is made in that mode.
                s.Run("click _EraseButton.OnPointerClick");
                Assert.True(Static_RuntimeVariable.EraseModeEnabled);
                string erased = Game._CardList.First(c => c.Quantity > 0).name;
                Tap(s, erased);
                s.Run("click _EraseButton.OnPointerClick", "click ButtonClick_Clear");
                Assert.Equal(0, Cell(erased).Quantity);

                // A posted bet empties the board, and Repeat puts the last bet, 50 on 0/1, back
                // down.
                Tap(s, "0/1");
                s.Run("click ButtonClick_Bet");
                Assert.True(s.Expect("popup: " + Static_FixedVariable.Message_TicketPostSucceded));
                Assert.Equal(0, Cell("0/1").Quantity);
                s.Run("click ButtonClick_Repeat");
                Assert.Equal(50, Cell("0/1").Quantity);
            }
        }

        [Fact]
        public void ABetIsRefusedForLowBalanceTheLimitsAndTimeOver()
        {
            // R1002 with MinBet_1 set to 10, so one retailer gives both the balance refusal and
            // the limit refusal. Six cells at 10 cost 60, which its balance is expected not to
            // cover.
            using (var s = Start((int)GameType.Spin_to_Win, "R1002", "pass456", seed => seed.Settings.First(x => x.Key == "MinBet_1").Value = "10"))
            {
                OpenDraw(s);
                s.Run("click ButtonClick_Random 6_1");
                Assert.Contains("popup: " + Static_FixedVariable.Message_LowBalance, s.Run("click ButtonClick_Bet"));

                // The arrow keys bring the focus to 0/1, and Alpha5 types 5 there, below
                // MinBet_1's 10, which gives LimitLow.
                s.Run("click ButtonClick_Clear", "key RightArrow", "key LeftArrow", "key Alpha5");
                Assert.Equal(5, Cell("0/1").Quantity);
                Assert.Contains("popup: " + Static_FixedVariable.Message_LimitLow, s.Run("click ButtonClick_Bet"));

                // The game's clock is held while the server's passes the cut-off.
                s.Run("key Alpha0");
                // Alpha0 has just made the cell 50. Frames keep running at 0f while real time
                // passes, every 20 ms, until less than 4.5 s remain before DrawTime.
                while ((Static_RuntimeVariable.Draw_Data.DrawTime - DateTime.Now).TotalSeconds > 4.5)
                {
                    StandInPlayer.RunFrame(0f);
                    System.Threading.Thread.Sleep(20);
                }
                s.Run("click ButtonClick_Bet");
                Assert.True(s.Expect("popup: " + Static_FixedVariable.Message_TicketPostError + Static_FixedVariable.Message_BetTimeOver));
                // No bet in this test was accepted, so the server holds no ticket.
                Assert.Empty(s.State.Tickets);
            }
        }

        [Fact]
        public void AdvancePlayPostsOneTicketPerChosenDraw()
        {
            using (var s = Start((int)GameType.Spin_to_Win))
            {
                OpenDraw(s);
                // Draws kept from an earlier visit have all passed: they are pruned, and the
                // panel opened again fetches the coming draws.
                Static_RuntimeVariable.AdvanceDrawData.Add(new Models.DrawTimeList_Response.DrawTimeList { GameTypeID = (int)GameType.Spin_to_Win, DrawTime = DateTime.Now.AddHours(-1) });
                // Three clicks on Advance, then a wait until the draw list shows more than three
                // rows to pick from.
                s.Run("click ButtonClick_Advance", "click ButtonClick_Advance", "click ButtonClick_Advance");
                Assert.True(s.Until(() => Session.Find<AdvanceDrawDataAdapter>()?.transform.childCount > 3));
                // With three draws chosen, the tap of 10 on 4/1 is staked on each draw, so the
                // total shows 30.
                s.Run("click AdvanceController.SetSelection 3", "click ConfirmAdvanceSelection");
                Tap(s, "4/1");
                Assert.Equal(3, Static_RuntimeVariable.AdvanceSelectedCount);
                Assert.Equal("30", Game._TotalPlacedText.text);
                s.Run("click ButtonClick_Bet");
                Assert.True(s.Expect("popup: " + Static_FixedVariable.Message_TicketPostSucceded + " Count#3"));
                // One post yields one ticket per chosen draw, three distinct GameIDs, and the
                // balance falls by the 30 staked.
                Assert.Equal(3, s.State.Tickets.Select(t => t.Draw.GameID).Distinct().Count());
                Assert.Equal(10000m - 30, Static_RuntimeVariable.Retailer_Data.Balance);
            }
        }

        [Fact]
        public void ATicketIsClaimedByNumberOrInTheClaimWindowAndCancelled()
        {
            using (var s = Start((int)GameType.Spin_to_Win, "R1002", "pass456"))
            {
                OpenDraw(s);
                // Chip 5 on ten random cells stakes 50. Ten cells cover chance 1 of the wheel, so
                // the ticket wins.
                s.Run("click Chip5.OnPointerClick", "click ButtonClick_Random 10_1", "click ButtonClick_Bet");
                Assert.True(s.Expect("popup: " + Static_FixedVariable.Message_TicketPostSucceded));
                int ticket = LastTicket(s).TicketID;
                Assert.True(s.Until(() => Game.txtWinPoint.text != "", 30));
                // The asserts expect the stake taken and the win not yet paid, which leaves R1002
                // at 0 until the claim.
                Assert.Equal(0m, Static_RuntimeVariable.Retailer_Data.Balance);

                OpenDraw(s);
                // The claim is made by typing the ticket number into the game's ticket field. The
                // win it pays is expected to be at least 50.
                s.Run("type GameController._txtTicketNo " + ticket, "click ToolsBtnClick_Claim");
                Assert.True(s.Expect("popup: " + Static_FixedVariable.Message_ClaimSuccedded));
                Assert.True(Static_RuntimeVariable.Retailer_Data.Balance >= 50);

                s.Run("click ClaimWindow.ToggleWindow true");
                Assert.Contains("popup: " + Static_FixedVariable.Message_InputBarcode, s.Run("click ClaimProcess"));
                // The scan command fills _BarcodeField with the ticket number.
                s.Run("scan " + ticket);
                Assert.Equal(ticket.ToString(), Session.Find<ClaimWindow>()._BarcodeField.text);
                // The same ticket claimed a second time is refused as already claimed, and 999 is
                // refused as not found.
                s.Run("click ClaimProcess");
                Assert.True(s.Expect("popup: Ticket already claimed"));
                s.Run("type ClaimWindow._BarcodeField 999", "click ClaimProcess");
                Assert.True(s.Expect("popup: " + Static_FixedVariable.Message_ClaimNotFound));

                s.Run("click ClaimWindow.ToggleWindow false");
                // Chip 5 is still selected, so this tap stakes 5, and the cancel gives those 5
                // back.
                Tap(s, "3/1");
                s.Run("click ButtonClick_Bet");
                Assert.True(s.Expect("popup: " + Static_FixedVariable.Message_TicketPostSucceded));
                decimal before = Static_RuntimeVariable.Retailer_Data.Balance;
                s.Run("click ClaimWindow.ToggleWindow true", "type ClaimWindow._BarcodeField " + LastTicket(s).TicketID, "click CancelProcess");
                Assert.True(s.Expect("popup: " + Static_FixedVariable.Message_CancelSuccedded));
                Assert.Equal(before + 5, Static_RuntimeVariable.Retailer_Data.Balance);
            }
        }

        [Fact]
        public void InGameSettingsSaveAndTheBalancePollShowsAChangedBalance()
        {
            using (var s = Start((int)GameType.Spin_to_Win))
            {
                OpenDraw(s);
                // Ticket printing is switched off and saved; the asserts check this in both the
                // runtime data and the server's seed.
                s.Run("toggle HealthBar.CheckPrintTicket off", "click SaveRetailerSettings");
                Assert.True(s.Expect("popup: " + Static_FixedVariable.Message_Saved));
                Assert.False(Static_RuntimeVariable.Retailer_Data.IsPrintTicket);
                Assert.False(s.State.Seed.Retailers[0].IsPrintTicket);

                lock (s.State)
                {
                    s.State.Seed.Retailers[0].Balance = 12345;
                }
                // Calls AuthTokenUpdate at once, so the changed balance is fetched without waiting
                // for the next poll.
                Session.Find<AuthTokenHit>().SendMessage("AuthTokenUpdate");
                Assert.True(s.Expect("popup: " + Static_FixedVariable.Message_BalanceUpdated));
                Assert.Equal("12345", Game._HealthBar.txtRetailerBalance.text);
            }
        }

        [Fact]
        public void TheKeyboardMovesTheFocusSetsCellsAndRunsShortcuts()
        {
            using (var s = Start((int)GameType.Triple_Chance))
            {
                OpenDraw(s, 10);
                // RightArrow moves the focus to 1/1, and digits are typed in turn: 5 then 0 give
                // 50.
                s.Run("key RightArrow", "key Alpha5", "key Alpha0");
                Assert.Equal(50, Cell("1/1").Quantity);
                // With the F12 presses and DownArrow between them, 7 lands on 00/2 and 3 on 110/3,
                // and the tab control ends on index 1.
                s.Run("key F12", "key Alpha7", "key F12", "key F12", "key DownArrow", "key Alpha3");
                Assert.Equal(7, Cell("00/2").Quantity);
                Assert.Equal(3, Cell("110/3").Quantity);
                Assert.Equal(1, Game.tabControl.selectedIndex);
                // F5 doubles the cells, 50 to 100 and 7 to 14; F3 then clears the board.
                s.Run("key F5");
                Assert.Equal(100, Cell("1/1").Quantity);
                Assert.Equal(14, Cell("00/2").Quantity);
                s.Run("key F3");
                Assert.Equal("0", Game._TotalPlacedText.text);
                s.Run("key Escape");
                Assert.Equal(Static_FixedVariable.SceneName_GameSelection, Session.Scene);
            }
        }

        [Fact]
        public void TheToolsButtonsOpenTheirScreensWhichReturnToTheGame()
        {
            using (var s = Start((int)GameType.Card_Joker))
            {
                OpenDraw(s);
                // Card_Joker's scene is SceneName_GM_12, and each tools screen must return to it.
                // An open draw is waited for again before each next click.
                string game = Static_FixedVariable.SceneName_GM_12;
                s.Run("click ToolsBtnClick_Settings", "click ButtonClick_BackToGame");
                Assert.Equal(game, Session.Scene);
                OpenDraw(s);
                s.Run("click ToolsBtnClick_Password", "click ButtonClickClose_BackToGame");
                Assert.Equal(game, Session.Scene);
                OpenDraw(s);
                s.Run("click ToolsBtnClick_Log", "key Escape");
                Assert.Equal(game, Session.Scene);
                OpenDraw(s);
                s.Run("click ToolsBtnClick_Ticket");
                Assert.Equal(Static_FixedVariable.SceneName_TicketDetails, Session.Scene);
            }
        }
    }
}
