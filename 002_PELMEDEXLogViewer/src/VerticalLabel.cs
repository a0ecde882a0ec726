using System.Drawing;
using System.Windows.Forms;

namespace PELMEDEX.LogViewer
{
    /// <summary>A label whose text runs bottom to top (the histogram's Y axis caption).</summary>
    public class VerticalLabel : Label
    {
        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.TranslateTransform(0, Height);
            e.Graphics.RotateTransform(-90);
            using (Brush b = new SolidBrush(ForeColor))
            using (StringFormat sf = new StringFormat { Alignment = StringAlignment.Center })
                e.Graphics.DrawString(Text, Font, b, new RectangleF(0, 0, Height, Width), sf);
        }
    }
}
