// Stand-in for the third-party Zalvevik scheduling controls: a bar is about to get new times by dragging an edge (Cancel keeps them).
using System;
using System.Windows.Forms;

namespace Zalvevik.WinControl.Schedule
{
    public class BeforeTimeBarSizeEventArgs : EventArgs
    {
        public zalvevikTimeBarItem TimeBarItem;
        public zalvevikScheduleItem ScheduleItem;
        public DateTime Start;
        public DateTime End;
        public bool Cancel;
    }
}
