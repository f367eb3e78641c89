/*
 * Drives the ticket details screen end to end against the in-process server. Each test builds a
 * Session, logs in as R1001, sells three Spin to Win tickets straight into the server state for
 * the first seeded retailer, and opens the screen. The tests then act through the terminal. They
 * assert on grid rows read from named child Text components, on popups and printouts found in the
 * output, and on balances in both client and server state. Server state is read and changed only
 * under a lock on it, because the running server shares it. Each test disposes its session through
 * a using block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Models;
using Static;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The ticket details screen, with tickets the server stand-in holds for the retailer.
    /// </summary>
    public class TicketScreenTests
    {
        /// <summary>
        /// Logs in and opens the ticket screen of Spin to Win, after selling a winning and a
        /// losing ticket on the last draw and one on the open draw.
        /// </summary>
        private static (Session s, GameServer.Ticket win, GameServer.Ticket lose, GameServer.Ticket open) Start()
        {
            var s = new Session();
            s.LoginToLobby();
            Static_RuntimeVariable.SelectedGameType = GameType.Spin_to_Win;
            Static_RuntimeVariable.Common_Request.GameTypeID = (int)GameType.Spin_to_Win;
            GameServer.Ticket win, lose, open;
            // The open draw stays open to the end of the test.
            s.Until(() =>
            {
                // Polls for up to 30 s until the current draw closes more than 15 s from now. The
                // result is not asserted.
                lock (s.State)
                {
                    return (s.State.CurrentDraw(GameType.Spin_to_Win).DrawTime - DateTime.Now).TotalSeconds > 15;
                }
            }, 30);
            lock (s.State)
            {
                var current = s.State.CurrentDraw(GameType.Spin_to_Win);
                // The first past draw listed holds both the winning ticket and the losing ticket.
                var past = s.State.PastDraws(GameType.Spin_to_Win).First();
                var retailer = s.State.Seed.Retailers[0];
                // Picks an item that differs from the result: if the result is "1" the losing
                // ticket plays "2", otherwise it plays "1".
                string other = past.Result == "1" ? "2" : "1";
                // The points 10, 20 and 30 add up to the 60 that the report and balance checks
                // expect.
                win = s.State.Sell(retailer, past, Lines(past.Result, 10));
                lose = s.State.Sell(retailer, past, Lines(other, 20));
                open = s.State.Sell(retailer, current, Lines("3", 30));
            }
            s.Open(Static_FixedVariable.SceneName_TicketDetails);
            return (s, win, lose, open);
        }

        /// <summary>
        /// Each ticket gets a single line on chance 1 with the given item and points.
        /// </summary>
        private static List<TicketPost_Request.TicketDetails> Lines(string item, decimal points) =>
            new List<TicketPost_Request.TicketDetails> { new TicketPost_Request.TicketDetails { ChanceID = 1, Item = item, Point = points } };

        private static TicketDetails Screen => Session.Find<TicketDetails>();

        /// <summary>
        /// Reads one named child's text from each row of a grid, in row order. If a row has no
        /// child of that name, Transform.Find returns null and the read throws.
        /// </summary>
        private static string[] Column(Component grid, string child) =>
            Enumerable.Range(0, grid.transform.childCount).Select(i => grid.transform.GetChild(i).Find(child).GetComponent<Text>().text).ToArray();

        private static void LoadAll(Session s)
        {
            s.Run("click ButtonClick_LoadAllTicket");
            // Three rows are expected: the two tickets on the past draw and the one on the open
            // draw.
            Assert.True(s.Until(() => Session.Find<TicketGridAdapter>().transform.childCount == 3));
        }

        private static void Select(Session s, GameServer.Ticket ticket)
        {
            var grid = Session.Find<TicketGridAdapter>();
            // The row is found by its ticket ID text rather than by position, so the grid's sort
            // order does not matter here.
            int row = Array.IndexOf(Column(grid, "TicketID"), ticket.TicketID.ToString());
            // A row is clicked by its GameObject name followed by the OnPointerClick handler.
            s.Run("click " + grid.transform.GetChild(row).name + ".OnPointerClick");
            // The selection is confirmed on the screen before the caller acts on it.
            Assert.Equal(ticket.TicketID, Screen.SelectedTicketID);
        }

        [Fact]
        public void TheDaysTicketsListAllOrUnclaimedWinnersAndShowASelectedTicketsLines()
        {
            var (s, win, lose, open) = Start();
            using (s)
            {
                LoadAll(s);
                // All three tickets are expected, in the reverse of the order Start sold them.
                Assert.Equal(new[] { open, lose, win }.Select(t => t.TicketID.ToString()), Column(Session.Find<TicketGridAdapter>(), "TicketID"));

                // Tab 1 is expected to list only the winning ticket, the one winner not yet
                // claimed.
                s.Run("click TabController.ButtonMouseClick 1");
                Assert.True(s.Until(() => Session.Find<TicketGridAdapter>().transform.childCount == 1));
                Assert.Equal(new[] { win.TicketID.ToString() }, Column(Session.Find<TicketGridAdapter>(), "TicketID"));

                Select(s, win);
                s.Run("click ButtonClick_DetailsTicket");
                // The item grid may not exist until the details window opens, so the lookup is
                // null-conditional.
                Assert.True(s.Until(() => Session.Find<TicketItemGridAdapter>()?.transform.childCount == 1));
                Assert.Equal(new[] { win.Lines[0].Item }, Column(Session.Find<TicketItemGridAdapter>(), "Item"));
            }
        }

        [Fact]
        public void TheSelectedTicketIsClaimedCancelledAndReprinted()
        {
            var (s, win, lose, open) = Start();
            using (s)
            {
                LoadAll(s);

                Select(s, win);
                s.Run("click ButtonClick_ClaimTicket");
                // Expect searches forward, so the claim popup must come before the claim printout.
                Assert.True(s.Expect("popup: " + Static_FixedVariable.Message_ClaimSuccedded));
                Assert.True(s.Expect("printed: ==== CLAIM"));
                // The starting balance of 10000, less the 60 points sold in Start, plus the
                // server's win for this ticket. A win of 90, for example, gives 10030.
                Assert.Equal(10000m - 60 + s.State.WinOf(win), Static_RuntimeVariable.Retailer_Data.Balance);
                s.Run("click ButtonClick_ClaimTicket");
                Assert.True(s.Expect("popup: Ticket already claimed"));

                s.Run("click ButtonClick_PrintTicket");
                // A reprinted ticket is marked as a duplicate.
                Assert.True(s.Expect("printed: ==== TICKET (DUPLICATE)"));

                Select(s, lose);
                s.Run("click ButtonClick_CancelTicket");
                // Cancelling is refused for the losing ticket on the past draw and accepted for
                // the ticket on the open draw.
                Assert.True(s.Expect("popup: " + Static_FixedVariable.Message_CancelNotAllowed));
                Select(s, open);
                s.Run("click ButtonClick_CancelTicket");
                Assert.True(s.Expect("popup: " + Static_FixedVariable.Message_CancelSuccedded));
                Assert.True(s.Expect("printed: ==== CANCEL"));

                lock (s.State)
                {
                    // A second winning ticket on the same draw, which leaves exactly one unclaimed
                    // winner for Claim All.
                    s.State.Sell(s.State.Seed.Retailers[0], win.Draw, Lines(win.Draw.Result, 5));
                }
                s.Run("click ButtonClick_AllClaimTicket");
                Assert.True(s.Expect("popup: 1 tickets claimed"));
                // After Claim All, the client's balance matches the server's record for that
                // retailer.
                Assert.Equal(s.State.Seed.Retailers[0].Balance, Static_RuntimeVariable.Retailer_Data.Balance);
                s.Run("click ButtonClick_AllClaimTicket");
                // A second Claim All finds nothing to claim, and the popup reports this at Warning
                // severity.
                Assert.True(s.Expect("popup: 0 tickets claimed"));
                Assert.Equal(Assets.scripts.Utility.ErrorSeverity.Warning, Session.Find<popupScript>().Severity);

                // No winner is left unclaimed, so the unclaimed tab empties the list.
                s.Run("click TabController.ButtonMouseClick 1");
                Assert.True(s.Until(() => Session.Find<TicketGridAdapter>().transform.childCount == 0));
            }
        }

        [Fact]
        public void ResultsOfTodayOrAPickedDateAndTheGamesRules()
        {
            var (s, win, lose, open) = Start();
            using (s)
            {
                // Single throws unless the screen holds exactly one Rules component. That
                // component must be set to the selected game.
                Assert.True(Screen.GetComponentsInChildren<Rules>().Single().rulesTabType == GameType.Spin_to_Win);
                s.Run("click TabController.ButtonMouseClick 0");
                // Tab 0 loads the results. At least five rows are expected, and the past draw's
                // result must be among them.
                Assert.True(s.Until(() => Session.Find<ResultHistGridAdapter>()?.transform.childCount >= 5));
                Assert.Contains(win.Draw.Result, Column(Session.Find<ResultHistGridAdapter>(), "Result"));

                // The date is typed as yyyy-MM-dd, and yesterday is expected to show no results.
                s.Run("type ResultHistory._SelectedDate " + DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd"), "click LoadResult");
                Assert.True(s.Until(() => Session.Find<ResultHistGridAdapter>().transform.childCount == 0));

                // A retailer without the jackpot display sees no multiplier.
                s.LoginToLobby("R1002", "pass456");
                // The game ID is set again before the screen is reopened under the second
                // retailer.
                Static_RuntimeVariable.Common_Request.GameTypeID = (int)GameType.Spin_to_Win;
                s.Open(Static_FixedVariable.SceneName_TicketDetails);
                s.Run("click TabController.ButtonMouseClick 0");
                Assert.True(s.Until(() => Session.Find<ResultHistGridAdapter>()?.transform.childCount >= 5));
                // Every Multiply cell must hold empty text for this retailer.
                Assert.All(Column(Session.Find<ResultHistGridAdapter>(), "Multiply"), multiply => Assert.Equal("", multiply));
            }
        }

        [Fact]
        public void TheSaleReportTotalsAPresetOrARangeAndPrints()
        {
            var (s, win, lose, open) = Start();
            using (s)
            {
                s.Run("click TabController.ButtonMouseClick 3");
                var report = Session.Find<RetailerReport>();
                // The default report covers the three sales in Start, 10 + 20 + 30 = 60.00, and
                // shows 57.00 as NTP.
                Assert.True(s.Until(() => report.TextTotalSale.text == "60.00"));
                Assert.Equal("57.00", report.TextTotalNTP.text);

                // Preset 1 shows a total of 0.00 for the same sales.
                s.Run("click ShowReport 1");
                Assert.True(s.Until(() => report.TextTotalSale.text == "0.00"));

                string today = DateTime.Now.ToString("yyyy-MM-dd");
                // A range from three days ago to today, typed as yyyy-MM-dd, then preset 6. The
                // range label is expected to start with the from date written as dd-MM-yyyy.
                s.Run("type RetailerReport.DateFrom " + DateTime.Now.AddDays(-3).ToString("yyyy-MM-dd"), "type RetailerReport.DateTo " + today, "click ShowReport 6");
                Assert.True(s.Until(() => report.TextTotalSale.text == "60.00"));
                Assert.StartsWith(DateTime.Now.AddDays(-3).ToString("dd-MM-yyyy"), report.TextDateRange.text);

                s.Run("click PrintReport");
                Assert.True(s.Expect("printed: ==== SALE REPORT"));
            }
        }

        [Fact]
        public void ThePointLogTabListsTheBalanceChanges()
        {
            var (s, win, lose, open) = Start();
            using (s)
            {
                s.Run("click ButtonClick_ShowLogData");
                Assert.True(s.Until(() => Session.Find<PointLogGridAdapter>().transform.childCount == 3));
                // One Play entry for each of the three tickets sold in Start.
                Assert.Equal(new[] { "Play", "Play", "Play" }, Column(Session.Find<PointLogGridAdapter>(), "TicketAdjType"));
            }
        }

        [Fact]
        public void TheCloseKeyClosesEachWindowInTurnThenReturnsToTheGame()
        {
            var (s, win, lose, open) = Start();
            using (s)
            {
                LoadAll(s);
                Select(s, win);
                // Three windows are opened on top of one another: the ticket items, the results,
                // then the report.
                s.Run("click ButtonClick_DetailsTicket", "click ButtonClick_ShowResult", "click ButtonClick_ShowReport");
                Assert.NotNull(Session.Find<RetailerReport>());
                // Each Escape closes the topmost window, so they close in reverse order: report,
                // results, then items.
                s.Run("key Escape");
                Assert.Null(Session.Find<RetailerReport>());
                Assert.NotNull(Session.Find<ResultHistory>());
                s.Run("key Escape");
                Assert.Null(Session.Find<ResultHistory>());
                Assert.NotNull(Session.Find<TicketItemDetails>());
                // Two more Escapes are expected to end in the GM_9 game scene.
                s.Run("key Escape", "key Escape");
                Assert.Equal(Static_FixedVariable.SceneName_GM_9, Session.Scene);

                // Input may take up to 25 s to unlock in the game scene before its buttons are
                // clicked.
                Assert.True(s.Until(() => !Static_RuntimeVariable.LockUserInput, 25));
                s.Run("click ToolsBtnClick_Ticket", "click Event_BackToSelectionScene");
                Assert.Equal(Static_FixedVariable.SceneName_GameSelection, Session.Scene);
            }
        }

        [Fact]
        public void AFailedRequestShowsTheErrorDialogWhoseButtonLeadsToLogin()
        {
            var (s, win, lose, open) = Start();
            using (s)
            {
                // With the server stopped, the next request is expected to fail with the
                // network-issue error code.
                s.Server.StopAsync().GetAwaiter().GetResult();
                s.Run("click ButtonClick_LoadAllTicket");
                Assert.True(s.Expect("error: " + Static_FixedVariable.Error_Code_NetworkIssue));
                // The error dialog's button is expected to return to the login scene.
                s.Run("click ErrorMessageBox.Button_CLick");
                Assert.Equal(Static_FixedVariable.SceneName_Login, Session.Scene);
            }
        }
    }
}
