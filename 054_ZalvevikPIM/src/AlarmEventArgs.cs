// Written for the tree's copy of the vendor's Zalvevik.PIM (the vendor's file is absent): the appointment whose
// reminder fired and its index in zalvevikPIM.Alarms.
using System;

namespace Zalvevik.PIM
{
    public class AlarmEventArgs : EventArgs
    {
        public int Index;
        public zalvevikAppointmentItem Appointment;
    }
}
