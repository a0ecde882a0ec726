// Stand-in for the Infragistics controls (Infragistics.Win.UltraWinSchedule): the seven weekdays of a calendar.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Infragistics.Win.UltraWinSchedule
{
    public class DaysOfWeekCollection : ReadOnlyCollection<DayOfWeek>
    {
        public DaysOfWeekCollection() : base(new List<DayOfWeek>()) { for (int i = 0; i < 7; i++) Items.Add(new DayOfWeek((System.DayOfWeek)i)); }

        public DayOfWeek this[System.DayOfWeek day] { get { return Items[(int)day]; } }
    }
}
