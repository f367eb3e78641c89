/*
 * Maps keyboard input onto bet boards. Rows turns a game's result list into rows of cell names,
 * and MovementGridItem and GetNextPosition rebuild that board on every call, so a (row, column)
 * position means the same cell in both. Arrow moves are clamped to the board, and the function-key
 * properties name fixed shortcut keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Static
{
    /// <summary>
    /// Shortcut keys, and the keyboard's view of each board as rows and columns of cells named
    /// "Item/ChanceType" (the RowColName of CardsKeyboardHandler).
    /// </summary>
    public static class Static_Keyboard
    {
        /// <summary>
        /// Selects which part of a digit game's board the keys walk. Crown and anchor and the games
        /// in the default case ignore it.
        /// </summary>
        public enum BoardType
        {
            SingleBoard,
            DoubleBoard,
            TripleBoard_0,
            TripleBoard_1,
            TripleBoard_2,
            TripleBoard_3,
            TripleBoard_4,
            TripleBoard_5,
            TripleBoard_6,
            TripleBoard_7,
            TripleBoard_8,
            TripleBoard_9
        }

        /// <summary>
        /// The shortcut keys are get-only: Escape closes, and F2 to F12 cover the rest.
        /// </summary>
        public static KeyCode Key_Close { get; } = KeyCode.Escape;
        public static KeyCode Key_Bet { get; } = KeyCode.F2;
        public static KeyCode Key_Clear { get; } = KeyCode.F3;
        public static KeyCode Key_Repeat { get; } = KeyCode.F4;
        public static KeyCode Key_Double { get; } = KeyCode.F5;
        public static KeyCode Key_Claim { get; } = KeyCode.F6;
        public static KeyCode Key_Barcode { get; } = KeyCode.F7;
        public static KeyCode Key_CancelTicket { get; } = KeyCode.F8;
        public static KeyCode Key_Ticket { get; } = KeyCode.F9;
        public static KeyCode Key_Log { get; } = KeyCode.F10;
        public static KeyCode Key_Minimize { get; } = KeyCode.F11;
        public static KeyCode Key_BoardChange { get; } = KeyCode.F12;

        /// <summary>
        /// The RowColName of the cell at (row, column) of the board, or null off the board.
        /// </summary>
        public static string MovementGridItem(GameType gameType, BoardType boardType, Tuple<int, int> position)
        {
            // The board is rebuilt on each call. position must not be null, since its items are
            // read directly.
            var rows = Rows(gameType, boardType);
            // The column is checked against the row it is in, because the last row can be shorter
            // than the others.
            if (position.Item1 < 0 || position.Item1 >= rows.Count || position.Item2 < 0 || position.Item2 >= rows[position.Item1].Count)
            {
                return null;
            }
            return rows[position.Item1][position.Item2];
        }

        /// <summary>
        /// The neighbouring position in the arrow's direction; at an edge the position stays.
        /// </summary>
        public static Tuple<int, int> GetNextPosition(KeyCode arrow, Tuple<int, int> position, BoardType boardType, GameType gameType)
        {
            var rows = Rows(gameType, boardType);
            // An empty board, such as Card120's, which has no result list, returns the position
            // unchanged rather than indexing an empty list.
            if (rows.Count == 0)
            {
                return position;
            }
            int row = position.Item1;
            int col = position.Item2;
            // Any other key leaves row and column as they are, though the clamps below still
            // apply.
            switch (arrow)
            {
                case KeyCode.LeftArrow:
                    col--;
                    break;
                case KeyCode.RightArrow:
                    col++;
                    break;
                case KeyCode.UpArrow:
                    row--;
                    break;
                case KeyCode.DownArrow:
                    row++;
                    break;
            }
            // The row is clamped first, so the column is clamped against the row actually landed
            // on. On the European roulette board of rows 12, 12, 12 and 1, moving down from (2,
            // 11) gives (3, 0).
            row = Mathf.Clamp(row, 0, rows.Count - 1);
            col = Mathf.Clamp(col, 0, rows[row].Count - 1);
            return new Tuple<int, int>(row, col);
        }

        /// <summary>
        /// Each case picks a result list, the chance number added to every cell name, and the
        /// column count.
        /// </summary>
        private static List<List<string>> Rows(GameType gameType, BoardType boardType)
        {
            switch (gameType)
            {
                case GameType.Triple_Chance:
                case GameType.TripleTwist:
                    if (boardType == BoardType.SingleBoard)
                    {
                        // The single board shows the digits 0 to 9 as chance 1 in one row of ten.
                        return Grid(Static_ResultList.ResultList_SC, 1, 10);
                    }
                    if (boardType == BoardType.DoubleBoard)
                    {
                        // The double board shows the hundred strings 00 to 99 as chance 2 in ten
                        // rows of ten.
                        return Grid(Static_ResultList.ResultListByGameType(GameType.Andar_Bahar), 2, 10);
                    }
                    // TripleBoard_n gives the tab digit n. For example, TripleBoard_4 keeps the
                    // hundred results 400 to 499 as chance 3 in ten rows of ten.
                    string tab = ((int)boardType - (int)BoardType.TripleBoard_0).ToString();
                    return Grid(Static_ResultList.ResultListByGameType(gameType).Where(x => x.StartsWith(tab)).ToList(), 3, 10);
                case GameType.Andar_Bahar:
                case GameType.DoubleTwist:
                    if (boardType == BoardType.SingleBoard)
                    {
                        // Both single-digit chances share one board: row 0 holds 0/1 to 9/1 and
                        // row 1 holds 0/2 to 9/2.
                        return Grid(Static_ResultList.ResultList_SC, 1, 10).Concat(Grid(Static_ResultList.ResultList_SC, 2, 10)).ToList();
                    }
                    // Any other board type shows 00 to 99 as chance 3 in ten rows of ten.
                    return Grid(Static_ResultList.ResultListByGameType(gameType), 3, 10);
                case GameType.CrownAnchor:
                    // Walks the six symbol names in one row, not the 216 three-name results in the
                    // result list.
                    return Grid(Static_ResultList.ResultList_CrownAnchor, 1, 6);
                default:
                    var items = Static_ResultList.ResultListByGameType(gameType) ?? new List<string>();
                    // Up to 13 items fit in one row. Longer lists use 13 columns when 13 divides
                    // the count, otherwise 12. For example, 52 cards give four rows of 13, and the
                    // 38 American roulette results give rows of 12, 12, 12 and 2. Every cell is
                    // chance 1.
                    int columns = items.Count <= 13 ? items.Count : items.Count % 13 == 0 ? 13 : 12;
                    return Grid(items, 1, columns);
            }
        }

        private static List<List<string>> Grid(List<string> items, int chance, int columns)
        {
            // Each item's index divided by columns picks its row, so rows keep list order and the
            // last row holds the remainder. Each cell is the item, a slash and the chance, so item
            // 7 at chance 1 becomes 7/1.
            return items.Select((item, i) => new { item, i })
                .GroupBy(x => x.i / columns)
                .Select(g => g.Select(x => x.item + "/" + chance).ToList())
                .ToList();
        }
    }
}
