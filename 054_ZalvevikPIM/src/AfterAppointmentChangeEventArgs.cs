// Written for the tree's copy of the vendor's Zalvevik.PIM (the vendor's file is absent): the appointment and its
// index in zalvevikPIM.Appointments for the AfterAppointmentChange event.
using System;

namespace Zalvevik.PIM
{
    public class AfterAppointmentChangeEventArgs : EventArgs
    {
        public int Index;
        public zalvevikAppointmentItem Appointment;
    }
}
