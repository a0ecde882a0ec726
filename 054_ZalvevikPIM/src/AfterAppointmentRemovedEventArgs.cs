// Written for the tree's copy of the vendor's Zalvevik.PIM (the vendor's file is absent): the appointment and its
// index in zalvevikPIM.Appointments for the AfterAppointmentRemoved event.
using System;

namespace Zalvevik.PIM
{
    public class AfterAppointmentRemovedEventArgs : EventArgs
    {
        public int Index;
        public zalvevikAppointmentItem Appointment;
    }
}
