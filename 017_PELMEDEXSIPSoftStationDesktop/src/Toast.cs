using System;
using System.IO;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.ComponentModel;
using System.Runtime.InteropServices;
using PELMEDEX.Interop.Windows;

namespace PELMEDEX.SIPSoftStation.Desktop
{
    /// <summary>
    /// Provides a toast style notification window that briefly fades open and quickly fades shut automatically.
    /// </summary>
    public partial class Toast : System.Windows.Forms.Form
    {
        /// <summary>
        /// AnimateWindow flag that hides the window instead of showing it; used only when closing.
        /// </summary>
        private const uint AW_HIDE = 0x00010000;
        /// <summary>
        /// AnimateWindow flag for a fade effect; on its own it makes the window appear.
        /// </summary>
        private const uint AW_BLEND = 0x00080000;

        /// <summary>
        /// Defaults to Information, the first enum member, when never set, so a toast always gets
        /// an icon unless the enum grows.
        /// </summary>
        private NotificationClass _NotificationType;
        /// <summary>
        /// Null means no command link: OnLoad hides the link label and a click runs nothing.
        /// </summary>
        private ToastCommand _Command;

        /// <summary>
        /// Gets or sets the toast notification command.
        /// </summary>
        public ToastCommand Command
        {
            get
            {
                return _Command;
            }
            set
            {
                _Command = value;
            }
        }

        /// <summary>
        /// Gets/sets the text in the message window.
        /// </summary>
        [Category("Appearance")]
        [Description("Gets/sets the text displayed in the message window")]
        public string MessageText
        {
            get
            {
                return _LabelPrompt.Text;
            }
            set
            {
                _LabelPrompt.Text = value;
            }
        }

        /// <summary>
        /// Gets or sets the prompt notification type: information, warning, error.
        /// </summary>
        [Category("Behavior")]
        [Description("Gets or sets the class of notification") ]
        public NotificationClass NotificationType
        {
            get
            {
                return _NotificationType;
            }
            set
            {
                _NotificationType = value;
            }
        }

        /// <summary>
        /// Instantiates the Toast.
        /// </summary>
        public Toast()
        {
            InitializeComponent();
            _Command = null;
        }

        /// <summary>
        /// Loads the Toast form.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected override void OnLoad(EventArgs e)
        {
            // determine which icon we need to display
            Stream stream = null;

            // Only the three known notification classes map to an icon; any other value leaves
            // stream null and the image label empty.
            switch (_NotificationType)
            {
                case NotificationClass.Error:
                    stream
                        = Assembly.GetExecutingAssembly().GetManifestResourceStream("PELMEDEX.SIPSoftStation.Desktop.error_48x48.png");
                    break;
                case NotificationClass.Information:
                    stream
                        = Assembly.GetExecutingAssembly().GetManifestResourceStream("PELMEDEX.SIPSoftStation.Desktop.information2_48x48.png");
                    break;
                case NotificationClass.Warning:
                    stream
                        = Assembly.GetExecutingAssembly().GetManifestResourceStream("PELMEDEX.SIPSoftStation.Desktop.warning_48x48.png");
                    break;
            }

            // load the icon
            if (stream != null)
            {
                // The stream is not disposed here because Image.FromStream needs its stream kept
                // open for the life of the image.
                this._LabelImage.Image = Image.FromStream(stream);
            }

            //
            // Sets the command link.
            //
            if (_Command != null)
            {
                // The command must be set before the form is shown; OnLoad reads it only once, so
                // later changes do not update the link text.
                _LinkLabel.Text = _Command.CommandText;
            }
            else
            {
                _LinkLabel.Visible = false;
            }

            //
            // Load the base form.
            //
            base.OnLoad(e);

            //
            // Animate the appearance of the window.
            //
            // Place the window at the bottom corner of the screen.
            APPBARDATA appBarData = new APPBARDATA();
            // SHAppBarMessage requires cbSize to hold the structure size, or the call does not
            // fill in the taskbar rectangle.
            appBarData.cbSize = (uint)Marshal.SizeOf(typeof (APPBARDATA));

            // Determine the SHAppBarMessage.
            Win32.SHAppBarMessage((uint) ABMsg.ABM_GETTASKBARPOS, ref appBarData);

            // Determine where to place the window based upon the taskbar's edges.
            this.Location = DetermineLocation(appBarData);

            // Runs after base.OnLoad and after Location is set, so the fade-in happens at the
            // final position. The form's handle must already exist here.
            Win32.AnimateWindow(this.Handle, 1000, AW_BLEND);
        }

        /// <summary>
        /// Gets the location that the Toast should take.
        /// </summary>
        /// <param name="appBarData">The known application bar data.</param>
        /// <returns>The point describing the x and y display of where the toast should travel.</returns>
        private System.Drawing.Point DetermineLocation(APPBARDATA appBarData)
        {
            // Default X for a left to right form.
            Rectangle workArea = Screen.PrimaryScreen.WorkingArea;
            int x = workArea.Right - (this.Width + 8); 
                // The - 8 is to account for the title bar realestate.

            if (this.RightToLeft == System.Windows.Forms.RightToLeft.Yes)
            {
                // With a right-to-left layout the toast sits at the left edge of the working
                // area instead of the right.
                x = workArea.Left + 8; // The 8 is for the title bar width.
            }

            // Return the point based upon x and the y of the base.
            return new Point(x, workArea.Bottom - this.Height);
        }        

        /// <summary>
        /// Closes the Toast form.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // The fade-out runs even when a handler has set e.Cancel, because Cancel is not
            // checked after the base call.
            base.OnClosing(e);

            //
            // Animate the closing of the window.
            //
            Win32.AnimateWindow
            (this.Handle,                                       //Handle.
                1000,                                           //Time.
                AW_BLEND |                                      // Fade the window out.
                AW_HIDE                                         // Hide the window.
            );	
        }

        /// <summary>
        /// Occurs when the command link is clicked.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event data.</param>
        private void _LinkLabel_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            // Close runs first so the toast fades out before the command executes; Close blocks
            // for about 1000 ms while AnimateWindow runs.
            Close();
            if (_Command != null)
            {
                Command.Execute();
            }
        }
    }
}
