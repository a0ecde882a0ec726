// Stand-in for the third-party Zalvevik scheduling controls: a schedule of rows (Items) with a list of their texts at the
// left and, to the right, a time ruler (Schedules[0]) over which each row's bars are drawn. The user clicks, draws, moves
// and resizes bars with the mouse; the owner hears of each step through the Before/After events.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Zalvevik.PIM;

namespace Zalvevik.WinControl.Schedule
{
    public class zalvevikSchedule : Control
    {
        public delegate void EventTimeBarClickHandler(object sender, TimeBarClickEventArgs e);
        public delegate void EventListClickHandler(object sender, ListClickEventArgs e);
        public delegate void EventItemMouseOverHandler(object sender, ItemMouseOverEventArgs e);
        public delegate void EventBeforeTimeBarSizeHandler(object sender, BeforeTimeBarSizeEventArgs e);
        public delegate void EventBeforeTimeBarMoveHandler(object sender, BeforeTimeBarMoveEventArgs e);
        public delegate void EventBeforeTimeBarInsertHandler(object sender, BeforeTimeBarInsertEventArgs e);
        public delegate void EventBeforeTimeBarDropHandler(object sender, BeforeTimeBarDropEventArgs e);
        public delegate void EventAfterTimeBarMovedHandler(object sender, AfterTimeBarMovedEventArgs e);
        public delegate void EventAfterTimeBarInsertedHandler(object sender, AfterTimeBarInsertedEventArgs e);
        public delegate void EventBeforeToolTipsHandler(object sender, BeforeToolTipsEventArgs e);

        public event EventTimeBarClickHandler TimeBarClick;
        public event EventListClickHandler ListClick;
        public event EventItemMouseOverHandler ItemMouseOver;
        public event EventBeforeTimeBarSizeHandler BeforeTimeBarSize;
        public event EventBeforeTimeBarMoveHandler BeforeTimeBarMove;
        public event EventBeforeTimeBarInsertHandler BeforeTimeBarInsert;
        public event EventBeforeTimeBarDropHandler BeforeTimeBarDrop;
        public event EventAfterTimeBarMovedHandler AfterTimeBarMoved;
        public event EventAfterTimeBarInsertedHandler AfterTimeBarInserted;
        public event EventBeforeToolTipsHandler BeforeToolTips;
        public event EventHandler ListWidthChanged;

        private const int RulerHeight = 22, EdgeGrip = 4;
        private enum Drag { None, Move, SizeStart, SizeEnd, Insert }

        private readonly zalvevikScheduleItemCollection m_Items = new zalvevikScheduleItemCollection();
        private readonly zalvevikScheduleObjectCollection m_Schedules = new zalvevikScheduleObjectCollection();
        private readonly zalvevikTimeBarStyleCollection m_Styles = new zalvevikTimeBarStyleCollection();
        private readonly zalvevikColumnItemCollection m_Columns = new zalvevikColumnItemCollection();
        private readonly ToolTip m_Tip = new ToolTip();
        private int m_ListWidth = 150, m_TimeDistance = 120, m_ScrollX;
        private Drag m_Drag;
        private zalvevikScheduleItem m_DragRow;
        private zalvevikTimeBarItem m_DragBar;
        private DateTime m_DragAnchor, m_DragStart, m_DragEnd;
        private string m_LastTip;

        public zalvevikSchedule()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
            BackColor = SystemColors.Window;
            ListFont = Font;
            GridFrequency = 60;
            TipsOnOverBar = TipsOnCreateBar = TipsOnChangeBar = true;
        }

        #region Content
        public zalvevikScheduleItemCollection Items { get { return m_Items; } }
        public zalvevikScheduleObjectCollection Schedules { get { return m_Schedules; } }
        public zalvevikTimeBarStyleCollection TimeBarStyles { get { return m_Styles; } }
        public zalvevikColumnItemCollection Columns { get { return m_Columns; } }
        #endregion

