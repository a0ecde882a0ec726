// Stand-in for the XPTable grid control (third-party, not served by any registry): Column, a column's header, width and sort order, and how it draws and compares its cells.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace XPTable.Models
{
    public class Column
    {
        public Column() { Width = 75; Sortable = true; Editable = true; Selectable = true; SortOrder = SortOrder.None; Text = string.Empty; }

        public string Text { get; set; }
        public int Width { get; set; }
        public ColumnAlignment Alignment { get; set; }
        public bool Sortable { get; set; }
        public bool Editable { get; set; }
        public bool Selectable { get; set; }
        public SortOrder SortOrder { get; set; }

        /// <summary>The text the cell shows.</summary>
        protected virtual string Format(Cell cell) { return cell.Text ?? (cell.Data == null ? string.Empty : Convert.ToString(cell.Data)); }

        /// <summary>Compares by the cells' data where both have comparable data, else by their text.</summary>
        internal virtual int Compare(Cell a, Cell b)
        {
            if (a == null || b == null) return (a == null ? 0 : 1) - (b == null ? 0 : 1);
            IComparable x = a.Data as IComparable;
            if (x != null && b.Data != null && a.Data.GetType() == b.Data.GetType()) return x.CompareTo(b.Data);
            return string.Compare(Format(a), Format(b), StringComparison.CurrentCultureIgnoreCase);
        }

        internal virtual void Paint(Graphics g, Rectangle r, Cell cell, Font font, Color fore)
        {
            DrawText(g, r, Format(cell), font, cell.Enabled ? fore : SystemColors.GrayText);
        }

        protected void DrawText(Graphics g, Rectangle r, string text, Font font, Color color)
        {
            TextFormatFlags f = TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine |
                (Alignment == ColumnAlignment.Center ? TextFormatFlags.HorizontalCenter : Alignment == ColumnAlignment.Right ? TextFormatFlags.Right : TextFormatFlags.Left);
            TextRenderer.DrawText(g, text, font, Rectangle.Inflate(r, -2, 0), color, f);
        }
    }
}
