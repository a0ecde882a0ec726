namespace PELMEDEX.SIPSoftStation.Desktop
{
    partial class Toast
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label _LabelImage;
        private System.Windows.Forms.Label _LabelPrompt;
        private System.Windows.Forms.LinkLabel _LinkLabel;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Toast));
            this._LabelImage = new System.Windows.Forms.Label();
            this._LabelPrompt = new System.Windows.Forms.Label();
            this._LinkLabel = new System.Windows.Forms.LinkLabel();
            this.SuspendLayout();
            //
            // _LabelImage
            //
            resources.ApplyResources(this._LabelImage, "_LabelImage");
            this._LabelImage.Name = "_LabelImage";
            //
            // _LabelPrompt
            //
            this._LabelPrompt.ForeColor = System.Drawing.Color.DodgerBlue;
            resources.ApplyResources(this._LabelPrompt, "_LabelPrompt");
            this._LabelPrompt.Name = "_LabelPrompt";
            //
            // _LinkLabel
            //
            resources.ApplyResources(this._LinkLabel, "_LinkLabel");
            this._LinkLabel.Name = "_LinkLabel";
            this._LinkLabel.TabStop = true;
            this._LinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this._LinkLabel_LinkClicked);
            //
            // Toast
            //
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this._LinkLabel);
            this.Controls.Add(this._LabelPrompt);
            this.Controls.Add(this._LabelImage);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Toast";
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
        }
    }
}
