// Stand-in for the Leadtools imaging toolkit: AnnDesigner.
using System.Drawing;
using System.Windows.Forms;

namespace Leadtools.Annotations
{
    /// <summary>Mouse handling over an owner control for the objects of a container.</summary>
    public abstract class AnnDesigner
    {
        public Control Owner { get; set; }
        public bool ClipCursor { get; set; }
        public AnnContainer Container { get; set; }

        public virtual bool MouseDown(MouseEventArgs e) { return false; }
        public virtual bool MouseMove(MouseEventArgs e) { return false; }
        public virtual bool MouseUp(MouseEventArgs e) { return false; }

        internal PointF ToLogical(Point p) { return new AnnTransformer(Container.UnitConverter, Container.Transform).PointToLogical(new AnnPoint(p.X, p.Y)).ToPointF(); }
        internal void Refresh() { if (Owner != null) Owner.Invalidate(); }
    }
}
