// Stand-in for the Leadtools imaging toolkit: AnnTransformer.
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;

namespace Leadtools.Annotations
{
    /// <summary>Maps points between logical (image) and physical (screen) coordinates with a container transform.</summary>
    public class AnnTransformer
    {
        private readonly Matrix m_Matrix;
        public AnnTransformer(AnnUnitConverter converter, Matrix transform) { UnitConverter = converter; m_Matrix = transform; }
        public AnnUnitConverter UnitConverter { get; private set; }

        public AnnPoint PointToLogical(AnnPoint p) { return Map(p, true); }
        public AnnPoint PointToPhysical(AnnPoint p) { return Map(p, false); }
        public AnnPoint[] PointToPhysical(AnnPoint[] points) { return points.Select(p => Map(p, false)).ToArray(); }
        public AnnPoint[] PointToLogical(AnnPoint[] points) { return points.Select(p => Map(p, true)).ToArray(); }

        private AnnPoint Map(AnnPoint p, bool invert)
        {
            PointF[] a = { p.ToPointF() };
            using (Matrix m = m_Matrix.Clone())
            {
                if (invert) m.Invert();
                m.TransformPoints(a);
            }
            return new AnnPoint(a[0].X, a[0].Y, p.Unit);
        }
    }
}
