using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.ObjectModel;		
using System.Threading;
using System.Diagnostics;
using PELMEDEX.Client.Common;
using PELMEDEX.Client.Common.UI;
using PELMEDEX.ThinClient.Common;
using PELMEDEX.Windows.Forms;

namespace PELMEDEX.ThinClient.Login
{
	/// <summary>
	/// Panel for choosing the station type. _cbStationType.SelectedIndex maps directly to
	/// EStationType, so item order and enum values must match.
	/// </summary>
	internal class StationSettings : UserControl
	{
		private System.Windows.Forms.CheckBox _chkPersistent;
		private System.Windows.Forms.Label _lbWorkstation;
		private System.Windows.Forms.TextBox _textWorkstation;
		private System.Windows.Forms.Label _lbNumber;
		private System.Windows.Forms.TextBox _textNumber;
		private System.Windows.Forms.ComboBox _cbStationType;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox _ComboSIPStations;
		private string _SIPPhoneHost;
		private Collection<String> _SIPSoftStationCollection;
		private System.Windows.Forms.Timer _Timer;
		private System.ComponentModel.IContainer components;
		private WaitLoader _WaitLoader;
		private System.Threading.ManualResetEvent _HandleCreatedEvent;
		
		private SIPSoftPhone _SIPSoftPhoneInstance;
		private SoftPhoneLauncher _SoftPhoneLauncher;
		
		public string SIPPhoneHost
		{
			get { return _SIPPhoneHost; }
		}
		
		#region constructor
		public StationSettings()
		{
			_SIPPhoneHost = String.Empty;
            
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			_HandleCreatedEvent = new ManualResetEvent( false );
			_WaitLoader.BackColor = Color.Transparent;
            
			//Disable the SIP Devices option if the PELMEDEX Softphone is not installed.
			if(!SoftPhoneLauncher.PELMEDEXSoftPhoneInstalled())
            {
                // remove the item from the combobox if the shared component is not install.
				ComponentResourceManager resources = new ComponentResourceManager(typeof(StationSettings));
                // The softphone item is the last one, so removing it keeps indices 0-3 aligned.
                // eSipStation (4) then has no item, and setting it throws
                // ArgumentOutOfRangeException, which UpdateStationType catches.
                _cbStationType.Items.Remove(resources.GetString("_cbStationType.Items4"));
            }

			_SIPSoftStationCollection = new Collection<String>();
			bool StationRegistered = false;
			
			//Looks for soft phones already running on the workstation
			try
			{
				// Looks for a softphone already running. The catch below treats
				// InvalidOperationException from this block as no soft station being available.
				_SIPSoftPhoneInstance = new SIPSoftPhone();

				if (_SIPSoftPhoneInstance != null)
				{
					try
					{
						String StationName = _SIPSoftPhoneInstance.StationName;
						
						//listen for station registration complete and soft stations quitting
						_SIPSoftPhoneInstance.StationRegistrationComplete += new EventHandler<StationRegistrationCompleteEventArgs>(_SoftStationEvents_StationRegistrationComplete);
						_SIPSoftPhoneInstance.SoftStationQuit += new EventHandler(_SoftStationEvents_SoftStationQuit);
						
						// A null or empty station name is not listed and leaves the placeholder in
						// place.
						if (StationName != null && StationName.Length > 0)
						{
							TraceTopics.ThinClient.verbose("The station name of the SIP Soft Stations is '{}'.", StationName);
							_SIPSoftStationCollection.Add(StationName);
							StationRegistered = true;
							EnableSIPStationsCombo();
						}
                    }
					catch (System.InvalidOperationException)
					{
						// This exception means that there are no soft stations available
						TraceTopics.ThinClient.note("{}", "The soft phone instance is null. Most likely the SIP soft phone is not installed or is not running.");
					}
				}
			}
			catch (System.Exception e)
			{
				TraceTopics.ThinClient.exception(e);
			}

			//no sip soft phones are running so the combo box needs to have a value in it and need to be disabled
			//the values of this combobox are set even in the scenario where a sip soft phone is not running so
			//that if one is launched while this instance is still open, the value will be able to be set when the soft
			//phone is loaded and registered to a station.
			if(!StationRegistered)
			{
				// DataSource must be null before Items is changed, because Windows Forms rejects
				// changes to Items on a bound combo.
				_ComboSIPStations.DataSource = null;
				_ComboSIPStations.Items.Add(Localization.LoadString("NO_SOFTPHONES_AVAILABLE"));
				_ComboSIPStations.SelectedIndex = 0;		
			}
		}
		#endregion


