// Stand-in for the third-party Zalvevik scheduling controls: a bar of a schedule row, an appointment item that can be selected.
using Zalvevik.PIM;

namespace Zalvevik.WinControl.Schedule
{
    public class zalvevikTimeBarItem : zalvevikAppointmentItem
    {
        /// <summary>The bar's own style indexes (Style): None is the schedule's default look.</summary>
        public static class TimeBarStyle
        {
            public const int None = -1;
        }

        public enum BarProperty { IsSelected }
        public delegate void BarPropChangeHandler(zalvevikTimeBarItem item, BarProperty prop);
        /// <summary>Raised when the schedule selects or deselects the bar.</summary>
        public event BarPropChangeHandler BarPropertyChanged;

        private bool m_bIsSelected;

        public zalvevikTimeBarItem() { }

        public zalvevikTimeBarItem(System.DateTime dtStart, System.DateTime dtEnd) : base(dtStart, dtEnd) { }

        public bool IsSelected
        {
            get { return m_bIsSelected; }
            set
            {
                if (m_bIsSelected == value) return;
                m_bIsSelected = value;
                Selected = value;
                if (BarPropertyChanged != null) BarPropertyChanged(this, BarProperty.IsSelected);
            }
        }
    }
}
