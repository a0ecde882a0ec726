// Stand-in for the XPTable grid control (third-party, not served by any registry): ProgressBarColumn, a column that draws each cell's data (0 to 100) as a progress bar.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace XPTable.Models
{
    public class ProgressBarColumn : Column
    {
        /// <summary>The cell's percentage, 0 to 100.</summary>
        internal static int Percent(Cell cell)
        {
            try { return cell == null || cell.Data == null ? 0 : Math.Max(0, Math.Min(100, Convert.ToInt32(cell.Data))); }
            catch (FormatException) { return 0; }
        }

        internal override void Paint(Graphics g, Rectangle r, Cell cell, Font font, Color fore)
        {
            Rectangle bar = Rectangle.Inflate(r, -3, -4);
            g.FillRectangle(SystemBrushes.Window, bar);
            g.FillRectangle(SystemBrushes.Highlight, bar.X, bar.Y, bar.Width * Percent(cell) / 100, bar.Height);
            g.DrawRectangle(SystemPens.ControlDark, bar);
            TextRenderer.DrawText(g, Percent(cell) + "%", font, bar, SystemColors.ControlText, System.Windows.Forms.TextFormatFlags.HorizontalCenter | System.Windows.Forms.TextFormatFlags.VerticalCenter);
        }
    }
}
