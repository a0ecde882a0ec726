/*
 * Builds a settings page for call ringing and parked-call alerts, binding each control to a named
 * setting through its SettingName and SettingType. The constructor creates the controls, adjusts
 * them for the station type reported by SettingsMain.MainWindow, and then sets which dependent
 * controls start enabled. Checkbox and radio handlers call UpdateRingButtons or
 * UpdateParkIntervalButtons, so a dependent control is enabled only while the control it depends
 * on is checked. The once and atRegularIntervals radio buttons share the playAudioGroup string
 * source, which holds the single "Parked Call Alert Type" setting.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using PELMEDEX.ThinClient;
using PELMEDEX.Windows.Forms;
using PELMEDEX.ThinClient.ClientLib;
using PELMEDEX.ThinClient.ClientHelpers;
using PELMEDEX.ThinClient.Config.DataManager;
using PELMEDEX.ThinClient.Config.WinConfig.Pages;
using PELMEDEX.IceLib.People;

namespace PELMEDEX.ThinClient.Config
{
	/// <summary>
	/// Whether the user may change this page's settings is tied to the "Alert Pane Allow Change"
	/// setting, which InitializeComponent assigns through AllowChangeSettingName.
	/// </summary>
	internal class I3PageAlerting : PELMEDEX.ThinClient.Config.WinConfig.Pages.AWinFormUserSettingControlPage
	{
		private System.Windows.Forms.GroupBox groupBox1;
		private I3SettingCheckBox ringPhone;
		private I3SettingCheckBox ringComputer;
		private I3SettingCheckBox ringWhenOnPhone;
		private I3SettingCheckBox TC_Setting_Checkbox1;
		private I3SettingCheckBox TC_Setting_Checkbox2;
		private I3SettingCheckBox autoSelectInteractions;
		private System.Windows.Forms.Label timeoutStatic;
		private System.Windows.Forms.GroupBox parkedCallAlerting;
		private I3SettingCheckBox playAudioAlertForNewParkedCalls;
		private I3SettingCheckBox popMessageForNewParkedCalls;
		private I3SettingRadioButton once;
		private I3SettingRadioButton atRegularIntervals;
		private I3SettingInt32NumericUpDown minutesBetweenAlerts;
		private System.Windows.Forms.Label minutesBetweenAlertsStatic;
		/// <summary>
		/// Holds the "Parked Call Alert Type" value; the once and atRegularIntervals radio buttons
		/// point at it and add "Arrive" or "Interval" instead of storing their own setting.
		/// </summary>
		private I3SettingStringSource playAudioGroup;
		private I3SettingInt32NumericUpDown timeoutForIncomingCalls;
		private I3SettingCheckBox selectNewOutgoingInteractions;
		private I3SettingCheckBox popForWorkItems;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Constructor for Alerting and Ringing
		/// </summary>
		public I3PageAlerting()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// The designer allows 1 to 1000 with a default of 15, so a TAPI station only has its
			// lower bound raised, to 7.
			if (SettingsMain.MainWindow.IsTapiStation)
			{
				TraceTopics.UserSettings.note(
					"Setting timeout for incoming calls to minimum of 7 because we're a TAPI station.");
				timeoutForIncomingCalls.Minimum = 7;
			}
			// The "Ring Phone" box is greyed out here, and its DSAttribute binding is replaced by
			// a callback setting served by a NoSaveBoolManager built with true.
			if (SettingsMain.MainWindow.IsRemoteStation || SettingsMain.MainWindow.IsRingAlwaysStation)
			{
				TraceTopics.UserSettings.note(
					"Disabling Ring Telephone For Calls checkbox because station is either remote or we're a ring-always station ( RemoteStation = {}, RingAlwaysStation = {} )",
					SettingsMain.MainWindow.IsRemoteStation, SettingsMain.MainWindow.IsRingAlwaysStation);
				ringPhone.Enabled = false;
				ringPhone.SettingType = ControlSettingType.Callback;
				ringPhone.SetDataManager(new NoSaveBoolManager(true));
			}
			
			// Get correct statuses for the 'bringing up alert page' first time
			UpdateRingButtons();
			// Both updates must follow InitializeComponent because they read Checked on the
			// created controls, and later changes arrive only through the CheckedChanged handlers.
			UpdateParkIntervalButtons();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// components owns playAudioGroup, which was created with this.components, so it is
			// disposed here only on an explicit Dispose.
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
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
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(I3PageAlerting));
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.selectNewOutgoingInteractions = new PELMEDEX.ThinClient.Config.I3SettingCheckBox();
			this.timeoutForIncomingCalls = new PELMEDEX.ThinClient.Config.I3SettingInt32NumericUpDown();
			this.timeoutStatic = new System.Windows.Forms.Label();
			this.autoSelectInteractions = new PELMEDEX.ThinClient.Config.I3SettingCheckBox();
			this.TC_Setting_Checkbox1 = new PELMEDEX.ThinClient.Config.I3SettingCheckBox();
			this.ringWhenOnPhone = new PELMEDEX.ThinClient.Config.I3SettingCheckBox();
			this.ringComputer = new PELMEDEX.ThinClient.Config.I3SettingCheckBox();
			this.ringPhone = new PELMEDEX.ThinClient.Config.I3SettingCheckBox();
			this.TC_Setting_Checkbox2 = new PELMEDEX.ThinClient.Config.I3SettingCheckBox();
			this.parkedCallAlerting = new System.Windows.Forms.GroupBox();
			this.minutesBetweenAlerts = new PELMEDEX.ThinClient.Config.I3SettingInt32NumericUpDown();
			this.minutesBetweenAlertsStatic = new System.Windows.Forms.Label();
			this.atRegularIntervals = new PELMEDEX.ThinClient.Config.I3SettingRadioButton();
			this.playAudioGroup = new PELMEDEX.ThinClient.Config.I3SettingStringSource(this.components);
			this.once = new PELMEDEX.ThinClient.Config.I3SettingRadioButton();
			this.popMessageForNewParkedCalls = new PELMEDEX.ThinClient.Config.I3SettingCheckBox();
			this.playAudioAlertForNewParkedCalls = new PELMEDEX.ThinClient.Config.I3SettingCheckBox();
			this.popForWorkItems = new PELMEDEX.ThinClient.Config.I3SettingCheckBox();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.timeoutForIncomingCalls)).BeginInit();
			this.parkedCallAlerting.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.minutesBetweenAlerts)).BeginInit();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Controls.Add(this.popForWorkItems);
			this.groupBox1.Controls.Add(this.selectNewOutgoingInteractions);
			this.groupBox1.Controls.Add(this.timeoutForIncomingCalls);
			this.groupBox1.Controls.Add(this.timeoutStatic);
			this.groupBox1.Controls.Add(this.autoSelectInteractions);
			this.groupBox1.Controls.Add(this.TC_Setting_Checkbox1);
			this.groupBox1.Controls.Add(this.ringWhenOnPhone);
			this.groupBox1.Controls.Add(this.ringComputer);
			this.groupBox1.Controls.Add(this.ringPhone);
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			this.groupBox1.Enter += new System.EventHandler(this.groupBox1_Enter);
			// 
			// selectNewOutgoingInteractions
			// 
			this.selectNewOutgoingInteractions.DefaultValue = false;
			resources.ApplyResources(this.selectNewOutgoingInteractions, "selectNewOutgoingInteractions");
			this.selectNewOutgoingInteractions.Name = "selectNewOutgoingInteractions";
			this.selectNewOutgoingInteractions.SettingIndex = -1;
			this.selectNewOutgoingInteractions.SettingName = "Select New Interactions";
			this.selectNewOutgoingInteractions.SettingStringSourceControl = null;
			this.selectNewOutgoingInteractions.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.DSAttribute;
			this.selectNewOutgoingInteractions.StringSourceCheckedSettingValue = "";
			this.selectNewOutgoingInteractions.StringSourceUncheckedSettingValue = "";
			this.selectNewOutgoingInteractions.TraceSettingValues = true;
			// 
			// timeoutForIncomingCalls
			// 
			this.timeoutForIncomingCalls.DefaultValue = 15;
			resources.ApplyResources(this.timeoutForIncomingCalls, "timeoutForIncomingCalls");
			this.timeoutForIncomingCalls.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
			this.timeoutForIncomingCalls.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.timeoutForIncomingCalls.Name = "timeoutForIncomingCalls";
			this.timeoutForIncomingCalls.SettingName = "Offering Call Timeout";
			this.timeoutForIncomingCalls.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.DSAttribute;
			this.timeoutForIncomingCalls.TraceSettingValues = true;
			this.timeoutForIncomingCalls.Value = new decimal(new int[] {
            15,
            0,
            0,
            0});
			this.timeoutForIncomingCalls.ValueChanged += new System.EventHandler(this.tC_Setting_NumericUpDown1_ValueChanged);
			// 
			// timeoutStatic
			// 
			resources.ApplyResources(this.timeoutStatic, "timeoutStatic");
			this.timeoutStatic.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.timeoutStatic.Name = "timeoutStatic";
			this.timeoutStatic.Click += new System.EventHandler(this.timeoutStatic_Click);
			// 
			// autoSelectInteractions
			// 
			this.autoSelectInteractions.DefaultValue = false;
			resources.ApplyResources(this.autoSelectInteractions, "autoSelectInteractions");
			this.autoSelectInteractions.Name = "autoSelectInteractions";
			this.autoSelectInteractions.SettingIndex = -1;
			this.autoSelectInteractions.SettingName = "Select Interaction on Disconnect";
			this.autoSelectInteractions.SettingStringSourceControl = null;
			this.autoSelectInteractions.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.DSAttribute;
			this.autoSelectInteractions.StringSourceCheckedSettingValue = "";
			this.autoSelectInteractions.StringSourceUncheckedSettingValue = "";
			this.autoSelectInteractions.TraceSettingValues = true;
			// 
			// TC_Setting_Checkbox1
			// 
			this.TC_Setting_Checkbox1.DefaultValue = false;
			resources.ApplyResources(this.TC_Setting_Checkbox1, "TC_Setting_Checkbox1");
			this.TC_Setting_Checkbox1.Name = "TC_Setting_Checkbox1";
			this.TC_Setting_Checkbox1.SettingIndex = -1;
			this.TC_Setting_Checkbox1.SettingName = "Pop Client";
			this.TC_Setting_Checkbox1.SettingStringSourceControl = null;
			this.TC_Setting_Checkbox1.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.DSAttribute;
			this.TC_Setting_Checkbox1.StringSourceCheckedSettingValue = "";
			this.TC_Setting_Checkbox1.StringSourceUncheckedSettingValue = "";
			this.TC_Setting_Checkbox1.TraceSettingValues = true;
			this.TC_Setting_Checkbox1.CheckedChanged += new System.EventHandler(this.OnTC_Setting_Checkbox1_CheckedChanged);
			// 
			// ringWhenOnPhone
			// 
			this.ringWhenOnPhone.DefaultValue = false;
			resources.ApplyResources(this.ringWhenOnPhone, "ringWhenOnPhone");
			this.ringWhenOnPhone.Name = "ringWhenOnPhone";
			this.ringWhenOnPhone.SettingIndex = -1;
			this.ringWhenOnPhone.SettingName = "Ring When on Phone";
			this.ringWhenOnPhone.SettingStringSourceControl = null;
			this.ringWhenOnPhone.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.DSAttribute;
			this.ringWhenOnPhone.StringSourceCheckedSettingValue = "";
			this.ringWhenOnPhone.StringSourceUncheckedSettingValue = "";
			this.ringWhenOnPhone.TraceSettingValues = true;
			this.ringWhenOnPhone.CheckedChanged += new System.EventHandler(this.ringWhenOnPhone_CheckedChanged);
			// 
			// ringComputer
			// 
			this.ringComputer.DefaultValue = false;
			resources.ApplyResources(this.ringComputer, "ringComputer");
			this.ringComputer.Name = "ringComputer";
			this.ringComputer.SettingIndex = -1;
			this.ringComputer.SettingName = "Ring Computer";
			this.ringComputer.SettingStringSourceControl = null;
			this.ringComputer.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.DSAttribute;
			this.ringComputer.StringSourceCheckedSettingValue = "";
			this.ringComputer.StringSourceUncheckedSettingValue = "";
			this.ringComputer.TraceSettingValues = true;
			this.ringComputer.CheckedChanged += new System.EventHandler(this.ringComputer_CheckedChanged_1);
			// 
			// ringPhone
			// 
			this.ringPhone.DefaultValue = false;
			resources.ApplyResources(this.ringPhone, "ringPhone");
			this.ringPhone.Name = "ringPhone";
			this.ringPhone.SettingIndex = -1;
			this.ringPhone.SettingName = "Ring Phone";
			this.ringPhone.SettingStringSourceControl = null;
			this.ringPhone.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.DSAttribute;
			this.ringPhone.StringSourceCheckedSettingValue = "";
			this.ringPhone.StringSourceUncheckedSettingValue = "";
			this.ringPhone.TraceSettingValues = true;
			this.ringPhone.CheckedChanged += new System.EventHandler(this.TC_Setting_Checkbox2_CheckedChanged);
			// 
			// TC_Setting_Checkbox2
			// 
			this.TC_Setting_Checkbox2.DefaultValue = false;
			resources.ApplyResources(this.TC_Setting_Checkbox2, "TC_Setting_Checkbox2");
			this.TC_Setting_Checkbox2.Name = "TC_Setting_Checkbox2";
			this.TC_Setting_Checkbox2.SettingIndex = -1;
			this.TC_Setting_Checkbox2.SettingName = "";
			this.TC_Setting_Checkbox2.SettingStringSourceControl = null;
			this.TC_Setting_Checkbox2.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.DSAttribute;
			this.TC_Setting_Checkbox2.StringSourceCheckedSettingValue = "";
			this.TC_Setting_Checkbox2.StringSourceUncheckedSettingValue = "";
			this.TC_Setting_Checkbox2.TraceSettingValues = true;
			// 
			// parkedCallAlerting
			// 
			resources.ApplyResources(this.parkedCallAlerting, "parkedCallAlerting");
			this.parkedCallAlerting.Controls.Add(this.minutesBetweenAlerts);
			this.parkedCallAlerting.Controls.Add(this.minutesBetweenAlertsStatic);
			this.parkedCallAlerting.Controls.Add(this.atRegularIntervals);
			this.parkedCallAlerting.Controls.Add(this.once);
			this.parkedCallAlerting.Controls.Add(this.popMessageForNewParkedCalls);
			this.parkedCallAlerting.Controls.Add(this.playAudioAlertForNewParkedCalls);
			this.parkedCallAlerting.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.parkedCallAlerting.Name = "parkedCallAlerting";
			this.parkedCallAlerting.TabStop = false;
			this.parkedCallAlerting.Enter += new System.EventHandler(this.parkedCallAlerting_Enter);
			// 
			// minutesBetweenAlerts
			// 
			this.minutesBetweenAlerts.DefaultValue = 15;
			resources.ApplyResources(this.minutesBetweenAlerts, "minutesBetweenAlerts");
			this.minutesBetweenAlerts.Maximum = new decimal(new int[] {
            60,
            0,
            0,
            0});
			this.minutesBetweenAlerts.Name = "minutesBetweenAlerts";
			this.minutesBetweenAlerts.SettingName = "Parked Call Alert Time";
			this.minutesBetweenAlerts.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.DSAttribute;
			this.minutesBetweenAlerts.TraceSettingValues = true;
			this.minutesBetweenAlerts.Value = new decimal(new int[] {
            15,
            0,
            0,
            0});
			// 
			// minutesBetweenAlertsStatic
			// 
			resources.ApplyResources(this.minutesBetweenAlertsStatic, "minutesBetweenAlertsStatic");
			this.minutesBetweenAlertsStatic.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.minutesBetweenAlertsStatic.Name = "minutesBetweenAlertsStatic";
			this.minutesBetweenAlertsStatic.Click += new System.EventHandler(this.minutesBetweenAlertsStatic_Click);
			// 
			// atRegularIntervals
			// 
			this.atRegularIntervals.DefaultValue = false;
			resources.ApplyResources(this.atRegularIntervals, "atRegularIntervals");
			this.atRegularIntervals.Name = "atRegularIntervals";
			this.atRegularIntervals.SettingIndex = -1;
			this.atRegularIntervals.SettingStringSourceControl = this.playAudioGroup;
			this.atRegularIntervals.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.StringSource;
			this.atRegularIntervals.StringSourceSettingValue = "Interval";
			this.atRegularIntervals.CheckedChanged += new System.EventHandler(this.atRegularIntervals_CheckedChanged);
			// 
			// playAudioGroup
			// 
			this.playAudioGroup.DefaultValue = "";
			this.playAudioGroup.SettingName = "Parked Call Alert Type";
			this.playAudioGroup.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.DSAttribute;
			this.playAudioGroup.StringSeparator = "";
			this.playAudioGroup.TraceSettingValues = true;
			// 
			// once
			// 
			this.once.DefaultValue = false;
			resources.ApplyResources(this.once, "once");
			this.once.Name = "once";
			this.once.SettingIndex = -1;
			this.once.SettingStringSourceControl = this.playAudioGroup;
			this.once.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.StringSource;
			this.once.StringSourceSettingValue = "Arrive";
			this.once.CheckedChanged += new System.EventHandler(this.once_CheckedChanged);
			// 
			// popMessageForNewParkedCalls
			// 
			this.popMessageForNewParkedCalls.DefaultValue = false;
			resources.ApplyResources(this.popMessageForNewParkedCalls, "popMessageForNewParkedCalls");
			this.popMessageForNewParkedCalls.Name = "popMessageForNewParkedCalls";
			this.popMessageForNewParkedCalls.SettingIndex = -1;
			this.popMessageForNewParkedCalls.SettingName = "Parked Call Pop Message";
			this.popMessageForNewParkedCalls.SettingStringSourceControl = null;
			this.popMessageForNewParkedCalls.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.DSAttribute;
			this.popMessageForNewParkedCalls.StringSourceCheckedSettingValue = "";
			this.popMessageForNewParkedCalls.StringSourceUncheckedSettingValue = "";
			this.popMessageForNewParkedCalls.TraceSettingValues = true;
			// 
			// playAudioAlertForNewParkedCalls
			// 
			this.playAudioAlertForNewParkedCalls.DefaultValue = false;
			resources.ApplyResources(this.playAudioAlertForNewParkedCalls, "playAudioAlertForNewParkedCalls");
			this.playAudioAlertForNewParkedCalls.Name = "playAudioAlertForNewParkedCalls";
			this.playAudioAlertForNewParkedCalls.SettingIndex = -1;
			this.playAudioAlertForNewParkedCalls.SettingName = "Parked Call Play Alert";
			this.playAudioAlertForNewParkedCalls.SettingStringSourceControl = null;
			this.playAudioAlertForNewParkedCalls.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.DSAttribute;
			this.playAudioAlertForNewParkedCalls.StringSourceCheckedSettingValue = "";
			this.playAudioAlertForNewParkedCalls.StringSourceUncheckedSettingValue = "";
			this.playAudioAlertForNewParkedCalls.TraceSettingValues = true;
			this.playAudioAlertForNewParkedCalls.CheckedChanged += new System.EventHandler(this.playAudioAlertForNewParkedCalls_CheckedChanged);
			// 
			// popForWorkItems
			// 
			this.popForWorkItems.DefaultValue = false;
			resources.ApplyResources(this.popForWorkItems, "popForWorkItems");
			this.popForWorkItems.Name = "popForWorkItems";
			this.popForWorkItems.SettingIndex = -1;
			this.popForWorkItems.SettingName = "Pop Client For Work Items";
			this.popForWorkItems.SettingStringSourceControl = null;
			this.popForWorkItems.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.DSAttribute;
			this.popForWorkItems.StringSourceCheckedSettingValue = "";
			this.popForWorkItems.StringSourceUncheckedSettingValue = "";
			this.popForWorkItems.TraceSettingValues = true;
			// 
			// I3PageAlerting
			// 
			this.AllowChangeDefaultValue = true;
			this.AllowChangeSettingName = "Alert Pane Allow Change";
			this.Controls.Add(this.parkedCallAlerting);
			this.Controls.Add(this.groupBox1);
			this.Name = "I3PageAlerting";
			resources.ApplyResources(this, "$this");
			this.Load += new System.EventHandler(this.TC_Alerting_Load);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.timeoutForIncomingCalls)).EndInit();
			this.parkedCallAlerting.ResumeLayout(false);
			this.parkedCallAlerting.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.minutesBetweenAlerts)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private void groupBox1_Enter(object sender, System.EventArgs e)
		{

		}

		private void RingPhone_CheckedChanged(object sender, System.EventArgs e)
		{
		}

		private void TC_Alerting_Load(object sender, System.EventArgs e)
		{
		}

		private void TC_Setting_Checkbox2_CheckedChanged(object sender, System.EventArgs e)
		{
		}

		private void TC_Setting_Checkbox3_CheckedChanged(object sender, System.EventArgs e)
		{

		}

		private void ringComputer_CheckedChanged(object sender, System.EventArgs e)
		{

		}

		private void ringIfOnPhone_CheckedChanged(object sender, System.EventArgs e)
		{
		}

		private void TC_Setting_Checkbox1_CheckedChanged(object sender, System.EventArgs e)
		{

		}

		private void myCustomSetting_CheckedChanged(object sender, System.EventArgs e)
		{

		}

		/// <summary>
		/// Updates the enabled/disabled status of the ring when on phone checkbox
		/// </summary>
		private void UpdateRingButtons()
		{
			// Changing Enabled leaves Checked as it is, so a disabled box still keeps and saves
			// its last value.
			ringWhenOnPhone.Enabled = ringComputer.Checked;
			popForWorkItems.Enabled = TC_Setting_Checkbox1.Checked;
		}

		private void ringComputer_CheckedChanged_1(object sender, System.EventArgs e)
		{
			// Called by ringComputer.CheckedChanged, as wired in InitializeComponent.
			UpdateRingButtons();
		}

		private void OnTC_Setting_Checkbox1_CheckedChanged(object sender, System.EventArgs e)
		{
			// Called by the "Pop Client" box's CheckedChanged and keeps popForWorkItems enabled
			// only while that box is checked.
			UpdateRingButtons();
		}

		private void ringWhenOnPhone_CheckedChanged(object sender, System.EventArgs e)
		{

		}

		private void timeoutStatic_Click(object sender, System.EventArgs e)
		{

		}

		private void tC_Setting_NumericUpDown1_ValueChanged(object sender, System.EventArgs e)
		{

		}

		private void playAudioAlertForNewParkedCalls_CheckedChanged(object sender, System.EventArgs e)
		{
			UpdateParkIntervalButtons();
		}

		private void atRegularIntervals_CheckedChanged(object sender, System.EventArgs e)
		{
			// Called by playAudioAlertForNewParkedCalls and atRegularIntervals, so the interval
			// spinner follows both of them.
			UpdateParkIntervalButtons();
		}
		/// <summary>
		/// Updates the enabled/disabled status of the "repeat interval" radiobutton and numericupdown
		/// </summary>
		private void UpdateParkIntervalButtons()
		{
			once.Enabled = playAudioAlertForNewParkedCalls.Checked;
			atRegularIntervals.Enabled = playAudioAlertForNewParkedCalls.Checked;
			// The radio button's Enabled is tested as well as Checked. For example, if
			// atRegularIntervals is checked but the audio alert box is cleared, the radio is
			// disabled on the line above, so the minutes spinner and its label are disabled too.
			minutesBetweenAlerts.Enabled = atRegularIntervals.Checked && atRegularIntervals.Enabled;
			minutesBetweenAlertsStatic.Enabled = atRegularIntervals.Checked && atRegularIntervals.Enabled;
		}

		private void playAudioGroup_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{

		}

		private void once_CheckedChanged(object sender, System.EventArgs e)
		{

		}

		private void parkedCallAlerting_Enter(object sender, System.EventArgs e)
		{

		}

		private void dateTimePicker1_ValueChanged(object sender, System.EventArgs e)
		{

		}

		private void minutesBetweenAlertsStatic_Click(object sender, System.EventArgs e)
		{

		}
	}
}
