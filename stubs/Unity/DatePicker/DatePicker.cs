// Stand-in for the bought date picker package: keeps the date picked, which the example or a
// test sets.
using System;
using UnityEngine;

namespace UI.Dates
{
    /// <summary>
    /// A picked date, or none.
    /// </summary>
    public struct PickedDate
    {
        public PickedDate(DateTime date)
        {
            HasValue = true;
            Date = date;
        }

        public bool HasValue { get; }

        public DateTime Date { get; }

        public static implicit operator DateTime(PickedDate picked) => picked.Date;

        public static implicit operator PickedDate(DateTime date) => new PickedDate(date);
    }

    public class DatePicker : MonoBehaviour
    {
        public PickedDate SelectedDate { get; set; }
    }
}
