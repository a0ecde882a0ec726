using System.Drawing;
using System.Windows.Forms;

namespace PELMEDEX.Client.Common.UI
{
    /// <summary>
    /// Renders a window's status strip flat: the control colour with a line along its top edge, square corners, and
    /// each label that has a border drawn as an etched line on its left.
    /// </summary>
    public class StatusStripRenderer : ToolStripProfessionalRenderer
    {
        public StatusStripRenderer()
        {
            RoundedEdges = false;
        }

        protected override void OnRenderToolStripBackground(ToolStripRenderEventArgs e)
        {
            using (Brush brush = new SolidBrush(SystemColors.Control))
                e.Graphics.FillRectangle(brush, e.AffectedBounds);
        }

        protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
        {
            e.Graphics.DrawLine(SystemPens.ControlDark, 0, 0, e.ToolStrip.Width, 0);
        }

        protected override void OnRenderLabelBackground(ToolStripItemRenderEventArgs e)
        {
            ToolStripStatusLabel label = e.Item as ToolStripStatusLabel;
            if (label != null && label.BorderSides != ToolStripStatusLabelBorderSides.None)
            {
                e.Graphics.DrawLine(SystemPens.ControlDark, 0, 2, 0, e.Item.Height - 3);
                e.Graphics.DrawLine(SystemPens.ControlLightLight, 1, 2, 1, e.Item.Height - 3);
            }
        }
    }
}
