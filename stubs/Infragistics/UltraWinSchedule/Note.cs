// Stand-in for the Infragistics controls (Infragistics.Win.UltraWinSchedule): a note of a calendar day.
using System;

namespace Infragistics.Win.UltraWinSchedule
{
    public class Note
    {
        public Note(DateTime date, string description) { Date = date; Description = description ?? string.Empty; }

        public DateTime Date { get; set; }
        public string Description { get; set; }
        public bool Locked { get; set; }
    }
}
