// Stand-in for the Infragistics controls (Infragistics.Win.UltraWinSchedule): a month of a calendar.
using System;

namespace Infragistics.Win.UltraWinSchedule
{
    public class Month
    {
        public Month(int year, int monthNumber) { Year = new Year(year); MonthNumber = monthNumber; }

        public Year Year { get; private set; }
        public int MonthNumber { get; private set; }
        public int DaysInMonth { get { return DateTime.DaysInMonth(Year.YearNumber, MonthNumber); } }
        public DateTime FirstDay { get { return new DateTime(Year.YearNumber, MonthNumber, 1); } }
    }
}
