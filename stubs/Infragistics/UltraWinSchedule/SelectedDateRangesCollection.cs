// Stand-in for the Infragistics controls (Infragistics.Win.UltraWinSchedule): the selected day ranges of a calendar.
using System.Collections.ObjectModel;

namespace Infragistics.Win.UltraWinSchedule
{
    public class SelectedDateRangesCollection : Collection<DateRange>
    {
        /// <summary>How many days the ranges hold (a day in two ranges counts once).</summary>
        public int SelectedDaysCount
        {
            get
            {
                System.Collections.Generic.HashSet<System.DateTime> days = new System.Collections.Generic.HashSet<System.DateTime>();
                foreach (DateRange r in this) foreach (Day d in r.Days) days.Add(d.Date);
                return days.Count;
            }
        }
    }
}
