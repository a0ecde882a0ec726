namespace PELMEDEX.LogViewer
{
    partial class global_time_range_dialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOk = new System.Windows.Forms.Button();
            this.trackBar = new double_trackbar();
            this.labelTotalStart = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.labelTotalStop = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.labelViewableStop = new System.Windows.Forms.Label();
            this.labelViewableStart = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(516, 151);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(96, 27);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = "&Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // buttonOk
            // 
            this.buttonOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOk.Location = new System.Drawing.Point(414, 151);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(96, 27);
            this.buttonOk.TabIndex = 1;
            this.buttonOk.Text = "&OK";
            this.buttonOk.UseVisualStyleBackColor = true;
            // 
            // trackBar
            // 
            this.trackBar.Location = new System.Drawing.Point(42, 64);
            this.trackBar.Name = "trackBar";
            this.trackBar.Size = new System.Drawing.Size(541, 24);
            this.trackBar.TabIndex = 0;
            // 
            // labelTotalStart
            // 
            this.labelTotalStart.AutoSize = true;
            this.labelTotalStart.Location = new System.Drawing.Point(12, 37);
            this.labelTotalStart.Name = "labelTotalStart";
            this.labelTotalStart.Size = new System.Drawing.Size(106, 13);
            this.labelTotalStart.TabIndex = 3;
            this.labelTotalStart.Text = "00:00:00.000000000";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(279, 26);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(66, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "Total Range";
            // 
            // labelTotalStop
            // 
            this.labelTotalStop.AutoSize = true;
            this.labelTotalStop.Location = new System.Drawing.Point(506, 37);
            this.labelTotalStop.Name = "labelTotalStop";
            this.labelTotalStop.Size = new System.Drawing.Size(106, 13);
            this.labelTotalStop.TabIndex = 5;
            this.labelTotalStop.Text = "00:00:00.000000000";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(270, 124);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(85, 13);
            this.label5.TabIndex = 6;
            this.label5.Text = "Viewable Range";
            // 
            // labelViewableStop
            // 
            this.labelViewableStop.AutoSize = true;
            this.labelViewableStop.Location = new System.Drawing.Point(506, 103);
            this.labelViewableStop.Name = "labelViewableStop";
            this.labelViewableStop.Size = new System.Drawing.Size(106, 13);
            this.labelViewableStop.TabIndex = 8;
            this.labelViewableStop.Text = "00:00:00.000000000";
            // 
            // labelViewableStart
            // 
            this.labelViewableStart.AutoSize = true;
            this.labelViewableStart.Location = new System.Drawing.Point(12, 103);
            this.labelViewableStart.Name = "labelViewableStart";
            this.labelViewableStart.Size = new System.Drawing.Size(106, 13);
            this.labelViewableStart.TabIndex = 7;
            this.labelViewableStart.Text = "00:00:00.000000000";
            // 
            // global_time_range_dialog
            // 
            this.AcceptButton = this.buttonOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(624, 190);
            this.Controls.Add(this.labelViewableStop);
            this.Controls.Add(this.labelViewableStart);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.labelTotalStop);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.labelTotalStart);
            this.Controls.Add(this.trackBar);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Name = "global_time_range_dialog";
            this.Text = "Global Time Range Filter";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOk;
        private double_trackbar trackBar;
        private System.Windows.Forms.Label labelTotalStart;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label labelTotalStop;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label labelViewableStop;
        private System.Windows.Forms.Label labelViewableStart;
    }
}
