// Stand-in for the Leadtools imaging toolkit: AnnGroupObject.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;

namespace Leadtools.Annotations
{
    [Serializable]
    public class AnnGroupObject : AnnObject
    {
        public AnnGroupObject() { Objects = new AnnObjectCollection(); }
        public AnnObjectCollection Objects { get; private set; }

        protected override AnnObject Create() { return new AnnGroupObject(); }
        internal override RectangleF LogicalBounds
        {
            get { return Objects.Count == 0 ? RectangleF.Empty : Objects.Select(o => o.LogicalBounds).Aggregate(RectangleF.Union); }
        }
        internal override PointF[] ControlPointsLogical { get { return new PointF[0]; } }
        internal override void MoveControlPoint(int i, PointF p) { }
        internal override void MapPoints(Matrix m) { foreach (AnnObject o in Objects) o.MapPoints(m); }
        internal override void DrawObject(Graphics g, AnnUnitConverter c) { foreach (AnnObject o in Objects) o.DrawObject(g, c); }
    }
}
