// Stand-in for the third-party Zalvevik scheduling controls: a row of a schedule: its text in the list, its bars and its highlighted areas.
using Zalvevik.PIM;

namespace Zalvevik.WinControl.Schedule
{
    public class zalvevikScheduleItem
    {
        private readonly TimeBarItemCollection m_TimeBars = new TimeBarItemCollection();
        private readonly zalvevikCustomAreaCollection m_CustomAreas = new zalvevikCustomAreaCollection();

        public zalvevikScheduleItem() : this(string.Empty) { }

        public zalvevikScheduleItem(string strText) { Text = strText ?? string.Empty; }

        public string Text { get; set; }
        /// <summary>The owner's value for the row.</summary>
        public string Cargo { get; set; }
        /// <summary>Whether the row is selected (its text is highlighted in the list).</summary>
        public bool Selected { get; set; }
        /// <summary>A read-only row takes no new, moved or resized bars.</summary>
        public bool ReadOnly { get; set; }
        public TimeBarItemCollection TimeBars { get { return m_TimeBars; } }
        public zalvevikCustomAreaCollection CustomAreas { get { return m_CustomAreas; } }
    }
}
