// Stand-in for the Infragistics controls (Infragistics.Win.UltraWinSchedule): a date box with a drop-down month
// calendar. The month header is built as UI elements that the owner's CreationFilter may change.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinSchedule.CalendarCombo;
using Infragistics.Win.UltraWinSchedule.MonthViewMulti;

namespace Infragistics.Win.UltraWinSchedule
{
    public class UltraCalendarCombo : Control, ISupportInitialize
    {
        private readonly DateButtonsCollection m_Buttons = new DateButtonsCollection();
        private readonly Button m_Drop = new Button();
        private object m_Value = DateTime.Today;
        private string m_Format = "d";
        private UltraCalendarInfo m_Info = new UltraCalendarInfo();

        public event CancelEventHandler BeforeDropDown;
        public event EventHandler ValueChanged;

        public UltraCalendarCombo()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
            BackColor = SystemColors.Window;
            NullDateLabel = string.Empty;
            m_Drop.Text = "▾";
            m_Drop.Dock = DockStyle.Right;
            m_Drop.Width = 18;
            m_Drop.Click += delegate { DropDown(); };
            Controls.Add(m_Drop);
            Size = new Size(120, 21);
        }

        public DateButtonsCollection DateButtons { get { return m_Buttons; } }
        public void BeginInit() { }
        public void EndInit() { Invalidate(); }
        public UltraCalendarInfo CalendarInfo { get { return m_Info; } set { m_Info = value ?? new UltraCalendarInfo(); } }
        /// <summary>
        /// In this stub the filter is consulted only for the month header caption (see
        /// MonthCaption), whereas Infragistics passes it every UI element the control creates.
        /// </summary>
        public IUIElementCreationFilter CreationFilter { get; set; }
        public string NullDateLabel { get; set; }
        /// <summary>Whether the box may be emptied (Value null).</summary>
        public bool AllowNull { get; set; }
        /// <summary>
        /// This is only stored. The drop-down here has just the previous and next month arrows,
        /// whereas in Infragistics this shows buttons that scroll by a year.
        /// </summary>
        public DefaultableBoolean YearScrollButtonsVisible { get; set; }
        public int NonAutoSizeHeight { get { return Height; } set { Height = value; } }

        /// <summary>The date format of the box (a .NET format string).</summary>
        public string Format
        {
            get { return m_Format; }
            set { m_Format = string.IsNullOrEmpty(value) ? "d" : value; Invalidate(); }
        }

        /// <summary>The date shown (a DateTime, or null for none); set within the calendar's range.</summary>
        public object Value
        {
            get { return m_Value; }
            set
            {
                object v = value is DateTime ? (object)m_Info.Clamp((DateTime)value) : null;
                if (v == null && !AllowNull) return;
                if (Equals(v, m_Value)) return;
                m_Value = v;
                Invalidate();
                if (ValueChanged != null) ValueChanged(this, EventArgs.Empty);
            }
        }

        public string DisplayText
        {
            get { return m_Value is DateTime ? ((DateTime)m_Value).ToString(m_Format) : NullDateLabel; }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            e.Graphics.Clear(Enabled ? BackColor : SystemColors.Control);
            ControlPaint.DrawBorder3D(e.Graphics, ClientRectangle, Border3DStyle.Sunken);
            TextRenderer.DrawText(e.Graphics, DisplayText, Font, new Rectangle(3, 0, Width - m_Drop.Width - 4, Height), Enabled ? ForeColor : SystemColors.GrayText,
                TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button == MouseButtons.Left) DropDown();
        }

        /// <summary>Opens the month calendar under the box (unless BeforeDropDown cancels).</summary>
        public void DropDown()
        {
            if (!Enabled) return;
            CancelEventArgs before = new CancelEventArgs();
            if (BeforeDropDown != null) BeforeDropDown(this, before);
            if (before.Cancel) return;
            ToolStripDropDown popup = new ToolStripDropDown();
            MonthGrid grid = new MonthGrid(this, popup);
            popup.Items.Add(new ToolStripControlHost(grid) { AutoSize = false, Size = grid.Size, Margin = Padding.Empty });
            popup.Show(this, 0, Height);
        }

