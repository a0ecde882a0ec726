// Stand-in for the Infragistics controls (Infragistics.Win.UltraWinSchedule): some appointments of a calendar (those of a time range), by start.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Infragistics.Win.UltraWinSchedule
{
    public class AppointmentsSubsetCollection : ReadOnlyCollection<Appointment>
    {
        public AppointmentsSubsetCollection(IList<Appointment> appointments) : base(appointments) { }
    }
}
