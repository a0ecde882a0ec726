// Stand-in for the third-party Zalvevik scheduling controls: a click on a bar.
using System;
using System.Windows.Forms;

namespace Zalvevik.WinControl.Schedule
{
    public class TimeBarClickEventArgs : EventArgs
    {
        public zalvevikTimeBarItem TimeBarItem;
        public zalvevikScheduleItem ScheduleItem;
        public MouseButtons Button;
    }
}
