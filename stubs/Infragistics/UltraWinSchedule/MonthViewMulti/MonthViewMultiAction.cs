// Stand-in for the Infragistics controls (Infragistics.Win.UltraWinSchedule.MonthViewMulti): actions of a month view.
namespace Infragistics.Win.UltraWinSchedule.MonthViewMulti
{
    public enum MonthViewMultiAction { PreviousMonth, NextMonth }
}
