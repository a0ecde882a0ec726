// Stand-in for the third-party Zalvevik scheduling controls: a tool tip is about to show for the row (and bar) under the pointer; the owner may change its text or hide it.
using System;
using System.Windows.Forms;

namespace Zalvevik.WinControl.Schedule
{
    public class BeforeToolTipsEventArgs : EventArgs
    {
        public zalvevikScheduleItem ScheduleItem;
        /// <summary>Index of the bar under the pointer in ScheduleItem.TimeBars, -1 if none.</summary>
        public int BarIndex = -1;
        public string Text = string.Empty;
        public bool Display = true;
        public MouseButtons Button;
    }
}
