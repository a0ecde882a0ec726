// Stand-in for the Infragistics controls (Infragistics.Win.UltraWinSchedule): the looks of calendar controls: of all days, of the selected days, and of single days.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

namespace Infragistics.Win.UltraWinSchedule
{
    public class UltraCalendarLook : Component
    {
        private readonly Appearance m_Day = new Appearance { BackColor = SystemColors.Window, ForeColor = SystemColors.WindowText };
        private readonly Appearance m_Selected = new Appearance { BackColor = SystemColors.Highlight, ForeColor = SystemColors.HighlightText };
        private readonly Dictionary<DateTime, DayLook> m_Days = new Dictionary<DateTime, DayLook>();

        public UltraCalendarLook() { }

        public UltraCalendarLook(IContainer container) : this() { if (container != null) container.Add(this); }

        public Appearance DayAppearance { get { return m_Day; } }
        public Appearance SelectedDayAppearance { get { return m_Selected; } }
        private readonly Appearance m_DayHeader = new Appearance { BackColor = SystemColors.Control };
        public Appearance DayHeaderAppearance { get { return m_DayHeader; } }

        /// <summary>The look of a day; with create, a new (empty) look when the day has none yet, else null.</summary>
        public DayLook GetDayLook(DateTime date, bool create)
        {
            DayLook look;
            if (!m_Days.TryGetValue(date.Date, out look) && create) m_Days[date.Date] = look = new DayLook();
            return look;
        }
    }
}
