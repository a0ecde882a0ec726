using System.Drawing;
using System.Windows.Forms;

namespace PELMEDEX.Client.Common.UI
{
    /// <summary>A panel laid over a control while it loads: a progress image and text in the middle.</summary>
    public class LoadingVeil : Panel
    {
        private readonly Label _label = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter, ImageAlign = ContentAlignment.TopCenter };
        public LoadingVeil() { Controls.Add(_label); }
        public string ProgressText { get { return _label.Text; } set { _label.Text = value; } }
        public Image ProgressImage { get { return _label.Image; } set { _label.Image = value; } }
        /// <summary>Covers the given control and brings the veil to the front.</summary>
        public void ShowForControl(Control control)
        {
            if (Parent != control) control.Controls.Add(this);
            Bounds = control.ClientRectangle; BringToFront(); Visible = true;
        }
    }
}
