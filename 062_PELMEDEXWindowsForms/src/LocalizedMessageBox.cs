/*
 * Message box wrappers that add right-to-left reading and right alignment whenever the current UI
 * culture reads right to left. Each overload fills in what it lacks (an empty caption, the OK
 * button, no icon, the first button as default). Every call ends in one of the three overloads
 * that call MessageBox.Show with Options.
 */
using System.Globalization;
using System.Windows.Forms;

namespace PELMEDEX.Windows.Forms
{
    /// <summary>A message box that follows the current UI culture's reading order.</summary>
    public static class LocalizedMessageBox
    {
        static MessageBoxOptions Options
        {
            // Zero means no options, so left-to-right cultures get the standard box. The culture
            // is read on every call, so a change of CurrentUICulture takes effect at the next
            // Show.
            get { return CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign : 0; }
        }

        public static DialogResult Show(string text)
        {
            return Show(text, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.None);
        }

        public static DialogResult Show(string text, string caption)
        {
            return Show(text, caption, MessageBoxButtons.OK, MessageBoxIcon.None);
        }

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons)
        {
            return Show(text, caption, buttons, MessageBoxIcon.None);
        }

        public static DialogResult Show(IWin32Window owner, string text)
        {
            return Show(owner, text, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.None);
        }

        public static DialogResult Show(IWin32Window owner, string text, string caption)
        {
            return Show(owner, text, caption, MessageBoxButtons.OK, MessageBoxIcon.None);
        }

        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons)
        {
            return Show(owner, text, caption, buttons, MessageBoxIcon.None);
        }

        /// <summary>
        /// The only overload that lets the caller choose the default button while keeping an owner.
        /// </summary>
        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
        {
            return MessageBox.Show(owner, text, caption, buttons, icon, defaultButton, Options);
        }

        /// <summary>
        /// Passes a null owner to the overload above, so this box has no owner window.
        /// </summary>
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
        {
            return Show(null, text, caption, buttons, icon, defaultButton);
        }

        /// <summary>
        /// Calls MessageBox.Show without an owner and fixes the default button to the first one.
        /// </summary>
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(text, caption, buttons, icon, MessageBoxDefaultButton.Button1, Options);
        }

        /// <summary>
        /// Same as the overload above, but shown with an owner window.
        /// </summary>
        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(owner, text, caption, buttons, icon, MessageBoxDefaultButton.Button1, Options);
        }
    }
}
