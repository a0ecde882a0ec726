/*
 * A Windows Forms user control for choosing where voicemail plays: PC speakers, a remote telephone
 * number, or a telephone handset station. The device list starts with PC speakers. The remote
 * telephone and handset entries are added when the session connection comes up and removed when it
 * goes down, and the handset entry also follows whether the user has any stations. Picking a
 * device writes it to the configuration's PlaybackDevice, and also to DefaultPlaybackDevice unless
 * _expectPlaybackDeviceChange marks the change as forced by the control. A PlaybackDevice
 * SettingChanged notification then decides which number or station fields are shown. Session and
 * station handlers move themselves onto the UI thread with BeginInvoke before touching the
 * controls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

// using PELMEDEX.Diagnostics;  // binds nothing in the tree
using PELMEDEX.Voicemail;
using PELMEDEX.IceLib.Connection;

namespace PELMEDEX.Voicemail.Player
{
	public class PlaybackInfo : System.Windows.Forms.UserControl
	{
		#region Constructors
		public PlaybackInfo()
		{
            // The whole setup runs inside one try, so a failure part way through is only logged
            // and leaves the control with a partial list or missing subscriptions.
            using (ScopeTrace t = TraceTopics.VoicemailPlayer.scope("PlaybackInfo.ctor"))
            {
                try
                {
                    //
                    // Required for Windows Form Designer support
                    //
                    InitializeComponent();

                    // PC speakers goes in first so it sits at index 0. RemoveServerOptions and
                    // SetUserStations fall back to that index when they drop the selected entry.
                    cmbPlaybackDevice.Items.Add(EnumConverter.ToString(PlaybackDevice.PCSpeakers));

                    // Offer the server based playback options when already connected.
                    if (SessionManager.Instance.Session.ConnectionState == ConnectionState.Up)
                    {
                        // Server options are only offered here if the session is already up.
                        // Otherwise they arrive later through Session_ConnectionStateChanged.
                        AddServerOptions();
                        if (SessionManager.Instance.UserStations != null)
                            SetUserStations();
                    }

                    // Listen for changes
                    SessionManager.Instance.Session.ConnectionStateChanged += new EventHandler<ConnectionStateChangedEventArgs>(Session_ConnectionStateChanged);
                    // These subscriptions are to long-lived singletons and must be undone in
                    // Dispose, or the disposed control would stay referenced and keep receiving
                    // calls.
                    SessionManager.Instance.UserStationsChanged += new EventHandler(OnUserStationsChanged);

                    // If the stored default is not among the current items, for example a server
                    // option while offline, nothing gets selected and the fallback below picks
                    // index 0.
                    cmbPlaybackDevice.SelectedItem = EnumConverter.ToString(ConfigurationManager.Settings.DefaultPlaybackDevice);
                    ConfigurationManager.Settings.SettingChanged += new ConfigurationSettingsEventHandler(OnCurrentSettingChanged);

                    txtRemoteNumber.Text = ConfigurationManager.Settings.DefaultRemoteNumber;

                    // safety
                    if (cmbPlaybackDevice.SelectedItem == null)
                        cmbPlaybackDevice.SelectedIndex = 0;

                    // Make sure PC speakers allows proper playback (display alert)
                    if (cmbPlaybackDevice.SelectedItem != null)
                    {
                        // The label is shown only for PC speakers when Registry.IsDirectX9OrHigher
                        // reports false. OnCurrentSettingChanged re-evaluates the same condition
                        // later.
                        PlaybackDevice device = EnumConverter.ToPlaybackDevice((string)cmbPlaybackDevice.SelectedItem);
                        lblPCSpeakerError.Visible = (device == PlaybackDevice.PCSpeakers && !Registry.IsDirectX9OrHigher());
                    }
                    // The handler is attached only after the initial selection is made. That way
                    // the constructor's own selection changes do not write PlaybackDevice or
                    // DefaultPlaybackDevice back to the configuration.
                    cmbPlaybackDevice.SelectedIndexChanged += new EventHandler(OnPlaybackDeviceChange);


                }
                catch (Exception ex)
                {
                    TraceTopics.VoicemailPlayer.exception(ex);
                }
            }
		}
		#endregion

		#region Events
        public event EventHandler AvailablePlaybackDevicesChanged;
        /// <summary>
        /// Raises AvailablePlaybackDevicesChanged with empty args. Any exception thrown by a
        /// subscriber is swallowed here, so it never reaches AddServerOptions or
        /// RemoveServerOptions.
        /// </summary>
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
        /// Converts the selected combo text back to a PlaybackDevice. When nothing is selected it
        /// falls back to the configuration's current PlaybackDevice rather than the stored default.
        /// </summary>
        public PlaybackDevice SelectedPlaybackDevice
        {
            // This is stuck exposed, but isn't exposed externally.  We just peg it to the ConfigurationManager value.
            get
            {
                if (cmbPlaybackDevice.SelectedItem != null)
                    return EnumConverter.ToPlaybackDevice((string)cmbPlaybackDevice.SelectedItem);
                // safety
                return ConfigurationManager.Settings.PlaybackDevice;
            }
        }

        /// <summary>
        /// Builds the array in combo order. For example, a connected user with stations gives
        /// PCSpeakers, RemoteTelephone, TelephoneHandset. Items EnumConverter cannot convert are
        /// skipped silently.
        /// </summary>
        public PlaybackDevice[] AvailablePlaybackDevices
        {
            get
            {
                ArrayList list = new ArrayList();
                foreach (string s in cmbPlaybackDevice.Items)
                {
                    try
                    {
                        list.Add(EnumConverter.ToPlaybackDevice(s));
                    }
                    catch { }
                }

                return (list.ToArray(typeof(PlaybackDevice)) as PlaybackDevice[]);
            }
        }

        /// <summary>
        /// Gives the destination string for the selected device: the typed number for
        /// RemoteTelephone, the chosen station for TelephoneHandset, and an empty string for
        /// anything else, including PC speakers.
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
                    default:
                        return string.Empty;
                }
            }
        }

        public string RemoteNumber
        {
            get { return txtRemoteNumber.Text; }
        }
        /// <summary>
        /// Returns an empty string rather than null when the station list has no selection, for
        /// example when the user has no stations.
        /// </summary>
        public string StationName
        {
            get 
            {
                if (cmbStationList.SelectedItem != null)
                    return (string)cmbStationList.SelectedItem;

                return string.Empty;
            }
        }

        #endregion

        #region Public methods
        // Cleans up any resources being used
        protected override void Dispose( bool disposing )
        {
            // The handlers are removed with new delegate instances. This works because delegates
            // compare equal when they have the same target and method.
            if (disposing)
            {
                SessionManager.Instance.Session.ConnectionStateChanged -= new EventHandler<ConnectionStateChangedEventArgs>(Session_ConnectionStateChanged);
                SessionManager.Instance.UserStationsChanged -= new EventHandler(OnUserStationsChanged);
                ConfigurationManager.Settings.SettingChanged -= new ConfigurationSettingsEventHandler(OnCurrentSettingChanged);
                if (components != null)	components.Dispose();
            }
            base.Dispose( disposing );
        }
        #endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(PlaybackInfo));
			this.cmbPlaybackDevice = new System.Windows.Forms.ComboBox();
			this.playToLabel = new System.Windows.Forms.Label();
			this.lblNumber = new System.Windows.Forms.Label();
			this.cmbStationList = new System.Windows.Forms.ComboBox();
			this.txtRemoteNumber = new System.Windows.Forms.TextBox();
			this.lblStation = new System.Windows.Forms.Label();
			this.lblPCSpeakerError = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// cmbPlaybackDevice
			// 
			this.cmbPlaybackDevice.AccessibleDescription = resources.GetString("cmbPlaybackDevice.AccessibleDescription");
			this.cmbPlaybackDevice.AccessibleName = resources.GetString("cmbPlaybackDevice.AccessibleName");
			this.cmbPlaybackDevice.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("cmbPlaybackDevice.Anchor")));
			this.cmbPlaybackDevice.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("cmbPlaybackDevice.BackgroundImage")));
			this.cmbPlaybackDevice.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("cmbPlaybackDevice.Dock")));
			this.cmbPlaybackDevice.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbPlaybackDevice.Enabled = ((bool)(resources.GetObject("cmbPlaybackDevice.Enabled")));
			this.cmbPlaybackDevice.Font = ((System.Drawing.Font)(resources.GetObject("cmbPlaybackDevice.Font")));
			this.cmbPlaybackDevice.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("cmbPlaybackDevice.ImeMode")));
			this.cmbPlaybackDevice.IntegralHeight = ((bool)(resources.GetObject("cmbPlaybackDevice.IntegralHeight")));
			this.cmbPlaybackDevice.ItemHeight = ((int)(resources.GetObject("cmbPlaybackDevice.ItemHeight")));
			this.cmbPlaybackDevice.Location = ((System.Drawing.Point)(resources.GetObject("cmbPlaybackDevice.Location")));
			this.cmbPlaybackDevice.MaxDropDownItems = ((int)(resources.GetObject("cmbPlaybackDevice.MaxDropDownItems")));
			this.cmbPlaybackDevice.MaxLength = ((int)(resources.GetObject("cmbPlaybackDevice.MaxLength")));
			this.cmbPlaybackDevice.Name = "cmbPlaybackDevice";
			this.cmbPlaybackDevice.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("cmbPlaybackDevice.RightToLeft")));
			this.cmbPlaybackDevice.Size = ((System.Drawing.Size)(resources.GetObject("cmbPlaybackDevice.Size")));
			this.cmbPlaybackDevice.TabIndex = ((int)(resources.GetObject("cmbPlaybackDevice.TabIndex")));
			this.cmbPlaybackDevice.Text = resources.GetString("cmbPlaybackDevice.Text");
			this.cmbPlaybackDevice.Visible = ((bool)(resources.GetObject("cmbPlaybackDevice.Visible")));
			// 
			// playToLabel
			// 
			this.playToLabel.AccessibleDescription = resources.GetString("playToLabel.AccessibleDescription");
			this.playToLabel.AccessibleName = resources.GetString("playToLabel.AccessibleName");
			this.playToLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("playToLabel.Anchor")));
			this.playToLabel.AutoSize = ((bool)(resources.GetObject("playToLabel.AutoSize")));
			this.playToLabel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("playToLabel.Dock")));
			this.playToLabel.Enabled = ((bool)(resources.GetObject("playToLabel.Enabled")));
			this.playToLabel.Font = ((System.Drawing.Font)(resources.GetObject("playToLabel.Font")));
			this.playToLabel.Image = ((System.Drawing.Image)(resources.GetObject("playToLabel.Image")));
			this.playToLabel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("playToLabel.ImageAlign")));
			this.playToLabel.ImageIndex = ((int)(resources.GetObject("playToLabel.ImageIndex")));
			this.playToLabel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("playToLabel.ImeMode")));
			this.playToLabel.Location = ((System.Drawing.Point)(resources.GetObject("playToLabel.Location")));
			this.playToLabel.Name = "playToLabel";
			this.playToLabel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("playToLabel.RightToLeft")));
			this.playToLabel.Size = ((System.Drawing.Size)(resources.GetObject("playToLabel.Size")));
			this.playToLabel.TabIndex = ((int)(resources.GetObject("playToLabel.TabIndex")));
			this.playToLabel.Text = resources.GetString("playToLabel.Text");
			this.playToLabel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("playToLabel.TextAlign")));
			this.playToLabel.Visible = ((bool)(resources.GetObject("playToLabel.Visible")));
			// 
			// lblNumber
			// 
			this.lblNumber.AccessibleDescription = resources.GetString("lblNumber.AccessibleDescription");
			this.lblNumber.AccessibleName = resources.GetString("lblNumber.AccessibleName");
			this.lblNumber.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblNumber.Anchor")));
			this.lblNumber.AutoSize = ((bool)(resources.GetObject("lblNumber.AutoSize")));
			this.lblNumber.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblNumber.Dock")));
			this.lblNumber.Enabled = ((bool)(resources.GetObject("lblNumber.Enabled")));
			this.lblNumber.Font = ((System.Drawing.Font)(resources.GetObject("lblNumber.Font")));
			this.lblNumber.Image = ((System.Drawing.Image)(resources.GetObject("lblNumber.Image")));
			this.lblNumber.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblNumber.ImageAlign")));
			this.lblNumber.ImageIndex = ((int)(resources.GetObject("lblNumber.ImageIndex")));
			this.lblNumber.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblNumber.ImeMode")));
			this.lblNumber.Location = ((System.Drawing.Point)(resources.GetObject("lblNumber.Location")));
			this.lblNumber.Name = "lblNumber";
			this.lblNumber.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblNumber.RightToLeft")));
			this.lblNumber.Size = ((System.Drawing.Size)(resources.GetObject("lblNumber.Size")));
			this.lblNumber.TabIndex = ((int)(resources.GetObject("lblNumber.TabIndex")));
			this.lblNumber.Text = resources.GetString("lblNumber.Text");
			this.lblNumber.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblNumber.TextAlign")));
			this.lblNumber.Visible = ((bool)(resources.GetObject("lblNumber.Visible")));
			// 
			// cmbStationList
			// 
			this.cmbStationList.AccessibleDescription = resources.GetString("cmbStationList.AccessibleDescription");
			this.cmbStationList.AccessibleName = resources.GetString("cmbStationList.AccessibleName");
			this.cmbStationList.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("cmbStationList.Anchor")));
			this.cmbStationList.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("cmbStationList.BackgroundImage")));
			this.cmbStationList.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("cmbStationList.Dock")));
			this.cmbStationList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbStationList.Enabled = ((bool)(resources.GetObject("cmbStationList.Enabled")));
			this.cmbStationList.Font = ((System.Drawing.Font)(resources.GetObject("cmbStationList.Font")));
			this.cmbStationList.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("cmbStationList.ImeMode")));
			this.cmbStationList.IntegralHeight = ((bool)(resources.GetObject("cmbStationList.IntegralHeight")));
			this.cmbStationList.ItemHeight = ((int)(resources.GetObject("cmbStationList.ItemHeight")));
			this.cmbStationList.Location = ((System.Drawing.Point)(resources.GetObject("cmbStationList.Location")));
			this.cmbStationList.MaxDropDownItems = ((int)(resources.GetObject("cmbStationList.MaxDropDownItems")));
			this.cmbStationList.MaxLength = ((int)(resources.GetObject("cmbStationList.MaxLength")));
			this.cmbStationList.Name = "cmbStationList";
			this.cmbStationList.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("cmbStationList.RightToLeft")));
			this.cmbStationList.Size = ((System.Drawing.Size)(resources.GetObject("cmbStationList.Size")));
			this.cmbStationList.TabIndex = ((int)(resources.GetObject("cmbStationList.TabIndex")));
			this.cmbStationList.Text = resources.GetString("cmbStationList.Text");
			this.cmbStationList.Visible = ((bool)(resources.GetObject("cmbStationList.Visible")));
			// 
			// txtRemoteNumber
			// 
			this.txtRemoteNumber.AccessibleDescription = resources.GetString("txtRemoteNumber.AccessibleDescription");
			this.txtRemoteNumber.AccessibleName = resources.GetString("txtRemoteNumber.AccessibleName");
			this.txtRemoteNumber.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("txtRemoteNumber.Anchor")));
			this.txtRemoteNumber.AutoSize = ((bool)(resources.GetObject("txtRemoteNumber.AutoSize")));
			this.txtRemoteNumber.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("txtRemoteNumber.BackgroundImage")));
			this.txtRemoteNumber.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("txtRemoteNumber.Dock")));
			this.txtRemoteNumber.Enabled = ((bool)(resources.GetObject("txtRemoteNumber.Enabled")));
			this.txtRemoteNumber.Font = ((System.Drawing.Font)(resources.GetObject("txtRemoteNumber.Font")));
			this.txtRemoteNumber.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("txtRemoteNumber.ImeMode")));
			this.txtRemoteNumber.Location = ((System.Drawing.Point)(resources.GetObject("txtRemoteNumber.Location")));
			this.txtRemoteNumber.MaxLength = ((int)(resources.GetObject("txtRemoteNumber.MaxLength")));
			this.txtRemoteNumber.Multiline = ((bool)(resources.GetObject("txtRemoteNumber.Multiline")));
			this.txtRemoteNumber.Name = "txtRemoteNumber";
			this.txtRemoteNumber.PasswordChar = ((char)(resources.GetObject("txtRemoteNumber.PasswordChar")));
			this.txtRemoteNumber.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("txtRemoteNumber.RightToLeft")));
			this.txtRemoteNumber.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("txtRemoteNumber.ScrollBars")));
			this.txtRemoteNumber.Size = ((System.Drawing.Size)(resources.GetObject("txtRemoteNumber.Size")));
			this.txtRemoteNumber.TabIndex = ((int)(resources.GetObject("txtRemoteNumber.TabIndex")));
			this.txtRemoteNumber.Text = resources.GetString("txtRemoteNumber.Text");
			this.txtRemoteNumber.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("txtRemoteNumber.TextAlign")));
			this.txtRemoteNumber.Visible = ((bool)(resources.GetObject("txtRemoteNumber.Visible")));
			this.txtRemoteNumber.WordWrap = ((bool)(resources.GetObject("txtRemoteNumber.WordWrap")));
			// 
			// lblStation
			// 
			this.lblStation.AccessibleDescription = resources.GetString("lblStation.AccessibleDescription");
			this.lblStation.AccessibleName = resources.GetString("lblStation.AccessibleName");
			this.lblStation.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblStation.Anchor")));
			this.lblStation.AutoSize = ((bool)(resources.GetObject("lblStation.AutoSize")));
			this.lblStation.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblStation.Dock")));
			this.lblStation.Enabled = ((bool)(resources.GetObject("lblStation.Enabled")));
			this.lblStation.Font = ((System.Drawing.Font)(resources.GetObject("lblStation.Font")));
			this.lblStation.Image = ((System.Drawing.Image)(resources.GetObject("lblStation.Image")));
			this.lblStation.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblStation.ImageAlign")));
			this.lblStation.ImageIndex = ((int)(resources.GetObject("lblStation.ImageIndex")));
			this.lblStation.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblStation.ImeMode")));
			this.lblStation.Location = ((System.Drawing.Point)(resources.GetObject("lblStation.Location")));
			this.lblStation.Name = "lblStation";
			this.lblStation.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblStation.RightToLeft")));
			this.lblStation.Size = ((System.Drawing.Size)(resources.GetObject("lblStation.Size")));
			this.lblStation.TabIndex = ((int)(resources.GetObject("lblStation.TabIndex")));
			this.lblStation.Text = resources.GetString("lblStation.Text");
			this.lblStation.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblStation.TextAlign")));
			this.lblStation.Visible = ((bool)(resources.GetObject("lblStation.Visible")));
			// 
			// lblPCSpeakerError
			// 
			this.lblPCSpeakerError.AccessibleDescription = resources.GetString("lblPCSpeakerError.AccessibleDescription");
			this.lblPCSpeakerError.AccessibleName = resources.GetString("lblPCSpeakerError.AccessibleName");
			this.lblPCSpeakerError.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblPCSpeakerError.Anchor")));
			this.lblPCSpeakerError.AutoSize = ((bool)(resources.GetObject("lblPCSpeakerError.AutoSize")));
			this.lblPCSpeakerError.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblPCSpeakerError.Dock")));
			this.lblPCSpeakerError.Enabled = ((bool)(resources.GetObject("lblPCSpeakerError.Enabled")));
			this.lblPCSpeakerError.Font = ((System.Drawing.Font)(resources.GetObject("lblPCSpeakerError.Font")));
			this.lblPCSpeakerError.ForeColor = System.Drawing.Color.Red;
			this.lblPCSpeakerError.Image = ((System.Drawing.Image)(resources.GetObject("lblPCSpeakerError.Image")));
			this.lblPCSpeakerError.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblPCSpeakerError.ImageAlign")));
			this.lblPCSpeakerError.ImageIndex = ((int)(resources.GetObject("lblPCSpeakerError.ImageIndex")));
			this.lblPCSpeakerError.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblPCSpeakerError.ImeMode")));
			this.lblPCSpeakerError.Location = ((System.Drawing.Point)(resources.GetObject("lblPCSpeakerError.Location")));
			this.lblPCSpeakerError.Name = "lblPCSpeakerError";
			this.lblPCSpeakerError.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblPCSpeakerError.RightToLeft")));
			this.lblPCSpeakerError.Size = ((System.Drawing.Size)(resources.GetObject("lblPCSpeakerError.Size")));
			this.lblPCSpeakerError.TabIndex = ((int)(resources.GetObject("lblPCSpeakerError.TabIndex")));
			this.lblPCSpeakerError.Text = resources.GetString("lblPCSpeakerError.Text");
			this.lblPCSpeakerError.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblPCSpeakerError.TextAlign")));
			this.lblPCSpeakerError.Visible = ((bool)(resources.GetObject("lblPCSpeakerError.Visible")));
			// 
			// PlaybackInfo
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.Controls.Add(this.lblPCSpeakerError);
			this.Controls.Add(this.txtRemoteNumber);
			this.Controls.Add(this.cmbStationList);
			this.Controls.Add(this.cmbPlaybackDevice);
			this.Controls.Add(this.playToLabel);
			this.Controls.Add(this.lblStation);
			this.Controls.Add(this.lblNumber);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.Name = "PlaybackInfo";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
			this.ResumeLayout(false);

		}
		#endregion

        #region Change Initial Values (for Home playback)

        /// <summary>
        /// Assigns only when the device differs, so no needless SelectedIndexChanged fires. A real
        /// change goes through OnPlaybackDeviceChange and therefore also updates
        /// DefaultPlaybackDevice.
        /// </summary>
        public void ChangePlaybackDevice(PlaybackDevice device)
        {
            if (this.SelectedPlaybackDevice != device)
                cmbPlaybackDevice.SelectedItem = EnumConverter.ToString(device);
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Adds each server entry only if it is missing, so repeated calls are harmless. Starting
        /// from [PC speakers] while connected with two stations, it yields [PC speakers, Remote
        /// telephone, Telephone handset] and raises the change event once.
        /// </summary>
        private void AddServerOptions()
        {
            using (ScopeTrace t = TraceTopics.VoicemailPlayer.scope("PlaybackInfo.AddServerOptions"))
            {
                if (this.InvokeRequired)
                {
                    TraceTopics.VoicemailPlayer.note("InvokeRequired, invoking");
                    MethodInvoker mi = new MethodInvoker(this.AddServerOptions);
                    // BeginInvoke queues the call for the UI thread and returns at once, so the
                    // caller goes on before the list has changed.
                    BeginInvoke(mi);
                }
                else
                {
                    try
                    {
                        bool changed = false;

                        if (!cmbPlaybackDevice.Items.Contains(EnumConverter.ToString(PlaybackDevice.RemoteTelephone)))
                        {
                            TraceTopics.VoicemailPlayer.verbose("Playback device list did not contain Remote Telephone, adding.");
                            cmbPlaybackDevice.Items.Add(EnumConverter.ToString(PlaybackDevice.RemoteTelephone));
                            changed = true;
                        }

                        // The handset entry needs at least one station. With a null or empty
                        // station list only the remote telephone entry is added.
                        if ((SessionManager.Instance.UserStations != null && SessionManager.Instance.UserStations.Count > 0)
                            && !cmbPlaybackDevice.Items.Contains(EnumConverter.ToString(PlaybackDevice.TelephoneHandset)))
                        {
                            TraceTopics.VoicemailPlayer.verbose("Playback device list did not contain Telephone Handset, and the user is logged into one or more stations, adding TelephoneHandset option.");
                            cmbPlaybackDevice.Items.Add(EnumConverter.ToString(PlaybackDevice.TelephoneHandset));
                            changed = true;
                        }

                        // Listeners are notified only when something was actually added, so a
                        // repeated connect with nothing new stays silent.
                        if (changed)
                            OnAvailablePlaybackDevicesChanged();

                    }
                    catch (Exception ex)
                    {
                        TraceTopics.VoicemailPlayer.exception(ex);
                        throw;
                    }
                }
            }

        }

        /// <summary>
        /// Strips both server entries and forces PC speakers into the selection, marshalling to the
        /// UI thread first when needed. The change event is raised every time, even if neither
        /// entry was present.
        /// </summary>
        private void RemoveServerOptions()
        {
            using (ScopeTrace t = TraceTopics.VoicemailPlayer.scope("PlaybackInfo.RemoveServerOptions"))
            {
                if (this.InvokeRequired)
                {
                    TraceTopics.VoicemailPlayer.note("InvokeRequired, invoking");
                    MethodInvoker mi = new MethodInvoker(this.RemoveServerOptions);
                    BeginInvoke(mi);
                }
                else
                {
                    try
                    {
                        TraceTopics.VoicemailPlayer.verbose("Removing TelephoneHandset and RemoteTelephone playback devices from list");

                        // When a server device is selected, the flag is set before switching to
                        // index 0. OnPlaybackDeviceChange then records PC speakers as the current
                        // PlaybackDevice but keeps DefaultPlaybackDevice, so the user's preferred
                        // device survives a disconnect.
                        if (cmbPlaybackDevice.Items.Count > 0 && 
                            !((string)cmbPlaybackDevice.SelectedItem).Equals(EnumConverter.ToString(PlaybackDevice.PCSpeakers), StringComparison.OrdinalIgnoreCase))
                        {
                            TraceTopics.VoicemailPlayer.verbose("The currently selected playback device: {} is being removed.  Setting a flag.", (string)cmbPlaybackDevice.SelectedItem);
                            _expectPlaybackDeviceChange = true;
                        }

                        // Index 0 is PC speakers, the one item the constructor always adds first
                        // and this method never removes. It is selected before the removal, so no
                        // removed item is ever the selected one (Mono reports that as a change to
                        // no selection).
                        if (cmbPlaybackDevice.Items.Count > 0)
                            cmbPlaybackDevice.SelectedIndex = 0;

                        cmbPlaybackDevice.Items.Remove(EnumConverter.ToString(PlaybackDevice.RemoteTelephone));
                        cmbPlaybackDevice.Items.Remove(EnumConverter.ToString(PlaybackDevice.TelephoneHandset));

                        OnAvailablePlaybackDevicesChanged();
                    }
                    catch (Exception ex)
                    {
                        TraceTopics.VoicemailPlayer.exception(ex);
                        throw;
                    }
                }
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Every selection change updates the current PlaybackDevice. A set
        /// _expectPlaybackDeviceChange absorbs exactly one change, resetting itself instead of
        /// overwriting DefaultPlaybackDevice.
        /// </summary>
        private void OnPlaybackDeviceChange(object sender, EventArgs e)
        {
            using (ScopeTrace t = TraceTopics.VoicemailPlayer.scope("PlaybackInfo.OnPlaybackDeviceChange"))
            {
                PlaybackDevice device = EnumConverter.ToPlaybackDevice((string)cmbPlaybackDevice.SelectedItem);
                TraceTopics.VoicemailPlayer.verbose("Setting ConfigurationManager.Settings.PlaybackDevice to {}", device);
                ConfigurationManager.Settings.PlaybackDevice = device;


                if (_expectPlaybackDeviceChange)
                {
                    TraceTopics.VoicemailPlayer.verbose("This device change was not a user selection.  Not setting DefaultPlaybackDevice.");
                    _expectPlaybackDeviceChange = false;
                }
                else
                {
                    TraceTopics.VoicemailPlayer.verbose("Setting DefaultPlaybackDevice to {}.", device);
                    ConfigurationManager.Settings.DefaultPlaybackDevice = ConfigurationManager.Settings.PlaybackDevice;
                }

            }
        }

        /// <summary>
        /// Keeps the control in step with the configuration. Only the "PlaybackDevice" setting is
        /// handled, matched by a case-sensitive string.Compare, and every other setting name is
        /// ignored.
        /// </summary>
        private void OnCurrentSettingChanged(object sender, ConfigurationSettingsEventArgs e)
        {

            if (string.Compare(e.SettingName, "PlaybackDevice") == 0)
            {
                using (ScopeTrace t = TraceTopics.VoicemailPlayer.scope("PlaybackInfo.OnCurrentSettingChanged"))
                {
                    try
                    {
                        // The new value is parsed case-insensitively. A value that is not a
                        // PlaybackDevice name throws, and the exception is logged and rethrown
                        // below.
                        PlaybackDevice device = (PlaybackDevice)Enum.Parse(typeof(PlaybackDevice), e.NewValue, true);
                        TraceTopics.VoicemailPlayer.note("device={}", device.ToString());
                        // The selection handler is detached while the combo is synced, so
                        // mirroring the setting does not write it back or overwrite
                        // DefaultPlaybackDevice. It is reattached right afterwards.
                        cmbPlaybackDevice.SelectedIndexChanged -= new EventHandler(OnPlaybackDeviceChange);
                        cmbPlaybackDevice.SelectedItem = EnumConverter.ToString(device);
                        cmbPlaybackDevice.SelectedIndexChanged += new EventHandler(OnPlaybackDeviceChange);

                        // Only the input matching the device is shown: the number box for
                        // RemoteTelephone, the station list for TelephoneHandset, and neither for
                        // PC speakers.
                        lblNumber.Visible = (device == PlaybackDevice.RemoteTelephone);
                        txtRemoteNumber.Visible = (device == PlaybackDevice.RemoteTelephone);
                        lblStation.Visible = (device == PlaybackDevice.TelephoneHandset);
                        cmbStationList.Visible = (device == PlaybackDevice.TelephoneHandset);

                        lblPCSpeakerError.Visible = (device == PlaybackDevice.PCSpeakers && !Registry.IsDirectX9OrHigher());

                        // The configured RemoteNumber is used only when the box is empty, so a
                        // number the user typed is kept.
                        if (txtRemoteNumber.Text.Length == 0)
                        {
                            txtRemoteNumber.Text = ConfigurationManager.Settings.RemoteNumber;
                        }
                    }
                    catch (Exception ex)
                    {
                        TraceTopics.VoicemailPlayer.exception(ex);
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Only Up and Down are acted on. Any other connection state leaves the device list as it
        /// is.
        /// </summary>
        private void Session_ConnectionStateChanged(object sender, ConnectionStateChangedEventArgs e)
        {
            if (e.State == PELMEDEX.IceLib.Connection.ConnectionState.Up)
            {
               AddServerOptions();
            }
            else if (e.State == PELMEDEX.IceLib.Connection.ConnectionState.Down)
            {
                RemoveServerOptions();
            }
        }

        private void OnUserStationsChanged(object sender, EventArgs e)
        {
            SetUserStations();
        }

        /// <summary>
        /// Rebuilds the station list from SessionManager.Instance.UserStations, keeps the earlier
        /// choice when it is still present, and then adds or removes the handset device to match
        /// whether any stations exist.
        /// </summary>
        private void SetUserStations()
        {
            using (ScopeTrace t = TraceTopics.VoicemailPlayer.scope("PlaybackInfo.OnCurrentSettingChanged"))
            {
                if (this.InvokeRequired)
                {
                    TraceTopics.VoicemailPlayer.note("InvokeRequired, invoking");
                    MethodInvoker mi = new MethodInvoker(this.SetUserStations);
                    BeginInvoke(mi);
                }
                else
                {
                    try
                    {
                        // The current station is captured before Items.Clear, because clearing the
                        // list also discards the selection.
                        string currentStation = string.Empty;
                        if (cmbStationList.Items.Count > 0)
                            currentStation = (string)cmbStationList.SelectedItem ?? string.Empty;

                        TraceTopics.VoicemailPlayer.note("currentStation={}", currentStation);

                        // clear and re-add list, making sure current is selected

                        cmbStationList.Items.Clear();

                        if (SessionManager.Instance.UserStations.Count > 0)
                        {
                            TraceTopics.VoicemailPlayer.note("Found {} stations, adding", SessionManager.Instance.UserStations.Count);
                            foreach (string station in SessionManager.Instance.UserStations)
                            {
                                cmbStationList.Items.Add(station);
                            }
                        }

                        // The earlier station is matched case-insensitively. If it is no longer
                        // listed, or there was no earlier selection, the first station is picked.
                        if (currentStation.Length > 0)
                        {
                            // attempt to find previous station selection
                            foreach (string station in cmbStationList.Items)
                            {
                                if (String.Compare(station, currentStation, true) == 0)
                                {
                                    cmbStationList.SelectedItem = station;
                                    break;
                                }
                            }
                        }
                        if (cmbStationList.SelectedItem == null)
                        {
                            if (cmbStationList.Items.Count > 0)
                                cmbStationList.SelectedIndex = 0;
                        }

                        // With no stations the handset entry is removed. If it was selected, the
                        // selection moves to index 0, or to index 1 when the handset itself sits
                        // at index 0. For example, with the list [PC, Remote, Handset] and Handset
                        // selected at index 2, the selection becomes index 0 and the flag keeps
                        // the default unchanged.
                        if (cmbStationList.Items.Count == 0)
                        {
                            int index = 0;
                            foreach (string s in cmbPlaybackDevice.Items)
                            {
                                if (String.Compare(s, EnumConverter.ToString(PlaybackDevice.TelephoneHandset), true) == 0)
                                {
                                    // remove the telephone handset option, since it's no longer valid as a playback device
                                    if (cmbPlaybackDevice.SelectedIndex == index)
                                    {
                                        // we are about to sub out selection if that device is removed
                                        // so set a flag to negate resetting the default playback device
                                        _expectPlaybackDeviceChange = true;
                                        if (index > 0)
                                            cmbPlaybackDevice.SelectedIndex = 0;
                                        else
                                            if (cmbPlaybackDevice.Items.Count > 1)
                                                cmbPlaybackDevice.SelectedIndex = 1;
                                    }
                                    cmbPlaybackDevice.Items.Remove(s);
                                    break;
                                }
                                index++;
                            }
                        }
                        else
                        {
                            // With stations present, AddServerOptions restores the handset entry
                            // if an earlier empty station list removed it.
                            AddServerOptions();
                        }
                    }
                    catch (Exception ex)
                    {
                        TraceTopics.VoicemailPlayer.exception(ex);
                    }
                }

            }
        }
        #endregion

        #region Members

        /// <summary>
        /// Set just before the control itself changes or removes the selected device, and cleared
        /// by the next OnPlaybackDeviceChange. This keeps forced switches out of
        /// DefaultPlaybackDevice.
        /// </summary>
        private bool _expectPlaybackDeviceChange = false;
        private System.Windows.Forms.ComboBox cmbPlaybackDevice;
        private System.Windows.Forms.Label playToLabel;
        #endregion

        private System.Windows.Forms.ComboBox cmbStationList;
        private System.Windows.Forms.TextBox txtRemoteNumber;
        private System.Windows.Forms.Label lblNumber;
        private System.Windows.Forms.Label lblStation;
        private System.Windows.Forms.Label lblPCSpeakerError;

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

    }
}
