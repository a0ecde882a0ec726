// Stand-in for the third-party Zalvevik scheduling controls: a bar drawn by the user was added to its row.
using System;
using System.Windows.Forms;

namespace Zalvevik.WinControl.Schedule
{
    public class AfterTimeBarInsertedEventArgs : EventArgs
    {
        public zalvevikTimeBarItem TimeBarItem;
        public zalvevikScheduleItem ScheduleItem;
    }
}
