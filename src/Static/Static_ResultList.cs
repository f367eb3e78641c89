using System.Collections.Generic;
using System.Linq;
using Assets.scripts.Common;

namespace Static
{
    /// <summary>
    /// The results each game draws from, in the order its wheel or image list holds them: the
    /// roulette lists in wheel order, cards as rank then one suit letter, lucky-card andar bahar
    /// cards with "-A" or "-B" for the side.
    /// </summary>
    public static class Static_ResultList
    {
        private static readonly string[] Suits = { "H", "D", "C", "S" };

        private static List<string> Cards(params string[] ranks) => Suits.SelectMany(s => ranks.Select(r => r + s)).ToList();

        private static List<string> Numbers(int from, int to) => Enumerable.Range(from, to - from + 1).Select(x => x.ToString()).ToList();

        private static List<string> Digits(int count) => Enumerable.Range(0, (int)System.Math.Pow(10, count)).Select(x => x.ToString().PadLeft(count, '0')).ToList();

        public static List<string> ResultList_SC { get; } = Numbers(0, 9);

        public static List<string> ResultList_12 { get; } = Cards("J", "Q", "K");

        public static List<string> ResultList_12Twist { get; } = Cards("J", "Q", "K");

        public static List<string> ResultList_16 { get; } = Cards("J", "Q", "K", "A");

        public static List<string> ResultList_20 { get; } = Cards("10", "J", "Q", "K", "A");

        public static List<string> ResultList_24 { get; } = Cards("9", "10", "J", "Q", "K", "A");

        public static List<string> ResultList_52 { get; } = Cards("A", "2", "3", "4", "5", "6", "7", "8", "9", "10", "J", "Q", "K");

        public static List<string> ResultList_LC10 { get; } = Numbers(1, 10);

        public static List<string> ResultList_LC12 { get; } = Numbers(1, 12);

        public static List<string> ResultList_LCHR { get; } = Numbers(1, 12);

        public static List<string> ResultList_Rashi { get; } = new List<string>
        {
            "Mesh", "Vrishabh", "Mithun", "Kark", "Singh", "Kanya", "Tula", "Vrishchik", "Dhanu", "Makar", "Kumbh", "Meen"
        };

        public static List<string> ResultList_AR { get; } = new List<string>
        {
            "0", "28", "9", "26", "30", "11", "7", "20", "32", "17", "5", "22", "34", "15", "3", "24", "36", "13", "1",
            "00", "27", "10", "25", "29", "12", "8", "19", "31", "18", "6", "21", "33", "16", "4", "23", "35", "14", "2"
        };

        public static List<string> ResultList_ER { get; } = new List<string>
        {
            "0", "32", "15", "19", "4", "21", "2", "25", "17", "34", "6", "27", "13", "36", "11", "30", "8", "23", "10",
            "5", "24", "16", "33", "1", "20", "14", "31", "9", "22", "18", "29", "7", "28", "12", "35", "3", "26"
        };

        public static List<string> ResultList_MR { get; } = Numbers(0, 12);

        public static List<string> ResultList_LCAB_52 { get; } = Cards("A", "2", "3", "4", "5", "6", "7", "8", "9", "10", "J", "Q", "K");

        public static List<string> ResultList_LCAB_104 { get; } = ResultList_LCAB_52.Select(x => x + "-A").Concat(ResultList_LCAB_52.Select(x => x + "-B")).ToList();

        /// <summary>
        /// The six names of GetImageIndexByName_CrownAnchor; a result is three of them joined by '-'.
        /// </summary>
        public static List<string> ResultList_CrownAnchor { get; } = new List<string> { "Crown", "Anchor", "Diamond", "Spade", "Club", "Heart" };

