// Stand-in for the Infragistics controls (Infragistics.Win.UltraWinSchedule.CalendarCombo): the buttons of a calendar drop-down.
using System.Collections.ObjectModel;

namespace Infragistics.Win.UltraWinSchedule.CalendarCombo
{
    public class DateButtonsCollection : Collection<DateButton> { }
}
