namespace PELMEDEX.ThinClient.PlugIn.Tracker
{
    partial class TrackerDirectoryPropertiesDlg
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

        private bool IsFilterSpecDirty
        {
            get { return this._IsFilterSpecDirty; }
            set { _IsFilterSpecDirty = value; }
        }

        private bool IsCreateMode
        {
            get { return _IsCreateMode; }
            set { _IsCreateMode = value; }
        }

        public string DirectoryName
        {
            get { return _DirectoryName; }
            set { _DirectoryName = value; }
        }
        
        private bool IndividualTypeSelected
        {
            get { return this._IndividualTypeSelected; }
            set { _IndividualTypeSelected = value; }
        }

        private bool AddressTypeSelected
        {
            get { return this._AddressTypeSelected; }
            set { _AddressTypeSelected = value; }
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TrackerDirectoryPropertiesDlg));
            this.label1 = new System.Windows.Forms.Label();
            this._DirectoryNameTextBox = new System.Windows.Forms.TextBox();
            this._OkButton = new System.Windows.Forms.Button();
            this._CancelButton = new System.Windows.Forms.Button();
            this._FilterDefinitionGroupBox = new System.Windows.Forms.GroupBox();
            this._LocationSelectorToolstrip = new PELMEDEX.ThinClient.PlugIn.Tracker.LocationSelectorToolstrip();
            this._OrganizationSelectorToolstrip = new PELMEDEX.ThinClient.PlugIn.Tracker.OrganizationSelectorToolstrip();
            this.label2 = new System.Windows.Forms.Label();
            this._DepartmentTextBox = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this._IndividualTypeComboBox = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this._AddressTypeComboBox = new System.Windows.Forms.ComboBox();
            this._AddressTypeLabel = new System.Windows.Forms.Label();
            this._ToolTip = new System.Windows.Forms.ToolTip(this.components);
            this._AttributeListView = new System.Windows.Forms.ListView();
            this._NameColumnHeader = new System.Windows.Forms.ColumnHeader();
            this._ValueColumnHeader = new System.Windows.Forms.ColumnHeader();
            this._DeleteButton = new System.Windows.Forms.Button();
            this._EditButton = new System.Windows.Forms.Button();
            this._NewButton = new System.Windows.Forms.Button();
            this._CityTextBox = new System.Windows.Forms.TextBox();
            this._StateTextBox = new System.Windows.Forms.TextBox();
            this._ZipTextBox = new System.Windows.Forms.TextBox();
            this._CountryTextBox = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this._CountryLabel = new System.Windows.Forms.Label();
            this._ZipLabel = new System.Windows.Forms.Label();
            this._StateLabel = new System.Windows.Forms.Label();
            this._CityLabel = new System.Windows.Forms.Label();
            this._FilterDefinitionGroupBox.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // _DirectoryNameTextBox
            // 
            resources.ApplyResources(this._DirectoryNameTextBox, "_DirectoryNameTextBox");
            this._DirectoryNameTextBox.Name = "_DirectoryNameTextBox";
            this._ToolTip.SetToolTip(this._DirectoryNameTextBox, resources.GetString("_DirectoryNameTextBox.ToolTip"));
            // 
            // _OkButton
            // 
            resources.ApplyResources(this._OkButton, "_OkButton");
            this._OkButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this._OkButton.Name = "_OkButton";
            this._OkButton.Click += new System.EventHandler(this._OkButton_Click);
            // 
            // _CancelButton
            // 
            resources.ApplyResources(this._CancelButton, "_CancelButton");
            this._CancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._CancelButton.Name = "_CancelButton";
            // 
            // _FilterDefinitionGroupBox
            // 
            this._FilterDefinitionGroupBox.Controls.Add(this._LocationSelectorToolstrip);
            this._FilterDefinitionGroupBox.Controls.Add(this._OrganizationSelectorToolstrip);
            this._FilterDefinitionGroupBox.Controls.Add(this.label2);
            this._FilterDefinitionGroupBox.Controls.Add(this._DepartmentTextBox);
            this._FilterDefinitionGroupBox.Controls.Add(this.label8);
            this._FilterDefinitionGroupBox.Controls.Add(this._IndividualTypeComboBox);
            this._FilterDefinitionGroupBox.Controls.Add(this.label6);
            this._FilterDefinitionGroupBox.Controls.Add(this.label5);
            this._FilterDefinitionGroupBox.Controls.Add(this.label4);
            this._FilterDefinitionGroupBox.Controls.Add(this._DirectoryNameTextBox);
            this._FilterDefinitionGroupBox.Controls.Add(this.label1);
            this._FilterDefinitionGroupBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this._FilterDefinitionGroupBox, "_FilterDefinitionGroupBox");
            this._FilterDefinitionGroupBox.Name = "_FilterDefinitionGroupBox";
            this._FilterDefinitionGroupBox.TabStop = false;
            // 
            // _LocationSelectorToolstrip
            // 
            resources.ApplyResources(this._LocationSelectorToolstrip, "_LocationSelectorToolstrip");
            this._LocationSelectorToolstrip.MaxResultsShown = 50;
            this._LocationSelectorToolstrip.Name = "_LocationSelectorToolstrip";
            this._LocationSelectorToolstrip.OrganizationView = null;
            // 
            // _OrganizationSelectorToolstrip
            // 
            resources.ApplyResources(this._OrganizationSelectorToolstrip, "_OrganizationSelectorToolstrip");
            this._OrganizationSelectorToolstrip.Name = "_OrganizationSelectorToolstrip";
            this._OrganizationSelectorToolstrip.ResolutionStateChanged += new System.EventHandler<PELMEDEX.ThinClient.PlugIn.Tracker.ResolutionStateChangedEventArgs>(this._OrganizationSelectorToolstrip_ResolutionStateChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // _DepartmentTextBox
            // 
            resources.ApplyResources(this._DepartmentTextBox, "_DepartmentTextBox");
            this._DepartmentTextBox.Name = "_DepartmentTextBox";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // _IndividualTypeComboBox
            // 
            this._IndividualTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this._IndividualTypeComboBox, "_IndividualTypeComboBox");
            this._IndividualTypeComboBox.Name = "_IndividualTypeComboBox";
            this._ToolTip.SetToolTip(this._IndividualTypeComboBox, resources.GetString("_IndividualTypeComboBox.ToolTip"));
            this._IndividualTypeComboBox.SelectionChangeCommitted += new System.EventHandler(this._IndividualTypeComboBox_SelectionChangeCommitted);
            this._IndividualTypeComboBox.DropDown += new System.EventHandler(this._IndividualTypeComboBox_DropDown);
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // _AddressTypeComboBox
            // 
            this._AddressTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this._AddressTypeComboBox, "_AddressTypeComboBox");
            this._AddressTypeComboBox.Name = "_AddressTypeComboBox";
            this._ToolTip.SetToolTip(this._AddressTypeComboBox, resources.GetString("_AddressTypeComboBox.ToolTip"));
            this._AddressTypeComboBox.SelectionChangeCommitted += new System.EventHandler(this._AddressTypeComboBox_SelectionChangeCommitted);
            this._AddressTypeComboBox.DropDown += new System.EventHandler(this._AddressTypeComboBox_DropDown);
            // 
            // _AddressTypeLabel
            // 
            resources.ApplyResources(this._AddressTypeLabel, "_AddressTypeLabel");
            this._AddressTypeLabel.Name = "_AddressTypeLabel";
            // 
            // _AttributeListView
            // 
            this._AttributeListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this._NameColumnHeader,
            this._ValueColumnHeader});
            this._AttributeListView.FullRowSelect = true;
            resources.ApplyResources(this._AttributeListView, "_AttributeListView");
            this._AttributeListView.MultiSelect = false;
            this._AttributeListView.Name = "_AttributeListView";
            this._ToolTip.SetToolTip(this._AttributeListView, resources.GetString("_AttributeListView.ToolTip"));
            this._AttributeListView.UseCompatibleStateImageBehavior = false;
            this._AttributeListView.View = System.Windows.Forms.View.Details;
            this._AttributeListView.SelectedIndexChanged += new System.EventHandler(this._AttributeListView_SelectedIndexChanged);
            this._AttributeListView.DoubleClick += new System.EventHandler(this._AttributeListView_DoubleClick);
            // 
            // _NameColumnHeader
            // 
            resources.ApplyResources(this._NameColumnHeader, "_NameColumnHeader");
            // 
            // _ValueColumnHeader
            // 
            resources.ApplyResources(this._ValueColumnHeader, "_ValueColumnHeader");
            // 
            // _DeleteButton
            // 
            resources.ApplyResources(this._DeleteButton, "_DeleteButton");
            this._DeleteButton.Name = "_DeleteButton";
            this._ToolTip.SetToolTip(this._DeleteButton, resources.GetString("_DeleteButton.ToolTip"));
            this._DeleteButton.Click += new System.EventHandler(this._DeleteButton_Click);
            // 
            // _EditButton
            // 
            resources.ApplyResources(this._EditButton, "_EditButton");
            this._EditButton.Name = "_EditButton";
            this._ToolTip.SetToolTip(this._EditButton, resources.GetString("_EditButton.ToolTip"));
            this._EditButton.Click += new System.EventHandler(this._EditButton_Click);
            // 
            // _NewButton
            // 
            resources.ApplyResources(this._NewButton, "_NewButton");
            this._NewButton.Name = "_NewButton";
            this._ToolTip.SetToolTip(this._NewButton, resources.GetString("_NewButton.ToolTip"));
            this._NewButton.Click += new System.EventHandler(this._NewButton_Click);
            // 
            // _CityTextBox
            // 
            resources.ApplyResources(this._CityTextBox, "_CityTextBox");
            this._CityTextBox.Name = "_CityTextBox";
            this._ToolTip.SetToolTip(this._CityTextBox, resources.GetString("_CityTextBox.ToolTip"));
            // 
            // _StateTextBox
            // 
            resources.ApplyResources(this._StateTextBox, "_StateTextBox");
            this._StateTextBox.Name = "_StateTextBox";
            this._ToolTip.SetToolTip(this._StateTextBox, resources.GetString("_StateTextBox.ToolTip"));
            // 
            // _ZipTextBox
            // 
            resources.ApplyResources(this._ZipTextBox, "_ZipTextBox");
            this._ZipTextBox.Name = "_ZipTextBox";
            this._ToolTip.SetToolTip(this._ZipTextBox, resources.GetString("_ZipTextBox.ToolTip"));
            // 
            // _CountryTextBox
            // 
            resources.ApplyResources(this._CountryTextBox, "_CountryTextBox");
            this._CountryTextBox.Name = "_CountryTextBox";
            this._ToolTip.SetToolTip(this._CountryTextBox, resources.GetString("_CountryTextBox.ToolTip"));
            // 
            // groupBox1
            // 
            this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this._CountryTextBox);
            this.groupBox2.Controls.Add(this._ZipTextBox);
            this.groupBox2.Controls.Add(this._StateTextBox);
            this.groupBox2.Controls.Add(this._CityTextBox);
            this.groupBox2.Controls.Add(this._CountryLabel);
            this.groupBox2.Controls.Add(this._ZipLabel);
            this.groupBox2.Controls.Add(this._StateLabel);
            this.groupBox2.Controls.Add(this._CityLabel);
            this.groupBox2.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // _CountryLabel
            // 
            resources.ApplyResources(this._CountryLabel, "_CountryLabel");
            this._CountryLabel.Name = "_CountryLabel";
            // 
            // _ZipLabel
            // 
            resources.ApplyResources(this._ZipLabel, "_ZipLabel");
            this._ZipLabel.Name = "_ZipLabel";
            // 
            // _StateLabel
            // 
            resources.ApplyResources(this._StateLabel, "_StateLabel");
            this._StateLabel.Name = "_StateLabel";
            // 
            // _CityLabel
            // 
            resources.ApplyResources(this._CityLabel, "_CityLabel");
            this._CityLabel.Name = "_CityLabel";
            // 
            // TrackerDirectoryPropertiesDlg
            // 
            this.AcceptButton = this._OkButton;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this._CancelButton;
            this.Controls.Add(this._AddressTypeComboBox);
            this.Controls.Add(this._AddressTypeLabel);
            this.Controls.Add(this._NewButton);
            this.Controls.Add(this._EditButton);
            this.Controls.Add(this._DeleteButton);
            this.Controls.Add(this._AttributeListView);
            this.Controls.Add(this._CancelButton);
            this.Controls.Add(this._OkButton);
            this.Controls.Add(this._FilterDefinitionGroupBox);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBox2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "TrackerDirectoryPropertiesDlg";
            this._FilterDefinitionGroupBox.ResumeLayout(false);
            this._FilterDefinitionGroupBox.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox _DirectoryNameTextBox;
        private System.Windows.Forms.Button _OkButton;
        private System.Windows.Forms.Button _CancelButton;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.GroupBox _FilterDefinitionGroupBox;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ComboBox _IndividualTypeComboBox;

        private System.Windows.Forms.ToolTip _ToolTip;
        private PELMEDEX.ThinClient.Desktop.PageDescription _PageDescription;
        private System.Windows.Forms.Button _DeleteButton;
        private System.Windows.Forms.Button _EditButton;
        private System.Windows.Forms.Button _NewButton;
        private System.Windows.Forms.ListView _AttributeListView;
        private System.Windows.Forms.ColumnHeader _NameColumnHeader;
        private System.Windows.Forms.ColumnHeader _ValueColumnHeader;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox _DepartmentTextBox;
        private PELMEDEX.ThinClient.Common.SerializableNameValueCollection _FilterSettings;
        private bool _IndividualTypeSelected;
        private bool _AddressTypeSelected;
        private System.Windows.Forms.ComboBox _AddressTypeComboBox;
        private System.Windows.Forms.Label _AddressTypeLabel;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label _CityLabel;
        private System.Windows.Forms.Label _StateLabel;
        private System.Windows.Forms.TextBox _CityTextBox;
        private System.Windows.Forms.TextBox _StateTextBox;
        private System.Windows.Forms.Label _ZipLabel;
        private System.Windows.Forms.TextBox _ZipTextBox;
        private System.Windows.Forms.Label _CountryLabel;
        private System.Windows.Forms.TextBox _CountryTextBox;
        private System.Windows.Forms.Label label2;
        private bool _IsFilterSpecDirty;
        private bool _IsAttributeSpecDirty;
        private bool _IsCreateMode;
        private OrganizationSelectorToolstrip _OrganizationSelectorToolstrip;
        private LocationSelectorToolstrip _LocationSelectorToolstrip;
    }
}