        /// <summary>The caption of a month's header, after the owner's CreationFilter had its say.</summary>
        internal string MonthCaption(Month month)
        {
            MonthHeaderAreaUIElement area = new MonthHeaderAreaUIElement(null, month);
            IUIElementCreationFilter filter = CreationFilter;
            if (filter != null && !filter.BeforeCreateChildElements(area)) filter.AfterCreateChildElements(area);
            TextUIElement text = area.GetDescendant(typeof(TextUIElement)) as TextUIElement;
            return text != null ? text.Text : string.Empty;
        }

        /// <summary>One month of days; a click picks the day and closes the drop-down.</summary>
        private sealed class MonthGrid : Control
        {
            private const int Cell = 24, Header = 24, ButtonRow = 24;
            private readonly UltraCalendarCombo m_Combo;
            private readonly ToolStripDropDown m_Popup;
            private DateTime m_Month;

            public MonthGrid(UltraCalendarCombo combo, ToolStripDropDown popup)
            {
                m_Combo = combo;
                m_Popup = popup;
                DateTime shown = combo.Value is DateTime ? (DateTime)combo.Value : DateTime.Today;
                m_Month = new DateTime(shown.Year, shown.Month, 1);
                SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
                BackColor = SystemColors.Window;
                Size = new Size(7 * Cell, Header + 7 * Cell + ButtonRow * Math.Max(1, combo.DateButtons.Count));
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                Graphics g = e.Graphics;
                g.Clear(BackColor);
                g.FillRectangle(SystemBrushes.Control, 0, 0, Width, Header);
                TextRenderer.DrawText(g, "◂", Font, new Rectangle(0, 0, Cell, Header), ForeColor);
                TextRenderer.DrawText(g, "▸", Font, new Rectangle(Width - Cell, 0, Cell, Header), ForeColor);
                TextRenderer.DrawText(g, m_Combo.MonthCaption(new Month(m_Month.Year, m_Month.Month)), Font, new Rectangle(Cell, 0, Width - 2 * Cell, Header), ForeColor);
                // Weeks always start on Sunday here whatever the culture or calendar info, whereas
                // the Infragistics month view follows the calendar info's first day of week.
                DateTime first = m_Month.AddDays(-(int)m_Month.DayOfWeek);
                for (int i = 0; i < 42; i++)
                {
                    DateTime d = first.AddDays(i);
                    Rectangle rc = new Rectangle((i % 7) * Cell, Header + Cell + (i / 7) * Cell, Cell, Cell);
                    bool picked = m_Combo.Value is DateTime && ((DateTime)m_Combo.Value).Date == d;
                    if (picked) g.FillRectangle(SystemBrushes.Highlight, rc);
                    bool allowed = d >= m_Combo.CalendarInfo.MinDate.Date && d <= m_Combo.CalendarInfo.MaxDate.Date;
                    TextRenderer.DrawText(g, d.Day.ToString(), Font, rc, picked ? SystemColors.HighlightText : d.Month == m_Month.Month && allowed ? ForeColor : SystemColors.GrayText);
                }
                for (int i = 0; i < 7; i++)
                    TextRenderer.DrawText(g, System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortestDayNames[i], Font, new Rectangle(i * Cell, Header, Cell, Cell), SystemColors.GrayText);
                for (int b = 0; b < m_Combo.DateButtons.Count; b++)
                    TextRenderer.DrawText(g, m_Combo.DateButtons[b].Caption, Font, new Rectangle(0, Header + 7 * Cell + b * ButtonRow, Width, ButtonRow), SystemColors.HotTrack);
            }

            protected override void OnMouseDown(MouseEventArgs e)
            {
                base.OnMouseDown(e);
                if (e.Y < Header)
                {
                    if (e.X < Cell) m_Month = m_Month.AddMonths(-1);
                    else if (e.X >= Width - Cell) m_Month = m_Month.AddMonths(1);
                    Invalidate();
                    return;
                }
                if (e.Y >= Header + 7 * Cell)
                {
                    int b = (e.Y - Header - 7 * Cell) / ButtonRow;
                    if (b >= 0 && b < m_Combo.DateButtons.Count) Pick(DateTime.Today.AddDays(m_Combo.DateButtons[b].Offset));
                    return;
                }
                if (e.Y < Header + Cell) return;
                int index = ((e.Y - Header - Cell) / Cell) * 7 + e.X / Cell;
                Pick(m_Month.AddDays(-(int)m_Month.DayOfWeek + index));
            }

            private void Pick(DateTime day)
            {
                m_Combo.Value = day;
                m_Popup.Close();
            }
        }
    }
}
