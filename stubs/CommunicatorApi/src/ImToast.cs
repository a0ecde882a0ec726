// Stand-in for a toast (pop-up notice) of the IM client: a small window of the IM client's toast window class in the
// bottom right corner of the screen, titled as the IM client titles it (e.g. "Incoming call").
using System.Drawing;
using System.Windows.Forms;

namespace Interop.CommunicatorAPI
{
    public class ImToast : Form
    {
        /// <summary>The window class of the IM client's toasts.</summary>
        public const string WindowClass = "MSBLPopupCommunicatorWClass";

        internal ImToast(string title, string text)
        {
            Text = title;
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            ShowInTaskbar = false;
            TopMost = true;
            StartPosition = FormStartPosition.Manual;
            Size = new Size(250, 90);
            Rectangle area = Screen.PrimaryScreen.WorkingArea;
            Location = new Point(area.Right - Width - 8, area.Bottom - Height - 8);
            Controls.Add(new Label { Text = text, Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter });
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.ClassName = WindowClass;
                return cp;
            }
        }
    }
}
