// Stand-in for the Infragistics controls (Infragistics.Win.UltraWinSchedule): handler of UltraCalendarInfo.AfterActiveDayChanged.
namespace Infragistics.Win.UltraWinSchedule
{
    public delegate void AfterActiveDayChangedEventHandler(object sender, AfterActiveDayChangedEventArgs e);
}
