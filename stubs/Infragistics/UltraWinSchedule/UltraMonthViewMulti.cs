// Stand-in for the Infragistics controls (Infragistics.Win.UltraWinSchedule): several months side by side
// (MonthDimensions columns × rows). Days are drawn with the calendar look (per-day looks win); a click selects a day
// (Ctrl adds, Shift extends) and makes it the active day; the arrows in the headers page through the months.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinSchedule
{
    public class UltraMonthViewMulti : Control, ISupportInitialize
    {
        private const int Header = 20, Cell = 22;
        private UltraCalendarInfo m_Info = new UltraCalendarInfo();
        private UltraCalendarLook m_Look = new UltraCalendarLook();
        private Size m_Dimensions = new Size(1, 1);
        private DateTime m_First = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
        private DateTime? m_Hover;

        public event EventHandler VisibleMonthsChanged;
        public event UIElementEventHandler MouseEnterElement;
        public event UIElementEventHandler MouseLeaveElement;

        public UltraMonthViewMulti()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
            BackColor = SystemColors.Window;
        }

        public UltraCalendarInfo CalendarInfo { get { return m_Info; } set { m_Info = value ?? new UltraCalendarInfo(); Invalidate(); } }
        public UltraCalendarLook CalendarLook { get { return m_Look; } set { m_Look = value ?? new UltraCalendarLook(); Invalidate(); } }
        public UIElementBorderStyle BorderStyle { get; set; }
        /// <summary>Whether a click on a month header selects the whole month.</summary>
        public bool AllowMonthSelection { get; set; }

        /// <summary>The first month shown.</summary>
        public Month FirstMonth { get { return new Month(m_First.Year, m_First.Month); } }

        /// <summary>Pages the months shown one month back or forward.</summary>
        public bool PerformAction(MonthViewMulti.MonthViewMultiAction action)
        {
            if (action == MonthViewMulti.MonthViewMultiAction.PreviousMonth) ScrollTo(m_First.AddMonths(-1));
            else if (action == MonthViewMulti.MonthViewMultiAction.NextMonth) ScrollTo(m_First.AddMonths(1));
            else return false;
            return true;
        }

        /// <summary>Months across and down.</summary>
        public Size MonthDimensions
        {
            get { return m_Dimensions; }
            set { m_Dimensions = new Size(Math.Max(1, value.Width), Math.Max(1, value.Height)); Invalidate(); if (VisibleMonthsChanged != null) VisibleMonthsChanged(this, EventArgs.Empty); }
        }

        public VisibleMonthsCollection VisibleMonths
        {
            get
            {
                List<VisibleMonth> months = new List<VisibleMonth>();
                for (int i = 0; i < m_Dimensions.Width * m_Dimensions.Height; i++)
                {
                    DateTime m = m_First.AddMonths(i);
                    months.Add(new VisibleMonth(new Month(m.Year, m.Month)));
                }
                return new VisibleMonthsCollection(months);
            }
        }

        /// <summary>Shows the months from the given one on.</summary>
        public void ScrollTo(DateTime month)
        {
            m_First = new DateTime(month.Year, month.Month, 1);
            Invalidate();
            if (VisibleMonthsChanged != null) VisibleMonthsChanged(this, EventArgs.Empty);
        }

        public void BeginInit() { }
        public void EndInit() { Invalidate(); }

        private Size MonthSize { get { return new Size(Math.Max(7 * Cell, Width / m_Dimensions.Width), Math.Max(Header + 7 * Cell, Height / m_Dimensions.Height)); } }

        /// <summary>The day under a point (null over headers and outside the months).</summary>
        public DateTime? DateAt(Point p)
        {
            Size ms = MonthSize;
            int col = p.X / ms.Width, row = p.Y / ms.Height;
            if (col >= m_Dimensions.Width || row >= m_Dimensions.Height || p.X < 0 || p.Y < 0) return null;
            int x = p.X - col * ms.Width, y = p.Y - row * ms.Height - Header - Cell;
            if (y < 0 || x >= 7 * Cell) return null;
            DateTime month = m_First.AddMonths(row * m_Dimensions.Width + col);
            DateTime d = month.AddDays(-(int)month.DayOfWeek + (y / Cell) * 7 + x / Cell);
            return d.Month == month.Month ? d : (DateTime?)null;
        }

        /// <summary>The day under a point (null elsewhere).</summary>
        public Day GetDayFromPoint(Point p)
        {
            DateTime? date = DateAt(p);
            return date == null ? null : new Day(m_Info, date.Value);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.Clear(BackColor);
            Size ms = MonthSize;
            for (int i = 0; i < m_Dimensions.Width * m_Dimensions.Height; i++)
            {
                DateTime month = m_First.AddMonths(i);
                Point o = new Point((i % m_Dimensions.Width) * ms.Width, (i / m_Dimensions.Width) * ms.Height);
                g.FillRectangle(SystemBrushes.Control, o.X, o.Y, ms.Width - 2, Header);
                string caption = month.ToString("MMMM yyyy");
                if (i == 0) caption = "◂  " + caption;
                if (i == m_Dimensions.Width - 1) caption += "  ▸";
                TextRenderer.DrawText(g, caption, Font, new Rectangle(o.X, o.Y, ms.Width - 2, Header), SystemColors.ControlText);
                for (int d = 0; d < 7; d++)
                    TextRenderer.DrawText(g, System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortestDayNames[d], Font,
                        new Rectangle(o.X + d * Cell, o.Y + Header, Cell, Cell), SystemColors.GrayText);
                for (int day = 1; day <= DateTime.DaysInMonth(month.Year, month.Month); day++)
                {
                    DateTime date = new DateTime(month.Year, month.Month, day);
                    int index = (int)month.DayOfWeek + day - 1;
                    Rectangle rc = new Rectangle(o.X + (index % 7) * Cell, o.Y + Header + Cell + (index / 7) * Cell, Cell - 1, Cell - 1);
                    bool selected = m_Info.IsSelected(date);
                    DayLook look = m_Look.GetDayLook(date, false);
                    Color back = selected ? m_Look.SelectedDayAppearance.BackColor : m_Look.DayAppearance.BackColor;
                    Color fore = selected ? m_Look.SelectedDayAppearance.ForeColor : m_Look.DayAppearance.ForeColor;
                    if (look != null && !look.Appearance.BackColor.IsEmpty && !selected) back = look.Appearance.BackColor;
                    if (look != null && !look.Appearance.ForeColor.IsEmpty) fore = look.Appearance.ForeColor;
                    using (Brush b = new SolidBrush(back)) g.FillRectangle(b, rc);
                    if (m_Hover == date) g.DrawRectangle(SystemPens.Highlight, rc);
                    TextRenderer.DrawText(g, day.ToString(), Font, rc, fore);
                }
            }
            if (BorderStyle != UIElementBorderStyle.None) ControlPaint.DrawBorder3D(g, ClientRectangle, BorderStyle == UIElementBorderStyle.Raised ? Border3DStyle.Raised : Border3DStyle.Flat);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Focus();
            if (e.Y < Header && e.X < MonthSize.Width / 4) { ScrollTo(m_First.AddMonths(-1)); return; }
            if (e.Y < Header && e.X >= m_Dimensions.Width * MonthSize.Width - MonthSize.Width / 4) { ScrollTo(m_First.AddMonths(1)); return; }
            DateTime? date = DateAt(e.Location);
            if (date == null) return;
            if ((ModifierKeys & Keys.Shift) != 0)
            {
                DateTime anchor = m_Info.ActiveDay.Date;
                m_Info.SelectedDateRanges.Clear();
                m_Info.SelectedDateRanges.Add(new DateRange(anchor, date.Value));
            }
            else
            {
                if ((ModifierKeys & Keys.Control) == 0) m_Info.SelectedDateRanges.Clear();
                if (e.Button == MouseButtons.Left || !m_Info.IsSelected(date.Value)) m_Info.SelectedDateRanges.Add(new DateRange(date.Value, date.Value));
            }
            m_Info.ActiveDay = new Day(m_Info, date.Value);
            Invalidate();
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            DateTime? date = DateAt(e.Location);
            if (date == m_Hover) return;
            if (m_Hover != null && MouseLeaveElement != null) MouseLeaveElement(this, new UIElementEventArgs(new DayUIElement(null, m_Hover.Value)));
            m_Hover = date;
            if (date != null && MouseEnterElement != null) MouseEnterElement(this, new UIElementEventArgs(new DayUIElement(null, date.Value)));
            Invalidate();
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            if (m_Hover != null && MouseLeaveElement != null) MouseLeaveElement(this, new UIElementEventArgs(new DayUIElement(null, m_Hover.Value)));
            m_Hover = null;
            Invalidate();
        }
    }
}
