namespace PELMEDEX.ThinClient.PlugIn.Tracker
{
    partial class AddLocationGeneralPage
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddLocationGeneralPage));
            this._NameLabel = new System.Windows.Forms.Label();
            this._NameTextBox = new System.Windows.Forms.TextBox();
            this._OrganizationLabel = new System.Windows.Forms.Label();
            this._OrgSelector = new OrganizationSelectorToolstrip();
            this.SuspendLayout();
            // 
            // Banner
            // 
            resources.ApplyResources(this.Banner, "Banner");
            // 
            // _NameLabel
            // 
            resources.ApplyResources(this._NameLabel, "_NameLabel");
            this._NameLabel.Name = "_NameLabel";
            // 
            // _NameTextBox
            // 
            resources.ApplyResources(this._NameTextBox, "_NameTextBox");
            this._NameTextBox.Name = "_NameTextBox";
            this._NameTextBox.TextChanged += new System.EventHandler(this._NameTextBox_TextChanged);
            // 
            // _OrganizationLabel
            // 
            resources.ApplyResources(this._OrganizationLabel, "_OrganizationLabel");
            this._OrganizationLabel.Name = "_OrganizationLabel";
            // 
            // _OrgSelector
            // 
            resources.ApplyResources(this._OrgSelector, "_OrgSelector");
            this._OrgSelector.Name = "_OrgSelector";
            // 
            // AddLocationGeneralPage
            // 
            this.Controls.Add(this._NameTextBox);
            this.Controls.Add(this._OrgSelector);
            this.Controls.Add(this._OrganizationLabel);
            this.Controls.Add(this._NameLabel);
            this.Name = "AddLocationGeneralPage";
            resources.ApplyResources(this, "$this");
            this.Controls.SetChildIndex(this._NameLabel, 0);
            this.Controls.SetChildIndex(this._OrganizationLabel, 0);
            this.Controls.SetChildIndex(this._OrgSelector, 0);
            this.Controls.SetChildIndex(this._NameTextBox, 0);
            this.Controls.SetChildIndex(this.Banner, 0);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label _NameLabel;
        private System.Windows.Forms.TextBox _NameTextBox;
        private System.Windows.Forms.Label _OrganizationLabel;
        private OrganizationSelectorToolstrip _OrgSelector;
    }
}
