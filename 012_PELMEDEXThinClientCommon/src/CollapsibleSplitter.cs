using System;
using System.Drawing;
using System.Windows.Forms;

namespace PELMEDEX.ThinClient.Common
{
    /// <summary>A splitter that hides or shows ControlToHide when toggled; raises CollapsedChanged.</summary>
    public class CollapsibleSplitter : Splitter
    {
        private int _width;
        public Control ControlToHide { get; set; }
        public bool ExpandParentForm { get; set; }
        public VisualStyles VisualStyle { get; set; }
        public Border3DStyle BorderStyle3D { get; set; }
        public bool IsCollapsed { get { return ControlToHide != null && !ControlToHide.Visible; } }
        public event EventHandler CollapsedChanged;

        /// <summary>Collapses an expanded splitter or expands a collapsed one; with ExpandParentForm the form grows or shrinks by the hidden width.</summary>
        public void ToggleState()
        {
            if (ControlToHide == null) return;
            bool collapse = ControlToHide.Visible;
            Form form = ExpandParentForm ? FindForm() : null;
            if (collapse) _width = ControlToHide.Width;
            ControlToHide.Visible = !collapse;
            if (form != null && form.WindowState == FormWindowState.Normal) form.Width += collapse ? -_width : _width;
            EventHandler h = CollapsedChanged;
            if (h != null) h(this, EventArgs.Empty);
        }

        protected override void OnDoubleClick(EventArgs e) { base.OnDoubleClick(e); ToggleState(); }
    }
}
