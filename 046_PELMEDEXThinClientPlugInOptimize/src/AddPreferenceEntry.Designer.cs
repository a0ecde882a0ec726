namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
    partial class AddPreferenceEntry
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle alternatingRowsStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddPreferenceEntry));
            System.Windows.Forms.DataGridViewCellStyle columnHeadersStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle defaultCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle rowHeadersStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle rowsStyle = new System.Windows.Forms.DataGridViewCellStyle();
            Infragistics.Win.Appearance checkedAppearance = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance hotTrackingAppearance = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance indeterminateAppearance = new Infragistics.Win.Appearance();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabListView = new System.Windows.Forms.TabPage();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.preferenceName = new Infragistics.Win.UltraDataGridView.UltraTextEditorColumn(this.components);
            this.StartDate = new Infragistics.Win.UltraDataGridView.UltraTextEditorColumn(this.components);
            this.StopDate = new Infragistics.Win.UltraDataGridView.UltraTextEditorColumn(this.components);
            this.IsDefault = new Infragistics.Win.UltraDataGridView.UltraCheckEditorColumn(this.components);
            this.PreferenceID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.closeButton = new System.Windows.Forms.Button();
            this.tabCalendarView = new System.Windows.Forms.TabPage();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnSetDefault = new System.Windows.Forms.Button();
            this.ultraMonthViewMulti1 = new Infragistics.Win.UltraWinSchedule.UltraMonthViewMulti();
            this.buttonSelectOtherPreference = new System.Windows.Forms.Button();
            this.overrideLabel = new System.Windows.Forms.Label();
            this.buttonSelectOtherPreferenceNonDefault = new System.Windows.Forms.Button();
            this.defaultLabel = new System.Windows.Forms.Label();
            this.panel3 = new System.Windows.Forms.Panel();
            this.agentTimeOffToolBar = new PELMEDEX.ThinClient.Common.ActionsToolStrip();
            this.toolStripButtonAddPreferenceEntry = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonEditPreference = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonDeletePreference = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonExport = new System.Windows.Forms.ToolStripButton();
            this.panel2 = new System.Windows.Forms.Panel();
            this.showDefaultOnly = new System.Windows.Forms.CheckBox();
            this.showNonDefaultOnly = new System.Windows.Forms.CheckBox();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tabControl1.SuspendLayout();
            this.tabListView.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.tabCalendarView.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraMonthViewMulti1)).BeginInit();
            this.panel3.SuspendLayout();
            this.agentTimeOffToolBar.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabListView);
            this.tabControl1.Controls.Add(this.tabCalendarView);
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            // 
            // tabListView
            // 
            this.tabListView.BackColor = System.Drawing.SystemColors.Control;
            this.tabListView.Controls.Add(this.dataGridView1);
            this.tabListView.Controls.Add(this.closeButton);
            resources.ApplyResources(this.tabListView, "tabListView");
            this.tabListView.Name = "tabListView";
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.AllowUserToOrderColumns = true;
            alternatingRowsStyle.BackColor = System.Drawing.SystemColors.Info;
            this.dataGridView1.AlternatingRowsDefaultCellStyle = alternatingRowsStyle;
            resources.ApplyResources(this.dataGridView1, "dataGridView1");
            this.dataGridView1.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridView1.BackgroundColor = System.Drawing.SystemColors.Control;
            columnHeadersStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            columnHeadersStyle.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.dataGridView1.ColumnHeadersDefaultCellStyle = columnHeadersStyle;
            this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.preferenceName,
            this.StartDate,
            this.StopDate,
            this.IsDefault,
            this.PreferenceID});
            defaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            defaultCellStyle.BackColor = System.Drawing.SystemColors.Info;
            defaultCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            defaultCellStyle.ForeColor = System.Drawing.SystemColors.ControlText;
            defaultCellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            defaultCellStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            defaultCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridView1.DefaultCellStyle = defaultCellStyle;
            this.dataGridView1.Name = "dataGridView1";
            rowHeadersStyle.BackColor = System.Drawing.SystemColors.ButtonFace;
            rowHeadersStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dataGridView1.RowHeadersDefaultCellStyle = rowHeadersStyle;
            rowsStyle.BackColor = System.Drawing.Color.WhiteSmoke;
            this.dataGridView1.RowsDefaultCellStyle = rowsStyle;
            this.dataGridView1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            // 
            // preferenceName
            // 
            this.preferenceName.DefaultNewRowValue = resources.GetObject("preferenceName.DefaultNewRowValue");
            this.preferenceName.DisplayStyle = Infragistics.Win.EmbeddableElementDisplayStyle.WindowsVista;
            this.preferenceName.FillWeight = 90F;
            resources.ApplyResources(this.preferenceName, "preferenceName");
            this.preferenceName.Name = "preferenceName";
            this.preferenceName.ReadOnly = true;
            this.preferenceName.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.preferenceName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // StartDate
            // 
            this.StartDate.DefaultNewRowValue = resources.GetObject("StartDate.DefaultNewRowValue");
            this.StartDate.DisplayStyle = Infragistics.Win.EmbeddableElementDisplayStyle.WindowsVista;
            this.StartDate.FillWeight = 60F;
            resources.ApplyResources(this.StartDate, "StartDate");
            this.StartDate.Name = "StartDate";
            this.StartDate.ReadOnly = true;
            this.StartDate.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.StartDate.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // StopDate
            // 
            this.StopDate.DefaultNewRowValue = resources.GetObject("StopDate.DefaultNewRowValue");
            this.StopDate.DisplayStyle = Infragistics.Win.EmbeddableElementDisplayStyle.WindowsVista;
            this.StopDate.FillWeight = 60F;
            resources.ApplyResources(this.StopDate, "StopDate");
            this.StopDate.Name = "StopDate";
            this.StopDate.ReadOnly = true;
            this.StopDate.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.StopDate.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // IsDefault
            // 
            this.IsDefault.CheckedAppearance = checkedAppearance;
            this.IsDefault.DefaultNewRowValue = resources.GetObject("IsDefault.DefaultNewRowValue");
            this.IsDefault.DisplayStyle = Infragistics.Win.EmbeddableElementDisplayStyle.WindowsVista;
            this.IsDefault.FillWeight = 30F;
            resources.ApplyResources(this.IsDefault, "IsDefault");
            this.IsDefault.HotTrackingAppearance = hotTrackingAppearance;
            this.IsDefault.IndeterminateAppearance = indeterminateAppearance;
            this.IsDefault.Name = "IsDefault";
            this.IsDefault.ReadOnly = true;
            this.IsDefault.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.IsDefault.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // PreferenceID
            // 
            resources.ApplyResources(this.PreferenceID, "PreferenceID");
            this.PreferenceID.Name = "PreferenceID";
            // 
            // closeButton
            // 
            this.closeButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.closeButton, "closeButton");
            this.closeButton.Name = "closeButton";
            this.closeButton.UseVisualStyleBackColor = true;
            // 
            // tabCalendarView
            // 
            this.tabCalendarView.BackColor = System.Drawing.SystemColors.Control;
            this.tabCalendarView.Controls.Add(this.panel1);
            resources.ApplyResources(this.tabCalendarView, "tabCalendarView");
            this.tabCalendarView.Name = "tabCalendarView";
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel1.Controls.Add(this.btnSetDefault);
            this.panel1.Controls.Add(this.ultraMonthViewMulti1);
            this.panel1.Controls.Add(this.buttonSelectOtherPreference);
            this.panel1.Controls.Add(this.overrideLabel);
            this.panel1.Controls.Add(this.buttonSelectOtherPreferenceNonDefault);
            this.panel1.Controls.Add(this.defaultLabel);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // btnSetDefault
            // 
            resources.ApplyResources(this.btnSetDefault, "btnSetDefault");
            this.btnSetDefault.Name = "btnSetDefault";
            this.btnSetDefault.UseVisualStyleBackColor = true;
            this.btnSetDefault.Click += new System.EventHandler(this.btnSetDefault_Click);
            // 
            // ultraMonthViewMulti1
            // 
            resources.ApplyResources(this.ultraMonthViewMulti1, "ultraMonthViewMulti1");
            this.ultraMonthViewMulti1.BackColor = System.Drawing.SystemColors.Window;
            this.ultraMonthViewMulti1.BorderStyle = Infragistics.Win.UIElementBorderStyle.Raised;
            this.ultraMonthViewMulti1.MonthDimensions = new System.Drawing.Size(4, 2);
            this.ultraMonthViewMulti1.Name = "ultraMonthViewMulti1";
            // 
            // buttonSelectOtherPreference
            // 
            this.buttonSelectOtherPreference.BackColor = System.Drawing.Color.Gray;
            resources.ApplyResources(this.buttonSelectOtherPreference, "buttonSelectOtherPreference");
            this.buttonSelectOtherPreference.Name = "buttonSelectOtherPreference";
            this.buttonSelectOtherPreference.UseVisualStyleBackColor = false;
            this.buttonSelectOtherPreference.Click += new System.EventHandler(this.buttonSelectOtherPreference_Click);
            // 
            // overrideLabel
            // 
            resources.ApplyResources(this.overrideLabel, "overrideLabel");
            this.overrideLabel.Name = "overrideLabel";
            // 
            // buttonSelectOtherPreferenceNonDefault
            // 
            this.buttonSelectOtherPreferenceNonDefault.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(64)))), ((int)(((byte)(0)))));
            this.buttonSelectOtherPreferenceNonDefault.ForeColor = System.Drawing.Color.CornflowerBlue;
            resources.ApplyResources(this.buttonSelectOtherPreferenceNonDefault, "buttonSelectOtherPreferenceNonDefault");
            this.buttonSelectOtherPreferenceNonDefault.Name = "buttonSelectOtherPreferenceNonDefault";
            this.buttonSelectOtherPreferenceNonDefault.UseVisualStyleBackColor = false;
            this.buttonSelectOtherPreferenceNonDefault.Click += new System.EventHandler(this.buttonSelectOtherPreferenceNonDefault_Click);
            // 
            // defaultLabel
            // 
            resources.ApplyResources(this.defaultLabel, "defaultLabel");
            this.defaultLabel.Name = "defaultLabel";
            // 
            // panel3
            // 
            this.panel3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel3.Controls.Add(this.agentTimeOffToolBar);
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // agentTimeOffToolBar
            // 
            this.agentTimeOffToolBar.AllowDrop = true;
            this.agentTimeOffToolBar.BackColor = System.Drawing.SystemColors.Control;
            this.agentTimeOffToolBar.ClickThrough = true;
            this.agentTimeOffToolBar.DefaultButtons = null;
            resources.ApplyResources(this.agentTimeOffToolBar, "agentTimeOffToolBar");
            this.agentTimeOffToolBar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.agentTimeOffToolBar.ImageScalingSize = new System.Drawing.Size(30, 30);
            this.agentTimeOffToolBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonAddPreferenceEntry,
            this.toolStripButtonEditPreference,
            this.toolStripButtonDeletePreference,
            this.toolStripSeparator1,
            this.toolStripButtonExport});
            this.agentTimeOffToolBar.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this.agentTimeOffToolBar.Name = "agentTimeOffToolBar";
            this.agentTimeOffToolBar.ShowText = true;
            // 
            // toolStripButtonAddPreferenceEntry
            // 
            resources.ApplyResources(this.toolStripButtonAddPreferenceEntry, "toolStripButtonAddPreferenceEntry");
            this.toolStripButtonAddPreferenceEntry.Name = "toolStripButtonAddPreferenceEntry";
            this.toolStripButtonAddPreferenceEntry.Click += new System.EventHandler(this.toolStripButtonAddPreferenceEntry_Click);
            // 
            // toolStripButtonEditPreference
            // 
            resources.ApplyResources(this.toolStripButtonEditPreference, "toolStripButtonEditPreference");
            this.toolStripButtonEditPreference.Name = "toolStripButtonEditPreference";
            this.toolStripButtonEditPreference.Click += new System.EventHandler(this.toolStripButtonEditPreference_Click);
            // 
            // toolStripButtonDeletePreference
            // 
            resources.ApplyResources(this.toolStripButtonDeletePreference, "toolStripButtonDeletePreference");
            this.toolStripButtonDeletePreference.Name = "toolStripButtonDeletePreference";
            this.toolStripButtonDeletePreference.Click += new System.EventHandler(this.toolStripButtonDeletePreference_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // toolStripButtonExport
            // 
            resources.ApplyResources(this.toolStripButtonExport, "toolStripButtonExport");
            this.toolStripButtonExport.Name = "toolStripButtonExport";
            this.toolStripButtonExport.Click += new System.EventHandler(this.toolStripButtonExport_Click);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.showDefaultOnly);
            this.panel2.Controls.Add(this.showNonDefaultOnly);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // showDefaultOnly
            // 
            resources.ApplyResources(this.showDefaultOnly, "showDefaultOnly");
            this.showDefaultOnly.Checked = true;
            this.showDefaultOnly.CheckState = System.Windows.Forms.CheckState.Checked;
            this.showDefaultOnly.Name = "showDefaultOnly";
            this.showDefaultOnly.UseVisualStyleBackColor = true;
            this.showDefaultOnly.CheckedChanged += new System.EventHandler(this.showDefaultOnly_CheckedChanged);
            // 
            // showNonDefaultOnly
            // 
            resources.ApplyResources(this.showNonDefaultOnly, "showNonDefaultOnly");
            this.showNonDefaultOnly.Checked = true;
            this.showNonDefaultOnly.CheckState = System.Windows.Forms.CheckState.Checked;
            this.showNonDefaultOnly.Name = "showNonDefaultOnly";
            this.showNonDefaultOnly.UseVisualStyleBackColor = true;
            this.showNonDefaultOnly.CheckedChanged += new System.EventHandler(this.showNonDefaultOnly_CheckedChanged);
            // 
            // dataGridViewTextBoxColumn1
            // 
            resources.ApplyResources(this.dataGridViewTextBoxColumn1, "dataGridViewTextBoxColumn1");
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            // 
            // AddPreferenceEntry
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.tabControl1);
            this.Name = "AddPreferenceEntry";
            this.Load += new System.EventHandler(this.AddPreferenceEntry_Load);
            this.tabControl1.ResumeLayout(false);
            this.tabListView.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.tabCalendarView.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraMonthViewMulti1)).EndInit();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.agentTimeOffToolBar.ResumeLayout(false);
            this.agentTimeOffToolBar.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabListView;
        private System.Windows.Forms.TabPage tabCalendarView;
        private System.Windows.Forms.Panel panel3;
        private PELMEDEX.ThinClient.Common.ActionsToolStrip agentTimeOffToolBar;
        private System.Windows.Forms.ToolStripButton toolStripButtonAddPreferenceEntry;
        private System.Windows.Forms.ToolStripButton toolStripButtonEditPreference;
        private System.Windows.Forms.ToolStripButton toolStripButtonDeletePreference;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton toolStripButtonExport;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.CheckBox showNonDefaultOnly;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btnSetDefault;
        private Infragistics.Win.UltraWinSchedule.UltraMonthViewMulti ultraMonthViewMulti1;
        private System.Windows.Forms.Button buttonSelectOtherPreference;
        private System.Windows.Forms.Label overrideLabel;
        private System.Windows.Forms.Button buttonSelectOtherPreferenceNonDefault;
        private System.Windows.Forms.Label defaultLabel;
        private System.Windows.Forms.CheckBox showDefaultOnly;
        private System.Windows.Forms.DataGridView dataGridView1;
        private Infragistics.Win.UltraDataGridView.UltraTextEditorColumn preferenceName;
        private Infragistics.Win.UltraDataGridView.UltraTextEditorColumn StartDate;
        private Infragistics.Win.UltraDataGridView.UltraTextEditorColumn StopDate;
        private Infragistics.Win.UltraDataGridView.UltraCheckEditorColumn IsDefault;
        private System.Windows.Forms.DataGridViewTextBoxColumn PreferenceID;
        private System.Windows.Forms.Button closeButton;
    }
}
