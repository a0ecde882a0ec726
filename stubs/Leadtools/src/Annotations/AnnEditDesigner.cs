// Stand-in for the Leadtools imaging toolkit: AnnEditDesigner.
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

namespace Leadtools.Annotations
{
    /// <summary>Edits EditObject: shows its control points, drags a point to reshape it or the object to move it.</summary>
    public abstract class AnnEditDesigner : AnnDesigner
    {
        private AnnObject m_Object;
        private int m_Drag = -2;
        private PointF m_Last;

        public Collection<AnnControlPoint> ControlPoints { get; private set; } = new Collection<AnnControlPoint>();
        public int HitTestBuffer { get; set; }
        public int ControlPointsHitTestBuffer { get; set; }
        /// <summary>
        /// In this stub Rotate is never read, so no rotation handle is shown and a drag only moves
        /// the object or one of its control points; in Leadtools, setting it lets the designer
        /// rotate the object.
        /// </summary>
        public bool Rotate { get; set; }

        public AnnObject EditObject
        {
            get { return m_Object; }
            set
            {
                m_Object = value;
                ControlPoints.Clear();
                if (value != null) foreach (PointF p in value.ControlPointsLogical) ControlPoints.Add(new AnnRectangleControlPoint { Pen = new AnnPen(Color.Black, new AnnLength(1, AnnUnit.Pixel)), Brush = new AnnSolidBrush(Color.White) });
            }
        }

        public AnnPoint[] ControlPointsLocation { get { return m_Object == null ? null : m_Object.ControlPointsLogical.Select(p => new AnnPoint(p)).ToArray(); } }

        public void Start() { if (Owner != null) { Owner.Paint += OnOwnerPaint; Refresh(); } }
        public void End() { if (Owner != null) { Owner.Paint -= OnOwnerPaint; Refresh(); } m_Drag = -2; }

        private PointF[] PhysicalPoints()
        {
            PointF[] a = m_Object.ControlPointsLogical;
            using (Matrix m = m_Object.PhysicalTransform) if (a.Length > 0) m.TransformPoints(a);
            return a;
        }

        private void OnOwnerPaint(object sender, PaintEventArgs e)
        {
            if (m_Object == null) return;
            PointF[] a = PhysicalPoints();
            for (int i = 0; i < a.Length && i < ControlPoints.Count; i++) if (ControlPoints[i] != null) ControlPoints[i].Draw(e.Graphics, a[i]);
        }

        public override bool MouseDown(MouseEventArgs e)
        {
            if (m_Object == null || Container == null || e.Button != MouseButtons.Left) return false;
            PointF[] a = PhysicalPoints();
            AnnPoint t = new AnnPoint(e.X, e.Y);
            m_Drag = -2;
            for (int i = 0; i < a.Length && i < ControlPoints.Count; i++)
                if (ControlPoints[i] != null && ControlPoints[i].HitTest(t, new AnnPoint(a[i]), Container.UnitConverter, ControlPointsHitTestBuffer)) { m_Drag = i; break; }
            m_Last = ToLogical(e.Location);
            if (m_Drag < 0 && m_Object.HitTestLogical(m_Last, HitTestBuffer / Container.Scale)) m_Drag = -1;
            return m_Drag != -2;
        }

        public override bool MouseMove(MouseEventArgs e)
        {
            if (m_Drag == -2) return false;
            PointF p = ToLogical(e.Location);
            if (m_Drag >= 0) m_Object.MoveControlPoint(m_Drag, p); else m_Object.Translate(p.X - m_Last.X, p.Y - m_Last.Y);
            m_Last = p;
            Refresh();
            return true;
        }

        public override bool MouseUp(MouseEventArgs e)
        {
            if (m_Drag == -2) return false;
            m_Drag = -2;
            Refresh();
            return true;
        }
    }
}
