/*
 * Provides the auto status changer's user settings page as two tabs. One tab holds the mode radio
 * buttons and the Bluetooth device panel; the other holds the go-away and come-back groups with
 * the start and end statuses. Most controls are setting controls bound by name to a local or
 * callback setting. Each group of radio buttons writes one string into a shared string source.
 * CheckedChanged handlers keep dependent controls enabled in step, and the Mode property drives
 * UpdateUI. When a connection is up, the constructor starts an asynchronous watch of the current
 * user's filtered status messages; the completion callback fills the status picker and then stops
 * the watch.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using PELMEDEX.ThinClient.Config;
using PELMEDEX.ThinClient.Config.WinConfig.Pages;
using PELMEDEX.IceLib;
using PELMEDEX.IceLib.Connection;
using PELMEDEX.IceLib.People;
using PELMEDEX.ThinClient.Desktop;

namespace PELMEDEX.ThinClient.PlugIn.AutoStatusChanger
{
    // Takes advantage of Winconfig framework to setup the settings.





    /// <summary>
    /// Manages the end user settings page for the Auto Status Changer.  Using the Winconfig framework, this
    /// class inherits from an Auto Win Form Page which can be populated with UI objects that will be taken care
    /// of automatically.
    /// 
    /// Also has some logic for the custom plugin UI settings.  The vast majority can be handled by setting up a settings name, default,
    /// and type.
    /// </summary>
    public class AutoStatusConfigPage : AWinFormUserSettingControlPage
    {
        #region Designer Variables
        private System.Windows.Forms.Label screenSaverStartLabel;
        private System.Windows.Forms.Label initiatingEventChangeStatusLabel;
        private I3SettingRadioButton endModePreviousStatus;
        private I3SettingRadioButton endModeSpecificStatus;
        /// <summary>
        /// Holds the setting AutoStatusChanger_EndStatusMode (default END_STATUS_MODE_PREVIOUS);
        /// endModePreviousStatus and endModeSpecificStatus each write their own value into it, and
        /// the checked one decides the stored string.
        /// </summary>
        private I3SettingStringSource changerEndMode;
        /// <summary>
        /// Within this class, selectable items are added only in
        /// FilteredStatusList_StartWatchingCompleted, so the picker stays empty when no connection
        /// was up at construction.
        /// </summary>
        private I3SettingAvailableSelectedPicker filterStatuses;
        private I3SettingCheckBox UseStatusFilterListForChanging;
        private System.ComponentModel.IContainer components;
        #endregion
        // Mode

        private StatusChangerRuntime.ChangeMode m_mode = StatusChangerRuntime.ChangeMode.MODE_SCREEN_SAVER;
        /// <summary>
        /// Determines what mode we are currently in
        /// </summary>
        public StatusChangerRuntime.ChangeMode Mode
        {
            get { return m_mode; }
            set
            {
                // UpdateUI runs only on a real change; for example, assigning MODE_SCREEN_SAVER
                // while m_mode still holds its initial MODE_SCREEN_SAVER leaves the panels
                // untouched.
                if (m_mode != value)
                {
                    m_mode = value;
                    UpdateUI();
                }
            }
        }


        // Take advantage of existing Status Combo widget
        private UserStatusConfigCombo desiredStartStatus;
        private UserStatusConfigCombo desiredEndStatus;
        private TabControl tabControl1;
        private TabPage changeWhen;
        private TabPage changeWhat;
        private I3SettingRadioButton modeDisable;
        private I3SettingRadioButton modeScreenSaver;
        private I3SettingRadioButton modeBluetooth;

        // Fields for the use of custom UI
        private I3SettingTextBox deviceName;
        private Panel devicePanel;
        private Button browseDevice;
        private Label deviceNameLabel;
        private Label label2;
        private I3SettingTextBox deviceID;
        /// <summary>
        /// Holds AutoStatusChanger_Mode (default MODE_DISABLED); modeDisable, modeScreenSaver and
        /// modeBluetooth write MODE_DISABLED, MODE_SCREEN_SAVER and MODE_BLUETOOTH into it.
        /// </summary>
        private I3SettingStringSource changerStartMode;
        private Panel whatToChangePanel;

        private I3SettingCheckBox changeStatusNotes;
        private I3SettingTextBox statusNotes;

        private Label label1;

        private GroupBox goAway;
        private GroupBox comeBack;

        /// <summary>
        /// Initialize the user settings page.  Setups up the settings from I3SettingLibrary that will be serialized to the settings store.
        /// </summary>
        public AutoStatusConfigPage()
        {
            InitializeComponent();

            // This can be null on a new user account before they've logged in
            if (ConnManager.Up)
            {
                // Without a live session both fields stay null, no watch is started and the
                // completion callback never runs.
                _peopleManager = PeopleManager.GetInstance(ConnManager.IceLibSession);
                _filteredStatusMessageList = new FilteredStatusMessageList(_peopleManager);
                // Watches only the current user and passes no user state (null) to
                // FilteredStatusList_StartWatchingCompleted.
                _filteredStatusMessageList.StartWatchingAsync(new string[] { ConnManager.User }, FilteredStatusList_StartWatchingCompleted, null);
            }
        }

        PeopleManager _peopleManager = null;
        FilteredStatusMessageList _filteredStatusMessageList = null;

        /// <summary>
        /// On success, copies the user's status messages into filterStatuses as StatusWrapper
        /// items; whatever happens, the outer finally stops the watch after this single read.
        /// </summary>
        protected void FilteredStatusList_StartWatchingCompleted(Object sender, AsyncCompletedEventArgs e)
        {
            try
            {
                if (e.Error != null)
                {
                    // A failed watch leaves the picker empty; the outer finally still stops
                    // watching.
                    return;
                }

                System.Collections.ObjectModel.ReadOnlyCollection<StatusMessageDetails> userList = _filteredStatusMessageList[ConnManager.User];

                // A missing or empty list also returns early with no items added.
                if (userList == null || userList.Count < 1)
                {
                    return;
                }

                try
                {
                    // Listbox updates are suppressed while items are added one by one; the inner
                    // finally turns them back on even if adding throws.
                    filterStatuses.SuppressListboxUpdates = true;

                    foreach (StatusMessageDetails smd in userList)
                    {
                        filterStatuses.AddSelectableItem(new StatusWrapper(smd));
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.AutoStatusChanger.exception(ex, "Exception caught in AutoStatusConfigPage ctor.");
                }
                finally
                {
                    filterStatuses.SuppressListboxUpdates = false;
                }
            }
            finally
            {
                _filteredStatusMessageList.StopWatchingAsync(null, null);
            }
        }
        


        #region Handle Disposal
        /// <summary>
        /// Disposes components, which owns the two I3SettingStringSource objects created with it in
        /// InitializeComponent, then lets the base class finish.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls and binds each setting control to its setting name, type and
        /// default. The radio buttons have no setting name of their own and instead store their
        /// StringSourceSettingValue through SettingStringSourceControl. Layout stays suspended
        /// until all controls are added.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AutoStatusConfigPage));
            this.screenSaverStartLabel = new System.Windows.Forms.Label();
            this.changerEndMode = new I3SettingStringSource(this.components);
            this.desiredStartStatus = new UserStatusConfigCombo();
            this.initiatingEventChangeStatusLabel = new System.Windows.Forms.Label();
            this.UseStatusFilterListForChanging = new I3SettingCheckBox();
            this.filterStatuses = new I3SettingAvailableSelectedPicker();
            this.desiredEndStatus = new UserStatusConfigCombo();
            this.endModePreviousStatus = new I3SettingRadioButton();
            this.endModeSpecificStatus = new I3SettingRadioButton();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.changeWhen = new System.Windows.Forms.TabPage();
            this.devicePanel = new System.Windows.Forms.Panel();
            this.browseDevice = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.deviceID = new I3SettingTextBox();
            this.deviceNameLabel = new System.Windows.Forms.Label();
            this.deviceName = new I3SettingTextBox();
            this.modeBluetooth = new I3SettingRadioButton();
            this.changerStartMode = new I3SettingStringSource(this.components);
            this.modeScreenSaver = new I3SettingRadioButton();
            this.modeDisable = new I3SettingRadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.changeWhat = new System.Windows.Forms.TabPage();
            this.whatToChangePanel = new System.Windows.Forms.Panel();
            this.comeBack = new System.Windows.Forms.GroupBox();
            this.goAway = new System.Windows.Forms.GroupBox();
            this.statusNotes = new I3SettingTextBox();
            this.changeStatusNotes = new I3SettingCheckBox();
            this.tabControl1.SuspendLayout();
            this.changeWhen.SuspendLayout();
            this.devicePanel.SuspendLayout();
            this.changeWhat.SuspendLayout();
            this.whatToChangePanel.SuspendLayout();
            this.comeBack.SuspendLayout();
            this.goAway.SuspendLayout();
            this.SuspendLayout();
            // 
            // screenSaverStartLabel
            // 
            resources.ApplyResources(this.screenSaverStartLabel, "screenSaverStartLabel");
            this.screenSaverStartLabel.Name = "screenSaverStartLabel";
            // 
            // changerEndMode
            // 
            this.changerEndMode.DefaultValue = "END_STATUS_MODE_PREVIOUS";
            this.changerEndMode.SettingName = "AutoStatusChanger_EndStatusMode";
            this.changerEndMode.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.LocalSetting;
            this.changerEndMode.StringSeparator = "";
            this.changerEndMode.TraceSettingValues = true;
            // 
            // desiredStartStatus
            // 
            resources.ApplyResources(this.desiredStartStatus, "desiredStartStatus");
            this.desiredStartStatus.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.desiredStartStatus.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.desiredStartStatus.InInvalidState = false;
            this.desiredStartStatus.MaxMRU = 0;
            this.desiredStartStatus.MRUTimerInterval = 2000;
            this.desiredStartStatus.Name = "desiredStartStatus";
            this.desiredStartStatus.SettingName = "AutoStatusChanger_StartStatus";
            this.desiredStartStatus.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.Callback;
            this.desiredStartStatus.ShowAvailableStatuses = true;
            this.desiredStartStatus.ShowDoNotDisturbStatuses = true;
            this.desiredStartStatus.ShowUnselectableStatuses = false;
            // 
            // initiatingEventChangeStatusLabel
            // 
            resources.ApplyResources(this.initiatingEventChangeStatusLabel, "initiatingEventChangeStatusLabel");
            this.initiatingEventChangeStatusLabel.Name = "initiatingEventChangeStatusLabel";
            // 
            // UseStatusFilterListForChanging
            // 
            resources.ApplyResources(this.UseStatusFilterListForChanging, "UseStatusFilterListForChanging");
            this.UseStatusFilterListForChanging.DefaultValue = false;
            this.UseStatusFilterListForChanging.Name = "UseStatusFilterListForChanging";
            this.UseStatusFilterListForChanging.SettingIndex = -1;
            this.UseStatusFilterListForChanging.SettingName = "AutoStatusChanger_CheckStatusFilterList";
            this.UseStatusFilterListForChanging.SettingStringSourceControl = null;
            this.UseStatusFilterListForChanging.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.LocalSetting;
            this.UseStatusFilterListForChanging.StringSourceCheckedSettingValue = "";
            this.UseStatusFilterListForChanging.StringSourceUncheckedSettingValue = "";
            this.UseStatusFilterListForChanging.TraceSettingValues = true;
            this.UseStatusFilterListForChanging.CheckedChanged += new System.EventHandler(this.UseStatusFilterListForChanging_CheckedChanged);
            // 
            // filterStatuses
            // 
            resources.ApplyResources(this.filterStatuses, "filterStatuses");
            this.filterStatuses.Name = "filterStatuses";
            this.filterStatuses.SettingName = "AutoStatusChanger_FilterStatusList";
            this.filterStatuses.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.LocalSetting;
            this.filterStatuses.SuppressListboxUpdates = false;
            this.filterStatuses.ValueMember = "";
            // 
            // desiredEndStatus
            // 
            resources.ApplyResources(this.desiredEndStatus, "desiredEndStatus");
            this.desiredEndStatus.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.desiredEndStatus.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.desiredEndStatus.InInvalidState = false;
            this.desiredEndStatus.MaxMRU = 0;
            this.desiredEndStatus.MRUTimerInterval = 2000;
            this.desiredEndStatus.Name = "desiredEndStatus";
            this.desiredEndStatus.SettingName = "AutoStatusChanger_EndStatus";
            this.desiredEndStatus.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.Callback;
            this.desiredEndStatus.ShowAvailableStatuses = true;
            this.desiredEndStatus.ShowDoNotDisturbStatuses = true;
            this.desiredEndStatus.ShowUnselectableStatuses = false;
            // 
            // endModePreviousStatus
            // 
            resources.ApplyResources(this.endModePreviousStatus, "endModePreviousStatus");
            this.endModePreviousStatus.DefaultValue = false;
            this.endModePreviousStatus.Name = "endModePreviousStatus";
            this.endModePreviousStatus.SettingIndex = -1;
            this.endModePreviousStatus.SettingStringSourceControl = this.changerEndMode;
            this.endModePreviousStatus.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.StringSource;
            this.endModePreviousStatus.StringSourceSettingValue = "END_STATUS_MODE_PREVIOUS";
            this.endModePreviousStatus.CheckedChanged += new System.EventHandler(this.endModePreviousStatus_CheckedChanged);
            // 
            // endModeSpecificStatus
            // 
            this.endModeSpecificStatus.DefaultValue = false;
            resources.ApplyResources(this.endModeSpecificStatus, "endModeSpecificStatus");
            this.endModeSpecificStatus.Name = "endModeSpecificStatus";
            this.endModeSpecificStatus.SettingIndex = -1;
            this.endModeSpecificStatus.SettingStringSourceControl = this.changerEndMode;
            this.endModeSpecificStatus.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.StringSource;
            this.endModeSpecificStatus.StringSourceSettingValue = "END_STATUS_MODE_SPECIFIC";
            this.endModeSpecificStatus.CheckedChanged += new System.EventHandler(this.endModeSpecificStatus_CheckedChanged);
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.changeWhen);
            this.tabControl1.Controls.Add(this.changeWhat);
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            // 
            // changeWhen
            // 
            this.changeWhen.Controls.Add(this.devicePanel);
            this.changeWhen.Controls.Add(this.modeBluetooth);
            this.changeWhen.Controls.Add(this.modeScreenSaver);
            this.changeWhen.Controls.Add(this.modeDisable);
            this.changeWhen.Controls.Add(this.label1);
            resources.ApplyResources(this.changeWhen, "changeWhen");
            this.changeWhen.Name = "changeWhen";
            // 
            // devicePanel
            // 
            resources.ApplyResources(this.devicePanel, "devicePanel");
            this.devicePanel.Controls.Add(this.browseDevice);
            this.devicePanel.Controls.Add(this.label2);
            this.devicePanel.Controls.Add(this.deviceID);
            this.devicePanel.Controls.Add(this.deviceNameLabel);
            this.devicePanel.Controls.Add(this.deviceName);
            this.devicePanel.Name = "devicePanel";
            // 
            // browseDevice
            // 
            resources.ApplyResources(this.browseDevice, "browseDevice");
            this.browseDevice.Name = "browseDevice";
            this.browseDevice.Click += new System.EventHandler(this.browseDevice_Click);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // deviceID
            // 
            this.deviceID.DefaultValue = "";
            this.deviceID.ForceIsModifiedToFalseWhenDisabled = false;
            resources.ApplyResources(this.deviceID, "deviceID");
            this.deviceID.Name = "deviceID";
            this.deviceID.ReadOnly = true;
            this.deviceID.SettingIsPhoneNumber = false;
            this.deviceID.SettingName = "AutoStatusChanger_Bluetooth_DeviceID";
            this.deviceID.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.LocalSetting;
            this.deviceID.TraceSettingValues = true;
            // 
            // deviceNameLabel
            // 
            resources.ApplyResources(this.deviceNameLabel, "deviceNameLabel");
            this.deviceNameLabel.Name = "deviceNameLabel";
            // 
            // deviceName
            // 
            this.deviceName.DefaultValue = "";
            this.deviceName.ForceIsModifiedToFalseWhenDisabled = false;
            resources.ApplyResources(this.deviceName, "deviceName");
            this.deviceName.Name = "deviceName";
            this.deviceName.ReadOnly = true;
            this.deviceName.SettingIsPhoneNumber = false;
            this.deviceName.SettingName = "AutoStatusChanger_Bluetooth_DeviceName";
            this.deviceName.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.LocalSetting;
            this.deviceName.TraceSettingValues = true;
            // 
            // modeBluetooth
            // 
            resources.ApplyResources(this.modeBluetooth, "modeBluetooth");
            this.modeBluetooth.DefaultValue = false;
            this.modeBluetooth.Name = "modeBluetooth";
            this.modeBluetooth.SettingIndex = -1;
            this.modeBluetooth.SettingStringSourceControl = this.changerStartMode;
            this.modeBluetooth.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.StringSource;
            this.modeBluetooth.StringSourceSettingValue = "MODE_BLUETOOTH";
            this.modeBluetooth.CheckedChanged += new System.EventHandler(modeBluetooth_CheckedChanged);
            // 
            // changerStartMode
            // 
            this.changerStartMode.DefaultValue = "MODE_DISABLED";
            this.changerStartMode.SettingName = "AutoStatusChanger_Mode";
            this.changerStartMode.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.LocalSetting;
            this.changerStartMode.StringSeparator = "";
            this.changerStartMode.TraceSettingValues = true;
            // 
            // modeScreenSaver
            // 
            this.modeScreenSaver.DefaultValue = false;
            resources.ApplyResources(this.modeScreenSaver, "modeScreenSaver");
            this.modeScreenSaver.Name = "modeScreenSaver";
            this.modeScreenSaver.SettingIndex = -1;
            this.modeScreenSaver.SettingStringSourceControl = this.changerStartMode;
            this.modeScreenSaver.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.StringSource;
            this.modeScreenSaver.StringSourceSettingValue = "MODE_SCREEN_SAVER";
            this.modeScreenSaver.CheckedChanged += new System.EventHandler(modeScreenSaver_CheckedChanged);
            // 
            // modeDisable
            // 
            this.modeDisable.DefaultValue = false;
            resources.ApplyResources(this.modeDisable, "modeDisable");
            this.modeDisable.Name = "modeDisable";
            this.modeDisable.SettingIndex = -1;
            this.modeDisable.SettingStringSourceControl = this.changerStartMode;
            this.modeDisable.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.StringSource;
            this.modeDisable.StringSourceSettingValue = "MODE_DISABLED";
            this.modeDisable.CheckedChanged += new System.EventHandler(modeDisable_CheckedChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // changeWhat
            // 
            this.changeWhat.Controls.Add(this.whatToChangePanel);
            resources.ApplyResources(this.changeWhat, "changeWhat");
            this.changeWhat.Name = "changeWhat";
            // 
            // whatToChangePanel
            // 
            this.whatToChangePanel.Controls.Add(this.comeBack);
            this.whatToChangePanel.Controls.Add(this.goAway);
            resources.ApplyResources(this.whatToChangePanel, "whatToChangePanel");
            this.whatToChangePanel.Name = "whatToChangePanel";
            // 
            // comeBack
            // 
            this.comeBack.Controls.Add(this.desiredEndStatus);
            this.comeBack.Controls.Add(this.endModePreviousStatus);
            this.comeBack.Controls.Add(this.endModeSpecificStatus);
            resources.ApplyResources(this.comeBack, "comeBack");
            this.comeBack.Name = "comeBack";
            this.comeBack.TabStop = false;
            // 
            // goAway
            // 
            this.goAway.Controls.Add(this.desiredStartStatus);
            this.goAway.Controls.Add(this.initiatingEventChangeStatusLabel);
            this.goAway.Controls.Add(this.UseStatusFilterListForChanging);
            this.goAway.Controls.Add(this.filterStatuses);
            this.goAway.Controls.Add(this.statusNotes);
            this.goAway.Controls.Add(this.changeStatusNotes);
            resources.ApplyResources(this.goAway, "goAway");
            this.goAway.Name = "goAway";
            this.goAway.TabStop = false;
            // 
            // statusNotes
            // 
            this.statusNotes.DefaultValue = "";
            this.statusNotes.ForceIsModifiedToFalseWhenDisabled = false;
            resources.ApplyResources(this.statusNotes, "statusNotes");
            this.statusNotes.Name = "statusNotes";
            this.statusNotes.SettingIsPhoneNumber = false;
            this.statusNotes.SettingName = "AutoStatusChanger_StatusNotes";
            this.statusNotes.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.LocalSetting;
            this.statusNotes.TraceSettingValues = true;
            // 
            // changeStatusNotes
            // 
            resources.ApplyResources(this.changeStatusNotes, "changeStatusNotes");
            this.changeStatusNotes.DefaultValue = false;
            this.changeStatusNotes.Name = "changeStatusNotes";
            this.changeStatusNotes.SettingIndex = -1;
            this.changeStatusNotes.SettingName = "AutoStatusChanger_SetStatusNotes";
            this.changeStatusNotes.SettingStringSourceControl = null;
            this.changeStatusNotes.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.LocalSetting;
            this.changeStatusNotes.StringSourceCheckedSettingValue = "";
            this.changeStatusNotes.StringSourceUncheckedSettingValue = "";
            this.changeStatusNotes.TraceSettingValues = true;
            this.changeStatusNotes.CheckedChanged += new System.EventHandler(this.changeStatusNotes_CheckedChanged);
            // 
            // AutoStatusConfigPage
            // 
            this.AllowChangeDefaultValue = true;
            this.AllowChangeSettingType = PELMEDEX.ThinClient.Config.ControlSettingType.None;
            this.Controls.Add(this.tabControl1);
            this.Name = "AutoStatusConfigPage";
            resources.ApplyResources(this, "$this");
            this.tabControl1.ResumeLayout(false);
            this.changeWhen.ResumeLayout(false);
            this.devicePanel.ResumeLayout(false);
            this.devicePanel.PerformLayout();
            this.changeWhat.ResumeLayout(false);
            this.whatToChangePanel.ResumeLayout(false);
            this.comeBack.ResumeLayout(false);
            this.goAway.ResumeLayout(false);
            this.goAway.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        private void changeWithScreenSaver_CheckedChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// CheckedChanged fires on both checking and unchecking, and each mode handler assigns its
        /// mode either way; Mode ignores repeats, so only an actual change reaches UpdateUI.
        /// </summary>
        private void modeBluetooth_CheckedChanged(object sender, EventArgs e)
        {

            Mode = StatusChangerRuntime.ChangeMode.MODE_BLUETOOTH;
        }

        private void modeScreenSaver_CheckedChanged(object sender, EventArgs e)
        {
            Mode = StatusChangerRuntime.ChangeMode.MODE_SCREEN_SAVER;
        }

        private void modeDisable_CheckedChanged(object sender, EventArgs e)
        {
            Mode = StatusChangerRuntime.ChangeMode.MODE_DISABLED;

        }
        private void UpdateUI()
        {
            // The device panel follows the Bluetooth button's own Checked state, while the
            // what-to-change panel is disabled only in MODE_DISABLED; e.g. with MODE_SCREEN_SAVER
            // and modeBluetooth unchecked, whatToChangePanel is enabled and devicePanel disabled.
            devicePanel.Enabled = modeBluetooth.Checked;
            whatToChangePanel.Enabled = Mode != StatusChangerRuntime.ChangeMode.MODE_DISABLED;
        }

        /// <summary>
        /// Alternates the read-only name and ID boxes between two fixed pairs: any name other than
        /// Device1, including the empty default, yields Device1/1234, while Device1 yields
        /// Device2/5678.
        /// </summary>
        private void browseDevice_Click(object sender, EventArgs e)
        {
            // Fake some device selection, only sets text boxes.
            // This would be where you'd put code to actually do device selection
            if (deviceName.Text != "Device1")
            {
                deviceName.Text = "Device1";
                deviceID.Text = "1234";
            }
            else
            {
                deviceName.Text = "Device2";
                deviceID.Text = "5678";
            }
        }

        #region Change Status changer UI

        private void UseStatusFilterListForChanging_CheckedChanged(object sender, EventArgs e)
        {
            // The picker is editable only while the filter-list check box is checked.
            filterStatuses.Enabled = UseStatusFilterListForChanging.Checked;
        }

        private void endModeSpecificStatus_CheckedChanged(object sender, EventArgs e)
        {
            desiredEndStatus.Enabled = endModeSpecificStatus.Checked;
        }

        /// <summary>
        /// Both end-mode handlers read endModeSpecificStatus, so the end-status combo is enabled
        /// exactly when the specific-status button is checked, whichever button raised the event.
        /// </summary>
        private void endModePreviousStatus_CheckedChanged(object sender, EventArgs e)
        {
            desiredEndStatus.Enabled = endModeSpecificStatus.Checked;
        }

        #endregion

        private void changeStatusNotes_CheckedChanged(object sender, EventArgs e)
        {
            // Status notes can be edited only while changeStatusNotes is checked.
            statusNotes.Enabled = changeStatusNotes.Checked;
        }
    }

    /// <summary>
    /// Adapts a StatusMessageDetails for the picker: ToString gives the message text and
    /// UnderlyingValue gives the status Id, or an empty string when no status was supplied.
    /// </summary>
    class StatusWrapper : ISelectableItem
    {

        private StatusMessageDetails m_status;

        public StatusWrapper(StatusMessageDetails StatusDesc)
        {

            this.m_status = StatusDesc;

        }

        public override string ToString()
        {

            return m_status.MessageText;

        }


        public string UnderlyingValue
        {

            get
            {

                if (m_status != null)
                {

                    return m_status.Id;

                }

                else
                {

                    return String.Empty;

                }

            }

        }   

    }
}
