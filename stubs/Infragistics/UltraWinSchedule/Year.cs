// Stand-in for the Infragistics controls (Infragistics.Win.UltraWinSchedule): a year of a calendar.
namespace Infragistics.Win.UltraWinSchedule
{
    public class Year
    {
        public Year(int yearNumber) { YearNumber = yearNumber; }

        public int YearNumber { get; private set; }
    }
}
