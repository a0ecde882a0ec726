// Stand-in for the Leadtools imaging toolkit: AnnPoint.
using System.Drawing;

namespace Leadtools.Annotations
{
    public class AnnPoint
    {
        public AnnPoint(float x, float y, AnnUnit unit) { X = x; Y = y; Unit = unit; }
        public AnnPoint(float x, float y) : this(x, y, AnnUnit.Pixel) { }
        public AnnPoint(PointF p) : this(p.X, p.Y, AnnUnit.Pixel) { }
        public float X { get; set; }
        public float Y { get; set; }
        public AnnUnit Unit { get; set; }
        public PointF ToPointF() { return new PointF(X, Y); }
    }
}
