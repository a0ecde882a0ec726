// Stand-in for the Infragistics controls (Infragistics.Win.UltraWinSchedule): a weekday of a calendar with its working hours.
using System;

namespace Infragistics.Win.UltraWinSchedule
{
    public class DayOfWeek
    {
        public DayOfWeek(System.DayOfWeek day) { DayOfTheWeek = day; WorkDayStartTime = DateTime.Today.AddHours(8); WorkDayEndTime = DateTime.Today.AddHours(17); }

        public System.DayOfWeek DayOfTheWeek { get; private set; }
        /// <summary>Start of the working hours (only the time of day counts).</summary>
        public DateTime WorkDayStartTime { get; set; }
        public DateTime WorkDayEndTime { get; set; }
    }
}
