// Stand-in for the Infragistics controls (Infragistics.Win.UltraWinSchedule): a day of a calendar (selected when it lies in one of the calendar's selected ranges).
using System;

namespace Infragistics.Win.UltraWinSchedule
{
    public class Day
    {
        private readonly UltraCalendarInfo m_Info;

        public Day(UltraCalendarInfo info, DateTime date) { m_Info = info; Date = date.Date; }

        public DateTime Date { get; private set; }
        public Month Month { get { return new Month(Date.Year, Date.Month); } }

        /// <summary>Whether the day is in a selected range; setting it adds the day to or takes it out of the selection.</summary>
        public bool Selected
        {
            get { return m_Info != null && m_Info.IsSelected(Date); }
            set { if (m_Info != null) m_Info.SetSelected(Date, value); }
        }
    }
}
