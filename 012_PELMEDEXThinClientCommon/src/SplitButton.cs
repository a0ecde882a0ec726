/*
 * Button whose rightmost SplitWidth pixels act as a drop-down: a left mouse-up there opens the
 * ContextMenuStrip below the button instead of clicking, OnClick drops the Click raised by that
 * same press, and OnPaint draws the arrow.
 */
using System.Drawing;
using System.Windows.Forms;

namespace PELMEDEX.ThinClient.Common
{
    /// <summary>A button with a drop-down arrow on its right that opens its ContextMenuStrip.</summary>
    public class SplitButton : Button
    {
        private const int SplitWidth = 16;

        /// <summary>Whether the drop-down part shows and opens the menu.</summary>
        public bool ShowSplit { get; set; } = true;

        public void ShowContextMenuStrip() { if (ContextMenuStrip != null) ContextMenuStrip.Show(this, 0, Height); }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // On a 100-pixel-wide button, releases at x 84 to 99 open the menu.
            if (ShowSplit && ContextMenuStrip != null && e.X >= Width - SplitWidth && e.Button == MouseButtons.Left) ContextMenuStrip.Show(this, 0, Height);
            else base.OnMouseUp(e);
        }

        protected override void OnClick(System.EventArgs e)
        {
            // Click is raised separately from OnMouseUp, so the cursor position is checked again
            // here.
            if (!ShowSplit || ContextMenuStrip == null || PointToClient(Cursor.Position).X < Width - SplitWidth) base.OnClick(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (!ShowSplit) return;
            // For width 100 the 7x4 triangle starts at x 89, centred in the split area, just above
            // the vertical middle.
            int x = Width - SplitWidth / 2 - 3, y = Height / 2 - 1;
            using (Brush b = new SolidBrush(Enabled ? ForeColor : SystemColors.GrayText))
                e.Graphics.FillPolygon(b, new[] { new Point(x, y), new Point(x + 7, y), new Point(x + 3, y + 4) });
        }
    }
}
