using System.ComponentModel;
using System.Drawing;

namespace PELMEDEX.ThinClient.QueueStats
{
    partial class QueueIntervalStats
    {
        private System.ComponentModel.IContainer components;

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

        #region Component Designer generated code

        /// <summary>
        /// This method is required for Windows Forms designer support, but can be modified using the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.Resources.ResourceManager(typeof(QueueIntervalStats));
            this._panelTop = new System.Windows.Forms.Panel();
            this.Caption = new PELMEDEX.ThinClient.QueueStats.DoubleStatItem();
            this.AverageTalkTime = new PELMEDEX.ThinClient.QueueStats.DoubleStatItem();
            this.LongestTalkTime = new PELMEDEX.ThinClient.QueueStats.DoubleStatItem();
            this.IntcReceived = new PELMEDEX.ThinClient.QueueStats.DoubleStatItem();
            this.IntcCompleted = new PELMEDEX.ThinClient.QueueStats.DoubleStatItem();
            this.IntcAnswered = new PELMEDEX.ThinClient.QueueStats.DoubleStatItem();
            this._panelSpacerLeft = new System.Windows.Forms.Panel();
            this._panelSpacerRight = new System.Windows.Forms.Panel();
            this._panelTop.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelTop
            // 
            this._panelTop.AccessibleDescription = ((string)(resources.GetString("_panelTop.AccessibleDescription")));
            this._panelTop.AccessibleName = ((string)(resources.GetString("_panelTop.AccessibleName")));
            this._panelTop.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_panelTop.Anchor")));
            this._panelTop.AutoScroll = ((bool)(resources.GetObject("_panelTop.AutoScroll")));
            this._panelTop.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("_panelTop.AutoScrollMargin")));
            this._panelTop.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("_panelTop.AutoScrollMinSize")));
            this._panelTop.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this._panelTop.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_panelTop.BackgroundImage")));
            this._panelTop.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._panelTop.Controls.Add(this.Caption);
            this._panelTop.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_panelTop.Dock")));
            this._panelTop.Enabled = ((bool)(resources.GetObject("_panelTop.Enabled")));
            this._panelTop.Font = ((System.Drawing.Font)(resources.GetObject("_panelTop.Font")));
            this._panelTop.ForeColor = System.Drawing.SystemColors.ControlText;
            this._panelTop.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_panelTop.ImeMode")));
            this._panelTop.Location = ((System.Drawing.Point)(resources.GetObject("_panelTop.Location")));
            this._panelTop.Name = "_panelTop";
            this._panelTop.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_panelTop.RightToLeft")));
            this._panelTop.Size = ((System.Drawing.Size)(resources.GetObject("_panelTop.Size")));
            this._panelTop.TabIndex = ((int)(resources.GetObject("_panelTop.TabIndex")));
            this._panelTop.Text = resources.GetString("_panelTop.Text");
            this._panelTop.Visible = ((bool)(resources.GetObject("_panelTop.Visible")));
            // 
            // Caption
            // 
            this.Caption.AccessibleDescription = ((string)(resources.GetString("Caption.AccessibleDescription")));
            this.Caption.AccessibleName = ((string)(resources.GetString("Caption.AccessibleName")));
            this.Caption.AgentValue = ((string)(resources.GetString("Caption.AgentValue")));
            this.Caption.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("Caption.Anchor")));
            this.Caption.AutoScroll = ((bool)(resources.GetObject("Caption.AutoScroll")));
            this.Caption.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("Caption.AutoScrollMargin")));
            this.Caption.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("Caption.AutoScrollMinSize")));
            this.Caption.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("Caption.BackgroundImage")));
            this.Caption.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("Caption.Dock")));
            this.Caption.Enabled = ((bool)(resources.GetObject("Caption.Enabled")));
            this.Caption.Font = ((System.Drawing.Font)(resources.GetObject("Caption.Font")));
            this.Caption.HighlightRow = false;
            this.Caption.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("Caption.ImeMode")));
            this.Caption.Location = ((System.Drawing.Point)(resources.GetObject("Caption.Location")));
            this.Caption.Name = "Caption";
            this.Caption.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("Caption.RightToLeft")));
            this.Caption.Size = ((System.Drawing.Size)(resources.GetObject("Caption.Size")));
            this.Caption.StatName = resources.GetString("Caption.StatName");
            this.Caption.TabIndex = ((int)(resources.GetObject("Caption.TabIndex")));
            this.Caption.Visible = ((bool)(resources.GetObject("Caption.Visible")));
            this.Caption.WorkgroupValue = resources.GetString("Caption.WorkgroupValue");
            // 
            // AverageTalkTime
            // 
            this.AverageTalkTime.AccessibleDescription = ((string)(resources.GetString("AverageTalkTime.AccessibleDescription")));
            this.AverageTalkTime.AccessibleName = ((string)(resources.GetString("AverageTalkTime.AccessibleName")));
            this.AverageTalkTime.AgentValue = ((string)(resources.GetString("AverageTalkTime.AgentValue")));
            this.AverageTalkTime.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("AverageTalkTime.Anchor")));
            this.AverageTalkTime.AutoScroll = ((bool)(resources.GetObject("AverageTalkTime.AutoScroll")));
            this.AverageTalkTime.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("AverageTalkTime.AutoScrollMargin")));
            this.AverageTalkTime.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("AverageTalkTime.AutoScrollMinSize")));
            this.AverageTalkTime.BackColor = System.Drawing.SystemColors.Control;
            this.AverageTalkTime.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("AverageTalkTime.BackgroundImage")));
            this.AverageTalkTime.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("AverageTalkTime.Dock")));
            this.AverageTalkTime.Enabled = ((bool)(resources.GetObject("AverageTalkTime.Enabled")));
            this.AverageTalkTime.Font = ((System.Drawing.Font)(resources.GetObject("AverageTalkTime.Font")));
            this.AverageTalkTime.ForeColor = System.Drawing.SystemColors.ControlText;
            this.AverageTalkTime.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("AverageTalkTime.ImeMode")));
            this.AverageTalkTime.Location = ((System.Drawing.Point)(resources.GetObject("AverageTalkTime.Location")));
            this.AverageTalkTime.Name = "AverageTalkTime";
            this.AverageTalkTime.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("AverageTalkTime.RightToLeft")));
            this.AverageTalkTime.Size = ((System.Drawing.Size)(resources.GetObject("AverageTalkTime.Size")));
            this.AverageTalkTime.StatName = resources.GetString("AverageTalkTime.StatName");
            this.AverageTalkTime.TabIndex = ((int)(resources.GetObject("AverageTalkTime.TabIndex")));
            this.AverageTalkTime.Visible = ((bool)(resources.GetObject("AverageTalkTime.Visible")));
            this.AverageTalkTime.WorkgroupValue = resources.GetString("AverageTalkTime.WorkgroupValue");
            // 
            // LongestTalkTime
            // 
            this.LongestTalkTime.AccessibleDescription = ((string)(resources.GetString("LongestTalkTime.AccessibleDescription")));
            this.LongestTalkTime.AccessibleName = ((string)(resources.GetString("LongestTalkTime.AccessibleName")));
            this.LongestTalkTime.AgentValue = ((string)(resources.GetString("LongestTalkTime.AgentValue")));
            this.LongestTalkTime.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("LongestTalkTime.Anchor")));
            this.LongestTalkTime.AutoScroll = ((bool)(resources.GetObject("LongestTalkTime.AutoScroll")));
            this.LongestTalkTime.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("LongestTalkTime.AutoScrollMargin")));
            this.LongestTalkTime.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("LongestTalkTime.AutoScrollMinSize")));
            this.LongestTalkTime.BackColor = System.Drawing.SystemColors.Control;
            this.LongestTalkTime.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("LongestTalkTime.BackgroundImage")));
            this.LongestTalkTime.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("LongestTalkTime.Dock")));
            this.LongestTalkTime.Enabled = ((bool)(resources.GetObject("LongestTalkTime.Enabled")));
            this.LongestTalkTime.Font = ((System.Drawing.Font)(resources.GetObject("LongestTalkTime.Font")));
            this.LongestTalkTime.ForeColor = System.Drawing.SystemColors.ControlText;
            this.LongestTalkTime.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("LongestTalkTime.ImeMode")));
            this.LongestTalkTime.Location = ((System.Drawing.Point)(resources.GetObject("LongestTalkTime.Location")));
            this.LongestTalkTime.Name = "LongestTalkTime";
            this.LongestTalkTime.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("LongestTalkTime.RightToLeft")));
            this.LongestTalkTime.Size = ((System.Drawing.Size)(resources.GetObject("LongestTalkTime.Size")));
            this.LongestTalkTime.StatName = resources.GetString("LongestTalkTime.StatName");
            this.LongestTalkTime.TabIndex = ((int)(resources.GetObject("LongestTalkTime.TabIndex")));
            this.LongestTalkTime.Visible = ((bool)(resources.GetObject("LongestTalkTime.Visible")));
            this.LongestTalkTime.WorkgroupValue = resources.GetString("LongestTalkTime.WorkgroupValue");
            // 
            // IntcReceived
            // 
            this.IntcReceived.AccessibleDescription = ((string)(resources.GetString("IntcReceived.AccessibleDescription")));
            this.IntcReceived.AccessibleName = ((string)(resources.GetString("IntcReceived.AccessibleName")));
            this.IntcReceived.AgentValue = ((string)(resources.GetString("IntcReceived.AgentValue")));
            this.IntcReceived.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("IntcReceived.Anchor")));
            this.IntcReceived.AutoScroll = ((bool)(resources.GetObject("IntcReceived.AutoScroll")));
            this.IntcReceived.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("IntcReceived.AutoScrollMargin")));
            this.IntcReceived.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("IntcReceived.AutoScrollMinSize")));
            this.IntcReceived.BackColor = System.Drawing.SystemColors.Control;
            this.IntcReceived.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("IntcReceived.BackgroundImage")));
            this.IntcReceived.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("IntcReceived.Dock")));
            this.IntcReceived.Enabled = ((bool)(resources.GetObject("IntcReceived.Enabled")));
            this.IntcReceived.Font = ((System.Drawing.Font)(resources.GetObject("IntcReceived.Font")));
            this.IntcReceived.ForeColor = System.Drawing.SystemColors.ControlText;
            this.IntcReceived.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("IntcReceived.ImeMode")));
            this.IntcReceived.Location = ((System.Drawing.Point)(resources.GetObject("IntcReceived.Location")));
            this.IntcReceived.Name = "IntcReceived";
            this.IntcReceived.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("IntcReceived.RightToLeft")));
            this.IntcReceived.Size = ((System.Drawing.Size)(resources.GetObject("IntcReceived.Size")));
            this.IntcReceived.StatName = resources.GetString("IntcReceived.StatName");
            this.IntcReceived.TabIndex = ((int)(resources.GetObject("IntcReceived.TabIndex")));
            this.IntcReceived.Visible = ((bool)(resources.GetObject("IntcReceived.Visible")));
            this.IntcReceived.WorkgroupValue = resources.GetString("IntcReceived.WorkgroupValue");
            // 
            // IntcCompleted
            // 
            this.IntcCompleted.AccessibleDescription = ((string)(resources.GetString("IntcCompleted.AccessibleDescription")));
            this.IntcCompleted.AccessibleName = ((string)(resources.GetString("IntcCompleted.AccessibleName")));
            this.IntcCompleted.AgentValue = ((string)(resources.GetString("IntcCompleted.AgentValue")));
            this.IntcCompleted.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("IntcCompleted.Anchor")));
            this.IntcCompleted.AutoScroll = ((bool)(resources.GetObject("IntcCompleted.AutoScroll")));
            this.IntcCompleted.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("IntcCompleted.AutoScrollMargin")));
            this.IntcCompleted.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("IntcCompleted.AutoScrollMinSize")));
            this.IntcCompleted.BackColor = System.Drawing.SystemColors.Control;
            this.IntcCompleted.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("IntcCompleted.BackgroundImage")));
            this.IntcCompleted.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("IntcCompleted.Dock")));
            this.IntcCompleted.Enabled = ((bool)(resources.GetObject("IntcCompleted.Enabled")));
            this.IntcCompleted.Font = ((System.Drawing.Font)(resources.GetObject("IntcCompleted.Font")));
            this.IntcCompleted.ForeColor = System.Drawing.SystemColors.ControlText;
            this.IntcCompleted.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("IntcCompleted.ImeMode")));
            this.IntcCompleted.Location = ((System.Drawing.Point)(resources.GetObject("IntcCompleted.Location")));
            this.IntcCompleted.Name = "IntcCompleted";
            this.IntcCompleted.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("IntcCompleted.RightToLeft")));
            this.IntcCompleted.Size = ((System.Drawing.Size)(resources.GetObject("IntcCompleted.Size")));
            this.IntcCompleted.StatName = resources.GetString("IntcCompleted.StatName");
            this.IntcCompleted.TabIndex = ((int)(resources.GetObject("IntcCompleted.TabIndex")));
            this.IntcCompleted.Visible = ((bool)(resources.GetObject("IntcCompleted.Visible")));
            this.IntcCompleted.WorkgroupValue = resources.GetString("IntcCompleted.WorkgroupValue");
            // 
            // IntcAnswered
            // 
            this.IntcAnswered.AccessibleDescription = ((string)(resources.GetString("IntcAnswered.AccessibleDescription")));
            this.IntcAnswered.AccessibleName = ((string)(resources.GetString("IntcAnswered.AccessibleName")));
            this.IntcAnswered.AgentValue = ((string)(resources.GetString("IntcAnswered.AgentValue")));
            this.IntcAnswered.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("IntcAnswered.Anchor")));
            this.IntcAnswered.AutoScroll = ((bool)(resources.GetObject("IntcAnswered.AutoScroll")));
            this.IntcAnswered.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("IntcAnswered.AutoScrollMargin")));
            this.IntcAnswered.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("IntcAnswered.AutoScrollMinSize")));
            this.IntcAnswered.BackColor = System.Drawing.SystemColors.Control;
            this.IntcAnswered.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("IntcAnswered.BackgroundImage")));
            this.IntcAnswered.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("IntcAnswered.Dock")));
            this.IntcAnswered.Enabled = ((bool)(resources.GetObject("IntcAnswered.Enabled")));
            this.IntcAnswered.Font = ((System.Drawing.Font)(resources.GetObject("IntcAnswered.Font")));
            this.IntcAnswered.ForeColor = System.Drawing.SystemColors.ControlText;
            this.IntcAnswered.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("IntcAnswered.ImeMode")));
            this.IntcAnswered.Location = ((System.Drawing.Point)(resources.GetObject("IntcAnswered.Location")));
            this.IntcAnswered.Name = "IntcAnswered";
            this.IntcAnswered.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("IntcAnswered.RightToLeft")));
            this.IntcAnswered.Size = ((System.Drawing.Size)(resources.GetObject("IntcAnswered.Size")));
            this.IntcAnswered.StatName = resources.GetString("IntcAnswered.StatName");
            this.IntcAnswered.TabIndex = ((int)(resources.GetObject("IntcAnswered.TabIndex")));
            this.IntcAnswered.Visible = ((bool)(resources.GetObject("IntcAnswered.Visible")));
            this.IntcAnswered.WorkgroupValue = resources.GetString("IntcAnswered.WorkgroupValue");
            // 
            // _panelSpacerLeft
            // 
            this._panelSpacerLeft.AccessibleDescription = ((string)(resources.GetString("_panelSpacerLeft.AccessibleDescription")));
            this._panelSpacerLeft.AccessibleName = ((string)(resources.GetString("_panelSpacerLeft.AccessibleName")));
            this._panelSpacerLeft.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_panelSpacerLeft.Anchor")));
            this._panelSpacerLeft.AutoScroll = ((bool)(resources.GetObject("_panelSpacerLeft.AutoScroll")));
            this._panelSpacerLeft.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("_panelSpacerLeft.AutoScrollMargin")));
            this._panelSpacerLeft.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("_panelSpacerLeft.AutoScrollMinSize")));
            this._panelSpacerLeft.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_panelSpacerLeft.BackgroundImage")));
            this._panelSpacerLeft.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_panelSpacerLeft.Dock")));
            this._panelSpacerLeft.Enabled = ((bool)(resources.GetObject("_panelSpacerLeft.Enabled")));
            this._panelSpacerLeft.Font = ((System.Drawing.Font)(resources.GetObject("_panelSpacerLeft.Font")));
            this._panelSpacerLeft.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_panelSpacerLeft.ImeMode")));
            this._panelSpacerLeft.Location = ((System.Drawing.Point)(resources.GetObject("_panelSpacerLeft.Location")));
            this._panelSpacerLeft.Name = "_panelSpacerLeft";
            this._panelSpacerLeft.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_panelSpacerLeft.RightToLeft")));
            this._panelSpacerLeft.Size = ((System.Drawing.Size)(resources.GetObject("_panelSpacerLeft.Size")));
            this._panelSpacerLeft.TabIndex = ((int)(resources.GetObject("_panelSpacerLeft.TabIndex")));
            this._panelSpacerLeft.Text = resources.GetString("_panelSpacerLeft.Text");
            this._panelSpacerLeft.Visible = ((bool)(resources.GetObject("_panelSpacerLeft.Visible")));
            // 
            // _panelSpacerRight
            // 
            this._panelSpacerRight.AccessibleDescription = ((string)(resources.GetString("_panelSpacerRight.AccessibleDescription")));
            this._panelSpacerRight.AccessibleName = ((string)(resources.GetString("_panelSpacerRight.AccessibleName")));
            this._panelSpacerRight.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_panelSpacerRight.Anchor")));
            this._panelSpacerRight.AutoScroll = ((bool)(resources.GetObject("_panelSpacerRight.AutoScroll")));
            this._panelSpacerRight.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("_panelSpacerRight.AutoScrollMargin")));
            this._panelSpacerRight.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("_panelSpacerRight.AutoScrollMinSize")));
            this._panelSpacerRight.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_panelSpacerRight.BackgroundImage")));
            this._panelSpacerRight.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_panelSpacerRight.Dock")));
            this._panelSpacerRight.Enabled = ((bool)(resources.GetObject("_panelSpacerRight.Enabled")));
            this._panelSpacerRight.Font = ((System.Drawing.Font)(resources.GetObject("_panelSpacerRight.Font")));
            this._panelSpacerRight.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_panelSpacerRight.ImeMode")));
            this._panelSpacerRight.Location = ((System.Drawing.Point)(resources.GetObject("_panelSpacerRight.Location")));
            this._panelSpacerRight.Name = "_panelSpacerRight";
            this._panelSpacerRight.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_panelSpacerRight.RightToLeft")));
            this._panelSpacerRight.Size = ((System.Drawing.Size)(resources.GetObject("_panelSpacerRight.Size")));
            this._panelSpacerRight.TabIndex = ((int)(resources.GetObject("_panelSpacerRight.TabIndex")));
            this._panelSpacerRight.Text = resources.GetString("_panelSpacerRight.Text");
            this._panelSpacerRight.Visible = ((bool)(resources.GetObject("_panelSpacerRight.Visible")));
            // 
            // QueueIntervalStats
            // 
            this.AccessibleDescription = ((string)(resources.GetString("$this.AccessibleDescription")));
            this.AccessibleName = ((string)(resources.GetString("$this.AccessibleName")));
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.Controls.Add(this.IntcCompleted);
            this.Controls.Add(this.IntcAnswered);
            this.Controls.Add(this.IntcReceived);
            this.Controls.Add(this.LongestTalkTime);
            this.Controls.Add(this.AverageTalkTime);
            this.Controls.Add(this._panelTop);
            this.Controls.Add(this._panelSpacerLeft);
            this.Controls.Add(this._panelSpacerRight);
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.Name = "QueueIntervalStats";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
            this._panelTop.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion


        private System.Windows.Forms.Panel _panelTop;
        public DoubleStatItem LongestTalkTime;
        public DoubleStatItem IntcReceived;
        public DoubleStatItem IntcCompleted;
        public DoubleStatItem IntcAnswered;
        public DoubleStatItem Caption;
        public DoubleStatItem AverageTalkTime;
        private System.Windows.Forms.Panel _panelSpacerLeft;
        private System.Windows.Forms.Panel _panelSpacerRight;
    }
}
