// Stand-in for the Infragistics controls (Infragistics.Win.UltraWinSchedule): a row of a day view (a slot of time of the day).
using System;

namespace Infragistics.Win.UltraWinSchedule
{
    public class TimeSlot
    {
        public TimeSlot(DateTime start, DateTime end) { StartTime = start; EndTime = end; }

        public DateTime StartTime { get; private set; }
        public DateTime EndTime { get; private set; }
    }
}
