// Stand-in for the XPTable grid control (third-party, not served by any registry): Row, one line of cells; its place in its table model's rows is its index.
using System.Drawing;

namespace XPTable.Models
{
    public class Row
    {
        private Font m_Font;

        public Row(Cell[] cells)
        {
            Cells = cells;
            foreach (Cell c in cells) if (c != null) c.Row = this;
        }

        public Cell[] Cells { get; private set; }
        public object Tag { get; set; }
        public TableModel TableModel { get; internal set; }

        /// <summary>The row's own font, else the table's.</summary>
        public Font Font
        {
            get { return m_Font ?? (TableModel != null && TableModel.Table != null ? TableModel.Table.Font : null); }
            set { m_Font = value; Invalidate(); }
        }

        /// <summary>Position in the table model's rows, -1 when in none.</summary>
        public int Index { get { return TableModel == null ? -1 : TableModel.Rows.IndexOf(this); } }

        internal void Invalidate() { if (TableModel != null && TableModel.Table != null) TableModel.Table.RowsChanged(); }
    }
}
