// Stand-in for the Infragistics controls (Infragistics.Win.UltraWinSchedule): the layout of a printed schedule.

namespace Infragistics.Win.UltraWinSchedule
{
    public enum SchedulePrintStyle { Day, Week, Month, Year, Details, Workdays, CurrentWeekAndNextWeek, DailyCalendar, WeeklyCalendar, MonthlyCalendar }
}
