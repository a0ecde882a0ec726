// Stand-in for the Infragistics controls (Infragistics.Win.UltraWinSchedule): the appointments of a calendar.
using System.Collections.ObjectModel;

namespace Infragistics.Win.UltraWinSchedule
{
    public class AppointmentsCollection : Collection<Appointment> { }
}
