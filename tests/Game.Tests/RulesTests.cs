/*
 * Checks rule helpers that need no scene or server, using only plain values and a few bare
 * components: the wheel angle for a result, which bet cells a result wins, arrow-key moves on the
 * bet grids, and how a cell's quantity is held to its bet limits. The tests read and write static
 * runtime state such as Static_RuntimeVariable.CommonSettings and StandInPlayer. Parallel test
 * runs are therefore turned off for the whole assembly, and Dispose clears that state after each
 * test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.scripts.Common;
using Models;
using Static;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// The game rules that need no server: wheel angles, winning cells, keyboard moves, bet limits.
    /// </summary>
    public class RulesTests : IDisposable
    {
        /// <summary>
        /// xUnit disposes the class after every test, so resetting StandInPlayer and replacing
        /// CommonSettings with an empty list stops the MinBet_1/MaxBet_1 limits of the quantity
        /// test from reaching any later test.
        /// </summary>
        public void Dispose()
        {
            StandInPlayer.Reset();
            Static_RuntimeVariable.CommonSettings = new List<Sett_CommonKeyVal_Response.Sett_CommonKeyVal>();
        }

        /// <summary>
        /// Builds a PlayCards on a GameObject named after its item, which the first winning-cells
        /// check reads back as name. It also wires up the count Text and a popup with its own
        /// message Text, which SetQuantity writes its limit messages into.
        /// </summary>
        private static PlayCards Card(string item, int chance)
        {
            var card = new GameObject(item).AddComponent<PlayCards>();
            card.Item = item;
            card.ChanceType = chance;
            card.txtCount = new GameObject("count").AddComponent<Text>();
            card.popupMsg = new GameObject("popup").AddComponent<popupScript>();
            card.popupMsg.txtMessage = card.popupMsg.gameObject.AddComponent<Text>();
            return card;
        }

        [Fact]
        public void WheelAngleIsTheResultsShareOfTheWheel()
        {
            // "0" sits at angle 0. The expected angle for "36" is 360 * 13 / 37, which in integer
            // arithmetic is 4680 / 37 = 126, so the angle follows the pocket's index on a
            // 37-pocket wheel.
            Assert.Equal(0, Static_ResultList.GetWheelAngle(GameType.European_Roulette, "0", WheelPosition.Single));
            Assert.Equal(360 * 13 / 37, Static_ResultList.GetWheelAngle(GameType.European_Roulette, "36", WheelPosition.Single));
            // On the TripleTwist double wheel each digit takes 36 degrees, so "7" gives 7 * 36 =
            // 252.
            Assert.Equal(7 * 36, Static_ResultList.GetWheelAngle(GameType.TripleTwist, "7", WheelPosition.Double));
            Assert.Equal(0, Static_ResultList.GetWheelAngle(GameType.Spin_to_Win, "N", WheelPosition.Single));
        }

        [Fact]
        public void WinningCellsFollowTheChanceOfEachDigitGame()
        {
            // With result "347", chance 1 must match the last digit ("7"), chance 2 the last two
            // ("47") and chance 3 all three. "4", "34" and "348" lose, and the winners come back
            // in input order.
            var cards = new List<PlayCards> { Card("7", 1), Card("47", 2), Card("347", 3), Card("4", 1), Card("34", 2), Card("348", 3) };
            var triple = Static_ResultList.SearchWinningCards(GameType.Triple_Chance, cards, "347").Select(x => x.name);
            Assert.Equal(new[] { "7", "47", "347" }, triple);

            // For Andar_Bahar with "34", chance 1 matches the first digit, chance 2 the second and
            // chance 3 the whole pair. "4" on chance 1, "3" on chance 2 and the reversed "43"
            // therefore all lose.
            var dc = new List<PlayCards> { Card("3", 1), Card("4", 2), Card("34", 3), Card("4", 1), Card("3", 2), Card("43", 3) };
            var pair = Static_ResultList.SearchWinningCards(GameType.Andar_Bahar, dc, "34").Select(x => x.Item + "/" + x.ChanceType);
            Assert.Equal(new[] { "3/1", "4/2", "34/3" }, pair);

            // Spin_to_Win cells have one digit and win only on an exact match.
            var single = new List<PlayCards> { Card("5", 1), Card("6", 1) };
            Assert.Equal(new[] { "6" }, Static_ResultList.SearchWinningCards(GameType.Spin_to_Win, single, "6").Select(x => x.Item));
        }

        [Fact]
        public void KeyboardMovesAcrossTheBoardAndStopsAtItsEdge()
        {
            // Positions are (row, column) tuples. On the double board Right from (0,0) names cell
            // "01" and then Down names "11", each with the chance suffix "/2".
            var start = new Tuple<int, int>(0, 0);
            var right = Static_Keyboard.GetNextPosition(KeyCode.RightArrow, start, Static_Keyboard.BoardType.DoubleBoard, GameType.Triple_Chance);
            Assert.Equal("01/2", Static_Keyboard.MovementGridItem(GameType.Triple_Chance, Static_Keyboard.BoardType.DoubleBoard, right));
            var down = Static_Keyboard.GetNextPosition(KeyCode.DownArrow, right, Static_Keyboard.BoardType.DoubleBoard, GameType.Triple_Chance);
            Assert.Equal("11/2", Static_Keyboard.MovementGridItem(GameType.Triple_Chance, Static_Keyboard.BoardType.DoubleBoard, down));

            // Left at column 0 and Down on the single board return the same position, because the
            // single board has no row 1; its (1,0) maps to no item, as the last assert shows.
            Assert.Equal(start, Static_Keyboard.GetNextPosition(KeyCode.LeftArrow, start, Static_Keyboard.BoardType.SingleBoard, GameType.Triple_Chance));
            Assert.Equal(start, Static_Keyboard.GetNextPosition(KeyCode.DownArrow, start, Static_Keyboard.BoardType.SingleBoard, GameType.Triple_Chance));
            var corner = new Tuple<int, int>(9, 9);
            // Right at (9,9) on TripleBoard_5 stays put, and the corner cell is named "599/3".
            Assert.Equal(corner, Static_Keyboard.GetNextPosition(KeyCode.RightArrow, corner, Static_Keyboard.BoardType.TripleBoard_5, GameType.Triple_Chance));
            Assert.Equal("599/3", Static_Keyboard.MovementGridItem(GameType.Triple_Chance, Static_Keyboard.BoardType.TripleBoard_5, corner));
            Assert.Null(Static_Keyboard.MovementGridItem(GameType.Triple_Chance, Static_Keyboard.BoardType.SingleBoard, new Tuple<int, int>(1, 0)));
        }

        [Fact]
        public void CellQuantityKeepsToTheLimitsOfItsChanceType()
        {
            // Limits are looked up per chance type through the keys MinBet_1 and MaxBet_1, so only
            // chance-1 cells get 10..100 here.
            Static_RuntimeVariable.CommonSettings = new List<Sett_CommonKeyVal_Response.Sett_CommonKeyVal>
            {
                new Sett_CommonKeyVal_Response.Sett_CommonKeyVal { Key = "MinBet_1", Value = "10" },
                new Sett_CommonKeyVal_Response.Sett_CommonKeyVal { Key = "MaxBet_1", Value = "100" }
            };
            var card = Card("5", 1);

            // A value below the minimum is not raised to it: the quantity drops to 0 and the
            // low-limit message shows.
            card.SetQuantity(5);
            Assert.Equal(0, card.Quantity);
            Assert.Equal(Static_FixedVariable.Message_LimitLow, card.popupMsg.txtMessage.text);

            // A value above the maximum is cut to the maximum, 150 to 100, and the exceeded
            // message shows.
            card.SetQuantity(150);
            Assert.Equal(100, card.Quantity);
            Assert.Equal(Static_FixedVariable.Message_LimitExceeded, card.popupMsg.txtMessage.text);

            // SetQuantityExclMin skips the minimum check, so 5 stays 5 even though it is below 10.
            card.SetQuantityExclMin(5);
            Assert.Equal(5, card.Quantity);

            // Chance 2 has no settings keys here, and 4999 is kept unchanged.
            var other = Card("6", 2);
            other.SetQuantity(4999);
            Assert.Equal(4999, other.Quantity);
        }
    }
}
