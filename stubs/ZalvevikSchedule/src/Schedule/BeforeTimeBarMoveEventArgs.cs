// Stand-in for the third-party Zalvevik scheduling controls: a bar is about to move (Cancel keeps it where it is).
using System;
using System.Windows.Forms;

namespace Zalvevik.WinControl.Schedule
{
    public class BeforeTimeBarMoveEventArgs : EventArgs
    {
        public zalvevikTimeBarItem TimeBarItem;
        public zalvevikScheduleItem ScheduleItem;
        public DateTime Start;
        public DateTime End;
        public bool Cancel;
    }
}
