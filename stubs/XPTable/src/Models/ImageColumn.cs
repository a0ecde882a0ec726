// Stand-in for the XPTable grid control (third-party, not served by any registry): ImageColumn, a column that draws each cell's image (and its text when DrawText is on).
using System.Drawing;

namespace XPTable.Models
{
    public class ImageColumn : Column
    {
        public ImageColumn() { DrawText = true; }

        public bool DrawText { get; set; }

        internal override void Paint(Graphics g, Rectangle r, Cell cell, Font font, Color fore)
        {
            int x = r.X + 2;
            if (cell.Image != null)
            {
                Size s = new Size(System.Math.Min(cell.Image.Width, r.Height - 2), System.Math.Min(cell.Image.Height, r.Height - 2));
                if (!DrawText && Alignment == ColumnAlignment.Center) x = r.X + (r.Width - s.Width) / 2;
                g.DrawImage(cell.Image, new Rectangle(x, r.Y + (r.Height - s.Height) / 2, s.Width, s.Height));
                x += s.Width + 2;
            }
            if (DrawText) base.Paint(g, new Rectangle(x, r.Y, r.Right - x, r.Height), cell, font, fore);
        }
    }
}
