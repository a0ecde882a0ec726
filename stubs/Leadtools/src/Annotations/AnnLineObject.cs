// Stand-in for the Leadtools imaging toolkit: AnnLineObject.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Leadtools.Annotations
{
    [Serializable]
    public class AnnLineObject : AnnObject
    {
        public AnnLineObject() { StartPoint = new AnnPoint(0, 0); EndPoint = new AnnPoint(0, 0); }
        public AnnPoint StartPoint { get; set; }
        public AnnPoint EndPoint { get; set; }

        protected override AnnObject Create() { return new AnnLineObject(); }
        internal override void CopyGeometry() { StartPoint = new AnnPoint(StartPoint.X, StartPoint.Y); EndPoint = new AnnPoint(EndPoint.X, EndPoint.Y); }
        internal override RectangleF LogicalBounds
        {
            get { return RectangleF.FromLTRB(Math.Min(StartPoint.X, EndPoint.X), Math.Min(StartPoint.Y, EndPoint.Y), Math.Max(StartPoint.X, EndPoint.X), Math.Max(StartPoint.Y, EndPoint.Y)); }
        }
        internal override PointF[] ControlPointsLogical { get { return new[] { StartPoint.ToPointF(), EndPoint.ToPointF() }; } }
        internal override void MoveControlPoint(int i, PointF p) { if (i == 0) StartPoint = new AnnPoint(p); else EndPoint = new AnnPoint(p); }
        internal override void MapPoints(Matrix m)
        {
            PointF[] a = ControlPointsLogical;
            m.TransformPoints(a);
            StartPoint = new AnnPoint(a[0]); EndPoint = new AnnPoint(a[1]);
        }
        internal override void DrawBegin(PointF p) { StartPoint = new AnnPoint(p); EndPoint = new AnnPoint(p); }
        internal override void DrawUpdate(PointF p) { EndPoint = new AnnPoint(p); }
        internal override bool HitTestLogical(PointF p, float tol) { return AnnPolylineObject.NearSegment(p, StartPoint.ToPointF(), EndPoint.ToPointF(), tol + (Pen != null ? Pen.Width.Value : 1)); }
        internal override void DrawObject(Graphics g, AnnUnitConverter c)
        {
            if (Pen != null) using (Pen p = Pen.Create(c)) g.DrawLine(p, StartPoint.ToPointF(), EndPoint.ToPointF());
        }
    }
}
