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
        private static Session Start(int gameTypeID, string code = "R1001", string password = "pass123", Action<GameServer.Seed> adjust = null)
        {
            var s = new Session(seed =>
            {
                seed.DrawSeconds = 20;
                adjust?.Invoke(seed);
            });
            s.LoginToLobby(code, password);
            s.Run("click GameSelect " + gameTypeID);
            return s;
        }

        private static GameController Game => Session.Find<GameController>();

        /// <summary>
        /// Waits for a draw open to bets with more than the given seconds left.
        /// </summary>
        private static void OpenDraw(Session s, double seconds = 8)
        {
            Assert.True(s.Until(() => !Static_RuntimeVariable.LockUserInput && Static_RuntimeVariable.Draw_Data.GameID != 0
                && (Static_RuntimeVariable.Draw_Data.DrawTime - DateTime.Now).TotalSeconds > seconds, 30));
        }

        private static GameServer.Ticket LastTicket(Session s)
        {
            lock (s.State)
            {
                return s.State.Tickets.Last();
            }
        }

        /// <summary>
        /// Bets on every cell of chance 1, then follows the round to its win and the next draw.
        /// </summary>
        private static void PlayWinningRound(Session s, int cells, float roundSeconds, Action<GameServer.Ticket> shown)
        {
            OpenDraw(s);
            int gameID = Static_RuntimeVariable.Draw_Data.GameID;
            s.Run("click ButtonClick_Random " + cells + "_1");
            Assert.Equal((cells * 10).ToString(), Game._TotalPlacedText.text);
            s.Run("click ButtonClick_Bet");
            Assert.True(s.Expect("popup: " + Static_FixedVariable.Message_TicketPostSucceded));
            Assert.Contains(Static_FixedVariable.Message_TicketPostSucceded + LastTicket(s).TicketID, Game._PopupMessageBox.txtMessage.text);
            Assert.True(s.Expect("printed: " + LastTicket(s).TicketID));
            Assert.Equal(10000m - cells * 10, Static_RuntimeVariable.Retailer_Data.Balance);

            Assert.True(s.Expect("popup: " + Static_FixedVariable.Message_NoMoreBet, 20));
            Assert.True(s.Until(() => Game.txtWinPoint.text != "", roundSeconds));
            shown(LastTicket(s));
            decimal win;
            lock (s.State)
            {
                win = s.State.WinOf(LastTicket(s));
            }
            Assert.True(win > 0);
            Assert.Equal(win.ToString(), Static_RuntimeVariable.Result_Data.WinPoint.ToString());
            Assert.Equal(10000m - cells * 10 + win, Static_RuntimeVariable.Retailer_Data.Balance);
            Assert.Equal(s.State.Seed.Retailers[0].Balance.ToString("0.####"), Game._HealthBar.txtRetailerBalance.text);

            Assert.True(s.Until(() => Static_RuntimeVariable.Draw_Data.GameID != gameID, 10));
            Assert.Equal(LastTicket(s).Draw.DrawTime.ToString("hh:mm"), Game._OldResultList[0].txtDrawTime.text);
        }

        [Fact]
        public void AWheelGameDrawsPaysAndMovesToTheNextDraw()
        {
            using (var s = Start((int)GameType.Spin_to_Win))
            {
                PlayWinningRound(s, 10, 20, ticket => Assert.Equal(ticket.Draw.Result, Game._ResultWheel.ResultHighlight_T1.text));
            }
        }

        [Fact]
        public void ABallGameShowsTheResultInTheBall()
        {
            using (var s = Start((int)GameType.CrownAnchor))
            {
                PlayWinningRound(s, 6, 20, ticket =>
                {
                    Assert.Equal(ticket.Draw.Result, Game._BallSphere.ResultText.text);
                    Assert.False(Game._BallSphere.RotateBall);
                });
            }
        }

        [Fact]
        public void TheHorseRaceRunsToItsWinner()
        {
            using (var s = Start((int)GameType.LCHorse))
            {
                PlayWinningRound(s, 12, 40, ticket =>
                {
                    var race = Resources.FindObjectsOfTypeAll<HorseRace>().Single();
                    Assert.Equal(ticket.Draw.Result, ((Text)typeof(HorseRace).GetField("WinHorseCode", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(race)).text);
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
                    var center = (Image)typeof(AndarBaharResult).GetField("Card_Center", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(window);
                    Assert.True(center.gameObject.activeSelf);
                });
            }
        }

        [Fact]
        public void LuckyCardDrawsAtOnceOnAManualSpin()
        {
            using (var s = Start((int)GameType.LCard))
            {
                Assert.True(s.Until(() => !Static_RuntimeVariable.LockUserInput && s.State.PendingManual.Count == 1));
                string result = s.State.PendingManual.Values.Single().Result;
                string other = result == "AH-A" ? "AH-B" : "AH-A";
                s.Run("click " + other + "/1.OnPointerUp", "click " + result + "/1.OnPointerUp");
                Assert.Equal("10", Game._TotalPlacedText.text);
                s.Run("click ButtonClick_ManualSpin");
                Assert.True(s.Until(() => Game.txtWinPoint.text != "", 20));
                Assert.Equal(result, Static_RuntimeVariable.Result_Data.Result);
                decimal win;
                lock (s.State)
                {
                    win = s.State.WinOf(LastTicket(s));
                }
                Assert.True(win >= 10 * 104);
                Assert.Equal(10000m - 10 + win, Static_RuntimeVariable.Retailer_Data.Balance);
            }
        }
    }
}
