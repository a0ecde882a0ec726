// Written for the tree's copy of the vendor's Zalvevik.PIM (the vendor's file is absent): the appointments whose
// reminders the component's timer watches.
using System.Collections;

namespace Zalvevik.PIM
{
    public class AlarmItemCollection : CollectionBase
    {
        private readonly zalvevikPIM m_objOwner;

        public AlarmItemCollection(zalvevikPIM objOwner)
        {
            m_objOwner = objOwner;
        }

        /// <summary>The component whose timer checks these alarms.</summary>
        public zalvevikPIM Owner
        {
            get { return m_objOwner; }
        }

        public zalvevikAppointmentItem this[int nIndex]
        {
            get { return (zalvevikAppointmentItem)List[nIndex]; }
            set { List[nIndex] = value; }
        }

        public int Add(zalvevikAppointmentItem item)
        {
            return List.Add(item);
        }

        public void Remove(zalvevikAppointmentItem item)
        {
            List.Remove(item);
        }

        public bool Contains(zalvevikAppointmentItem item)
        {
            return List.Contains(item);
        }

        public int IndexOf(zalvevikAppointmentItem item)
        {
            return List.IndexOf(item);
        }
    }
}
