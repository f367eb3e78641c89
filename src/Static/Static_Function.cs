/*
 * Stateless helpers for the game screens: string trimming, result-to-colour and result-to-name
 * tables, and an in-place list shift. No method keeps state, so the calls can come in any order.
 * The string lookups use exact equality, so a value such as "07" matches none of the entries.
 */
using System.Collections.Generic;
using System.Linq; // for enumerable.contains()
using UnityEngine;

namespace Static
{
    public static class Static_Function
    {
        public enum MathAction
        {
            Add,
            Substract,
            Fixed
        }

        public enum PlayButtonVisibility
        {
            AllDisableWithDouble,
            AllDisableWithRepeat,
            AllEnableWithDouble,
            OnlyRepeatEnable
        }

        /// <summary>
        /// Math.Min keeps the Substring length inside the string. For example, "ABCDEFG" with 4
        /// gives "ABCD", and with 10 it gives the whole string. Null or empty input comes back
        /// unchanged, and a negative maxLength makes Substring throw.
        /// </summary>
        public static string TruncateLongString(string str, int maxLength)
        {
            if (string.IsNullOrEmpty(str)) 
                return str; 

            return str.Substring(0, System.Math.Min(str.Length, maxLength));
        }        

        /// <summary>
        /// Returns green for "0" and "00" and red for results in redNumbers. Any other result is
        /// black, or white when ReverBlack is set.
        /// </summary>
        public static Color RouletteColorByResult(string result, bool IsMini = false, bool ReverBlack = false)
        {
            var redNumbers = new[]
            {
               "1",
               "3",
               "5",
               "7",
               "9",
               "12",
               "14",
               "16",
               "18",
               "19",
               "21",
               "23",
               "25",
               "27",
               "30",
               "32",
               "34",
               "36"
            };

            Color BasePrizeColor;
            if (new[] { "0", "00" }.Contains(result))
            {
                BasePrizeColor = Color.green;
            }
            else if (redNumbers.Contains(result))
            {
                BasePrizeColor = Color.red;
            }
            else if (ReverBlack)
            {
                BasePrizeColor = Color.white;
            }
            else
            {
                BasePrizeColor = Color.black;
            }

            // The mini overrides run after the base choice, and the ReverBlack check runs last so
            // white wins. Example: "12" with IsMini and ReverBlack is red from the table, then
            // black, then white.
            if (IsMini && result == "11")
            {
                BasePrizeColor = Color.red;
            }

            if (IsMini && result == "12")
            {
                BasePrizeColor = Color.black;
            }

            if (IsMini && result == "12" && ReverBlack)
            {
                BasePrizeColor = Color.white;
            }

            return BasePrizeColor;
        }

        public static Color LC12ColorByResult(string result)
        {
            Color BasePrizeColor;
            if (new[] { "1", "2", "5", "6", "9", "10" }.Contains(result))
            {
                BasePrizeColor = Color.red;
            }            
            else
            {
                BasePrizeColor = Color.black;
            }
      
            return BasePrizeColor;
        }

        public static Color LCHorseColorByResult(string result)
        {
            Color BasePrizeColor;
            if (new[] { "1", "3", "5", "7", "9" , "11" }.Contains(result))
            {
                BasePrizeColor = Color.red;
            }
            else
            {
                BasePrizeColor = Color.black;
            }

            return BasePrizeColor;
        }

        public static string GetHorseNameByResult(string result)
        {
            switch (result)
            {
                case "1":
                    return "CHETAK";
                case "2":
                    return "LUCKY";
                case "3":
                    return "BAAZIGAR";
                case "4":
                    return "JEET";
                case "5":
                    return "TIGER";
                case "6":
                    return "ROCKY";
                case "7":
                    return "TOOFAN";
                case "8":
                    return "RANGEELA";
                case "9":
                    return "ARJUN";
                case "10":
                    return "ROYAL";
                case "11":
                    return "TARZAN";
                case "12":
                    return "STAR";
            }

            return string.Empty;
        }

        /// <summary>
        /// An unmatched or differently cased name returns 0, the same value as "Crown", so callers
        /// cannot tell the two apart.
        /// </summary>
        public static int GetImageIndexByName_CrownAnchor(string result)
        {
            switch (result)
            {
                case "Crown" : return 0;
                case "Anchor": return 1;
                case "Diamond": return 2;
                case "Spade": return 3;
                case "Club": return 4;
                case "Heart": return 5;
            }                       

            return 0;
        }

        /// <summary>
        /// ChanceID 1 gives the prefix "A-" and 2 gives "B-"; 3 and every other value give no
        /// prefix.
        /// </summary>
        public static string GetBoardNameByChance(int ChanceID)
        {
            switch (ChanceID)
            {
                case 1:
                    return "A-";
                case 2:
                    return "B-";
                case 3:
                    return "";
            }

            return string.Empty;
        }

        /// <summary>
        /// The string needs at least one character, because Substring(0, 1) throws on empty input.
        /// </summary>
        public static string GetFirstCharacter(string myString)
        {
            return myString.Substring(0, 1);
        }

        /// <summary>
        /// The list keeps its Count, so the last shifts elements are dropped. Example: [a, b, c, d]
        /// shifted by 1 becomes [default, a, b, c].
        /// </summary>
        public static void ShiftRight<T>(List<T> lst, int shifts)
        {
            // Shifts elements towards the end (from the beginning) of the list.
            for (int i = lst.Count - shifts - 1; i >= 0; i--)
            {
                // The loop runs backwards so each element is copied before its old slot is
                // overwritten. A forward loop would smear one value down the list.
                lst[i + shifts] = lst[i];
            }
            // Assigns a default value to elements that were 'shifted out'. This closes the gap on the other side.
            for (int i = 0; i < shifts; i++)
            {
                lst[i] = default(T);
            }
        }
    }    
}
