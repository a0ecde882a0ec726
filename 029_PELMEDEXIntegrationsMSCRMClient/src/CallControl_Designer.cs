/*
 * Designer-generated layout for the band: one toolstrip that holds the new-activity,
 * contact-or-lead and info buttons, split by two separators, with texts and images applied from
 * resources.
 */
namespace PELMEDEX.Integrations.MSCRMClient
{
    partial class CallControl
    {
        // Required designer variable.
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CallControl));
            this.crmToolstrip = new System.Windows.Forms.ToolStrip();
            this._btnNewCRMActivity = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this._btnShowContactLead = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this._btnInfo = new System.Windows.Forms.ToolStripButton();
            this.crmToolstrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // crmToolstrip
            // 
            resources.ApplyResources(this.crmToolstrip, "crmToolstrip");
            this.crmToolstrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.crmToolstrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._btnNewCRMActivity,
            this.toolStripSeparator1,
            this._btnShowContactLead,
            this.toolStripSeparator2,
            this._btnInfo});
            this.crmToolstrip.Name = "crmToolstrip";
            // 
            // _btnNewCRMActivity
            // 
            this._btnNewCRMActivity.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this._btnNewCRMActivity, "_btnNewCRMActivity");
            this._btnNewCRMActivity.Name = "_btnNewCRMActivity";
            this._btnNewCRMActivity.Padding = new System.Windows.Forms.Padding(0, 0, 1, 0);
            this._btnNewCRMActivity.MouseEnter += new System.EventHandler(this._button_MouseEnter);
            this._btnNewCRMActivity.Click += new System.EventHandler(this._btnNewCRMActivity_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // _btnShowContactLead
            // 
            this._btnShowContactLead.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this._btnShowContactLead, "_btnShowContactLead");
            this._btnShowContactLead.Name = "_btnShowContactLead";
            this._btnShowContactLead.Padding = new System.Windows.Forms.Padding(0, 0, 1, 0);
            this._btnShowContactLead.MouseEnter += new System.EventHandler(this._button_MouseEnter);
            this._btnShowContactLead.Click += new System.EventHandler(this._btnShowContactLead_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // _btnInfo
            // 
            this._btnInfo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this._btnInfo, "_btnInfo");
            this._btnInfo.Name = "_btnInfo";
            this._btnInfo.MouseEnter += new System.EventHandler(this._button_MouseEnter);
            this._btnInfo.Click += new System.EventHandler(this._btnInfo_Click);
            // 
            // CallControl
            // 
            resources.ApplyResources(this, "$this");
            this.BandMinSize = new System.Drawing.Size(205, 28);
            this.Controls.Add(this.crmToolstrip);
            this.Name = "CallControl";
            this.Title = "Interaction Client MSCRM";
            this.crmToolstrip.ResumeLayout(false);
            this.crmToolstrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        /// <summary>
        /// Created in InitializeComponent; the constructor and UpdateCRMInfo later set the button
        /// texts, tooltips and enabled state.
        /// </summary>
        private System.Windows.Forms.ToolStrip crmToolstrip;
        private System.Windows.Forms.ToolStripButton _btnNewCRMActivity;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton _btnShowContactLead;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton _btnInfo;
    }
}
