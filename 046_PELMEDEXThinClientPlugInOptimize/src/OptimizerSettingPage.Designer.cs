namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
	public partial class OptimizerSettingPage
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		#region Windows Form Designer generated code

		/// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing )
        {
            if( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OptimizerSettingPage));
            this.tabControl = new System.Windows.Forms.TabControl();
            this.activityDetailStringSource = new PELMEDEX.ThinClient.Config.I3SettingStringSource(this.components);
            this.settingColorTextBoxRepublishedDates = new PELMEDEX.ThinClient.PlugIn.Optimizer.SettingColorTextBox(this.components);
            this.warningColorTextBox = new PELMEDEX.ThinClient.PlugIn.Optimizer.SettingColorTextBox(this.components);
            this.customColorsTabPage = new System.Windows.Forms.TabPage();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.i3SettingUseRemindersForActivities = new PELMEDEX.ThinClient.Config.I3SettingCheckBox();
            this.comboBoxReminderIntervals = new System.Windows.Forms.ComboBox();
            this.label15 = new System.Windows.Forms.Label();
            this.buttonSetRemindersToDefault = new System.Windows.Forms.Button();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.changeMultColorsButton = new System.Windows.Forms.Button();
            this.resetToDefaultButton = new System.Windows.Forms.Button();
            this.errorMessage = new System.Windows.Forms.Label();
            this.activityColorsPanel = new System.Windows.Forms.Panel();
            this.selectAllCheckBox = new System.Windows.Forms.CheckBox();
            this.listView1 = new System.Windows.Forms.ListView();
            this.columnHeader1 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.errorPictureBox = new System.Windows.Forms.PictureBox();
            this.label3 = new System.Windows.Forms.Label();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.preferenceListViewPanel = new System.Windows.Forms.Panel();
            this.checkBox4 = new System.Windows.Forms.CheckBox();
            this.checkBoxAgentPreferencesSelectAll = new System.Windows.Forms.CheckBox();
            this.listView2 = new System.Windows.Forms.ListView();
            this.columnHeader2 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.buttonAgPreferencesresetToDefault = new System.Windows.Forms.Button();
            this.buttonAgentPreferencesChangeColor = new System.Windows.Forms.Button();
            this.label14 = new System.Windows.Forms.Label();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.panel4 = new System.Windows.Forms.Panel();
            this.generalTabPage = new System.Windows.Forms.TabPage();
            this.changeColorButton = new System.Windows.Forms.Button();
            this.resetGeneralDefaultsButton = new System.Windows.Forms.Button();
            this.activityTypeRadioButton = new PELMEDEX.ThinClient.Config.I3SettingRadioButton();
            this.descriptionRadioButton = new PELMEDEX.ThinClient.Config.I3SettingRadioButton();
            this.bothRadioButton = new PELMEDEX.ThinClient.Config.I3SettingRadioButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.firstDayOfWeekComboBox = new PELMEDEX.ThinClient.Config.I3SettingComboBox();
            this.startTimePicker = new PELMEDEX.ThinClient.Config.I3SettingTimePicker();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.endTimePicker = new PELMEDEX.ThinClient.Config.I3SettingTimePicker();
            this.pastMonthsNumericUpDown = new PELMEDEX.ThinClient.Config.I3SettingInt32NumericUpDown();
            this.label6 = new System.Windows.Forms.Label();
            this.futureMonthsNumericUpDown = new PELMEDEX.ThinClient.Config.I3SettingInt32NumericUpDown();
            this.label7 = new System.Windows.Forms.Label();
            this.checkBoxWarningBackGroundColor = new System.Windows.Forms.CheckBox();
            this.checkBoxRepublishDateColor = new System.Windows.Forms.CheckBox();
            this.colorActivitiesCheckBox = new PELMEDEX.ThinClient.Config.I3SettingCheckBox();
            this.tabControl.SuspendLayout();
            this.customColorsTabPage.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.activityColorsPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorPictureBox)).BeginInit();
            this.tabPage3.SuspendLayout();
            this.preferenceListViewPanel.SuspendLayout();
            this.panel4.SuspendLayout();
            this.generalTabPage.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pastMonthsNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.futureMonthsNumericUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.generalTabPage);
            this.tabControl.Controls.Add(this.customColorsTabPage);
            this.tabControl.Controls.Add(this.tabPage3);
            resources.ApplyResources(this.tabControl, "tabControl");
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            // 
            // activityDetailStringSource
            // 
            this.activityDetailStringSource.DefaultValue = "ActivityTypeName";
            this.activityDetailStringSource.SettingName = "ActivityNameFormat";
            this.activityDetailStringSource.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.ProfileSetting;
            this.activityDetailStringSource.StringSeparator = "";
            this.activityDetailStringSource.TraceSettingValues = true;
            // 
            // customColorsTabPage
            // 
            this.customColorsTabPage.BackColor = System.Drawing.Color.Transparent;
            this.customColorsTabPage.Controls.Add(this.groupBox4);
            this.customColorsTabPage.Controls.Add(this.groupBox3);
            this.customColorsTabPage.Controls.Add(this.errorMessage);
            this.customColorsTabPage.Controls.Add(this.activityColorsPanel);
            this.customColorsTabPage.Controls.Add(this.errorPictureBox);
            this.customColorsTabPage.Controls.Add(this.label3);
            resources.ApplyResources(this.customColorsTabPage, "customColorsTabPage");
            this.customColorsTabPage.Name = "customColorsTabPage";
            this.customColorsTabPage.UseVisualStyleBackColor = true;
            // 
            // groupBox4
            // 
            resources.ApplyResources(this.groupBox4, "groupBox4");
            this.groupBox4.Controls.Add(this.i3SettingUseRemindersForActivities);
            this.groupBox4.Controls.Add(this.comboBoxReminderIntervals);
            this.groupBox4.Controls.Add(this.label15);
            this.groupBox4.Controls.Add(this.buttonSetRemindersToDefault);
            this.groupBox4.ForeColor = System.Drawing.Color.Black;
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.TabStop = false;
            // 
            // i3SettingUseRemindersForActivities
            // 
            resources.ApplyResources(this.i3SettingUseRemindersForActivities, "i3SettingUseRemindersForActivities");
            this.i3SettingUseRemindersForActivities.DefaultValue = false;
            this.i3SettingUseRemindersForActivities.Name = "i3SettingUseRemindersForActivities";
            this.i3SettingUseRemindersForActivities.SettingIndex = -1;
            this.i3SettingUseRemindersForActivities.SettingName = "EnableRemindersForActivities";
            this.i3SettingUseRemindersForActivities.SettingStringSourceControl = null;
            this.i3SettingUseRemindersForActivities.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.ProfileSetting;
            this.i3SettingUseRemindersForActivities.StringSourceCheckedSettingValue = "";
            this.i3SettingUseRemindersForActivities.StringSourceUncheckedSettingValue = "";
            this.i3SettingUseRemindersForActivities.TraceSettingValues = true;
            this.i3SettingUseRemindersForActivities.UseVisualStyleBackColor = true;
            this.i3SettingUseRemindersForActivities.CheckedChanged += new System.EventHandler(this.i3SettingUseRemindersForActivities_CheckedChanged);
            // 
            // comboBoxReminderIntervals
            // 
            this.comboBoxReminderIntervals.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBoxReminderIntervals, "comboBoxReminderIntervals");
            this.comboBoxReminderIntervals.FormattingEnabled = true;
            this.comboBoxReminderIntervals.Items.AddRange(new object[] {
            resources.GetString("comboBoxReminderIntervals.Items"),
            resources.GetString("comboBoxReminderIntervals.Items1"),
            resources.GetString("comboBoxReminderIntervals.Items2"),
            resources.GetString("comboBoxReminderIntervals.Items3"),
            resources.GetString("comboBoxReminderIntervals.Items4"),
            resources.GetString("comboBoxReminderIntervals.Items5"),
            resources.GetString("comboBoxReminderIntervals.Items6"),
            resources.GetString("comboBoxReminderIntervals.Items7"),
            resources.GetString("comboBoxReminderIntervals.Items8"),
            resources.GetString("comboBoxReminderIntervals.Items9"),
            resources.GetString("comboBoxReminderIntervals.Items10"),
            resources.GetString("comboBoxReminderIntervals.Items11"),
            resources.GetString("comboBoxReminderIntervals.Items12"),
            resources.GetString("comboBoxReminderIntervals.Items13")});
            this.comboBoxReminderIntervals.Name = "comboBoxReminderIntervals";
            this.comboBoxReminderIntervals.SelectedIndexChanged += new System.EventHandler(this.comboBoxReminderIntervals_SelectedIndexChanged);
            // 
            // label15
            // 
            resources.ApplyResources(this.label15, "label15");
            this.label15.Name = "label15";
            // 
            // settingColorTextBoxRepublishedDates
            // 
            this.settingColorTextBoxRepublishedDates.BackColor = System.Drawing.Color.LightSlateGray;
            this.settingColorTextBoxRepublishedDates.DefaultValue = System.Drawing.Color.LightSlateGray;
            resources.ApplyResources(this.settingColorTextBoxRepublishedDates, "settingColorTextBoxRepublishedDates");
            this.settingColorTextBoxRepublishedDates.Name = "settingColorTextBoxRepublishedDates";
            this.settingColorTextBoxRepublishedDates.ReadOnly = true;
            this.settingColorTextBoxRepublishedDates.SettingName = "RepublishDateColor";
            this.settingColorTextBoxRepublishedDates.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.ProfileSetting;
            // 
            // warningColorTextBox
            // 
            this.warningColorTextBox.BackColor = System.Drawing.Color.Salmon;
            this.warningColorTextBox.DefaultValue = System.Drawing.Color.Salmon;
            resources.ApplyResources(this.warningColorTextBox, "warningColorTextBox");
            this.warningColorTextBox.Name = "warningColorTextBox";
            this.warningColorTextBox.ReadOnly = true;
            this.warningColorTextBox.SettingName = "WarningColor";
            this.warningColorTextBox.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.ProfileSetting;
            // 
            // buttonSetRemindersToDefault
            // 
            resources.ApplyResources(this.buttonSetRemindersToDefault, "buttonSetRemindersToDefault");
            this.buttonSetRemindersToDefault.Name = "buttonSetRemindersToDefault";
            this.buttonSetRemindersToDefault.UseVisualStyleBackColor = true;
            this.buttonSetRemindersToDefault.Click += new System.EventHandler(this.buttonSetRemindersToDefault_Click);
            // 
            // groupBox3
            // 
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Controls.Add(this.changeMultColorsButton);
            this.groupBox3.Controls.Add(this.resetToDefaultButton);
            this.groupBox3.ForeColor = System.Drawing.Color.Black;
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // changeMultColorsButton
            // 
            resources.ApplyResources(this.changeMultColorsButton, "changeMultColorsButton");
            this.changeMultColorsButton.Name = "changeMultColorsButton";
            this.changeMultColorsButton.UseVisualStyleBackColor = true;
            this.changeMultColorsButton.Click += new System.EventHandler(this.changeMultColorsButton_Click);
            // 
            // resetToDefaultButton
            // 
            resources.ApplyResources(this.resetToDefaultButton, "resetToDefaultButton");
            this.resetToDefaultButton.Name = "resetToDefaultButton";
            this.resetToDefaultButton.UseVisualStyleBackColor = true;
            this.resetToDefaultButton.Click += new System.EventHandler(this.resetToDefaultButton_Click);
            // 
            // errorMessage
            // 
            resources.ApplyResources(this.errorMessage, "errorMessage");
            this.errorMessage.Name = "errorMessage";
            // 
            // activityColorsPanel
            // 
            resources.ApplyResources(this.activityColorsPanel, "activityColorsPanel");
            this.activityColorsPanel.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.activityColorsPanel.Controls.Add(this.selectAllCheckBox);
            this.activityColorsPanel.Controls.Add(this.listView1);
            this.activityColorsPanel.Name = "activityColorsPanel";
            // 
            // selectAllCheckBox
            // 
            resources.ApplyResources(this.selectAllCheckBox, "selectAllCheckBox");
            this.selectAllCheckBox.Name = "selectAllCheckBox";
            this.selectAllCheckBox.UseVisualStyleBackColor = true;
            // 
            // listView1
            // 
            resources.ApplyResources(this.listView1, "listView1");
            this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
            this.listView1.Name = "listView1";
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = System.Windows.Forms.View.Details;
            // 
            // errorPictureBox
            // 
            resources.ApplyResources(this.errorPictureBox, "errorPictureBox");
            this.errorPictureBox.Name = "errorPictureBox";
            this.errorPictureBox.TabStop = false;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.preferenceListViewPanel);
            this.tabPage3.Controls.Add(this.buttonAgPreferencesresetToDefault);
            this.tabPage3.Controls.Add(this.buttonAgentPreferencesChangeColor);
            this.tabPage3.Controls.Add(this.label14);
            resources.ApplyResources(this.tabPage3, "tabPage3");
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // preferenceListViewPanel
            // 
            resources.ApplyResources(this.preferenceListViewPanel, "preferenceListViewPanel");
            this.preferenceListViewPanel.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.preferenceListViewPanel.Controls.Add(this.checkBox4);
            this.preferenceListViewPanel.Controls.Add(this.checkBoxAgentPreferencesSelectAll);
            this.preferenceListViewPanel.Controls.Add(this.listView2);
            this.preferenceListViewPanel.Name = "preferenceListViewPanel";
            // 
            // checkBox4
            // 
            resources.ApplyResources(this.checkBox4, "checkBox4");
            this.checkBox4.Name = "checkBox4";
            this.checkBox4.UseVisualStyleBackColor = true;
            // 
            // checkBoxAgentPreferencesSelectAll
            // 
            resources.ApplyResources(this.checkBoxAgentPreferencesSelectAll, "checkBoxAgentPreferencesSelectAll");
            this.checkBoxAgentPreferencesSelectAll.Name = "checkBoxAgentPreferencesSelectAll";
            this.checkBoxAgentPreferencesSelectAll.UseVisualStyleBackColor = true;
            this.checkBoxAgentPreferencesSelectAll.CheckedChanged += new System.EventHandler(this.checkBoxAgentPreferencesSelectAll_CheckedChanged);
            // 
            // listView2
            // 
            resources.ApplyResources(this.listView2, "listView2");
            this.listView2.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader2});
            this.listView2.Name = "listView2";
            this.listView2.UseCompatibleStateImageBehavior = false;
            this.listView2.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader2
            // 
            resources.ApplyResources(this.columnHeader2, "columnHeader2");
            // 
            // buttonAgPreferencesresetToDefault
            // 
            resources.ApplyResources(this.buttonAgPreferencesresetToDefault, "buttonAgPreferencesresetToDefault");
            this.buttonAgPreferencesresetToDefault.Name = "buttonAgPreferencesresetToDefault";
            this.buttonAgPreferencesresetToDefault.UseVisualStyleBackColor = true;
            this.buttonAgPreferencesresetToDefault.Click += new System.EventHandler(this.buttonAgPreferencesresetToDefault_Click);
            // 
            // buttonAgentPreferencesChangeColor
            // 
            resources.ApplyResources(this.buttonAgentPreferencesChangeColor, "buttonAgentPreferencesChangeColor");
            this.buttonAgentPreferencesChangeColor.Name = "buttonAgentPreferencesChangeColor";
            this.buttonAgentPreferencesChangeColor.UseVisualStyleBackColor = true;
            this.buttonAgentPreferencesChangeColor.Click += new System.EventHandler(this.buttonAgentPreferencesChangeColor_Click);
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            // 
            // toolTip
            // 
            this.toolTip.AutomaticDelay = 200;
            // 
            // panel4
            // 
            resources.ApplyResources(this.panel4, "panel4");
            this.panel4.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.panel4.Controls.Add(this.colorActivitiesCheckBox);
            this.panel4.Controls.Add(this.checkBoxRepublishDateColor);
            this.panel4.Controls.Add(this.checkBoxWarningBackGroundColor);
            this.panel4.Controls.Add(this.settingColorTextBoxRepublishedDates);
            this.panel4.Controls.Add(this.warningColorTextBox);
            this.panel4.Controls.Add(this.label7);
            this.panel4.Controls.Add(this.futureMonthsNumericUpDown);
            this.panel4.Controls.Add(this.label6);
            this.panel4.Controls.Add(this.pastMonthsNumericUpDown);
            this.panel4.Controls.Add(this.endTimePicker);
            this.panel4.Controls.Add(this.label5);
            this.panel4.Controls.Add(this.label4);
            this.panel4.Controls.Add(this.startTimePicker);
            this.panel4.Controls.Add(this.firstDayOfWeekComboBox);
            this.panel4.Controls.Add(this.label1);
            this.panel4.Controls.Add(this.groupBox1);
            this.panel4.Name = "panel4";
            // 
            // generalTabPage
            // 
            this.generalTabPage.BackColor = System.Drawing.Color.Transparent;
            this.generalTabPage.Controls.Add(this.resetGeneralDefaultsButton);
            this.generalTabPage.Controls.Add(this.panel4);
            this.generalTabPage.Controls.Add(this.changeColorButton);
            resources.ApplyResources(this.generalTabPage, "generalTabPage");
            this.generalTabPage.Name = "generalTabPage";
            this.generalTabPage.UseVisualStyleBackColor = true;
            // 
            // changeColorButton
            // 
            resources.ApplyResources(this.changeColorButton, "changeColorButton");
            this.changeColorButton.Name = "changeColorButton";
            this.changeColorButton.UseVisualStyleBackColor = true;
            this.changeColorButton.Click += new System.EventHandler(this.changeColorButton_Click);
            // 
            // resetGeneralDefaultsButton
            // 
            resources.ApplyResources(this.resetGeneralDefaultsButton, "resetGeneralDefaultsButton");
            this.resetGeneralDefaultsButton.Name = "resetGeneralDefaultsButton";
            this.resetGeneralDefaultsButton.UseVisualStyleBackColor = true;
            this.resetGeneralDefaultsButton.Click += new System.EventHandler(this.resetGeneralDefaultsButton_Click);
            // 
            // activityTypeRadioButton
            // 
            resources.ApplyResources(this.activityTypeRadioButton, "activityTypeRadioButton");
            this.activityTypeRadioButton.Checked = true;
            this.activityTypeRadioButton.DefaultValue = false;
            this.activityTypeRadioButton.Name = "activityTypeRadioButton";
            this.activityTypeRadioButton.SettingIndex = -1;
            this.activityTypeRadioButton.SettingStringSourceControl = this.activityDetailStringSource;
            this.activityTypeRadioButton.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.ProfileStringSource;
            this.activityTypeRadioButton.StringSourceSettingValue = "ActivityTypeName";
            this.activityTypeRadioButton.TabStop = true;
            this.activityTypeRadioButton.UseVisualStyleBackColor = true;
            // 
            // descriptionRadioButton
            // 
            resources.ApplyResources(this.descriptionRadioButton, "descriptionRadioButton");
            this.descriptionRadioButton.DefaultValue = false;
            this.descriptionRadioButton.Name = "descriptionRadioButton";
            this.descriptionRadioButton.SettingIndex = -1;
            this.descriptionRadioButton.SettingStringSourceControl = this.activityDetailStringSource;
            this.descriptionRadioButton.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.ProfileStringSource;
            this.descriptionRadioButton.StringSourceSettingValue = "Description";
            this.descriptionRadioButton.UseVisualStyleBackColor = true;
            // 
            // bothRadioButton
            // 
            resources.ApplyResources(this.bothRadioButton, "bothRadioButton");
            this.bothRadioButton.DefaultValue = false;
            this.bothRadioButton.Name = "bothRadioButton";
            this.bothRadioButton.SettingIndex = -1;
            this.bothRadioButton.SettingStringSourceControl = this.activityDetailStringSource;
            this.bothRadioButton.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.ProfileStringSource;
            this.bothRadioButton.StringSourceSettingValue = "Both";
            this.bothRadioButton.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.bothRadioButton);
            this.groupBox1.Controls.Add(this.descriptionRadioButton);
            this.groupBox1.Controls.Add(this.activityTypeRadioButton);
            this.groupBox1.ForeColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // firstDayOfWeekComboBox
            // 
            this.firstDayOfWeekComboBox.DefaultValue = "Monday";
            this.firstDayOfWeekComboBox.DisplayValues = new string[0];
            this.firstDayOfWeekComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.firstDayOfWeekComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.firstDayOfWeekComboBox, "firstDayOfWeekComboBox");
            this.firstDayOfWeekComboBox.Name = "firstDayOfWeekComboBox";
            this.firstDayOfWeekComboBox.SettingName = "FirstDayOfWeek";
            this.firstDayOfWeekComboBox.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.ProfileSetting;
            this.firstDayOfWeekComboBox.SettingUnderlyingValuesAreCaseSensitive = true;
            this.firstDayOfWeekComboBox.TraceSettingValues = true;
            this.firstDayOfWeekComboBox.UnderlyingValues = new string[0];
            // 
            // startTimePicker
            // 
            resources.ApplyResources(this.startTimePicker, "startTimePicker");
            this.startTimePicker.DefaultValue = new System.DateTime(2000, 1, 1, 8, 0, 0, 0);
            this.startTimePicker.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.startTimePicker.Name = "startTimePicker";
            this.startTimePicker.SettingName = "WorkDayStartTime";
            this.startTimePicker.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.ProfileSetting;
            this.startTimePicker.ShowUpDown = true;
            this.startTimePicker.TraceSettingValues = true;
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // endTimePicker
            // 
            resources.ApplyResources(this.endTimePicker, "endTimePicker");
            this.endTimePicker.DefaultValue = new System.DateTime(2000, 1, 1, 17, 0, 0, 0);
            this.endTimePicker.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.endTimePicker.Name = "endTimePicker";
            this.endTimePicker.SettingName = "WorkDayEndTime";
            this.endTimePicker.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.ProfileSetting;
            this.endTimePicker.ShowUpDown = true;
            this.endTimePicker.TraceSettingValues = true;
            // 
            // pastMonthsNumericUpDown
            // 
            this.pastMonthsNumericUpDown.DefaultValue = 1;
            resources.ApplyResources(this.pastMonthsNumericUpDown, "pastMonthsNumericUpDown");
            this.pastMonthsNumericUpDown.Maximum = new decimal(new int[] {
            24,
            0,
            0,
            0});
            this.pastMonthsNumericUpDown.Name = "pastMonthsNumericUpDown";
            this.pastMonthsNumericUpDown.SettingName = "PastMonthsToLoad";
            this.pastMonthsNumericUpDown.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.ProfileSetting;
            this.pastMonthsNumericUpDown.TraceSettingValues = true;
            this.pastMonthsNumericUpDown.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // futureMonthsNumericUpDown
            // 
            this.futureMonthsNumericUpDown.DefaultValue = 3;
            resources.ApplyResources(this.futureMonthsNumericUpDown, "futureMonthsNumericUpDown");
            this.futureMonthsNumericUpDown.Maximum = new decimal(new int[] {
            24,
            0,
            0,
            0});
            this.futureMonthsNumericUpDown.Name = "futureMonthsNumericUpDown";
            this.futureMonthsNumericUpDown.SettingName = "FutureMonthsToLoad";
            this.futureMonthsNumericUpDown.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.ProfileSetting;
            this.futureMonthsNumericUpDown.TraceSettingValues = true;
            this.futureMonthsNumericUpDown.Value = new decimal(new int[] {
            3,
            0,
            0,
            0});
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // checkBoxWarningBackGroundColor
            // 
            resources.ApplyResources(this.checkBoxWarningBackGroundColor, "checkBoxWarningBackGroundColor");
            this.checkBoxWarningBackGroundColor.Name = "checkBoxWarningBackGroundColor";
            this.checkBoxWarningBackGroundColor.UseVisualStyleBackColor = true;
            this.checkBoxWarningBackGroundColor.CheckedChanged += new System.EventHandler(this.checkBoxWarningBackGroundColor_CheckedChanged);
            // 
            // checkBoxRepublishDateColor
            // 
            resources.ApplyResources(this.checkBoxRepublishDateColor, "checkBoxRepublishDateColor");
            this.checkBoxRepublishDateColor.Name = "checkBoxRepublishDateColor";
            this.checkBoxRepublishDateColor.UseVisualStyleBackColor = true;
            this.checkBoxRepublishDateColor.CheckedChanged += new System.EventHandler(this.checkBoxRepublishDateColor_CheckedChanged);
            // 
            // colorActivitiesCheckBox
            // 
            resources.ApplyResources(this.colorActivitiesCheckBox, "colorActivitiesCheckBox");
            this.colorActivitiesCheckBox.DefaultValue = false;
            this.colorActivitiesCheckBox.Name = "colorActivitiesCheckBox";
            this.colorActivitiesCheckBox.SettingIndex = -1;
            this.colorActivitiesCheckBox.SettingName = "UseActivityBackgroundColor";
            this.colorActivitiesCheckBox.SettingStringSourceControl = null;
            this.colorActivitiesCheckBox.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.ProfileSetting;
            this.colorActivitiesCheckBox.StringSourceCheckedSettingValue = "";
            this.colorActivitiesCheckBox.StringSourceUncheckedSettingValue = "";
            this.colorActivitiesCheckBox.TraceSettingValues = true;
            this.colorActivitiesCheckBox.UseVisualStyleBackColor = true;
            // 
            // OptimizerSettingPage
            // 
            this.AllowChangeDefaultValue = true;
            this.AllowChangeSettingType = PELMEDEX.ThinClient.Config.ControlSettingType.PersistenceDirectType;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControl);
            this.Name = "OptimizerSettingPage";
            this.tabControl.ResumeLayout(false);
            this.customColorsTabPage.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.activityColorsPanel.ResumeLayout(false);
            this.activityColorsPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorPictureBox)).EndInit();
            this.tabPage3.ResumeLayout(false);
            this.preferenceListViewPanel.ResumeLayout(false);
            this.preferenceListViewPanel.PerformLayout();
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.generalTabPage.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pastMonthsNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.futureMonthsNumericUpDown)).EndInit();
            this.ResumeLayout(false);

		}

		#endregion

		private PELMEDEX.ThinClient.Config.I3SettingStringSource activityDetailStringSource;
		private SettingColorTextBox settingColorTextBoxRepublishedDates;
		private System.Windows.Forms.TabControl tabControl;
		private System.Windows.Forms.TabPage customColorsTabPage;
		private System.Windows.Forms.ToolTip toolTip;
		private SettingColorTextBox settingColorTextBox1;
		private SettingColorTextBox settingColorTextBox2;
		private System.Windows.Forms.TabPage tabPage3;
		private System.Windows.Forms.CheckBox checkBoxAgentPreferencesSelectAll;
		private System.Windows.Forms.Button buttonAgPreferencesresetToDefault;
		private System.Windows.Forms.Button buttonAgentPreferencesChangeColor;
		private System.Windows.Forms.Label label14;
		private PELMEDEX.ThinClient.Config.I3SettingTimePicker startTimePicker;
		private SettingColorTextBox warningColorTextBox;
		private System.Windows.Forms.Label errorMessage;
		private System.Windows.Forms.Panel activityColorsPanel;
		private System.Windows.Forms.CheckBox selectAllCheckBox;
		private System.Windows.Forms.ListView listView1;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.PictureBox errorPictureBox;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.GroupBox groupBox4;
		private PELMEDEX.ThinClient.Config.I3SettingCheckBox i3SettingUseRemindersForActivities;
		private System.Windows.Forms.ComboBox comboBoxReminderIntervals;
		private System.Windows.Forms.Label label15;
		private System.Windows.Forms.Button buttonSetRemindersToDefault;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.Button changeMultColorsButton;
		private System.Windows.Forms.Button resetToDefaultButton;
		private System.Windows.Forms.Panel preferenceListViewPanel;
		private System.Windows.Forms.CheckBox checkBox4;
		private System.Windows.Forms.ListView listView2;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.TabPage generalTabPage;
		private System.Windows.Forms.Button resetGeneralDefaultsButton;
		private System.Windows.Forms.Panel panel4;
		private PELMEDEX.ThinClient.Config.I3SettingCheckBox colorActivitiesCheckBox;
		private System.Windows.Forms.CheckBox checkBoxRepublishDateColor;
		private System.Windows.Forms.CheckBox checkBoxWarningBackGroundColor;
		private System.Windows.Forms.Label label7;
		private PELMEDEX.ThinClient.Config.I3SettingInt32NumericUpDown futureMonthsNumericUpDown;
		private System.Windows.Forms.Label label6;
		private PELMEDEX.ThinClient.Config.I3SettingInt32NumericUpDown pastMonthsNumericUpDown;
		private PELMEDEX.ThinClient.Config.I3SettingTimePicker endTimePicker;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label4;
		private PELMEDEX.ThinClient.Config.I3SettingComboBox firstDayOfWeekComboBox;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.GroupBox groupBox1;
		private PELMEDEX.ThinClient.Config.I3SettingRadioButton bothRadioButton;
		private PELMEDEX.ThinClient.Config.I3SettingRadioButton descriptionRadioButton;
		private PELMEDEX.ThinClient.Config.I3SettingRadioButton activityTypeRadioButton;
		private System.Windows.Forms.Button changeColorButton;

		// instance variables
		private SettingsListView m_activityListView = new SettingsListView();

		// the preference listview
		private SettingsListView m_preferenceListView = new SettingsListView();
		private System.Windows.Forms.ColorDialog m_colorDialog;
		private volatile bool m_changingActivityColorsDialogOpen;
		private volatile bool m_changingPreferenceColorsDialogOpen;

		// this ProfileStringManager loads and saves all of the listview items and associated colors
		private ProfileStringManager m_listViewProfileManager = new ProfileStringManager(string.Empty);
		private ProfileStringManager m_listViewPreferenceProfileManager = new ProfileStringManager(string.Empty);

		// lock down resources
		private object m_lockObject = new object();
	}
}
