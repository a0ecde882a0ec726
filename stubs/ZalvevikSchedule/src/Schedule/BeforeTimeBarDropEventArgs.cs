// Stand-in for the third-party Zalvevik scheduling controls: something is dropped on a row (AllowDrop false: the schedule adds no bar for it).
using System;
using System.Windows.Forms;

namespace Zalvevik.WinControl.Schedule
{
    public class BeforeTimeBarDropEventArgs : EventArgs
    {
        public DragEventArgs drgevent;
        public zalvevikScheduleItem ScheduleItem;
        /// <summary>The time under the drop point.</summary>
        public DateTime DateTime;
        public bool AllowDrop = true;
    }
}
