// Stand-in for the Infragistics controls (Infragistics.Win.UltraWinSchedule): a range of selected days.
using System;
using System.Collections.Generic;

namespace Infragistics.Win.UltraWinSchedule
{
    public class DateRange
    {
        public DateRange(DateTime first, DateTime last)
        {
            if (last < first) { DateTime t = first; first = last; last = t; }
            StartDate = first.Date;
            EndDate = last.Date;
        }

        public DateTime StartDate { get; private set; }
        public DateTime EndDate { get; private set; }
        /// <summary>
        /// Each call builds a new Day with no calendar info, unlike Infragistics, where Day objects
        /// belong to an UltraCalendarInfo.
        /// </summary>
        public Day FirstDay { get { return new Day(null, StartDate); } }
        public Day LastDay { get { return new Day(null, EndDate); } }

        /// <summary>The days of the range, first to last.</summary>
        public List<Day> Days
        {
            get
            {
                List<Day> days = new List<Day>();
                for (DateTime d = StartDate; d <= EndDate; d = d.AddDays(1)) days.Add(new Day(null, d));
                return days;
            }
        }

        public bool Contains(DateTime date) { return date.Date >= StartDate && date.Date <= EndDate; }
    }
}
