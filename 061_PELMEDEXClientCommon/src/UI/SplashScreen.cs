using System;
using System.Drawing;
using System.Windows.Forms;

namespace PELMEDEX.Client.Common.UI
{
    /// <summary>
    /// The start-up splash window: one at a time, on the thread that displays it (that thread's dialogs and message
    /// loops keep it painted). Suppress hides it while a dialog is up, Display shows it again, Fade and Kill end it.
    /// </summary>
    public static class SplashScreen
    {
        private static Form s_Form;
        private static Label s_Label;

        /// <summary>The splash window while it exists, else null (a dialog's owner).</summary>
        public static Form Form { get { return s_Form != null && !s_Form.IsDisposed ? s_Form : null; } }

        /// <summary>Shows the splash with <paramref name="text"/>, centred on <paramref name="owner"/> or on the screen.</summary>
        public static void Display(Form owner, string text)
        {
            if (Form == null)
            {
                s_Form = new Form { FormBorderStyle = FormBorderStyle.None, ShowInTaskbar = false, TopMost = true, Size = new Size(360, 120), BackColor = SystemColors.Window };
                s_Label = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter, Font = new Font(SystemFonts.DefaultFont.FontFamily, 14f) };
                s_Form.Controls.Add(s_Label);
            }
            s_Form.StartPosition = owner == null ? FormStartPosition.CenterScreen : FormStartPosition.CenterParent;
            s_Label.Text = text ?? string.Empty;
            s_Form.Opacity = 1.0;
            s_Form.Show(owner);
            s_Form.Refresh();
        }

        /// <summary>Hides the splash (for a dialog); Display shows it again.</summary>
        public static void Suppress()
        {
            if (Form != null) s_Form.Hide();
        }

        /// <summary>Fades the splash out and closes it.</summary>
        public static void Fade()
        {
            Form form = Form;
            if (form == null) return;
            s_Form = null;
            Timer timer = new Timer { Interval = 40 };
            timer.Tick += delegate
            {
                if (form.Opacity > 0.1) { form.Opacity -= 0.1; return; }
                timer.Dispose();
                form.Dispose();
            };
            timer.Start();
        }

        /// <summary>Closes the splash at once.</summary>
        public static void Kill()
        {
            Form form = Form;
            s_Form = null;
            if (form != null) form.Dispose();
        }
    }
}
