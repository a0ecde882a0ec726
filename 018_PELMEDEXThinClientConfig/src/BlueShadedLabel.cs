/*
 * Paints the label's background as a diagonal white-to-blue gradient framed by an etched 3D
 * border, while the base Label still paints the text.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace PELMEDEX.ThinClient.Config
{
    class BlueShadedLabel : Label
    {
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            Rectangle rectLabel = new Rectangle(0, 0, Width, Height);
            using (LinearGradientBrush brush = new
                LinearGradientBrush(rectLabel,
                Color.White, Color.Blue,
                LinearGradientMode.ForwardDiagonal))
            {
                e.Graphics.FillRectangle(brush, rectLabel);
            }
            // The border is drawn after the fill so that it sits on top of the gradient.
            ControlPaint.DrawBorder3D(e.Graphics, rectLabel, Border3DStyle.Etched);
        }
    }
}
