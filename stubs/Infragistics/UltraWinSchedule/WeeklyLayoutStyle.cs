// Stand-in for the Infragistics controls (Infragistics.Win.UltraWinSchedule): page layout of a printed week.

namespace Infragistics.Win.UltraWinSchedule
{
    public enum WeeklyLayoutStyle { Default, Portrait, Landscape }
}