        /// <summary>
        /// Every result a game type can draw; null for a game type with none.
        /// </summary>
        public static List<string> ResultListByGameType(GameType gameType)
        {
            switch (gameType)
            {
                case GameType.Spin_to_Win:
                case GameType.Spin2WinTwist:
                    return ResultList_SC;
                case GameType.Andar_Bahar:
                case GameType.DoubleTwist:
                    return Digits(2);
                case GameType.Triple_Chance:
                case GameType.TripleTwist:
                    return Digits(3);
                case GameType.Amerikan_Roulette:
                    return ResultList_AR;
                case GameType.European_Roulette:
                case GameType.RouletteSpin:
                    return ResultList_ER;
                case GameType.Mini_Roulette:
                    return ResultList_MR;
                case GameType.Card_Joker:
                    return ResultList_12;
                case GameType.Card_12Twist:
                    return ResultList_12Twist;
                case GameType.Card_16:
                case GameType.Card16Twist:
                    return ResultList_16;
                case GameType.Card_20:
                    return ResultList_20;
                case GameType.Card_24:
                    return ResultList_24;
                case GameType.Card52:
                    return ResultList_52;
                case GameType.LC10:
                    return ResultList_LC10;
                case GameType.LC12:
                    return ResultList_LC12;
                case GameType.LCHorse:
                    return ResultList_LCHR;
                case GameType.Rashi:
                    return ResultList_Rashi;
                case GameType.LCAB:
                case GameType.LCard:
                    return ResultList_LCAB_104;
                case GameType.CrownAnchor:
                    return ResultList_CrownAnchor
                        .SelectMany(a => ResultList_CrownAnchor.SelectMany(b => ResultList_CrownAnchor.Select(c => a + "-" + b + "-" + c)))
                        .ToList();
                default:
                    return null;
            }
        }

        /// <summary>
        /// The stop angle of a result on its wheel: its index in the game's list times 360 over the
        /// count. The double and triple wheels hold one digit each, so a digit stops at digit * 36.
        /// A result not on the wheel stops at 0.
        /// </summary>
        public static int GetWheelAngle(GameType gameType, string result, WheelPosition position)
        {
            List<string> list = IsDigitGame(gameType) ? ResultList_SC : ResultListByGameType(gameType);
            int index = list == null ? -1 : list.IndexOf(result);
            return index < 0 ? 0 : index * 360 / list.Count;
        }

        /// <summary>
        /// The multiplier labels the ball cycles through, up to 10X when tenX is set, else 5X.
        /// </summary>
        public static string[] XMultiplyText(bool tenX)
        {
            return new[] { "N" }.Concat(Enumerable.Range(2, tenX ? 9 : 4).Select(x => x + "X")).ToArray();
        }

        /// <summary>
        /// The cells that the result wins.
        /// </summary>
        public static List<PlayCards> SearchWinningCards(GameType gameType, List<PlayCards> cards, string result)
        {
            return cards.Where(x => IsWinningItem(gameType, x.ChanceType, x.Item, result)).ToList();
        }

        /// <summary>
        /// A line wins when its item equals the result. The two- and three-digit games split the
        /// result per chance as OldResultCard shows it: for three digits chance 1 is the last
        /// digit, chance 2 the last two and chance 3 all; for two digits chance 1 is the first digit,
        /// chance 2 the second and chance 3 both. A crown and anchor item wins when it is one of the
        /// three names.
        /// </summary>
        public static bool IsWinningItem(GameType gameType, int chance, string item, string result)
        {
            if (string.IsNullOrEmpty(result) || item == null)
            {
                return false;
            }
            switch (gameType)
            {
                case GameType.Triple_Chance:
                case GameType.TripleTwist:
                    if (result.Length != 3) return false;
                    return item == (chance == 1 ? result.Substring(2, 1) : chance == 2 ? result.Substring(1, 2) : result);
                case GameType.Andar_Bahar:
                case GameType.DoubleTwist:
                    if (result.Length != 2) return false;
                    return item == (chance == 1 ? result.Substring(0, 1) : chance == 2 ? result.Substring(1, 1) : result);
                case GameType.CrownAnchor:
                    return result.Split('-').Contains(item);
                default:
                    return item == result;
            }
        }

        private static bool IsDigitGame(GameType gameType)
        {
            return gameType == GameType.Andar_Bahar || gameType == GameType.DoubleTwist
                || gameType == GameType.Triple_Chance || gameType == GameType.TripleTwist;
        }
    }
}
