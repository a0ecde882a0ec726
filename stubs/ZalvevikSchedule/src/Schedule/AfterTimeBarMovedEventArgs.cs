// Stand-in for the third-party Zalvevik scheduling controls: a bar moved (possibly to another row).
using System;
using System.Windows.Forms;

namespace Zalvevik.WinControl.Schedule
{
    public class AfterTimeBarMovedEventArgs : EventArgs
    {
        public zalvevikTimeBarItem TimeBarItem;
        public zalvevikScheduleItem ScheduleItemFrom;
        public zalvevikScheduleItem ScheduleItemTo;
    }
}
