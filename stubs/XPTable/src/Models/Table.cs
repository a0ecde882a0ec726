// Stand-in for the XPTable grid control (third-party, not served by any registry): Table, a Windows Forms control that
// draws its column model's header and its table model's rows, sorts by a column when its header is clicked, selects rows
// with the mouse and the arrow keys, and raises CellButtonClicked when an enabled button cell is clicked.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using XPTable.Events;

namespace XPTable.Models
{
    public class Table : Control, ISupportInitialize
    {
        private ColumnModel m_ColumnModel;
        private TableModel m_TableModel;
        private int m_Updating, m_TopRow, m_Anchor = -1;

        public Table()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.Selectable | ControlStyles.UserPaint, true);
            BackColor = SystemColors.Window;
            TabStop = true;
            SortingColumn = -1;
            NoItemsText = string.Empty;
            GridColor = SystemColors.Control;
        }

        public event SelectionEventHandler SelectionChanged;
        public event CellButtonEventHandler CellButtonClicked;

        public ColumnModel ColumnModel { get { return m_ColumnModel; } set { m_ColumnModel = value; RowsChanged(); } }

        public TableModel TableModel
        {
            get { return m_TableModel; }
            set
            {
                if (m_TableModel != null) m_TableModel.Table = null;
                m_TableModel = value;
                if (value != null) value.Table = this;
                m_TopRow = 0;
                RowsChanged();
            }
        }

        public string NoItemsText { get; set; }
        public Color AlternatingRowColor { get; set; }
        public Color GridColor { get; set; }
        public bool FullRowSelect { get; set; }
        public GridLines GridLines { get; set; }
        /// <summary>The column the rows are sorted by, -1 when none.</summary>
        public int SortingColumn { get; private set; }
        public int RowCount { get { return m_TableModel == null ? 0 : m_TableModel.Rows.Count; } }
        public Row[] SelectedItems { get { return m_TableModel == null ? new Row[0] : m_TableModel.Selections.SelectedItems; } }
        public int[] SelectedIndicies { get { return m_TableModel == null ? new int[0] : m_TableModel.Selections.SelectedIndicies; } }

        private int HeaderHeight { get { return m_ColumnModel == null ? 0 : m_ColumnModel.HeaderHeight; } }
        private int RowHeight { get { return m_TableModel == null ? 15 : Math.Max(1, m_TableModel.RowHeight); } }
        private int VisibleRows { get { return Math.Max(1, (ClientSize.Height - HeaderHeight) / RowHeight); } }

        public void BeginInit() { BeginUpdate(); }
        public void EndInit() { EndUpdate(); }
        public void BeginUpdate() { m_Updating++; }
        public void EndUpdate() { if (m_Updating > 0 && --m_Updating == 0) Invalidate(); }

        /// <summary>Sorts the table model's rows by the column's cells.</summary>
        public void Sort(int column, SortOrder order)
        {
            if (m_ColumnModel == null || m_TableModel == null || column < 0 || column >= m_ColumnModel.Columns.Count) return;
            Column c = m_ColumnModel.Columns[column];
            foreach (Column other in m_ColumnModel.Columns) other.SortOrder = SortOrder.None;
            c.SortOrder = order == SortOrder.None ? SortOrder.Ascending : order;
            SortingColumn = column;
            int sign = c.SortOrder == SortOrder.Descending ? -1 : 1;
            m_TableModel.Rows.Sort((a, b) => sign * c.Compare(CellOf(a, column), CellOf(b, column)));
        }

        internal void RowsChanged()
        {
            if (m_Updating == 0) Invalidate();
        }

        internal void RaiseSelectionChanged(int[] old)
        {
            Invalidate();
            SelectionEventHandler h = SelectionChanged;
            if (h != null) h(this, new SelectionEventArgs(m_TableModel, old, SelectedIndicies));
        }

        private static Cell CellOf(Row row, int column) { return column < row.Cells.Length ? row.Cells[column] : null; }

        private int ColumnAt(int x)
        {
            int left = 0;
            for (int i = 0; m_ColumnModel != null && i < m_ColumnModel.Columns.Count; i++)
            {
                Column c = m_ColumnModel.Columns[i];
                if (x >= left && x < left + c.Width) return i;
                left += c.Width;
            }
            return -1;
        }

        private int RowAt(int y) { return y < HeaderHeight ? -1 : m_TopRow + (y - HeaderHeight) / RowHeight; }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.Clear(BackColor);
            if (m_ColumnModel == null) return;
            int rows = RowCount;
            if (rows == 0 && !string.IsNullOrEmpty(NoItemsText))
                TextRenderer.DrawText(g, NoItemsText, Font, new Rectangle(0, HeaderHeight, ClientSize.Width, 3 * RowHeight), SystemColors.GrayText, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            for (int r = m_TopRow; r < rows && r < m_TopRow + VisibleRows + 1; r++)
            {
                Row row = m_TableModel.Rows[r];
                int y = HeaderHeight + (r - m_TopRow) * RowHeight;
                bool selected = m_TableModel.Selections.IsRowSelected(row);
                Color back = selected ? (Focused ? SystemColors.Highlight : SystemColors.Control) : (r % 2 == 1 && !AlternatingRowColor.IsEmpty ? AlternatingRowColor : BackColor);
                Color fore = selected && Focused ? SystemColors.HighlightText : ForeColor;
                using (Brush b = new SolidBrush(back)) g.FillRectangle(b, 0, y, ClientSize.Width, RowHeight);
                int left = 0;
                for (int i = 0; i < m_ColumnModel.Columns.Count; i++)
                {
                    Column c = m_ColumnModel.Columns[i];
                    Cell cell = CellOf(row, i);
                    if (cell != null) c.Paint(g, new Rectangle(left, y, c.Width, RowHeight), cell, row.Font ?? Font, fore);
                    left += c.Width;
                    if (GridLines == GridLines.Columns || GridLines == GridLines.Both) using (Pen p = new Pen(GridColor)) g.DrawLine(p, left - 1, y, left - 1, y + RowHeight);
                }
                if (GridLines == GridLines.Rows || GridLines == GridLines.Both) using (Pen p = new Pen(GridColor)) g.DrawLine(p, 0, y + RowHeight - 1, ClientSize.Width, y + RowHeight - 1);
            }
            int x = 0;
            for (int i = 0; i < m_ColumnModel.Columns.Count; i++)
            {
                Column c = m_ColumnModel.Columns[i];
                Rectangle h = new Rectangle(x, 0, c.Width, HeaderHeight);
                g.FillRectangle(SystemBrushes.Control, h);
                g.DrawRectangle(SystemPens.ControlDark, h.X, h.Y, h.Width - 1, h.Height - 1);
                string arrow = c.SortOrder == SortOrder.Ascending ? " \u25B2" : c.SortOrder == SortOrder.Descending ? " \u25BC" : string.Empty;
                TextRenderer.DrawText(g, c.Text + arrow, Font, Rectangle.Inflate(h, -3, 0), SystemColors.ControlText, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine);
                x += c.Width;
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Focus();
            int column = ColumnAt(e.X);
            if (e.Y < HeaderHeight)
            {
                if (e.Button == MouseButtons.Left && column >= 0 && m_ColumnModel.Columns[column].Sortable)
                    Sort(column, SortingColumn == column && m_ColumnModel.Columns[column].SortOrder == SortOrder.Ascending ? SortOrder.Descending : SortOrder.Ascending);
                return;
            }
            int index = RowAt(e.Y);
            if (m_TableModel == null || index < 0 || index >= RowCount) return;
            Row row = m_TableModel.Rows[index];
            if ((ModifierKeys & Keys.Control) != 0 && e.Button == MouseButtons.Left) m_TableModel.Selections.Toggle(row);
            else if ((ModifierKeys & Keys.Shift) != 0 && m_Anchor >= 0 && m_Anchor < RowCount)
                m_TableModel.Selections.Set(Enumerable.Range(Math.Min(m_Anchor, index), Math.Abs(m_Anchor - index) + 1).Select(i => m_TableModel.Rows[i]));
            else if (e.Button == MouseButtons.Left || !m_TableModel.Selections.IsRowSelected(row)) m_TableModel.Selections.SelectCell(index, Math.Max(column, 0));
            if ((ModifierKeys & Keys.Shift) == 0) m_Anchor = index;
            if (e.Button == MouseButtons.Left && column >= 0 && m_ColumnModel.Columns[column] is ButtonColumn)
            {
                Cell cell = CellOf(row, column);
                CellButtonEventHandler h = CellButtonClicked;
                if (cell != null && cell.Enabled && h != null) h(this, new CellButtonEventArgs(cell, column, index));
            }
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            ScrollTo(m_TopRow - Math.Sign(e.Delta) * 3);
        }

        protected override bool IsInputKey(Keys keyData)
        {
            Keys k = keyData & Keys.KeyCode;
            return k == Keys.Up || k == Keys.Down || k == Keys.Home || k == Keys.End || k == Keys.PageUp || k == Keys.PageDown || base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (m_TableModel == null || RowCount == 0) return;
            int[] sel = SelectedIndicies;
            int current = sel.Length == 0 ? -1 : sel[0], next;
            switch (e.KeyCode)
            {
                case Keys.Up: next = current - 1; break;
                case Keys.Down: next = current + 1; break;
                case Keys.PageUp: next = current - VisibleRows; break;
                case Keys.PageDown: next = current + VisibleRows; break;
                case Keys.Home: next = 0; break;
                case Keys.End: next = RowCount - 1; break;
                default: return;
            }
            next = Math.Max(0, Math.Min(RowCount - 1, next));
            m_TableModel.Selections.SelectCell(next, 0);
            m_Anchor = next;
            if (next < m_TopRow) ScrollTo(next);
            else if (next >= m_TopRow + VisibleRows) ScrollTo(next - VisibleRows + 1);
            e.Handled = true;
        }

        /// <summary>
        /// Rows scroll only through the mouse wheel and the arrow, page, Home and End keys in this
        /// stub, which draws no scroll bars, unlike XPTable, whose Table shows a scroll bar when
        /// the rows overflow the control.
        /// </summary>
        private void ScrollTo(int top)
        {
            m_TopRow = Math.Max(0, Math.Min(Math.Max(0, RowCount - VisibleRows), top));
            Invalidate();
        }

        protected override void OnGotFocus(EventArgs e) { base.OnGotFocus(e); Invalidate(); }
        protected override void OnLostFocus(EventArgs e) { base.OnLostFocus(e); Invalidate(); }
    }
}