        #region Look (kept and used in drawing where the stand-in draws that part)
        public Color AltColorEven { get; set; }
        public Color AltColorOdd { get; set; }
        public bool AlternateColor { get; set; }
        public bool AutoDuplicate { get; set; }
        public Color BarSelectBackColor { get; set; }
        public Color BarSelectBackColorTo { get; set; }
        public Color BarSelectBorderColor { get; set; }
        public enumFillType BarSelectFillType { get; set; }
        public Color BarSelectForeColor { get; set; }
        public Color GuideSelectColor { get; set; }
        public Color HorzGridColor { get; set; }
        public bool HorzGridLines { get; set; }
        public bool VertGridLines { get; set; }
        public int ItemHeightOffset { get; set; }
        public Color LinkLineColor { get; set; }
        public Font ListFont { get; set; }
        public enumListType ListType { get; set; }
        public Color MaskColor { get; set; }
        public bool MultiSelect { get; set; }
        public int PreColumnWidth { get; set; }
        public enumBorderType PreSelectBorder { get; set; }
        public int PrintTimeDistance { get; set; }
        public Color SelectedForeColor { get; set; }
        public bool TextIntoView { get; set; }
        public Color TimeBarBackColor { get; set; }
        public Color TimeBarBorderColor { get; set; }
        public enumBorderType TimeBarBorderType { get; set; }
        /// <summary>Whether a dragged bar stops on the grid (GridFrequency).</summary>
        public bool SnapToGrid { get; set; }
        /// <summary>Minutes between grid lines, and the step of snapping.</summary>
        public int GridFrequency { get; set; }
        public bool AllowVertMoves { get; set; }
        public bool TipsOnOverBar { get; set; }
        public bool TipsOnCreateBar { get; set; }
        public bool TipsOnChangeBar { get; set; }

        /// <summary>Width of the list of row texts at the left.</summary>
        public int ListWidth
        {
            get { return m_ListWidth; }
            set { if (m_ListWidth == value) return; m_ListWidth = Math.Max(0, value); Invalidate(); if (ListWidthChanged != null) ListWidthChanged(this, EventArgs.Empty); }
        }

        /// <summary>Pixels per hour of the ruler.</summary>
        public int TimeDistance
        {
            get { return m_TimeDistance; }
            set { m_TimeDistance = Math.Max(1, value); Invalidate(); }
        }
        #endregion

        #region Geometry
        private zalvevikScheduleObject Range { get { return m_Schedules.Count > 0 ? m_Schedules[0] : null; } }
        private DateTime RangeStart { get { return Range != null ? Range.Start : DateTime.Today; } }
        private DateTime RangeEnd { get { return Range != null ? Range.End : DateTime.Today.AddDays(1); } }

        private int RowHeight
        {
            get { return (m_Styles.Count > 0 ? m_Styles[0].BarHeight : 16) + 2 * Math.Max(2, ItemHeightOffset); }
        }

        private int XOf(DateTime t)
        {
            return m_ListWidth - m_ScrollX + (int)Math.Round((t - RangeStart).TotalHours * m_TimeDistance);
        }

        /// <summary>The time at a point of the control (left of the time area: the range's start).</summary>
        public DateTime DateTimeAt(Point p)
        {
            double hours = (p.X - m_ListWidth + m_ScrollX) / (double)m_TimeDistance;
            DateTime t = RangeStart.AddHours(Math.Max(0, hours));
            return t > RangeEnd ? RangeEnd : t;
        }

        private zalvevikScheduleItem RowAt(int y)
        {
            int i = (y - RulerHeight) / RowHeight;
            return y >= RulerHeight && i >= 0 && i < m_Items.Count ? m_Items[i] : null;
        }

        private Rectangle BarRect(int row, zalvevikTimeBarItem bar)
        {
            int off = Math.Max(2, ItemHeightOffset);
            int x1 = XOf(bar.Start), x2 = XOf(bar.End);
            return new Rectangle(x1, RulerHeight + row * RowHeight + off, Math.Max(2, x2 - x1), RowHeight - 2 * off);
        }

        private int BarIndexAt(zalvevikScheduleItem row, Point p)
        {
            int r = m_Items.IndexOf(row);
            for (int i = row.TimeBars.Count - 1; i >= 0; i--)
                if (BarRect(r, row.TimeBars[i]).Contains(p)) return i;
            return -1;
        }

        private DateTime Snap(DateTime t)
        {
            if (!SnapToGrid || GridFrequency <= 0) return t;
            double m = Math.Round((t - t.Date).TotalMinutes / GridFrequency) * GridFrequency;
            return t.Date.AddMinutes(m);
        }
        #endregion

        /// <summary>The other bars of the row that overlap the bar's time.</summary>
        public TimeBarItemCollection TimeBarConflicts(zalvevikTimeBarItem bar, zalvevikScheduleItem row)
        {
            TimeBarItemCollection found = new TimeBarItemCollection();
            if (bar == null || row == null) return found;
            foreach (zalvevikTimeBarItem other in row.TimeBars)
                if (!ReferenceEquals(other, bar) && other.Start < bar.End && bar.Start < other.End) found.Add(other);
            return found;
        }

