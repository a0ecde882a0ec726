// Stand-in for the Infragistics controls (Infragistics.Win.UltraWinSchedule): the rows of a day view, from midnight on.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Infragistics.Win.UltraWinSchedule
{
    public class TimeSlotsCollection : ReadOnlyCollection<TimeSlot>
    {
        public TimeSlotsCollection(IList<TimeSlot> slots) : base(slots) { }
    }
}