		/// <summary>
		/// Event handler for when a SIP soft phone is registered with ICServer.
		/// When this occurs, we want to add the station name of the soft phone to the combo box of available
		/// SIP soft phones.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="args"></param>
		private void _SoftStationEvents_StationRegistrationComplete(object sender, StationRegistrationCompleteEventArgs args)
		{
			using (TraceTopics.ThinClient.scope())
			{
				try
				{
					// Softphone events may arrive off the UI thread. The handler re-posts itself
					// and returns, so its body runs once, on the UI thread.
					if (this.InvokeRequired)
					{
						this.BeginInvoke(new EventHandler<StationRegistrationCompleteEventArgs>(_SoftStationEvents_StationRegistrationComplete), sender, args);
						return;
					}

					TraceTopics.ThinClient.verbose("The SIP Soft Phone has registered with station '{}'.", args.StationName);

					//Add the station name to the combo box containing all of the SIP soft stations
					_SIPSoftStationCollection.Add(args.StationName);
					LoadingAction(false);
					EnableSIPStationsCombo();
				}
				catch (System.Exception e)
				{
					TraceTopics.ThinClient.exception(e);
				}
			}
		}

		/// <summary>
		/// Event handler for when a SIP soft phone quits.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="args"></param>
		private void _SoftStationEvents_SoftStationQuit(object sender, EventArgs args)
		{
			using (TraceTopics.ThinClient.scope())
			{
				if (this.InvokeRequired)
				{
					this.BeginInvoke(new EventHandler(_SoftStationEvents_SoftStationQuit), sender, args);
					return;
				}
			
				TraceTopics.ThinClient.status("The SIP Soft Phone has exited.");
				DisplaySIPPhoneError();
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string Workstation
		{
			get 
			{
				// A local station reports the literal "localhost". The text box shows the session
				// computer name instead.
				if(_cbStationType.SelectedIndex == (int)EStationType.eLocalhost)
					return "localhost";
				
				if(_cbStationType.SelectedIndex == (int)EStationType.eSipStation)
				{
					// The placeholder entry is never returned as a station. SIP with no real
					// station yields an empty string.
					if (_ComboSIPStations.Items.Count > 0 && (String)_ComboSIPStations.SelectedItem != Localization.LoadString("NO_SOFTPHONES_AVAILABLE"))
					{
						return (_ComboSIPStations.SelectedItem as String);
					}
					
					return "";
				}
				
				return _textWorkstation.Text;
			}
			set 
			{ 
				// The text box is always updated. The SIP combo changes only when the name is
				// already a known soft station.
				_textWorkstation.Text = value;
				if( _SIPSoftStationCollection.Contains( value ) )
				{
					if(_ComboSIPStations != null)
					{
						if(_ComboSIPStations.Items.Count > 0)
						{
							_ComboSIPStations.SelectedItem = value;
						}
					}
				}
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool Persistent
		{
			get 
			{
				return _chkPersistent.Checked;
			}
			set 
			{ 
				_chkPersistent.Checked = value; 
			}
		}
		
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string PhoneNumber
		{
			get 
			{
				return _textNumber.Text;
			}
			
			set 
			{ 
				_textNumber.Text = value; 
			}
		}

		private bool _bSip = false;

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool SIPSoftphone
		{
			get
			{
				return _bSip;
			}

			set 
			{
				_bSip = value;
			}
		}

		private bool _bRemote = false;

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool RemoteStation
		{
			get
			{
				return _bRemote;
			}

			set 
			{
				_bRemote = value;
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
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StationSettings));
            this._chkPersistent = new System.Windows.Forms.CheckBox();
            this._lbWorkstation = new System.Windows.Forms.Label();
            this._textWorkstation = new System.Windows.Forms.TextBox();
            this._lbNumber = new System.Windows.Forms.Label();
            this._textNumber = new System.Windows.Forms.TextBox();
            this._cbStationType = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this._ComboSIPStations = new System.Windows.Forms.ComboBox();
            this._Timer = new System.Windows.Forms.Timer(this.components);
            this._WaitLoader = new PELMEDEX.Client.Common.UI.WaitLoader();
            this.SuspendLayout();
            // 
            // _chkPersistent
            // 
            resources.ApplyResources(this._chkPersistent, "_chkPersistent");
            this._chkPersistent.Name = "_chkPersistent";
            this._chkPersistent.CheckedChanged += new System.EventHandler(this.Control_Changed);
            // 
            // _lbWorkstation
            // 
            resources.ApplyResources(this._lbWorkstation, "_lbWorkstation");
            this._lbWorkstation.Name = "_lbWorkstation";
            // 
            // _textWorkstation
            // 
            resources.ApplyResources(this._textWorkstation, "_textWorkstation");
            this._textWorkstation.Name = "_textWorkstation";
            this._textWorkstation.TextChanged += new System.EventHandler(this.Control_Changed);
            // 
            // _lbNumber
            // 
            resources.ApplyResources(this._lbNumber, "_lbNumber");
            this._lbNumber.Name = "_lbNumber";
            // 
            // _textNumber
            // 
            resources.ApplyResources(this._textNumber, "_textNumber");
            this._textNumber.Name = "_textNumber";
            this._textNumber.TextChanged += new System.EventHandler(this.Control_Changed);
            // 
            // _cbStationType
            // 
            resources.ApplyResources(this._cbStationType, "_cbStationType");
            this._cbStationType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._cbStationType.DropDownWidth = 140;
            this._cbStationType.Items.AddRange(new object[] {
            resources.GetString("_cbStationType.Items"),
            resources.GetString("_cbStationType.Items1"),
            resources.GetString("_cbStationType.Items2"),
            resources.GetString("_cbStationType.Items3"),
            resources.GetString("_cbStationType.Items4")});
            this._cbStationType.Name = "_cbStationType";
            this._cbStationType.SelectedIndexChanged += new System.EventHandler(this.OnStationStyleChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // _ComboSIPStations
            // 
            resources.ApplyResources(this._ComboSIPStations, "_ComboSIPStations");
            this._ComboSIPStations.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._ComboSIPStations.DropDownWidth = 140;
            this._ComboSIPStations.FormattingEnabled = true;
            this._ComboSIPStations.Name = "_ComboSIPStations";
            this._ComboSIPStations.SelectedIndexChanged += new System.EventHandler(this._ComboSIPStations_SelectedIndexChanged);
            // 
            // _Timer
            // 
            this._Timer.Interval = 1000;
            this._Timer.Tick += new System.EventHandler(this._Timer_Tick);
            // 
            // _WaitLoader
            // 
            this._WaitLoader.AnimationInterval = 100;
            this._WaitLoader.CircleColor = System.Drawing.Color.Blue;
            resources.ApplyResources(this._WaitLoader, "_WaitLoader");
            this._WaitLoader.Name = "_WaitLoader";
            // 
            // StationSettings
            // 
            this.Controls.Add(this._WaitLoader);
            this.Controls.Add(this._cbStationType);
            this.Controls.Add(this.label1);
            this.Controls.Add(this._textNumber);
            this.Controls.Add(this._chkPersistent);
            this.Controls.Add(this._lbWorkstation);
            this.Controls.Add(this._lbNumber);
            this.Controls.Add(this._textWorkstation);
            this.Controls.Add(this._ComboSIPStations);
            this.Name = "StationSettings";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
		
		private void Control_Changed(object sender, System.EventArgs e)
		{
			EnableDisableControls();
			DataChangedEvent();
		}
		
		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated (e);
			// LaunchSIPSoftPhone waits on this event, because BeginInvoke needs a window handle.
			_HandleCreatedEvent.Set();
		}

	    protected override void OnHandleDestroyed(EventArgs e)
	    {
			using (TraceTopics.ThinClient.scope())
			{
				base.OnHandleDestroyed (e);

				// Softphone and launcher are released with the handle, since their handlers post
				// to it.
				if (_SIPSoftPhoneInstance != null)
				{
					_SIPSoftPhoneInstance.Dispose();
					_SIPSoftPhoneInstance = null;
				}
				
				if(_SoftPhoneLauncher != null)
				{
					// The handler is detached before Dispose so that no launch completion reaches
					// this control afterwards.
					_SoftPhoneLauncher.SoftPhoneLaunchComplete -= new EventHandler<SoftPhoneLaunchCompleteEventArgs>(_SoftPhoneLauncher_SoftPhoneLaunchComplete);
					_SoftPhoneLauncher.Dispose();
					_SoftPhoneLauncher = null;
				}
			}
	    }

		#region DataChanged event
		public event EventHandler DataChanged;
		
		private void DataChangedEvent()
		{
			if (DataChanged != null)
			{
				DataChanged(this, EventArgs.Empty);
			}
		}
		#endregion
		
		
		/// <summary>
        /// Instantiates a new SoftPhoneLauncher and launches the SIP SoftPhone.
        /// </summary>
        /// <param name="o">Required for a thread.</param>
		private void LaunchSIPSoftPhone(object o)
		{
			try
			{
				// Blocks this pool thread until OnHandleCreated has run.
				_HandleCreatedEvent.WaitOne();
				// Called from a pool thread, so LoadingAction marshals to the UI thread.
				LoadingAction(true);
				try
				{
					_SoftPhoneLauncher = new SoftPhoneLauncher();
					_SoftPhoneLauncher.SoftPhoneLaunchComplete += new EventHandler<SoftPhoneLaunchCompleteEventArgs>(_SoftPhoneLauncher_SoftPhoneLaunchComplete);
                    _SoftPhoneLauncher.LaunchSIPSoftPhone();
				}
				catch (Exception ex)
				{
                    TraceTopics.ThinClient.exception(ex);
                    BeginInvoke(new MethodInvoker(DisplaySIPPhoneError));
					LoadingAction(false);
				}
			}
			catch (Exception ex)
			{
				TraceTopics.ThinClient.exception(ex, "Error attempting to launch SIPSoftPhone");
				LoadingAction(false);
			}
		}

		/// <summary>
		/// Event handler for when the softphone launcher has finished trying to load
		/// the SIP soft phone. If the launch was successful, this class will try to register
		/// with the SIP soft phone.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void _SoftPhoneLauncher_SoftPhoneLaunchComplete(object sender, SoftPhoneLaunchCompleteEventArgs e)
		{
			using (TraceTopics.ThinClient.scope())
			{
				// Launch counts as successful only when StartupSucceeded is true and Error is
				// null.
				if (e.StartupSucceeded && e.Error == null)
				{
					TraceTopics.ThinClient.status("The SIP Soft Phone successfully launched.");
					// UI work in this handler goes through BeginInvoke or LoadingAction, which
					// marshal when called off the UI thread.
					_SIPSoftPhoneInstance = e.SoftPhone;
					if (_SIPSoftPhoneInstance != null)
					{
						//listen for station registration complete and soft stations quitting
						_SIPSoftPhoneInstance.StationRegistrationComplete += new EventHandler<StationRegistrationCompleteEventArgs>(_SoftStationEvents_StationRegistrationComplete);
						_SIPSoftPhoneInstance.SoftStationQuit += new EventHandler(_SoftStationEvents_SoftStationQuit);
					}
					else
					{
						this.BeginInvoke(new MethodInvoker(DisplaySIPPhoneError));
						LoadingAction(false);
					}
				}
				else
				{
					TraceTopics.ThinClient.error("The SIP Soft Phone failed to launch on time.");

					if (e.Error != null)
					{
						TraceTopics.ThinClient.exception(e.Error);
					}

					this.BeginInvoke(new MethodInvoker(DisplaySIPPhoneError));
					LoadingAction(false);
				}
			}
		}

		/// <summary>
		/// Enables the SIP Stations combo box ONLY if there are available SIP soft phones. Sets the DataSource for
		/// the combobox to the list of all SIP soft stations.
		/// </summary>
		private void EnableSIPStationsCombo()
		{
			// The combo is enabled only with two or more stations. A single station is shown but
			// cannot be changed.
			_ComboSIPStations.Enabled = _SIPSoftStationCollection.Count > 1;
			
			if (_SIPSoftStationCollection.Count > 0)
			{
				// Collection<String> raises no list-change notifications, so the combo does not
				// see later additions by itself.
				_ComboSIPStations.DataSource = _SIPSoftStationCollection;
			}
			else
			{
				_ComboSIPStations.DataSource = null;
			}
			
			// Callers run this only after adding a name, so index 0 exists.
			_ComboSIPStations.SelectedIndex = 0;
		}
		
		/// <summary>
		/// Displays an error message to tell the user that the SIP soft phone is not installed 
		/// or could not be loaded.
		/// </summary>
		private void DisplaySIPPhoneError()
		{
			String ErrorStatus = Localization.LoadString("SIPSOFTPHONE_LOAD_ERROR");
			String Caption = Localization.LoadString("MESSAGE_BOX_TITLE");
			LocalizedMessageBox.Show(this, ErrorStatus, Caption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
		}
		
		/// EnableDisableControls
		///
		/// <summary>
		/// Enables and disables the applicable controls based on the current point station style.
		/// </summary>
		private void EnableDisableControls()
		{
			// Skipped while BeginSetValues/EndSetValues is open, so loading values triggers no
			// clearing and no softphone launch.
			if (_bInitializingValues)
			{
				return;
			}

			bool controlsEnabled = true;
			bool numberEnabled = true;
			bool useLocalHostAsStation = false;
			
			// No selection (-1) matches no case. Controls then stay enabled and _bSip and _bRemote
			// keep their values.
			switch(_cbStationType.SelectedIndex)
			{
				case (int)EStationType.eLocalhost:
					useLocalHostAsStation = true;
					controlsEnabled = false;		// Disable station controls
					numberEnabled = false;
					_bSip = false;
					_bRemote = false;
					break;

				case (int)EStationType.eSipStation:
					controlsEnabled = true;			// Enable station controls
					numberEnabled = false;
					_bSip = true;
					_bRemote = false;
					break;
			
				case (int)EStationType.eWorkstation:
					controlsEnabled = true;			// Enable station controls
					numberEnabled = false;
					_bSip = false;
					_bRemote = false;
					break;

				case (int)EStationType.eRemoteWorkstation:
					controlsEnabled = true;			// Enable station controls
					numberEnabled = true;
					_bSip = false;
					_bRemote = true;
					break;

				case (int)EStationType.eRemoteDynamic:
					controlsEnabled = false;		// Disable station controls
					numberEnabled = true;
					_bSip = false;
					_bRemote = true;
					break;
			}
			
			_lbWorkstation.Enabled = controlsEnabled;
			_textWorkstation.Enabled = controlsEnabled;
			if (useLocalHostAsStation)
			{
				String Station = EnvironmentHelpers.SessionComputerName;
				
				_textWorkstation.Text = Station;
			}
			else if (!controlsEnabled)
			{
				// Dynamic remote has no workstation name, so any old text is cleared.
				_textWorkstation.Text = string.Empty;
			}
			
			_ComboSIPStations.Visible = _bSip;
			_textWorkstation.Visible = !_bSip;
			
			// If the lookup fails, this stays null. The code then tries to attach to a softphone
			// instead of launching one.
			Process[] _SIPSoftPhoneProcesses = null;
			
			try
			{
				_SIPSoftPhoneProcesses = Process.GetProcessesByName("SIPSoftPhone");
			}
			catch (Exception ex)
			{
				TraceTopics.ThinClient.warning("Error retrieving SIPSoftPhone processes: {}", ex.Message);
			}
			
			// Launches only when SIP is chosen, no station is known and no SIPSoftPhone process is
			// found. The launch runs on a pool thread so the UI does not wait.
			if (_SIPSoftStationCollection.Count == 0 && _bSip && (_SIPSoftPhoneProcesses != null && _SIPSoftPhoneProcesses.Length == 0))
			{
				ThreadPool.QueueUserWorkItem(LaunchSIPSoftPhone);
			}
			else if (_SIPSoftStationCollection.Count == 0 && _bSip)
			{
				try
				{
					_SIPSoftPhoneInstance = new SIPSoftPhone();
					
					if (_SIPSoftPhoneInstance != null)
					{
						//listen for soft stations quitting
						_SIPSoftPhoneInstance.SoftStationQuit += new EventHandler(_SoftStationEvents_SoftStationQuit);
						_SIPSoftPhoneInstance.StationRegistrationComplete += new EventHandler<StationRegistrationCompleteEventArgs>(_SoftStationEvents_StationRegistrationComplete);
						
						String StationName = _SIPSoftPhoneInstance.StationName;
						TraceTopics.ThinClient.verbose("The station name of the SIP Soft Stations is '{}'.", StationName);
						_SIPSoftStationCollection.Add(StationName);
						EnableSIPStationsCombo();
					}
				}
				catch (System.Exception e)
				{
					TraceTopics.ThinClient.exception(e);
				}
			}
			
			_ComboSIPStations.Enabled = _SIPSoftStationCollection.Count > 1;

			//if no running sip stations, set the default NO_SOFTPHONES_AVAILABLE string in the
			//combobox
			if( _SIPSoftStationCollection.Count == 0 &&
				_ComboSIPStations.Items.Count > 0 && 
				(String)_ComboSIPStations.SelectedItem != Localization.LoadString("NO_SOFTPHONES_AVAILABLE") &&
				_ComboSIPStations.DataSource != null )
			{
				_ComboSIPStations.DataSource = null;
				
				try
				{
					_ComboSIPStations.Items.Clear();
					_ComboSIPStations.Items.Add(Localization.LoadString("NO_SOFTPHONES_AVAILABLE"));
					_ComboSIPStations.SelectedIndex = 0;
				}
				catch (System.Exception e)
				{
					TraceTopics.ThinClient.status("Error clearing the SIP Stations combobox and resetting to {}. Error={}", Localization.LoadString("NO_SOFTPHONES_AVAILABLE"), e.Message);
				}
			}
			
			_lbNumber.Enabled = numberEnabled;
			_textNumber.Enabled = numberEnabled;
			
			// The Persistent checkbox follows the phone number's enabled state.
			_chkPersistent.Enabled = numberEnabled;
			if (!numberEnabled)
			{
				// The number is cleared whenever it is disabled, so station types without a number
				// carry no stale value.
				_textNumber.Text = string.Empty;
			}
		}

		#region Wrap setting initial values (to avoid loops)

		bool _bInitializingValues = false;

		/// <summary>
		/// Callers set Workstation, PhoneNumber, RemoteStation and SIPSoftphone between
		/// BeginSetValues and EndSetValues.
		/// </summary>
		public void BeginSetValues()
		{
			_bInitializingValues = true;
		}

		public void EndSetValues()
		{
			_bInitializingValues = false;
			
			// The station type is derived before the controls are refreshed, because
			// EnableDisableControls reads SelectedIndex.
			UpdateStationType();
			
			EnableDisableControls();
		}

		/// UpdateStationType
		///
		/// <summary>
		/// Updates the station type based on the current station values.
		/// </summary>
		private void UpdateStationType()
		{
			// I cant use the control changed flag because it calls EnableDisableControls
			// which is bad :-)

			bool oldInitValue = _bInitializingValues;
			// Setting SelectedIndex below fires OnStationStyleChanged. With the flag set,
			// EnableDisableControls returns early there. The previous value is restored
			// afterwards, so this also works inside an open Begin/End bracket.
			_bInitializingValues = true;

			// We need to make sure they pick the selected item correctly
			// Because the susers have the ability to set whatever they want. 
			// (This is mainly to prevent the workstation server from being able to have a local station)

			try
			{
				// If it is set to localhost then we HAVE to put them as a local work station.
				// Even if they have it set something else. BAD USERS :-( 
				if( String.Compare( _textWorkstation.Text, "localhost", true, System.Globalization.CultureInfo.InvariantCulture ) == 0 )
				{
					// The localhost check ignores case and overrides the remote and SIP flags. For
					// example, "LocalHost" with _bRemote true selects eLocalhost.
					_cbStationType.SelectedIndex = (int)EStationType.eLocalhost;
				}
				else 
				{
					if( _bRemote )
					{
						// Example: number "1234" with an empty workstation gives eRemoteDynamic.
						// Any workstation name gives eRemoteWorkstation.
						if( _textNumber.Text.Length > 0 && _textWorkstation.Text.Length == 0 )
						{
							_cbStationType.SelectedIndex = (int)EStationType.eRemoteDynamic;
						}
						else
						{
							_cbStationType.SelectedIndex = (int)EStationType.eRemoteWorkstation;
						}
					}
					else if( _bSip ) 
					{
						_cbStationType.SelectedIndex = (int)EStationType.eSipStation;
					}
					else
					{
						_cbStationType.SelectedIndex = (int)EStationType.eWorkstation;
					}
				}
			}
			catch( ArgumentOutOfRangeException e )
			{
				// Default to workstation
				TraceTopics.ThinClient.warning("Attempted to set selected station type to an invalid index, defaulting to Workstation: {}", e.Message);
				// Reached, for example, for eSipStation after the constructor removed the
				// softphone item.
				try
				{
					_cbStationType.SelectedIndex = (int)EStationType.eWorkstation;
				}
				catch( Exception ex ) { TraceTopics.ThinClient.warning("Error setting station type to default 'Workstation' - nothing more we can do: {}", ex.Message); }
			}

			_bInitializingValues = oldInitValue;
		}
		
		#endregion
		
		private void OnStationStyleChanged(object sender, System.EventArgs e)
		{			
			EnableDisableControls();
			DataChangedEvent();
		}
				
		/// <summary>
		/// Clears out the workstation and number if the station type selection is changed
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void _ComboSIPStations_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			EnableDisableControls();
			DataChangedEvent();
		}
		
		/// <summary>
		/// Toggles the soft phone loading indicator.
		/// </summary>
		/// <param name="showLoadingScreen">boolean value to show the indicator for or to hide it</param>
		private void LoadingAction(bool showLoadingScreen)
		{
			// Safe to call from any thread. Off the UI thread it re-posts itself with BeginInvoke,
			// which needs the handle.
			if (!InvokeRequired)
			{	
				_WaitLoader.Visible = showLoadingScreen;
				return;
			}
			else
			{ 
				LoadingActionDelegate LoadingDelegate = new LoadingActionDelegate(LoadingAction);
				Object[] args = new Object[1] { showLoadingScreen };
				this.BeginInvoke(LoadingDelegate, args);
			}
		}
		
		/// <summary>
		/// This timer makes sure that the loading of the sip soft phone has finished loading all of its sip stations
		/// before trying to set a value for the combo box.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void _Timer_Tick(System.Object sender, System.EventArgs e)
		{
			// Polls once per Interval (1000 ms). It stops for good once SIP is chosen and a
			// station is known, and binds the list at that point.
			_Timer.Enabled = false;
			
			if (_bSip && _SIPSoftStationCollection.Count > 0)
			{
				_ComboSIPStations.DataSource = _SIPSoftStationCollection;
				_Timer.Stop();
			}
			else
			{			
				_Timer.Enabled = true;
			}			
		}

		// Constants for station type set on the combobox
		private enum EStationType
		{
			eLocalhost = 0,
			eWorkstation = 1,
			eRemoteWorkstation = 2,
			eRemoteDynamic = 3,
			eSipStation = 4
		};
	}
	
	/// <summary>
	/// Used by LoadingAction to marshal itself to the UI thread.
	/// </summary>
	internal delegate void LoadingActionDelegate(bool showLoadingScreen);
}
