/*
 * Provides a user control that gathers login credentials together with host and station settings,
 * the latter two coming from the HostSettings and StationSettings child controls. Most public
 * properties read and write the child controls directly instead of keeping their own copies. Edits
 * to the text boxes, checkboxes or child controls run ValidateSettings and then raise
 * SettingsChanged, so a host form can read ValidSettings right away. Turning on Windows login
 * clears and disables the password fields and the save option. A username lock, set by the owner,
 * keeps the user ID box disabled.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PELMEDEX.ThinClient.Common;
using PELMEDEX.ThinClient.Resources;


namespace PELMEDEX.ThinClient.Login
{
	/// <summary>
	/// Summary description for Connection.
	/// </summary>
	public class Connection : System.Windows.Forms.UserControl
	{

		private System.Windows.Forms.CheckBox _chkUseWindowsLogin;
		private System.Windows.Forms.PictureBox _pbStationIcon;
		private System.Windows.Forms.CheckBox _chkSavePassword;
		private System.Windows.Forms.PictureBox _pbSepBottom;
		private System.Windows.Forms.PictureBox _pbSepTop;
		private System.Windows.Forms.PictureBox _pbHostIcon;
		private System.Windows.Forms.TextBox _textUserid;
		private System.Windows.Forms.Label _lbUserid;
		private System.Windows.Forms.Label _lbPassword;
		private System.Windows.Forms.PictureBox _pbIconConnection;
		private System.Windows.Forms.TextBox _textPassword;
		private System.Windows.Forms.LinkLabel connectionHelp;
        private PELMEDEX.ThinClient.Login.StationSettings _station;
        private PELMEDEX.ThinClient.Login.HostSettings _host;

		/// <summary>
		/// Once true, the user ID box stays disabled whichever way Windows login is toggled.
		/// </summary>
		bool _bLockUsername = false;
		/// <summary>
		/// Read only when Windows login is switched off, to decide whether the save-password
		/// checkbox is enabled again.
		/// </summary>
		bool _bDisableSavePassword = false;

        /// <summary>
        /// Stays false until the first control change runs ValidateSettings.
        /// </summary>
        bool _bValidSettings = false;

		// Help file name
		String helpFileName = String.Empty;
        
		private System.ComponentModel.Container components = null;

		public Connection()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
            // Replaces the designer image and border of the station icon at runtime.
            _pbStationIcon.Image = InteractionIcons.GetImage(eIntcType.eCall, eIntcState.eNormal, eIntcSize.e32);
            _pbStationIcon.BorderStyle = BorderStyle.None;

            // Prefills the host from the station's SIP phone host. A caller that assigns Host
            // afterwards overrides it.
            if (_station.SIPPhoneHost != String.Empty)
            {
                _host.Host = _station.SIPPhoneHost;
            }

		}
	
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Connection));
            this._chkUseWindowsLogin = new System.Windows.Forms.CheckBox();
            this._station = new PELMEDEX.ThinClient.Login.StationSettings();
            this._pbSepBottom = new System.Windows.Forms.PictureBox();
            this._pbSepTop = new System.Windows.Forms.PictureBox();
            this._chkSavePassword = new System.Windows.Forms.CheckBox();
            this._pbIconConnection = new System.Windows.Forms.PictureBox();
            this._host = new PELMEDEX.ThinClient.Login.HostSettings();
            this._textUserid = new System.Windows.Forms.TextBox();
            this._lbUserid = new System.Windows.Forms.Label();
            this._lbPassword = new System.Windows.Forms.Label();
            this._textPassword = new System.Windows.Forms.TextBox();
            this._pbHostIcon = new System.Windows.Forms.PictureBox();
            this._pbStationIcon = new System.Windows.Forms.PictureBox();
            this.connectionHelp = new System.Windows.Forms.LinkLabel();
            ((System.ComponentModel.ISupportInitialize)(this._pbSepBottom)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._pbSepTop)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._pbIconConnection)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._pbHostIcon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._pbStationIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // _chkUseWindowsLogin
            // 
            resources.ApplyResources(this._chkUseWindowsLogin, "_chkUseWindowsLogin");
            this._chkUseWindowsLogin.Name = "_chkUseWindowsLogin";
            this._chkUseWindowsLogin.TextChanged += new System.EventHandler(this.OnControlChanged);
            this._chkUseWindowsLogin.CheckedChanged += new System.EventHandler(this.OnWindowsAuthenticationChanged);
            // 
            // _station
            // 
            resources.ApplyResources(this._station, "_station");
            this._station.Name = "_station";
            this._station.DataChanged += new System.EventHandler(this.OnControlChanged);
            // 
            // _pbSepBottom
            // 
            resources.ApplyResources(this._pbSepBottom, "_pbSepBottom");
            this._pbSepBottom.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this._pbSepBottom.Name = "_pbSepBottom";
            this._pbSepBottom.TabStop = false;
            // 
            // _pbSepTop
            // 
            resources.ApplyResources(this._pbSepTop, "_pbSepTop");
            this._pbSepTop.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this._pbSepTop.Name = "_pbSepTop";
            this._pbSepTop.TabStop = false;
            // 
            // _chkSavePassword
            // 
            resources.ApplyResources(this._chkSavePassword, "_chkSavePassword");
            this._chkSavePassword.Name = "_chkSavePassword";
            this._chkSavePassword.CheckedChanged += new System.EventHandler(this.OnControlChanged);
            // 
            // _pbIconConnection
            // 
            resources.ApplyResources(this._pbIconConnection, "_pbIconConnection");
            this._pbIconConnection.Name = "_pbIconConnection";
            this._pbIconConnection.TabStop = false;
            // 
            // _host
            // 
            resources.ApplyResources(this._host, "_host");
            this._host.Name = "_host";
            this._host.DataChanged += new System.EventHandler(this.OnControlChanged);
            // 
            // _textUserid
            // 
            resources.ApplyResources(this._textUserid, "_textUserid");
            this._textUserid.Name = "_textUserid";
            this._textUserid.TextChanged += new System.EventHandler(this.OnControlChanged);
            // 
            // _lbUserid
            // 
            resources.ApplyResources(this._lbUserid, "_lbUserid");
            this._lbUserid.Name = "_lbUserid";
            // 
            // _lbPassword
            // 
            resources.ApplyResources(this._lbPassword, "_lbPassword");
            this._lbPassword.Name = "_lbPassword";
            // 
            // _textPassword
            // 
            resources.ApplyResources(this._textPassword, "_textPassword");
            this._textPassword.Name = "_textPassword";
            this._textPassword.TextChanged += new System.EventHandler(this.OnControlChanged);
            // 
            // _pbHostIcon
            // 
            resources.ApplyResources(this._pbHostIcon, "_pbHostIcon");
            this._pbHostIcon.Name = "_pbHostIcon";
            this._pbHostIcon.TabStop = false;
            // 
            // _pbStationIcon
            // 
            this._pbStationIcon.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this._pbStationIcon, "_pbStationIcon");
            this._pbStationIcon.Name = "_pbStationIcon";
            this._pbStationIcon.TabStop = false;
            // 
            // connectionHelp
            // 
            resources.ApplyResources(this.connectionHelp, "connectionHelp");
            this.connectionHelp.Name = "connectionHelp";
            this.connectionHelp.TabStop = true;
            this.connectionHelp.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.connectionHelp_LinkClicked);
            // 
            // Connection
            // 
            this.Controls.Add(this.connectionHelp);
            this.Controls.Add(this._pbStationIcon);
            this.Controls.Add(this._pbHostIcon);
            this.Controls.Add(this._lbPassword);
            this.Controls.Add(this._textPassword);
            this.Controls.Add(this._lbUserid);
            this.Controls.Add(this._textUserid);
            this.Controls.Add(this._host);
            this.Controls.Add(this._pbIconConnection);
            this.Controls.Add(this._chkUseWindowsLogin);
            this.Controls.Add(this._station);
            this.Controls.Add(this._pbSepBottom);
            this.Controls.Add(this._pbSepTop);
            this.Controls.Add(this._chkSavePassword);
            this.Name = "Connection";
            resources.ApplyResources(this, "$this");
            ((System.ComponentModel.ISupportInitialize)(this._pbSepBottom)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._pbSepTop)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._pbIconConnection)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._pbHostIcon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._pbStationIcon)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

		#region Properties
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool LockUsername
		{
			get { return _bLockUsername; }
			// True disables the user ID box at once. False only clears the flag; the box is
			// re-enabled later, when Windows login is unchecked.
			set { if(value == true) _textUserid.Enabled = false; _bLockUsername = value; }
		}

		public String HelpFileName
		{
			get { return helpFileName; }
			set { helpFileName = value; }
		}

		/// <summary>
		/// Hidden keeps the designer from serializing these runtime values into
		/// InitializeComponent.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool WindowsAuthentication
		{
			get { return _chkUseWindowsLogin.Checked; }
			set { _chkUseWindowsLogin.Checked = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public String Username
		{
			get { return _textUserid.Text; }
			set 
			{
				_textUserid.Text = value; 
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public String Password
		{
			get { return _textPassword.Text; }
			set { _textPassword.Text = value;}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool SavePassword
		{
			get { return _chkSavePassword.Checked; }
			set { _chkSavePassword.Checked = value;}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool DisableSavePassword
		{
			get { return _bDisableSavePassword; }
			set { _bDisableSavePassword = value;}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int Port
		{
			// Port and Host are stored in the HostSettings child, not in this control.
			get { return _host.Port; }
			set { _host.Port = value;}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public String Host
		{
			get { return _host.Host; }
			set { _host.Host = value;}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public String Workstation
		{
			// Workstation, Persistent, PhoneNumber, SIPSoftphone and RemoteStation live in the
			// StationSettings child.
			get { return _station.Workstation; }
			set { _station.Workstation = value;}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool Persistent
		{
			get { return _station.Persistent; }
			set { _station.Persistent = value;}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public String PhoneNumber
		{
			get { return _station.PhoneNumber; }
			set { _station.PhoneNumber = value;}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool SIPSoftphone
		{
			get { return _station.SIPSoftphone; }
			set { _station.SIPSoftphone = value;}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool RemoteStation
		{
			get { return _station.RemoteStation; }
			set { _station.RemoteStation = value;}
		}

		#endregion

		public void BeginSetValues()
		{
			// Only the station child gets the begin/end bracket; host and credential fields are
			// set directly.
			_station.BeginSetValues();
		}

		public void EndSetValues()
		{
			_station.EndSetValues();
		}

		/// <summary>
		/// Validate all the settings on this dialog.
		/// </summary>
		private void ValidateSettings()
		{
			// Requires a valid host plus a workstation or a phone number. For example, workstation
			// "" with phone "100" passes this part.
			_bValidSettings = _host.ValidSettings && (_station.Workstation.Length > 0 || _station.PhoneNumber.Length > 0);

			if (_chkUseWindowsLogin.Checked == false)
			{
				// Credentials are checked only without Windows login. User "a" with an empty
				// password makes the result false.
				_bValidSettings = _bValidSettings && (_textUserid.Text.Length > 0 && _textPassword.Text.Length > 0);
			}
		}

		/// <summary>
		/// Return whether or not the current settings are valid
		/// </summary>
		public bool ValidSettings
		{
			get { return _bValidSettings; }
		}

		#region SettingsChanged Event

		public event EventHandler SettingsChanged;
		
		
		private void InvokeSettingsChanged()
		{
			// An exception from a subscriber is traced and swallowed, so it never escapes the
			// control event that triggered the notification.
			try
			{
				if(SettingsChanged != null)
				{
					SettingsChanged(this, EventArgs.Empty);
				}
			}
			catch(Exception ex)
			{
				TraceTopics.ThinClient.exception(ex, "Connection.InvokeSettingsChanged");
			}
		}
		#endregion
		
		#region event handler's

		/// <summary>
		/// Called when any textbox or combobox changes
		/// Validate the user's settings and Invoke
		/// the change event.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnControlChanged(object sender, EventArgs e)
		{
			// Validation runs before the event so subscribers such as ConnectDialog.EnableOK read
			// the fresh value.
			ValidateSettings();
			InvokeSettingsChanged();
		}

		#region WindowsAuthenticationSettingChanged
		private void OnWindowsAuthenticationChanged(object sender, EventArgs e)
		{
			if(_chkUseWindowsLogin.Checked == true)
			{
				if(!_bLockUsername)
				{
					// Assigning these texts raises TextChanged, so OnControlChanged also fires in
					// the middle of this handler.
					_textUserid.Text = SystemInformation.UserName;
				}
				_textPassword.Text = string.Empty;
				// The chained assignment sets false on every listed property: it unchecks
				// save-password and disables the labels, boxes and checkbox.
				_chkSavePassword.Checked = _lbUserid.Enabled = _textUserid.Enabled = _lbPassword.Enabled = _textPassword.Enabled = _chkSavePassword.Enabled = false;
			}
			else
			{
				_lbUserid.Enabled = _lbPassword.Enabled = _textPassword.Enabled = true;
				// The save-password checkbox returns only when DisableSavePassword is false, and
				// the user ID box only when the username is not locked.
				_chkSavePassword.Enabled = !_bDisableSavePassword;

				if(_bLockUsername == false)
				{
					_textUserid.Enabled = true;
				}
				else
				{
					_textUserid.Enabled = false;
				}
			}
			// Revalidates after the enabled states settle, then raises the authentication event
			// before the general SettingsChanged.
			ValidateSettings();
			InvokeWindowsAuthenticationSettingChanged();
			InvokeSettingsChanged();
		}

		public event EventHandler WindowsAuthenticationSettingChanged;
		
		private void InvokeWindowsAuthenticationSettingChanged()
		{
			try
			{
				if(WindowsAuthenticationSettingChanged != null)
				{
					WindowsAuthenticationSettingChanged(this, EventArgs.Empty);
				}
			}
			catch(Exception ex)
			{
				TraceTopics.ThinClient.exception(ex, "Connection.WindowsAuthenticationSettinghanged");
			}
		}
		#endregion
		#endregion
		private void connectionHelp_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			// Uses the HelpFileName that ConnectDialog forwards, which may be empty.
			InteractionHelp.ShowHelp(this, HelpFileName, InteractionHelp.HelpIds.StartConfigEdConnection);
		}
	}
}
