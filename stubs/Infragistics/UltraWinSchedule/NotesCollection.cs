// Stand-in for the Infragistics controls (Infragistics.Win.UltraWinSchedule): the notes of a calendar.
using System;
using System.Collections.ObjectModel;

namespace Infragistics.Win.UltraWinSchedule
{
    public class NotesCollection : Collection<Note>
    {
        public Note Add(DateTime date, string description)
        {
            Note note = new Note(date, description);
            Add(note);
            return note;
        }
    }
}
