// Stand-in for the Infragistics controls (Infragistics.Win.UltraWinSchedule): the months a month-view control shows, first to last.
using System.Collections.ObjectModel;

namespace Infragistics.Win.UltraWinSchedule
{
    public class VisibleMonthsCollection : ReadOnlyCollection<VisibleMonth>
    {
        public VisibleMonthsCollection(System.Collections.Generic.IList<VisibleMonth> months) : base(months) { }

        /// <summary>Whether the month is shown.</summary>
        public bool Contains(Month month)
        {
            foreach (VisibleMonth m in this) if (m.Month.MonthNumber == month.MonthNumber && m.Month.Year.YearNumber == month.Year.YearNumber) return true;
            return false;
        }
    }
}
