// Stand-in for the Leadtools imaging toolkit: AnnContainer.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Leadtools.Annotations
{
    /// <summary>The annotations of one image: objects in logical (image pixel) coordinates, drawn through Transform.</summary>
    public class AnnContainer : IDisposable
    {
        public AnnContainer()
        {
            Objects = new AnnObjectCollection(this);
            Transform = new Matrix();
            UnitConverter = new AnnUnitConverter();
            Bounds = new AnnRectangle(0, 0, 0, 0);
        }

        public AnnObjectCollection Objects { get; private set; }
        public Matrix Transform { get; set; }
        public AnnUnitConverter UnitConverter { get; set; }
        public AnnRectangle Bounds { get; set; }
        public bool Visible { get; set; } = true;
        internal int DrawEventsDisabled { get; private set; }

        public void DisableDrawObjectEvents() { DrawEventsDisabled++; }
        public void EnableDrawObjectEvents() { if (DrawEventsDisabled > 0) DrawEventsDisabled--; }

        public void Draw(Graphics g)
        {
            if (!Visible) return;
            GraphicsState s = g.Save();
            g.MultiplyTransform(Transform);
            foreach (AnnObject o in Objects) o.DrawObject(g, UnitConverter);
            g.Restore(s);
        }

        /// <summary>The topmost object at a physical point, within buffer pixels.</summary>
        public AnnObject HitTest(AnnPoint point, int buffer)
        {
            AnnPoint l = new AnnTransformer(UnitConverter, Transform).PointToLogical(point);
            float scale = Scale;
            for (int i = Objects.Count - 1; i >= 0; i--)
                if (Objects[i].HitTestLogical(l.ToPointF(), buffer / scale)) return Objects[i];
            return null;
        }

        internal float Scale
        {
            get { float[] e = Transform.Elements; float s = (float)Math.Sqrt(e[0] * e[0] + e[1] * e[1]); return s > 0 ? s : 1; }
        }

        public void Dispose()
        {
            foreach (AnnObject o in Objects) o.Dispose();
            Objects.Clear();
        }
    }
}
