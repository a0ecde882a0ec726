// Stand-in for the third-party Zalvevik scheduling controls: the pointer moved over a row (and the bar under it, if any).
using System;
using System.Windows.Forms;

namespace Zalvevik.WinControl.Schedule
{
    public class ItemMouseOverEventArgs : EventArgs
    {
        public zalvevikScheduleItem ScheduleItem;
        public zalvevikTimeBarItem TimeBarItem;
        /// <summary>The time under the pointer.</summary>
        public DateTime DateTime;
    }
}
