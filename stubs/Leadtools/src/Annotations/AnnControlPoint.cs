// Stand-in for the Leadtools imaging toolkit: AnnControlPoint.
using System;
using System.Drawing;

namespace Leadtools.Annotations
{
    public abstract class AnnControlPoint
    {
        public AnnPen Pen { get; set; }
        public AnnBrush Brush { get; set; }
        public AnnSize Size { get; set; } = new AnnSize(8, 8, AnnUnit.Pixel);

        /// <summary>Whether a physical test point is on the control point drawn at a physical location.</summary>
        public virtual bool HitTest(AnnPoint testPoint, AnnPoint location, AnnUnitConverter converter, int buffer)
        {
            return Math.Abs(testPoint.X - location.X) <= Size.Width / 2 + buffer && Math.Abs(testPoint.Y - location.Y) <= Size.Height / 2 + buffer;
        }

        internal abstract void Draw(Graphics g, PointF location);
    }
}
