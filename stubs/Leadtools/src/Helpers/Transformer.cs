// Stand-in for the Leadtools imaging toolkit: Transformer.
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;

namespace Leadtools.Helpers
{
    public class Transformer
    {
        private readonly Matrix m_Matrix;
        public Transformer(Matrix transform) { m_Matrix = transform; }

        /// <summary>The bounds of a logical rectangle after the transform.</summary>
        public RectangleF RectangleToPhysical(RectangleF r)
        {
            PointF[] c = { r.Location, new PointF(r.Right, r.Top), new PointF(r.Right, r.Bottom), new PointF(r.Left, r.Bottom) };
            m_Matrix.TransformPoints(c);
            return RectangleF.FromLTRB(c.Min(p => p.X), c.Min(p => p.Y), c.Max(p => p.X), c.Max(p => p.Y));
        }
    }
}
