using TMPro;
using UnityEngine;

namespace UI.Dates
{
    /// <summary>
    /// Which side of its field the picker opens on.
    /// </summary>
    public enum DatePickerPosition
    {
        Below,
        Above
    }

    public enum DateSelectionMode
    {
        SingleDate,
        MultipleDates
    }

    /// <summary>
    /// Chooses the first date shown: the stored value, or today's date.
    /// </summary>
    public enum VisibleDateDefaultBehaviour
    {
        UseStoredValue,
        UseTodaysDate
    }

    /// <summary>
    /// Chooses whether week numbers count within the month or within the year.
    /// </summary>
    public enum WeekNumberMode
    {
        /// <summary>
        /// Week 1 of [some month name]
        /// </summary>
        WeekOfMonth,

        /// <summary>
        /// Week [iso 8601 week of year], [year]
        /// Note that a single week number can represent two different months
        /// e.g. week 27 of 2020 is June 29, 2020 - July 5, 2020
        ///      Week 28 of 2020 is July 6, 2020 - July 12, 2020
        /// </summary>
        WeekOfYear
    }
}
