// Stand-in for the Infragistics controls (Infragistics.Win.UltraWinSchedule): the first day of a calendar week.

namespace Infragistics.Win.UltraWinSchedule
{
    public enum FirstDayOfWeek { Default, Sunday, Monday, Tuesday, Wednesday, Thursday, Friday, Saturday }
}
