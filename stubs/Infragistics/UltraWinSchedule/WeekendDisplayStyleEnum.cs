// Stand-in for the Infragistics controls (Infragistics.Win.UltraWinSchedule): how a month view shows weekends.

namespace Infragistics.Win.UltraWinSchedule
{
    public enum WeekendDisplayStyleEnum { Default, Full, Compressed }
}
