// Stand-in for the Leadtools imaging toolkit: AnnObject.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;

namespace Leadtools.Annotations
{
    /// <summary>An annotation: geometry in logical (image pixel) coordinates of its container.</summary>
    [Serializable]
    public abstract class AnnObject : ICloneable, IDisposable
    {
        protected AnnObject() : this(true, true, true) { }
        /// <summary>
        /// In this stub the three flags are ignored, so Pen, Brush and Font can be set on any
        /// object; in Leadtools they declare which of these the object supports.
        /// </summary>
        protected AnnObject(bool supportsPen, bool supportsBrush, bool supportsFont) { }
        /// <summary>
        /// In this stub nothing is read from info, so an object built this way keeps its default
        /// values; in Leadtools this constructor restores the saved properties.
        /// </summary>
        protected AnnObject(SerializationInfo info, StreamingContext context) { }

        public virtual AnnPen Pen { get; set; }
        public virtual AnnBrush Brush { get; set; }
        public virtual AnnFont Font { get; set; }
        [field: NonSerialized] public AnnContainer Container { get; internal set; }

        protected abstract AnnObject Create();

        /// <summary>A new object of the same kind (from Create) with this object's values.</summary>
        public virtual object Clone()
        {
            AnnObject c = Create();
            for (Type t = GetType(); t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(c, f.GetValue(this));
            c.Container = null;
            c.CopyGeometry();
            return c;
        }

        /// <summary>Makes the geometry of a fresh clone its own.</summary>
        internal virtual void CopyGeometry() { }

        public Matrix PhysicalTransform { get { return Container != null ? Container.Transform.Clone() : new Matrix(); } }

        /// <summary>The area to repaint on screen: the physical bounds, widened by the pen.</summary>
        public Rectangle InvalidRectangle
        {
            get
            {
                RectangleF b = LogicalBounds;
                float pw = Pen != null ? Pen.Width.Value : 0;
                b.Inflate(pw + 1, pw + 1);
                PointF[] c = { b.Location, new PointF(b.Right, b.Top), new PointF(b.Right, b.Bottom), new PointF(b.Left, b.Bottom) };
                using (Matrix m = PhysicalTransform) m.TransformPoints(c);
                return Rectangle.FromLTRB((int)Math.Floor(c.Min(p => p.X)), (int)Math.Floor(c.Min(p => p.Y)), (int)Math.Ceiling(c.Max(p => p.X)) + 1, (int)Math.Ceiling(c.Max(p => p.Y)) + 1);
            }
        }

        internal abstract RectangleF LogicalBounds { get; }
        internal abstract PointF[] ControlPointsLogical { get; }
        internal abstract void MoveControlPoint(int index, PointF p);
        internal abstract void MapPoints(Matrix m);
        internal abstract void DrawObject(Graphics g, AnnUnitConverter c);
        internal virtual void DrawBegin(PointF p) { }
        internal virtual void DrawUpdate(PointF p) { }
        internal virtual bool DrawIsEmpty { get { RectangleF b = LogicalBounds; return b.Width < 2 && b.Height < 2; } }

        internal virtual bool HitTestLogical(PointF p, float tolerance)
        {
            RectangleF b = LogicalBounds;
            b.Inflate(tolerance, tolerance);
            return b.Contains(p);
        }

        public virtual void Rotate(float angle, AnnPoint center)
        {
            using (Matrix m = new Matrix()) { m.RotateAt(angle, center.ToPointF()); MapPoints(m); }
        }

        public virtual void Translate(float dx, float dy)
        {
            using (Matrix m = new Matrix()) { m.Translate(dx, dy); MapPoints(m); }
        }

        public virtual void Dispose() { }
    }
}
