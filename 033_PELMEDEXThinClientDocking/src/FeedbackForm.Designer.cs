using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using PELMEDEX.ThinClient.Common.Win32;
// using PELMEDEX.ThinClient.Common.Win32.Defines;  (absent namespace; nothing used from it)
// using PELMEDEX.ThinClient.Common.Win32.Structures;  (absent namespace; nothing used from it)

namespace PELMEDEX.ThinClient.Docking
{
	/// <summary>
	/// Borderless, translucent window used as visual feedback during docking operations.
	/// </summary>
	public class FeedbackForm : System.Windows.Forms.Form
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

        public FeedbackForm() {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            //
            // Initialize window properties
            //
            this.BackColor = SystemColors.ActiveCaption;
            this.Dock      = DockStyle.None;

            ShowInTaskbar  = false;
            StartPosition  = FormStartPosition.Manual;
            TabStop        = false;

            Visible        = false;
        }

        /// <summary>
        /// Shows this window without activating it.
        /// </summary>
        public bool ShowNoActivate() {
            if (this.Handle != IntPtr.Zero) {
                PInvoke.ShowWindow(this.Handle, (uint)PInvoke.ShowCmdFlags.SW_SHOWNOACTIVATE);
                return true;
            }

            return false;
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
            if( disposing )
            {
                if(components != null) {
					components.Dispose();
                }
			}

			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FeedbackForm));
            this.AccessibleDescription = ((string)(resources.GetObject("$this.AccessibleDescription")));
            this.AccessibleName = ((string)(resources.GetObject("$this.AccessibleName")));
            this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
            this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
            this.Name = "FeedbackForm";
            this.Opacity = 0.45;
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
            this.Text = resources.GetString("$this.Text");

        }
		#endregion
	}
}
