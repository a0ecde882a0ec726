namespace PELMEDEX.ThinClient.PlugIn.Tracker
{
    partial class LocationListControl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LocationListControl));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this._EditButton = new System.Windows.Forms.Button();
            this._DeleteButton = new System.Windows.Forms.Button();
            this._AddButton = new System.Windows.Forms.Button();
            this._TheToolTip = new System.Windows.Forms.ToolTip(this.components);
            this._LocationsDataGridView = new System.Windows.Forms.DataGridView();
            this._NameColumn = new System.Windows.Forms.DataGridViewLinkColumn();
            this._DefaultAddressColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this._LocationsDataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // _EditButton
            // 
            resources.ApplyResources(this._EditButton, "_EditButton");
            this._EditButton.Name = "_EditButton";
            this._TheToolTip.SetToolTip(this._EditButton, resources.GetString("_EditButton.ToolTip"));
            this._EditButton.UseVisualStyleBackColor = true;
            this._EditButton.Click += new System.EventHandler(this._EditButton_Click);
            // 
            // _DeleteButton
            // 
            resources.ApplyResources(this._DeleteButton, "_DeleteButton");
            this._DeleteButton.Name = "_DeleteButton";
            this._TheToolTip.SetToolTip(this._DeleteButton, resources.GetString("_DeleteButton.ToolTip"));
            this._DeleteButton.UseVisualStyleBackColor = true;
            this._DeleteButton.Click += new System.EventHandler(this._DeleteButton_Click);
            // 
            // _AddButton
            // 
            resources.ApplyResources(this._AddButton, "_AddButton");
            this._AddButton.Name = "_AddButton";
            this._TheToolTip.SetToolTip(this._AddButton, resources.GetString("_AddButton.ToolTip"));
            this._AddButton.UseVisualStyleBackColor = true;
            this._AddButton.Click += new System.EventHandler(this._AddButton_Click);
            // 
            // _LocationsDataGridView
            // 
            this._LocationsDataGridView.AllowUserToAddRows = false;
            this._LocationsDataGridView.AllowUserToDeleteRows = false;
            this._LocationsDataGridView.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this._LocationsDataGridView.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            resources.ApplyResources(this._LocationsDataGridView, "_LocationsDataGridView");
            this._LocationsDataGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this._LocationsDataGridView.BackgroundColor = System.Drawing.SystemColors.Control;
            this._LocationsDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this._LocationsDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this._NameColumn,
            this._DefaultAddressColumn});
            this._LocationsDataGridView.MultiSelect = false;
            this._LocationsDataGridView.Name = "_LocationsDataGridView";
            this._LocationsDataGridView.ReadOnly = true;
            this._LocationsDataGridView.RowHeadersVisible = false;
            this._LocationsDataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this._LocationsDataGridView.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this._LocationsDataGridView_CellFormatting);
            this._LocationsDataGridView.SelectionChanged += new System.EventHandler(this._LocationsDataGridView_SelectionChanged);
            this._LocationsDataGridView.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this._LocationsDataGridView_CellContentClick);
            // 
            // _NameColumn
            // 
            this._NameColumn.ActiveLinkColor = System.Drawing.Color.White;
            resources.ApplyResources(this._NameColumn, "_NameColumn");
            this._NameColumn.LinkColor = System.Drawing.Color.Blue;
            this._NameColumn.Name = "_NameColumn";
            this._NameColumn.ReadOnly = true;
            this._NameColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this._NameColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this._NameColumn.VisitedLinkColor = System.Drawing.Color.Blue;
            // 
            // _DefaultAddressColumn
            // 
            resources.ApplyResources(this._DefaultAddressColumn, "_DefaultAddressColumn");
            this._DefaultAddressColumn.Name = "_DefaultAddressColumn";
            this._DefaultAddressColumn.ReadOnly = true;
            // 
            // LocationListControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._LocationsDataGridView);
            this.Controls.Add(this._EditButton);
            this.Controls.Add(this._DeleteButton);
            this.Controls.Add(this._AddButton);
            this.Name = "LocationListControl";
            ((System.ComponentModel.ISupportInitialize)(this._LocationsDataGridView)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Button _EditButton;
        private System.Windows.Forms.Button _DeleteButton;
        private System.Windows.Forms.Button _AddButton;
        private System.Windows.Forms.ToolTip _TheToolTip;
        private System.Windows.Forms.DataGridView _LocationsDataGridView;
        private System.Windows.Forms.DataGridViewLinkColumn _NameColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn _DefaultAddressColumn;
    }
}
