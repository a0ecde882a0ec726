// Stand-in for the Infragistics controls (Infragistics.Win.UltraWinSchedule): which dates a schedule print covers.

namespace Infragistics.Win.UltraWinSchedule
{
    public enum SchedulePrintRange { PrintCurrentDate, PrintSelectedDates, PrintDateRange }
}
