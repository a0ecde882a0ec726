namespace PELMEDEX.ThinClient.PlugIn.Tracker
{
    partial class LocationSelectorToolstrip
    {
        private System.ComponentModel.IContainer components;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LocationSelectorToolstrip));
            this._ButtonToolStrip = new System.Windows.Forms.ToolStrip();
            this._DropButton = new System.Windows.Forms.ToolStripButton();
            this._SquiggleTextBox = new PELMEDEX.Windows.Forms.SquiggleTextBox();
            this._MainToolTip = new System.Windows.Forms.ToolTip(this.components);
            this._ContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this._SeparatorToolStripMenuItem = new System.Windows.Forms.ToolStripSeparator();
            this._MoreMatchesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._FindAllMatchesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._AdvancedSearchToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._AddNewLocationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._ButtonToolStrip.SuspendLayout();
            this._ContextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // _ButtonToolStrip
            // 
            resources.ApplyResources(this._ButtonToolStrip, "_ButtonToolStrip");
            this._ButtonToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this._ButtonToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._DropButton});
            this._ButtonToolStrip.Name = "_ButtonToolStrip";
            this._ButtonToolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this._ButtonToolStrip.TabStop = true;
            // 
            // _DropButton
            // 
            resources.ApplyResources(this._DropButton, "_DropButton");
            this._DropButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this._DropButton.Name = "_DropButton";
            this._DropButton.Click += new System.EventHandler(this._DropButton_Click);
            // 
            // _SquiggleTextBox
            // 
            resources.ApplyResources(this._SquiggleTextBox, "_SquiggleTextBox");
            this._SquiggleTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this._SquiggleTextBox.LinkColor = System.Drawing.Color.Blue;
            this._SquiggleTextBox.Name = "_SquiggleTextBox";
            this._SquiggleTextBox.ShowLink = false;
            this._SquiggleTextBox.ShowSquiggle = false;
            this._SquiggleTextBox.SquiggleColor = System.Drawing.Color.Red;
            this._MainToolTip.SetToolTip(this._SquiggleTextBox, resources.GetString("_SquiggleTextBox.ToolTip"));
            this._SquiggleTextBox.TextChanged += new System.EventHandler(this._SquiggleTextBox_TextChanged);
            // 
            // _ContextMenuStrip
            // 
            this._ContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._SeparatorToolStripMenuItem,
            this._MoreMatchesToolStripMenuItem,
            this._AdvancedSearchToolStripMenuItem,
            this._AddNewLocationToolStripMenuItem});
            this._ContextMenuStrip.Name = "contextMenuStrip1";
            resources.ApplyResources(this._ContextMenuStrip, "_ContextMenuStrip");
            this._ContextMenuStrip.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this._ContextMenuStrip_DropDownItemClicked);
            // 
            // _SeparatorToolStripMenuItem
            // 
            this._SeparatorToolStripMenuItem.Name = "_SeparatorToolStripMenuItem";
            resources.ApplyResources(this._SeparatorToolStripMenuItem, "_SeparatorToolStripMenuItem");
            // 
            // _MoreMatchesToolStripMenuItem
            // 
            this._MoreMatchesToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._FindAllMatchesToolStripMenuItem});
            this._MoreMatchesToolStripMenuItem.Name = "_MoreMatchesToolStripMenuItem";
            resources.ApplyResources(this._MoreMatchesToolStripMenuItem, "_MoreMatchesToolStripMenuItem");
            // 
            // _FindAllMatchesToolStripMenuItem
            // 
            this._FindAllMatchesToolStripMenuItem.Name = "_FindAllMatchesToolStripMenuItem";
            resources.ApplyResources(this._FindAllMatchesToolStripMenuItem, "_FindAllMatchesToolStripMenuItem");
            // 
            // _AdvancedSearchToolStripMenuItem
            // 
            resources.ApplyResources(this._AdvancedSearchToolStripMenuItem, "_AdvancedSearchToolStripMenuItem");
            this._AdvancedSearchToolStripMenuItem.Name = "_AdvancedSearchToolStripMenuItem";
            // 
            // _AddNewLocationToolStripMenuItem
            // 
            resources.ApplyResources(this._AddNewLocationToolStripMenuItem, "_AddNewLocationToolStripMenuItem");
            this._AddNewLocationToolStripMenuItem.Name = "_AddNewLocationToolStripMenuItem";
            // 
            // LocationSelectorToolstrip
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._ButtonToolStrip);
            this.Controls.Add(this._SquiggleTextBox);
            this.Name = "LocationSelectorToolstrip";
            this._ButtonToolStrip.ResumeLayout(false);
            this._ButtonToolStrip.PerformLayout();
            this._ContextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private PELMEDEX.Windows.Forms.SquiggleTextBox _SquiggleTextBox;
        private System.Windows.Forms.ToolStrip _ButtonToolStrip;
        private System.Windows.Forms.ToolStripButton _DropButton;
        private System.Windows.Forms.ToolTip _MainToolTip;
        private System.Windows.Forms.ContextMenuStrip _ContextMenuStrip;
        private System.Windows.Forms.ToolStripSeparator _SeparatorToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _MoreMatchesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _AdvancedSearchToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _FindAllMatchesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _AddNewLocationToolStripMenuItem;
    }
}
