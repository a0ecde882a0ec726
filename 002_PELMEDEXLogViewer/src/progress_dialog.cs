/*
 * Shows a message label above a marquee progress bar in a fixed-size, topmost dialog with no
 * control box or taskbar entry.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PELMEDEX.LogViewer
{
    public class progress_dialog : System.Windows.Forms.Form
    {
        #region comp_init
        private IContainer components;
        /// <summary>
        /// Both controls are public so callers can change the message or the bar; the Marquee style
        /// animates without any Value being set.
        /// </summary>
        public System.Windows.Forms.ProgressBar progressBar1;
        public System.Windows.Forms.Label labelMessage;
     
        public progress_dialog()
        {
            InitializeComponent();
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.labelMessage = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // progressBar1
            // 
            this.progressBar1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.progressBar1.Location = new System.Drawing.Point(12, 45);
            this.progressBar1.MarqueeAnimationSpeed = 50;
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(404, 20);
            this.progressBar1.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.progressBar1.TabIndex = 0;
            // 
            // labelMessage
            // 
            this.labelMessage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.labelMessage.Location = new System.Drawing.Point(12, 9);
            this.labelMessage.Name = "labelMessage";
            this.labelMessage.Size = new System.Drawing.Size(404, 18);
            this.labelMessage.TabIndex = 1;
            this.labelMessage.Text = "Opening log and reading index file.";
            // 
            // progress_dialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(428, 77);
            this.ControlBox = false;
            this.Controls.Add(this.labelMessage);
            this.Controls.Add(this.progressBar1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "progress_dialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "PELMEDEX Log Viewer";
            this.TopMost = true;
            this.ResumeLayout(false);
        }
        #endregion
    }
}
