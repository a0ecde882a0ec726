// Stand-in for the Leadtools imaging toolkit: AnnDrawDesigner.
using System.Windows.Forms;

namespace Leadtools.Annotations
{
    /// <summary>Draws a new object, a copy of ObjectTemplate, with the left button; it joins the container on release unless empty.</summary>
    public abstract class AnnDrawDesigner : AnnDesigner
    {
        private AnnObject m_Drawing;
        public AnnObject ObjectTemplate { get; set; }

        public override bool MouseDown(MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left || ObjectTemplate == null || Container == null) return false;
            m_Drawing = (AnnObject)ObjectTemplate.Clone();
            m_Drawing.DrawBegin(ToLogical(e.Location));
            Container.Objects.Add(m_Drawing);
            if (Owner != null) Owner.Capture = true;
            Refresh();
            return true;
        }

        public override bool MouseMove(MouseEventArgs e)
        {
            if (m_Drawing == null) return false;
            m_Drawing.DrawUpdate(ToLogical(e.Location));
            Refresh();
            return true;
        }

        public override bool MouseUp(MouseEventArgs e)
        {
            if (m_Drawing == null) return false;
            if (m_Drawing.DrawIsEmpty) Container.Objects.Remove(m_Drawing);
            m_Drawing = null;
            if (Owner != null) Owner.Capture = false;
            Refresh();
            return true;
        }
    }
}
