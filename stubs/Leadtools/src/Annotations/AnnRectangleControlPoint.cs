// Stand-in for the Leadtools imaging toolkit: AnnRectangleControlPoint.
using System.Drawing;

namespace Leadtools.Annotations
{
    public class AnnRectangleControlPoint : AnnControlPoint
    {
        internal override void Draw(Graphics g, PointF p)
        {
            RectangleF r = new RectangleF(p.X - Size.Width / 2, p.Y - Size.Height / 2, Size.Width, Size.Height);
            if (Brush != null) using (Brush b = Brush.Create()) g.FillRectangle(b, r);
            if (Pen != null) using (Pen pen = Pen.Create(null)) g.DrawRectangle(pen, r.X, r.Y, r.Width, r.Height);
        }
    }
}
