/*
 * A WinForms control for choosing where voicemail plays: PC speakers, a remote telephone number or
 * a station handset. It hands the choice and its target to the host through properties and events.
 * PC speakers is added first by the constructor. The remote-telephone and handset options are
 * added while the session connection is up, with the handset added only when the user has
 * stations, and both are removed when the connection goes down. Connection and station callbacks
 * are marshalled to the UI thread with BeginInvoke. The chosen device and remote number are saved
 * to local settings and restored on construction and on reconnect.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Runtime.CompilerServices;

using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.IceLib.Interactions;
using System.Reflection;

namespace PELMEDEX.ThinClient.PlugIn.Voicemail
{
    using PELMEDEX.IceLib.Connection;

    public class PlaybackInfo : System.Windows.Forms.UserControl
    {
		/// <summary>
		/// Settings key for the chosen device; the stored value is the display string from
		/// EnumConverter.ToString, not the enum value.
		/// </summary>
		private static readonly string PlaybackDeviceSettingName = "VM_PLAYBACK_DEVICE";
		/// <summary>
		/// Settings key for the remote number, written whenever the number text box loses focus.
		/// </summary>
		private static readonly string RemoteNumberSettingName = "VM_REMOTE_NUMBER";

        #region GUI

        private ComboBox cmbPlaybackDevice;
        private Label playToLabel;
        private ComboBox cmbStationList;
        private TextBox txtRemoteNumber;
        private Label lblNumber;
        private Label lblStation;
        private Label lblPCSpeakerError;
        private Button btnRefresh;
        private Label lblSpecialMessage;
        private Button btnDelete;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Set by SelectLastPlaybackDevice when the saved device is the handset, because the
        /// handset item may not be in the list yet. AddServerOptions reads it when it adds that
        /// item, and any selection change clears it.
        /// </summary>
        private bool _SetHandsetAsPlayback = false;
        /// <summary>
        /// Backing field for ShowSpecialMessage; OnPlaybackDeviceChange also reads it when it
        /// recomputes the label's visibility.
        /// </summary>
        private bool _showSpecialMessage = false;

        #endregion

        #region Events

		public event EventHandler AvailablePlaybackDevicesChanged;
		public event EventHandler RefreshList;
		public event EventHandler SelectedPlaybackDeviceChanged;
		public event EventHandler DeleteItem;
        /// <summary>
        /// The raisers below swallow any exception from a subscriber, so a failing host handler
        /// does not break the click or selection code that raised the event; subscribers after the
        /// failing one are not called.
        /// </summary>
        private void OnRefreshList()
        {
            try
            {
                if (RefreshList != null)
                    RefreshList(this, EventArgs.Empty);
            }
            catch { }
        }
        private void OnDeleteItem()
        {
            try
            {
                if (DeleteItem != null)
                    DeleteItem(this, EventArgs.Empty);
            }
            catch { }
        }
        private void OnSelectedPlaybackDeviceChanged()
        {
            try
            {
                if (SelectedPlaybackDeviceChanged != null)
                    SelectedPlaybackDeviceChanged(this, EventArgs.Empty);
            }
            catch { }
        }
        private void OnAvailablePlaybackDevicesChanged()
        {
            try
            {
                if (AvailablePlaybackDevicesChanged != null)
                    AvailablePlaybackDevicesChanged(this, EventArgs.Empty);
            }
            catch { }
        }
        #endregion

        #region Properties

        /// <summary>
        /// Maps the combo's display string back to the enum; when nothing is selected it reports
        /// PCSpeakers.
        /// </summary>
        public PlaybackDevice SelectedPlaybackDevice
        {
            get
            {
                if (cmbPlaybackDevice.SelectedItem != null)
                    return EnumConverter.ToPlaybackDevice((string)cmbPlaybackDevice.SelectedItem);
                else
                    return PlaybackDevice.PCSpeakers;
            }
        }
        public bool DeleteEnabled
        {
            get
            {
                return btnDelete.Enabled;
            }
            set
            {
                btnDelete.Enabled = value;
            }
        }
        /// <summary>
        /// Converts each combo item in list order and silently skips any item whose conversion
        /// throws, so the array can be shorter than the item list.
        /// </summary>
        public PlaybackDevice[] AvailablePlaybackDevices
        {
            get
            {
                System.Collections.ArrayList foo = new System.Collections.ArrayList();
                foreach (string s in cmbPlaybackDevice.Items)
                {
                    try {
                        foo.Add(EnumConverter.ToPlaybackDevice(s));
                    }
                    catch { }
                }

                return foo.ToArray(typeof(PlaybackDevice)) as PlaybackDevice[];
            }
        }
        /// <summary>
        /// Remote number for RemoteTelephone, selected station for TelephoneHandset, and an empty
        /// string for PC speakers or any other device.
        /// </summary>
        public string Target
        {
            get
            {
                switch (SelectedPlaybackDevice)
                {
                    case PlaybackDevice.RemoteTelephone:
                        return RemoteNumber;
                    case PlaybackDevice.TelephoneHandset:
                        return StationName;
                }

                return string.Empty;
            }
        }
        /// <summary>
        /// Returns the raw text box contents; nothing here checks its format.
        /// </summary>
        public string RemoteNumber
        {
            get
            {
                return txtRemoteNumber.Text;
            }
        }
        public string StationName
        {
            get
            {
                if (cmbStationList.SelectedItem != null)
                    return (string)cmbStationList.SelectedItem;
                else
                    return string.Empty;
            }
        }
        public string SpecialMessage
        {
            get
            {
                return lblSpecialMessage.Text;
            }
            set
            {
                lblSpecialMessage.Text = value;
            }
        }
        /// <summary>
        /// The label shows only when PC speakers is selected, the flag is set and the DirectX
        /// warning is hidden. For example, with the flag true but the warning visible, the label
        /// stays hidden, so the warning takes precedence.
        /// </summary>
        public bool ShowSpecialMessage
        {
            get
            {
                return _showSpecialMessage;
            }
            set
            {
                _showSpecialMessage = value;
                lblSpecialMessage.Visible = (SelectedPlaybackDevice == PlaybackDevice.PCSpeakers && _showSpecialMessage && !lblPCSpeakerError.Visible);
            }
        }

        #endregion

        #region Methods

        public PlaybackInfo()
        {
			using (ScopeTrace st = TraceTopics.VoicemailPlugin.scope("PlaybackInfo.ctor"))
			{
				try
				{
					// Initialize
					InitializeComponent();

                    // Setup playback devices
                    cmbPlaybackDevice.Items.Add(EnumConverter.ToString(PlaybackDevice.PCSpeakers));

                    // Check for the user stations here for the initial load the plugin
                    if (SessionManager.Instance.Session.ConnectionState == ConnectionState.Up)
                        AddServerOptions();

                    SessionManager.Instance.Session.ConnectionStateChanged += new EventHandler<ConnectionStateChangedEventArgs>(Session_ConnectionStateChanged);
                    SessionManager.Instance.UserStationsChanged += new EventHandler(OnUserStationsChanged);
                    SetUserStations();   // the stations may have come before this subscription
                    // This handler is hooked before SelectLastPlaybackDevice so that restoring the
                    // saved device runs the normal visibility update and raises
                    // SelectedPlaybackDeviceChanged.
                    cmbPlaybackDevice.SelectedIndexChanged += new EventHandler(OnPlaybackDeviceChange);
                    cmbPlaybackDevice.EnabledChanged += new EventHandler(OnPlaybackDeviceEnabled);
                    SelectLastPlaybackDevice();

                    // Restore the remote number
                    txtRemoteNumber.Text = LocalSettings.GetValue(RemoteNumberSettingName, string.Empty);

                    // Show the pc misconfigurations
                    if (cmbPlaybackDevice.SelectedItem != null)
                    {
                        PlaybackDevice device = EnumConverter.ToPlaybackDevice((string)cmbPlaybackDevice.SelectedItem);
                        // Sets the DirectX warning for the restored device, using the same rule as
                        // OnPlaybackDeviceChange.
                        lblPCSpeakerError.Visible = (device == PlaybackDevice.PCSpeakers && !Registry.IsDirectX9OrHigher());
                    }
				}
				catch (Exception ex)
				{ 
					// Construction errors are traced and swallowed, so the control still exists
					// but may be only partly set up.
					TraceTopics.VoicemailPlugin.exception(ex);
				}
			}
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PlaybackInfo));
            this.cmbPlaybackDevice = new System.Windows.Forms.ComboBox();
            this.playToLabel = new System.Windows.Forms.Label();
            this.lblNumber = new System.Windows.Forms.Label();
            this.cmbStationList = new System.Windows.Forms.ComboBox();
            this.txtRemoteNumber = new System.Windows.Forms.TextBox();
            this.lblStation = new System.Windows.Forms.Label();
            this.lblPCSpeakerError = new System.Windows.Forms.Label();
            this.btnRefresh = new System.Windows.Forms.Button();
            this.lblSpecialMessage = new System.Windows.Forms.Label();
            this.btnDelete = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // cmbPlaybackDevice
            // 
            this.cmbPlaybackDevice.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cmbPlaybackDevice, "cmbPlaybackDevice");
            this.cmbPlaybackDevice.Name = "cmbPlaybackDevice";
            // 
            // playToLabel
            // 
            resources.ApplyResources(this.playToLabel, "playToLabel");
            this.playToLabel.Name = "playToLabel";
            // 
            // lblNumber
            // 
            resources.ApplyResources(this.lblNumber, "lblNumber");
            this.lblNumber.Name = "lblNumber";
            // 
            // cmbStationList
            // 
            this.cmbStationList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cmbStationList, "cmbStationList");
            this.cmbStationList.Name = "cmbStationList";
            // 
            // txtRemoteNumber
            // 
            resources.ApplyResources(this.txtRemoteNumber, "txtRemoteNumber");
            this.txtRemoteNumber.Name = "txtRemoteNumber";
            this.txtRemoteNumber.Leave += new System.EventHandler(this.txtRemoteNumber_Leave);
            // 
            // lblStation
            // 
            resources.ApplyResources(this.lblStation, "lblStation");
            this.lblStation.Name = "lblStation";
            // 
            // lblPCSpeakerError
            // 
            this.lblPCSpeakerError.ForeColor = System.Drawing.Color.Red;
            resources.ApplyResources(this.lblPCSpeakerError, "lblPCSpeakerError");
            this.lblPCSpeakerError.Name = "lblPCSpeakerError";
            // 
            // btnRefresh
            // 
            resources.ApplyResources(this.btnRefresh, "btnRefresh");
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // lblSpecialMessage
            // 
            resources.ApplyResources(this.lblSpecialMessage, "lblSpecialMessage");
            this.lblSpecialMessage.Name = "lblSpecialMessage";
            // 
            // btnDelete
            // 
            resources.ApplyResources(this.btnDelete, "btnDelete");
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // PlaybackInfo
            // 
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.btnRefresh);
            this.Controls.Add(this.lblSpecialMessage);
            this.Controls.Add(this.lblPCSpeakerError);
            this.Controls.Add(this.txtRemoteNumber);
            this.Controls.Add(this.cmbStationList);
            this.Controls.Add(this.cmbPlaybackDevice);
            this.Controls.Add(this.playToLabel);
            this.Controls.Add(this.lblStation);
            this.Controls.Add(this.lblNumber);
            this.Name = "PlaybackInfo";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        /// <summary>
        /// Adds the server-backed devices. Off the UI thread it queues itself with BeginInvoke and
        /// returns at once, so callers cannot assume the list is updated on return. The Contains
        /// checks make repeat calls add nothing twice.
        /// </summary>
        private void AddServerOptions()
        {
            using (ScopeTrace st = TraceTopics.VoicemailPlugin.scope("PlaybackInfo.AddServerOptions"))
            {
                if (this.InvokeRequired)
                {
                    TraceTopics.VoicemailPlugin.note("InvokeRequired, invoking");
                    MethodInvoker methodInvoker = new MethodInvoker(AddServerOptions);
                    this.BeginInvoke(methodInvoker);
                    return;
                }

                // Add all the options
                try
                {
                    bool eventFired = false;

                    // They set up their "Telephone", it is their voicemail box
                    if (!cmbPlaybackDevice.Items.Contains(EnumConverter.ToString(PlaybackDevice.RemoteTelephone)))
                    {
                        TraceTopics.VoicemailPlugin.verbose("Playback device list did not contain Remote Telephone, adding.");
                        cmbPlaybackDevice.Items.Add(EnumConverter.ToString(PlaybackDevice.RemoteTelephone));
                        eventFired = true;
                    }

                    // They are logged in
                    if (SessionManager.Instance.UserStations != null && 
                        SessionManager.Instance.UserStations.Length > 0 &&
                        !cmbPlaybackDevice.Items.Contains(EnumConverter.ToString(PlaybackDevice.TelephoneHandset)))
                    {
                        TraceTopics.VoicemailPlugin.verbose("Playback device list did not contain Telephone Handset, and the user is logged into one or more stations, adding TelephoneHandset option.");
                        cmbPlaybackDevice.Items.Add(EnumConverter.ToString(PlaybackDevice.TelephoneHandset));
                        // Restores a remembered handset choice once its item exists; the resulting
                        // selection change runs OnPlaybackDeviceChange, which clears the flag.
                        if (_SetHandsetAsPlayback)
                            cmbPlaybackDevice.SelectedItem = EnumConverter.ToString(PlaybackDevice.TelephoneHandset);
                        eventFired = true;
                    }

                    // Raised once even if both items were added, and not at all when nothing was
                    // added.
                    if (eventFired)
                        OnAvailablePlaybackDevicesChanged();
                }
                catch (Exception ex)
                {
                    TraceTopics.VoicemailPlugin.exception(ex);
                    // Rethrown after tracing; the constructor and SetUserStations both catch it
                    // when they are the caller.
                    throw;
                }
            }
        }
        /// <summary>
        /// Removing an item that is not in the list does nothing, so this is safe to call when the
        /// options were never added. Like AddServerOptions, it defers itself to the UI thread when
        /// needed.
        /// </summary>
        private void RemoveServerOptions()
        {
            using (ScopeTrace st = TraceTopics.VoicemailPlugin.scope("PlaybackInfo.RemoveServerOptions"))
            {
                if (this.InvokeRequired)
                {
                    TraceTopics.VoicemailPlugin.note("InvokeRequired, invoking");
                    MethodInvoker methodInvoker = new MethodInvoker(RemoveServerOptions);
                    this.BeginInvoke(methodInvoker);
                    return;
                }

                // Remove all the options
                try
                {
                    TraceTopics.VoicemailPlugin.verbose("Removing TelephoneHandset and RemoteTelephone playback devices from list");
                    cmbPlaybackDevice.Items.Remove(EnumConverter.ToString(PlaybackDevice.RemoteTelephone));
                    cmbPlaybackDevice.Items.Remove(EnumConverter.ToString(PlaybackDevice.TelephoneHandset));

                    // After the removals only PC speakers remains, so index 0 falls back to it.
                    if (cmbPlaybackDevice.Items.Count > 0)
                        cmbPlaybackDevice.SelectedIndex = 0;

                    // Raised on every run, even when nothing was removed.
                    OnAvailablePlaybackDevicesChanged();
                }
                catch (Exception ex)
                {
                    TraceTopics.VoicemailPlugin.exception(ex);
                    throw;
                }
            }
        }
        private void OnPlaybackDeviceChange(object sender, EventArgs e)
        {
            using (ScopeTrace st = TraceTopics.VoicemailPlugin.scope("PlaybackInfo.OnPlaybackDeviceChange"))
            {
                try
                {
                    PlaybackDevice device = EnumConverter.ToPlaybackDevice((string)cmbPlaybackDevice.SelectedItem);

                    // The choice is written only while ConnManager.Up holds;
                    // SelectLastPlaybackDevice reads it back.
                    if (ConnManager.Up)
                        LocalSettings.SetValue(PlaybackDeviceSettingName, (string)cmbPlaybackDevice.SelectedItem);

                    TraceTopics.VoicemailPlugin.note("device={}", device);

                    // Shows only the inputs for the chosen device: the number box for a remote
                    // telephone and the station list for the handset.
                    lblNumber.Visible = (device == PlaybackDevice.RemoteTelephone);
                    txtRemoteNumber.Visible = (device == PlaybackDevice.RemoteTelephone);
                    lblStation.Visible = (device == PlaybackDevice.TelephoneHandset);
                    cmbStationList.Visible = (device == PlaybackDevice.TelephoneHandset);
                    lblPCSpeakerError.Visible = (device == PlaybackDevice.PCSpeakers && !Registry.IsDirectX9OrHigher());

                    // Must follow the warning line above because it reads
                    // lblPCSpeakerError.Visible; it applies the same rule as the
                    // ShowSpecialMessage setter.
                    lblSpecialMessage.Visible = (device == PlaybackDevice.PCSpeakers && _showSpecialMessage && !lblPCSpeakerError.Visible);

                    // Once any selection has been made, the remembered handset choice no longer
                    // applies.
                    _SetHandsetAsPlayback = false;
                    
                    OnSelectedPlaybackDeviceChanged();
                }
                catch (Exception ex)
                {
                    TraceTopics.VoicemailPlugin.exception(ex);
                }
            }
        }
        private void OnPlaybackDeviceEnabled(object sender, EventArgs e)
        {

        }
        private void Session_ConnectionStateChanged(object sender, ConnectionStateChangedEventArgs e)
        {
            if (this.InvokeRequired)
            {
                // Requeues the same handler with its original arguments on the UI thread.
                this.BeginInvoke(new EventHandler<ConnectionStateChangedEventArgs>(Session_ConnectionStateChanged), sender, e);
                return;
            }

            if (e.State == ConnectionState.Up)
            {
                // They logged in
                AddServerOptions();
                // Runs after AddServerOptions so a saved remote-telephone or handset item is in
                // the list when the selection is restored. States other than Up and Down are
                // ignored.
                SelectLastPlaybackDevice();
            }
            else if (e.State == ConnectionState.Down)
            {
                // They logged out
                RemoveServerOptions();
            }
        }
        private void SelectLastPlaybackDevice()
        {
            // Falls back to the PC speakers string when nothing has been saved.
            string lastDevice = LocalSettings.GetValue(PlaybackDeviceSettingName, EnumConverter.ToString(PlaybackDevice.PCSpeakers));
            {
                cmbPlaybackDevice.SelectedItem = lastDevice;

                // Play back to the handset station once logged in, the stations are not loaded yet.
                if (EnumConverter.ToPlaybackDevice(lastDevice) == PlaybackDevice.TelephoneHandset)
                    _SetHandsetAsPlayback = true;
            }
        }
        private void OnUserStationsChanged(object sender, EventArgs e)
        {
            SetUserStations();
        }
        /// <summary>
        /// Rebuilds the station list from SessionManager.Instance.UserStations, keeping the current
        /// station where possible. It then drops or adds the handset device depending on whether
        /// any stations remain.
        /// </summary>
        private void SetUserStations()
        {
            using (ScopeTrace st = TraceTopics.VoicemailPlugin.scope("PlaybackInfo.OnCurrentSettingChanged"))
            {
                if (this.InvokeRequired)
                {
                    TraceTopics.VoicemailPlugin.note("InvokeRequired, invoking");
                    MethodInvoker methodInvoker = new MethodInvoker(SetUserStations);
                    this.BeginInvoke(methodInvoker);
                    return;
                }

                // This is done so that we can try to maintain what they have currently selected
                try
                {
                    string currentStation = string.Empty;
                    // Index counter for the scan of the device list below; it ends at the handset
                    // item's position.
                    int selectedDevice = 0;

                    if (cmbStationList.Items.Count > 0)
                        currentStation = (string)cmbStationList.SelectedItem ?? string.Empty;

                    TraceTopics.VoicemailPlugin.note("currentStation={}", currentStation);

                    // The list is cleared and refilled, so the earlier selection survives only
                    // through currentStation.
                    cmbStationList.Items.Clear();
                    // Add the stations
                    if (SessionManager.Instance.UserStations.Length > 0)
                    {
                        TraceTopics.VoicemailPlugin.note("Found {} stations, adding", SessionManager.Instance.UserStations.Length);
                        cmbStationList.Items.AddRange(SessionManager.Instance.UserStations);
                    }

                    // Try to maintain their previously selected one
                    if (currentStation.Length > 0)
                    {
                        // Case-insensitive match, so a station named "Desk1" is reselected even if
                        // the new list spells it "desk1".
                        foreach (string station in cmbStationList.Items)
                        {
                            if (string.Compare(station, currentStation, true) == 0)
                            {
                                cmbStationList.SelectedItem = station;
                                break;
                            }
                        }
                    }
                    // With no match, or no earlier station, the first station is selected.
                    if (cmbStationList.SelectedItem == null && cmbStationList.Items.Count > 0)
                        cmbStationList.SelectedIndex = 0;

                    // They are not configured for a station, could remove telephone playback option
                    if (cmbStationList.Items.Count == 0)
                    {
                        // Select a new item if the selected item will be removed
                        foreach (string device in cmbPlaybackDevice.Items)
                        {
                            if (string.Compare(device, EnumConverter.ToString(PlaybackDevice.TelephoneHandset), true) == 0)
                            {
                                // If the handset item being removed is selected, selection first
                                // moves to index 0, or to index 1 when the handset sits at 0.
                                // Example: with items [PC speakers, Remote, Handset] and Handset
                                // selected, the counter reaches 2, so index 0 (PC speakers) is
                                // selected before removal.
                                if (cmbPlaybackDevice.SelectedIndex == selectedDevice)
                                {
                                    if (selectedDevice > 0)
                                        cmbPlaybackDevice.SelectedIndex = 0;
                                    else if (cmbPlaybackDevice.Items.Count > 1)
                                        cmbPlaybackDevice.SelectedIndex = 1;
                                }

                                cmbPlaybackDevice.Items.Remove(device);
                                // Leaves the foreach right after changing the collection it is
                                // enumerating.
                                break;
                            }

                            selectedDevice++;
                        }
                    }
                    else
                        AddServerOptions();
                }
                catch (Exception ex)
                {
                    TraceTopics.VoicemailPlugin.exception(ex);
                }
            }
        }
        private void btnRefresh_Click(object sender, EventArgs e)
        {
            // Only raises RefreshList; the host does the actual refresh.
            OnRefreshList();
        }
        private void txtRemoteNumber_Leave(object sender, EventArgs e)
        {
            // Saving on Leave rather than on each keystroke writes the number once, when focus
            // moves away.
            LocalSettings.SetValue(RemoteNumberSettingName, txtRemoteNumber.Text);
        }
        private void btnDelete_Click(object sender, EventArgs e)
        {
            // Only raises DeleteItem; the host decides what to delete.
            OnDeleteItem();
        }
        #endregion
    }
}
