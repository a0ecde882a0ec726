// Stand-in for the Infragistics controls (Infragistics.Win.UltraWinSchedule.CalendarCombo): a button under a calendar
// drop-down that picks a date (the default one picks today).
namespace Infragistics.Win.UltraWinSchedule.CalendarCombo
{
    public class DateButton
    {
        public DateButton() { Caption = "Today"; }

        public string Caption { get; set; }
        /// <summary>Days from today that the button picks.</summary>
        public int Offset { get; set; }
    }
}
