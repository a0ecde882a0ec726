using System.Drawing;
using System.Windows.Forms;

namespace PELMEDEX.ProcessAutomation.Workspace
{
    /// <summary>
    /// A button with a drop-down arrow at its right: a click on the arrow opens the button's ContextMenuStrip below it,
    /// a click elsewhere is an ordinary click.
    /// </summary>
    public class SplitButton : Button
    {
        private const int SplitWidth = 16;

        protected override void OnPaint(PaintEventArgs pevent)
        {
            base.OnPaint(pevent);
            if (ContextMenuStrip == null)
            {
                return;
            }
            int x = Width - SplitWidth;
            pevent.Graphics.DrawLine(SystemPens.ControlDark, x, 4, x, Height - 5);
            int cx = x + SplitWidth / 2;
            int cy = Height / 2;
            Brush brush = Enabled ? SystemBrushes.ControlText : SystemBrushes.GrayText;
            pevent.Graphics.FillPolygon(brush, new[] { new Point(cx - 3, cy - 1), new Point(cx + 4, cy - 1), new Point(cx, cy + 3) });
        }

        protected override void OnMouseDown(MouseEventArgs mevent)
        {
            if (ContextMenuStrip != null && mevent.Button == MouseButtons.Left && mevent.X >= Width - SplitWidth)
            {
                ContextMenuStrip.Show(this, 0, Height);
                return;
            }
            base.OnMouseDown(mevent);
        }
    }
}
