using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;

namespace PELMEDEX.Windows.Forms
{
    /// <summary>
    /// Designer component that fixes a localized control up once it is laid out: it follows the UI culture's reading order
    /// and widens labels whose translated text no longer fits (up to the right edge of their parent).
    /// </summary>
    public class LocalizationControlFixer : Component
    {
        Control _target;

        public Control Target
        {
            get { return _target; }
            set
            {
                if (_target != null) _target.HandleCreated -= OnHandleCreated;
                _target = value;
                if (_target == null) return;
                _target.HandleCreated += OnHandleCreated;
                if (_target.IsHandleCreated) Fix(_target);
            }
        }

        void OnHandleCreated(object sender, System.EventArgs e) { Fix((Control)sender); }

        static void Fix(Control control)
        {
            if (CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft) control.RightToLeft = RightToLeft.Yes;
            foreach (Control child in control.Controls)
            {
                Label label = child as Label;
                if (label != null && !label.AutoSize && label.Dock == DockStyle.None)
                {
                    int room = control.ClientSize.Width - label.Left;
                    int wanted = label.PreferredWidth;
                    if (wanted > label.Width && room > label.Width) label.Width = System.Math.Min(wanted, room);
                }
                Fix(child);
            }
        }
    }
}
