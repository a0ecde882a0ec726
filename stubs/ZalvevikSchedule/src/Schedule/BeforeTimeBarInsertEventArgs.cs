// Stand-in for the third-party Zalvevik scheduling controls: a bar drawn by the user is about to be added (AllowInsert false drops it).
using System;
using System.Windows.Forms;

namespace Zalvevik.WinControl.Schedule
{
    public class BeforeTimeBarInsertEventArgs : EventArgs
    {
        public zalvevikTimeBarItem TimeBarItem;
        public zalvevikScheduleItem ScheduleItem;
        public bool AllowInsert = true;
    }
}
