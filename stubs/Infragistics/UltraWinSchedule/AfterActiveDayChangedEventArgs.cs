// Stand-in for the Infragistics controls (Infragistics.Win.UltraWinSchedule): the active day of a calendar changed.
using System;

namespace Infragistics.Win.UltraWinSchedule
{
    public class AfterActiveDayChangedEventArgs : EventArgs
    {
        public AfterActiveDayChangedEventArgs(Day day) { Day = day; }

        public Day Day { get; private set; }
    }
}
