// Stand-in for the Leadtools imaging toolkit: AnnPolylineObject.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;

namespace Leadtools.Annotations
{
    /// <summary>An open line through its points (drawn freehand).</summary>
    [Serializable]
    public class AnnPolylineObject : AnnObject
    {
        public AnnPolylineObject() { Points = new List<PointF>(); }
        public List<PointF> Points { get; private set; }

        protected override AnnObject Create() { return new AnnPolylineObject(); }
        internal override void CopyGeometry() { Points = new List<PointF>(Points); }
        internal override RectangleF LogicalBounds
        {
            get { return Points.Count == 0 ? RectangleF.Empty : RectangleF.FromLTRB(Points.Min(p => p.X), Points.Min(p => p.Y), Points.Max(p => p.X), Points.Max(p => p.Y)); }
        }
        internal override PointF[] ControlPointsLogical { get { return Points.ToArray(); } }
        internal override void MoveControlPoint(int i, PointF p) { Points[i] = p; }
        internal override void MapPoints(Matrix m) { PointF[] a = Points.ToArray(); m.TransformPoints(a); Points = a.ToList(); }
        internal override void DrawBegin(PointF p) { Points.Clear(); Points.Add(p); }
        internal override void DrawUpdate(PointF p) { Points.Add(p); }
        internal override bool HitTestLogical(PointF p, float tol)
        {
            for (int i = 1; i < Points.Count; i++)
                if (NearSegment(p, Points[i - 1], Points[i], tol + (Pen != null ? Pen.Width.Value : 1))) return true;
            return false;
        }
        internal override void DrawObject(Graphics g, AnnUnitConverter c)
        {
            if (Pen != null && Points.Count > 1) using (Pen p = Pen.Create(c)) g.DrawLines(p, Points.ToArray());
        }

        internal static bool NearSegment(PointF p, PointF a, PointF b, float tol)
        {
            float dx = b.X - a.X, dy = b.Y - a.Y, len = dx * dx + dy * dy;
            float t = len == 0 ? 0 : Math.Max(0, Math.Min(1, ((p.X - a.X) * dx + (p.Y - a.Y) * dy) / len));
            float x = a.X + t * dx - p.X, y = a.Y + t * dy - p.Y;
            return x * x + y * y <= tol * tol;
        }
    }
}