        #region Drawing
        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.Clear(BackColor);
            Font listFont = ListFont ?? Font;
            // ruler: one label per hour, sub-divisions as ticks
            using (Brush ruler = new SolidBrush(Range != null && !Range.RulerBackColor.IsEmpty ? Range.RulerBackColor : SystemColors.Control))
                g.FillRectangle(ruler, 0, 0, Width, RulerHeight);
            int divisions = Range != null ? Math.Max(1, Range.RulerDivisions) : 1;
            string fmt = Range != null && !string.IsNullOrEmpty(Range.TimeFormat) ? Range.TimeFormat : "t";
            for (DateTime t = RangeStart; t <= RangeEnd; t = t.AddMinutes(60.0 / divisions))
            {
                int x = XOf(t);
                if (x < m_ListWidth) continue;
                bool hour = (t - RangeStart).TotalMinutes % 60 == 0;
                g.DrawLine(Pens.Gray, x, hour ? 0 : RulerHeight - 5, x, RulerHeight);
                if (hour) g.DrawString(t.ToString(fmt), Font, Brushes.Black, x + 2, 2);
                if (VertGridLines) g.DrawLine(hour ? Pens.Silver : Pens.Gainsboro, x, RulerHeight, x, RulerHeight + m_Items.Count * RowHeight);
            }
            for (int r = 0; r < m_Items.Count; r++)
            {
                zalvevikScheduleItem row = m_Items[r];
                int y = RulerHeight + r * RowHeight;
                Color alt = AlternateColor ? (r % 2 == 0 ? AltColorEven : AltColorOdd) : Color.Empty;
                if (!alt.IsEmpty) using (Brush b = new SolidBrush(alt)) g.FillRectangle(b, m_ListWidth, y, Width - m_ListWidth, RowHeight);
                foreach (zalvevikCustomArea area in row.CustomAreas)
                    using (Brush b = new SolidBrush(area.BackColor.IsEmpty ? Color.LightGray : area.BackColor))
                        g.FillRectangle(b, XOf(area.Start), y, Math.Max(1, XOf(area.End) - XOf(area.Start)), RowHeight);
                foreach (zalvevikTimeBarItem bar in row.TimeBars) DrawBar(g, BarRect(r, bar), bar);
                if (HorzGridLines) using (Pen p = new Pen(HorzGridColor.IsEmpty ? Color.Silver : HorzGridColor)) g.DrawLine(p, 0, y + RowHeight - 1, Width, y + RowHeight - 1);
            }
            if (m_Drag != Drag.None && m_DragRow != null)
            {
                int r = m_Items.IndexOf(m_DragRow);
                zalvevikTimeBarItem ghost = new zalvevikTimeBarItem(m_DragStart, m_DragEnd);
                using (Pen p = new Pen(Color.Black) { DashStyle = DashStyle.Dash }) g.DrawRectangle(p, BarRect(r, ghost));
            }
            // the list of row texts over the left edge
            g.FillRectangle(SystemBrushes.Control, 0, 0, m_ListWidth, Height);
            g.DrawString(m_Columns.Count > 0 ? m_Columns[0].Text : string.Empty, Font, Brushes.Black, 4, 4);
            for (int r = 0; r < m_Items.Count; r++)
                g.DrawString(m_Items[r].Text, listFont, Brushes.Black, new RectangleF(4, RulerHeight + r * RowHeight + 2, m_ListWidth - 6, RowHeight - 2));
            g.DrawLine(Pens.Gray, m_ListWidth - 1, 0, m_ListWidth - 1, Height);
        }

        private void DrawBar(Graphics g, Rectangle rc, zalvevikTimeBarItem bar)
        {
            Color back = bar.IsSelected && !BarSelectBackColorTo.IsEmpty ? BarSelectBackColorTo : (bar.BackColor.IsEmpty ? TimeBarBackColor : bar.BackColor);
            if (back.IsEmpty) back = SystemColors.Control;
            Color to = bar.BackColorTo.IsEmpty ? back : bar.BackColorTo;
            using (Brush b = bar.HatchStyle != HatchStyle.Cross || !bar.BackColorTo.IsEmpty ? (Brush)new HatchBrush(bar.HatchStyle, to, back) : new SolidBrush(back))
                g.FillRectangle(b, rc);
            using (Pen p = new Pen(bar.IsSelected ? (BarSelectBorderColor.IsEmpty ? Color.Black : BarSelectBorderColor) : (TimeBarBorderColor.IsEmpty ? Color.Black : TimeBarBorderColor), bar.IsSelected ? 2 : 1))
                g.DrawRectangle(p, rc);
            string text = bar.Text.Length > 0 ? bar.Text : bar.Location;
            using (Brush f = new SolidBrush(bar.ForeColor.IsEmpty ? ForeColor : bar.ForeColor))
                g.DrawString(text, Font, f, rc);
        }
        #endregion

        #region Mouse
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Focus();
            zalvevikScheduleItem row = RowAt(e.Y);
            if (row == null) return;
            if (e.X < m_ListWidth)
            {
                if (ListClick != null) ListClick(this, new ListClickEventArgs { ScheduleItem = row, Button = e.Button });
                Invalidate();
                return;
            }
            int index = BarIndexAt(row, e.Location);
            if (index >= 0)
            {
                zalvevikTimeBarItem bar = row.TimeBars[index];
                if (!MultiSelect || (ModifierKeys & Keys.Control) == 0) ClearSelection(bar);
                bar.IsSelected = MultiSelect && (ModifierKeys & Keys.Control) != 0 ? !bar.IsSelected : true;
                if (TimeBarClick != null) TimeBarClick(this, new TimeBarClickEventArgs { TimeBarItem = bar, ScheduleItem = row, Button = e.Button });
                if (e.Button == MouseButtons.Left && !row.ReadOnly && !bar.Locked && !bar.ReadOnly)
                {
                    Rectangle rc = BarRect(m_Items.IndexOf(row), bar);
                    m_Drag = e.X <= rc.Left + EdgeGrip ? Drag.SizeStart : e.X >= rc.Right - EdgeGrip ? Drag.SizeEnd : Drag.Move;
                    m_DragBar = bar;
                    m_DragRow = row;
                    m_DragAnchor = DateTimeAt(e.Location);
                    m_DragStart = bar.Start;
                    m_DragEnd = bar.End;
                }
            }
            else
            {
                ClearSelection(null);
                if (e.Button == MouseButtons.Left && !row.ReadOnly)
                {
                    m_Drag = Drag.Insert;
                    m_DragRow = row;
                    m_DragBar = null;
                    m_DragAnchor = m_DragStart = m_DragEnd = Snap(DateTimeAt(e.Location));
                }
            }
            Invalidate();
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            zalvevikScheduleItem row = RowAt(e.Y);
            DateTime at = DateTimeAt(e.Location);
            if (m_Drag == Drag.None)
            {
                if (row == null) return;
                int index = e.X >= m_ListWidth ? BarIndexAt(row, e.Location) : -1;
                if (ItemMouseOver != null) ItemMouseOver(this, new ItemMouseOverEventArgs { ScheduleItem = row, TimeBarItem = index >= 0 ? row.TimeBars[index] : null, DateTime = at });
                ShowTip(row, index, e.Button);
                return;
            }
            TimeSpan delta = Snap(at) - Snap(m_DragAnchor);
            switch (m_Drag)
            {
                case Drag.Move: m_DragStart = m_DragBar.Start + delta; m_DragEnd = m_DragBar.End + delta; if (AllowVertMoves && row != null) m_DragRow = row; break;
                case Drag.SizeStart: m_DragStart = Min(Snap(at), m_DragBar.End); break;
                case Drag.SizeEnd: m_DragEnd = Max(Snap(at), m_DragBar.Start); break;
                case Drag.Insert: DateTime s = Snap(at); m_DragStart = Min(s, m_DragAnchor); m_DragEnd = Max(s, m_DragAnchor); break;
            }
            Invalidate();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            Drag drag = m_Drag;
            m_Drag = Drag.None;
            if (drag == Drag.None) return;
            try { Finish(drag); }
            finally { m_DragRow = null; m_DragBar = null; Invalidate(); }
        }

        private void Finish(Drag drag)
        {
            if (drag == Drag.Insert)
            {
                if (m_DragEnd <= m_DragStart) return;
                zalvevikTimeBarItem bar = new zalvevikTimeBarItem(m_DragStart, m_DragEnd);
                BeforeTimeBarInsertEventArgs before = new BeforeTimeBarInsertEventArgs { TimeBarItem = bar, ScheduleItem = m_DragRow };
                if (BeforeTimeBarInsert != null) BeforeTimeBarInsert(this, before);
                if (!before.AllowInsert) return;
                m_DragRow.TimeBars.Add(bar);
                if (AfterTimeBarInserted != null) AfterTimeBarInserted(this, new AfterTimeBarInsertedEventArgs { TimeBarItem = bar, ScheduleItem = m_DragRow });
                return;
            }
            if (m_DragStart == m_DragBar.Start && m_DragEnd == m_DragBar.End && ReferenceEquals(m_DragRow, RowOf(m_DragBar))) return;
            if (drag == Drag.Move)
            {
                BeforeTimeBarMoveEventArgs before = new BeforeTimeBarMoveEventArgs { TimeBarItem = m_DragBar, ScheduleItem = RowOf(m_DragBar), Start = m_DragStart, End = m_DragEnd };
                if (BeforeTimeBarMove != null) BeforeTimeBarMove(this, before);
                if (before.Cancel) return;
                zalvevikScheduleItem from = RowOf(m_DragBar);
                m_DragBar.Start = m_DragStart;
                m_DragBar.End = m_DragEnd;
                if (!ReferenceEquals(from, m_DragRow)) { from.TimeBars.Remove(m_DragBar); m_DragRow.TimeBars.Add(m_DragBar); }
                if (AfterTimeBarMoved != null) AfterTimeBarMoved(this, new AfterTimeBarMovedEventArgs { TimeBarItem = m_DragBar, ScheduleItemFrom = from, ScheduleItemTo = m_DragRow });
            }
            else
            {
                BeforeTimeBarSizeEventArgs before = new BeforeTimeBarSizeEventArgs { TimeBarItem = m_DragBar, ScheduleItem = RowOf(m_DragBar), Start = m_DragStart, End = m_DragEnd };
                if (BeforeTimeBarSize != null) BeforeTimeBarSize(this, before);
                if (before.Cancel) return;
                m_DragBar.Start = m_DragStart;
                m_DragBar.End = m_DragEnd;
            }
        }

        private zalvevikScheduleItem RowOf(zalvevikTimeBarItem bar)
        {
            foreach (zalvevikScheduleItem row in m_Items) if (row.TimeBars.Contains(bar)) return row;
            return null;
        }

        private void ClearSelection(zalvevikTimeBarItem except)
        {
            foreach (zalvevikScheduleItem row in m_Items)
                foreach (zalvevikTimeBarItem bar in row.TimeBars)
                    if (!ReferenceEquals(bar, except)) bar.IsSelected = false;
        }

        private void ShowTip(zalvevikScheduleItem row, int index, MouseButtons button)
        {
            if (!TipsOnOverBar) return;
            BeforeToolTipsEventArgs tip = new BeforeToolTipsEventArgs { ScheduleItem = row, BarIndex = index, Button = button };
            if (index >= 0)
            {
                zalvevikTimeBarItem bar = row.TimeBars[index];
                tip.Text = bar.Start.ToString("t") + " - " + bar.End.ToString("t") + (bar.Location.Length > 0 ? " " + bar.Location : string.Empty);
            }
            if (BeforeToolTips != null) BeforeToolTips(this, tip);
            string text = tip.Display && index >= 0 ? tip.Text : null;
            if (text == m_LastTip) return;
            m_LastTip = text;
            if (text == null) m_Tip.Hide(this); else m_Tip.SetToolTip(this, text);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            int total = XOf(RangeEnd) + m_ScrollX - m_ListWidth;
            m_ScrollX = Math.Max(0, Math.Min(Math.Max(0, total - (Width - m_ListWidth)), m_ScrollX - e.Delta / 2));
            Invalidate();
        }

        protected override void OnDragOver(DragEventArgs drgevent)
        {
            base.OnDragOver(drgevent);
            if (drgevent.Effect == DragDropEffects.None) drgevent.Effect = DragDropEffects.Copy;
        }

        /// <summary>A drop on a row: the owner decides (AllowDrop); if allowed, the dropped text becomes a bar of one grid step.</summary>
        protected override void OnDragDrop(DragEventArgs drgevent)
        {
            base.OnDragDrop(drgevent);
            Point p = PointToClient(new Point(drgevent.X, drgevent.Y));
            zalvevikScheduleItem row = RowAt(p.Y);
            if (row == null) return;
            BeforeTimeBarDropEventArgs before = new BeforeTimeBarDropEventArgs { drgevent = drgevent, ScheduleItem = row, DateTime = Snap(DateTimeAt(p)) };
            if (BeforeTimeBarDrop != null) BeforeTimeBarDrop(this, before);
            if (!before.AllowDrop || row.ReadOnly) return;
            zalvevikTimeBarItem bar = new zalvevikTimeBarItem(before.DateTime, before.DateTime.AddMinutes(Math.Max(1, GridFrequency)));
            bar.Text = Convert.ToString(drgevent.Data.GetData(DataFormats.Text));
            row.TimeBars.Add(bar);
            if (AfterTimeBarInserted != null) AfterTimeBarInserted(this, new AfterTimeBarInsertedEventArgs { TimeBarItem = bar, ScheduleItem = row });
            Invalidate();
        }

        private static DateTime Min(DateTime a, DateTime b) { return a < b ? a : b; }
        private static DateTime Max(DateTime a, DateTime b) { return a > b ? a : b; }
        #endregion
    }
}
