// Stand-in for the Leadtools imaging toolkit: AnnRectangleObject.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;

namespace Leadtools.Annotations
{
    [Serializable]
    public class AnnRectangleObject : AnnObject
    {
        private PointF m_Anchor;
        public AnnRectangleObject() { Bounds = new AnnRectangle(0, 0, 0, 0); }
        protected AnnRectangleObject(bool pen, bool brush, bool font) : base(pen, brush, font) { Bounds = new AnnRectangle(0, 0, 0, 0); }
        /// <summary>
        /// This stub ignores the serialization info, so a deserialized rectangle starts with empty
        /// bounds; the Leadtools class restores the saved state, including its bounds, from that
        /// info.
        /// </summary>
        protected AnnRectangleObject(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { Bounds = new AnnRectangle(0, 0, 0, 0); }

        public AnnRectangle Bounds { get; set; }

        protected override AnnObject Create() { return new AnnRectangleObject(); }
        internal override void CopyGeometry() { Bounds = new AnnRectangle(Bounds.X, Bounds.Y, Bounds.Width, Bounds.Height, Bounds.Unit); }
        internal override RectangleF LogicalBounds { get { return Bounds.ToRectangleF(); } }

        internal override PointF[] ControlPointsLogical
        {
            get
            {
                RectangleF r = LogicalBounds;
                float cx = r.Left + r.Width / 2, cy = r.Top + r.Height / 2;
                return new[] { new PointF(r.Left, r.Top), new PointF(cx, r.Top), new PointF(r.Right, r.Top), new PointF(r.Right, cy),
                    new PointF(r.Right, r.Bottom), new PointF(cx, r.Bottom), new PointF(r.Left, r.Bottom), new PointF(r.Left, cy) };
            }
        }

        internal override void MoveControlPoint(int i, PointF p)
        {
            RectangleF r = LogicalBounds;
            float l = r.Left, t = r.Top, rt = r.Right, b = r.Bottom;
            if (i == 0 || i == 6 || i == 7) l = p.X;
            if (i == 2 || i == 3 || i == 4) rt = p.X;
            if (i == 0 || i == 1 || i == 2) t = p.Y;
            if (i == 4 || i == 5 || i == 6) b = p.Y;
            SetBounds(l, t, rt, b);
        }

        private void SetBounds(float l, float t, float r, float b)
        {
            Bounds = new AnnRectangle(Math.Min(l, r), Math.Min(t, b), Math.Abs(r - l), Math.Abs(b - t), AnnUnit.Pixel);
        }

        internal override void MapPoints(Matrix m)
        {
            RectangleF r = LogicalBounds;
            PointF[] c = { r.Location, new PointF(r.Right, r.Bottom) };
            m.TransformPoints(c);
            SetBounds(c[0].X, c[0].Y, c[1].X, c[1].Y);
        }

        internal override void DrawBegin(PointF p) { m_Anchor = p; SetBounds(p.X, p.Y, p.X, p.Y); }
        internal override void DrawUpdate(PointF p) { SetBounds(m_Anchor.X, m_Anchor.Y, p.X, p.Y); }

        internal override void DrawObject(Graphics g, AnnUnitConverter c)
        {
            RectangleF r = LogicalBounds;
            if (Brush != null) using (Brush b = Brush.Create()) g.FillRectangle(b, r);
            if (Pen != null) using (Pen p = Pen.Create(c)) g.DrawRectangle(p, r.X, r.Y, r.Width, r.Height);
        }
    }
}
