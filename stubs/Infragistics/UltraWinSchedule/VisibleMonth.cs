// Stand-in for the Infragistics controls (Infragistics.Win.UltraWinSchedule): a month a month-view control shows.
namespace Infragistics.Win.UltraWinSchedule
{
    public class VisibleMonth
    {
        public VisibleMonth(Month month) { Month = month; }

        public Month Month { get; private set; }
    }
}
