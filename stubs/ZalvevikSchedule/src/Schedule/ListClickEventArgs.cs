// Stand-in for the third-party Zalvevik scheduling controls: a click on a row's text in the list.
using System;
using System.Windows.Forms;

namespace Zalvevik.WinControl.Schedule
{
    public class ListClickEventArgs : EventArgs
    {
        public zalvevikScheduleItem ScheduleItem;
        public MouseButtons Button;
    }
}
