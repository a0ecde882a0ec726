/*
 * Implements the softphone's main form, which lives only as a notification-area icon. On load it
 * keeps a single instance running, picks audio devices and SIP and RTP network adapters,
 * initializes the softphone engine, and then either creates a SIP station from saved configuration
 * or tries automatic provisioning. Audio device selection merges the devices the audio tuning
 * wizard reports with the choices saved in the current user's registry for the station id, falling
 * back to the first reported device. After startup the form reacts to call, line, USB,
 * network-adapter and power events: a suspend tears down calls and the station, and an adapter
 * becoming available recreates the station only while _StationHandle is IntPtr.Zero.
 */
using System;
using System.Net;
using System.Net.NetworkInformation;
using System.Text;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Security.Cryptography;
using System.Security.AccessControl;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using Microsoft.Win32;

using PELMEDEX.SIPSoftStation.Internal;
using PELMEDEX.SIPSoftStation.Provision;
using PELMEDEX.Interop.SoftphoneEngine;
using PELMEDEX.Interop.Windows;
using PELMEDEX.Interop.AudioTuningWizard;

namespace PELMEDEX.SIPSoftStation.Desktop
{
	public partial class SIPSoftstationClient : System.Windows.Forms.Form
	{
		#region Member Variables
		private object _activeCallsLock = new object();
		private System.Windows.Forms.NotifyIcon _NotifyIcon;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ContextMenuStrip _ContextMenu;
		private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem _ProvisionToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
		private System.Windows.Forms.ToolStripMenuItem _AudioTuningWizardToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem _HelpToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem4;
		private System.Windows.Forms.ToolStripMenuItem makeCallToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem _AboutToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem configureToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.Timer m_ReconfigureTimer;
		private PELMEDEX.SIPSoftStation.Provision.Provision _Provision;
		private SIPStationConfig _Config;
		private IDiscoveryService discoveryService;
		private string _StationId;
		private bool _IsProvisioned;
		/// <summary>
		/// Native handle of the engine station. IntPtr.Zero is treated as "no station created", and
		/// HandleNetworkAdapterAvailable recreates the station only in that state.
		/// </summary>
		private IntPtr _StationHandle;
		private SpeCallbacks _LineCallbacks;
		private SpeCallbacks _CallCallbacks;
		private SIPSoftStationImpl _SIPStationImpl;
		private uint _RegisterCookie;
		/// <summary>
		/// Maps a string id to each native call handle. It is allocated in OnLoad only after the
		/// Running Object Table registration and the station-id load.
		/// </summary>
		private Dictionary<string, IntPtr> _ActiveCalls;
		private int _dwActiveObject = -1;
		private IntPtr _ActiveLineHandle = IntPtr.Zero;
		/// <summary>
		/// Maps a name to each native line handle. It is created empty in OnLoad.
		/// </summary>
		private Dictionary<string, IntPtr> _Lines;
		private IntPtr _MessageBoxHook = IntPtr.Zero;
		/// <summary>
		/// The SIP and RTP adapters may be the same adapter. Their Descriptions then match, and the
		/// power-resume path waits on that adapter only once.
		/// </summary>
		private NetworkAdapterInfo _SIPAdapterInfo;
		private NetworkAdapterInfo _RTPAdapterInfo;
		private Collection<NetworkAdapterInfo> _AvailableNetworkAdapters;
		private int _LineIndex;
		private HelpProvider _HelpProvider;
		private string _ServerName;
		private string _IncomingCallId;
		private AudioDeviceSettings _SelectedMicrophone;
		private AudioDeviceSettings _SelectedSpeakers;
		private string _ConfigurationUrl;
		private ReadOnlyCollection<AudioDeviceSettings> _AvailableAudioInputDevices;
		private ReadOnlyCollection<AudioDeviceSettings> _AvailableAudioOutputDevices;
		private bool _ExistingCall;
		private DateTime _CallStartTime;
		private string _Language;
		private Certificates _Certificates;
		#endregion

		/// <summary>
		/// Index of the extended window style for GetWindowLong and SetWindowLong.
		/// </summary>
		private const int GWL_EXSTYLE = -20;
		/// <summary>
		/// Tool-window style bit. OnLoad ORs it into the extended style so the hidden form does not
		/// show as a taskbar button.
		/// </summary>
		private const int WS_EX_TOOLWINDOW = 0x80;

		/// <summary>
		/// Listens for USB plug-and-play changes. OnLoad subscribes to DeviceChanged and passes the
		/// listener the form's window handle.
		/// </summary>
		private DeviceListener<USBPlugAndPlayDeviceTraits> _USBDeviceListener =
			new DeviceListener<USBPlugAndPlayDeviceTraits>(new USBPlugAndPlayDeviceTraits());

		#region Properties
		public string Language
		{
			get { return _Language; }
			set { _Language = value; }
		}

		public string ServerName
		{
			get { return _ServerName; }
			set { _ServerName = value; }
		}

		public PELMEDEX.SIPSoftStation.Provision.Provision Provision
		{
			get { return _Provision; }
			set { _Provision = value; }
		}

		public bool IsProvisioned
		{
			get { return _IsProvisioned; }
			set { _IsProvisioned = value; }
		}

		public string StationId
		{
			get { return _StationId; }
			set { _StationId = value; }
		}

		public SIPStationConfig Config
		{
			get { return _Config; }
			set { _Config = value; }
		}

		public Certificates Certificates
		{
			get { return _Certificates; }
			set { _Certificates = value; }
		}
		#endregion

		/// <summary>
		/// Initializes a new Softphone instance.
		/// </summary>
		public SIPSoftstationClient(IDiscoveryService service)
		{
			// InitializeComponent must run first because it creates _ContextMenu, which the next
			// line uses.
			InitializeComponent();

			// Copies the form's right-to-left setting onto the tray menu, which is not hosted on
			// the form.
			_ContextMenu.RightToLeft = RightToLeft;
			// This static setting affects every ToolStrip in the process, not only this menu.
			ToolStripManager.VisualStylesEnabled = false;

			_AvailableNetworkAdapters = new Collection<NetworkAdapterInfo>();
			discoveryService = service;
		}

		private void CreateConfigurationDirectory()
		{
			// Builds the path from the roaming application-data folder, a directory separator and
			// SIPStationFoldername.
			StringBuilder sbDir = new StringBuilder();
			sbDir.Append(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData))
				.Append(Path.DirectorySeparatorChar)
				.Append(SIPStationFoldername);
			// Directory.CreateDirectory also creates any missing parent folders. The existence
			// check only skips the call when the folder is already there.
			if(!Directory.Exists(sbDir.ToString()))
			{
				Directory.CreateDirectory(sbDir.ToString());
			}
		}

		/// <summary>
		/// Resolves one saved device string to an AudioDeviceSettings by parsing it with the same
		/// GetDevicesFromStrings used for the wizard's device lists. If the parsed GUID is empty,
		/// it takes the GUID of the first available device whose friendly name matches ignoring
		/// case; otherwise the parsed name and GUID are used as they are. If no name matches, the
		/// GUID stays empty, and if the string parses to no device, both name and GUID are empty.
		/// </summary>
		private AudioDeviceSettings MatchDevice(string strDev, ReadOnlyCollection<AudioDeviceSettings> availableDevices)
		{
			using (TraceTopics.Application.scope())
			{
				TraceTopics.Application.verbose("Looking for a matching device for '{}'.", strDev);

				// Wrapping the string in a one-element array lets the list parser handle a single
				// entry.
				ReadOnlyCollection<AudioDeviceSettings> devices = AudioDeviceSettings.GetDevicesFromStrings(new string[] { strDev });

				string deviceGuid = String.Empty;
				string deviceName = String.Empty;
				// Bug ID: 35063 - Check for a valid device name
				
				if (devices.Count > 0 && String.Compare(devices[0].DeviceGuid, String.Empty, StringComparison.OrdinalIgnoreCase) == 0)
				{
					// Reached only when the parsed GUID is empty. The name is kept, and the loop
					// below looks up the GUID.
					deviceGuid = devices[0].DeviceGuid;
					deviceName = devices[0].DeviceFriendlyName;
					foreach (AudioDeviceSettings device in availableDevices)
					{
						// Compares friendly names case-insensitively, and the first match wins.
						if (String.Compare(device.DeviceFriendlyName, devices[0].DeviceFriendlyName, StringComparison.OrdinalIgnoreCase) == 0)
						{
							deviceGuid = device.DeviceGuid;
							break;
						}
					}
				}
				else if (devices.Count > 0)
				{
					// A parsed entry that already carries a GUID is used as is, without checking
					// it against availableDevices.
					deviceName = devices[0].DeviceFriendlyName;
					deviceGuid = devices[0].DeviceGuid;
				}
				
				TraceTopics.Application.verbose("Returning Device Name = '{}', Device GUID = '{}'.", deviceName, deviceGuid);
				
				// Always returns a new object, even when nothing matched, so callers never receive
				// null.
				return new AudioDeviceSettings(deviceName, deviceGuid);
			}
		}
		/// <summary>
		/// Reads the devices saved for this station from the current user's registry and matches
		/// each one against the devices the wizard reports. Both outputs start as
		/// default-constructed settings and stay that way when the key, the station subkey or a
		/// value is missing, or when an exception is thrown; exceptions are traced and swallowed.
		/// _StationId must be set before this is called.
		/// </summary>
		private void GetAudioDeviceSettings(out AudioDeviceSettings selectedInputDevice,
			out AudioDeviceSettings selectedOutputDevice)
		{
			selectedInputDevice = new AudioDeviceSettings();
			selectedOutputDevice = new AudioDeviceSettings();

			using(TraceTopics.Application.scope())
			{
				try
				{
					// Look in the registry for the Audio Device GUID.
					RegistryKey hive = Registry.CurrentUser;

					// Each buffer has room for 512 characters, and the same number is passed to
					// the wizard calls as the limit.
					StringBuilder sbInputDevices = new StringBuilder(512);
					StringBuilder sbOutputDevices = new StringBuilder(512);

					// Get the list of available audio devices.
					AudioTuningWizardDialog.GetAvailableAudioInputDevices(sbInputDevices, 512);
					AudioTuningWizardDialog.GetAvailableAudioOutputDevices(sbOutputDevices, 512);

					TraceTopics.Application.verbose("Available audio input devices - {}.", sbInputDevices.ToString());
					TraceTopics.Application.verbose("Available audio output devices - {}.", sbOutputDevices.ToString());

					// The wizard returns all devices of a kind as one string separated by '|'.
					string[] asInputDevices = sbInputDevices.ToString().Split(new char[] { '|' });
					string[] asOutputDevices = sbOutputDevices.ToString().Split(new char[] { '|' });

					ReadOnlyCollection<AudioDeviceSettings> inputDevices = AudioDeviceSettings.GetDevicesFromStrings(asInputDevices);
					ReadOnlyCollection<AudioDeviceSettings> outputDevices = AudioDeviceSettings.GetDevicesFromStrings(asOutputDevices);

					// Opened writable although this method only reads from it. The result is null
					// when the key does not exist.
					RegistryKey stationsKey = hive.OpenSubKey("Software\\Interactive Intelligence\\SIP Soft Phone", true);

					if (null != stationsKey)
					{
						TraceTopics.Application.verbose("Station Key: {}", stationsKey.ToString());

						// Each station's choices are stored under a subkey named after its station
						// id.
						RegistryKey stationDataKey = stationsKey.OpenSubKey(_StationId);

						if (null != stationDataKey)
						{
							string microphone = String.Empty;
							string speakers = String.Empty;
							// The casts expect string values. A value of another registry type
							// throws InvalidCastException, which the catch below handles.
							microphone = (string)stationDataKey.GetValue("Selected Audio Input Device");
							speakers = (string)stationDataKey.GetValue("Selected Audio Output Device");

							TraceTopics.Application.verbose("Microphone = {}, Speakers = {}.", microphone, speakers);

							// A missing or empty entry leaves the default-constructed settings in
							// place.
							if (microphone != null && microphone != String.Empty)
							{
								selectedInputDevice = MatchDevice(microphone, inputDevices);
							}

							if (speakers != null && speakers != String.Empty)
							{
								selectedOutputDevice = MatchDevice(speakers, outputDevices);
							}

							stationDataKey.Close();
						}

						stationsKey.Close();
					}
				}
				catch(Exception ex)
				{
					// Exceptions are traced, not rethrown. Callers get whatever the out values
					// held when the exception occurred.
					TraceTopics.Application.exception(ex);
				}
			}
		}

		/// <summary>
		/// Did the user press the HELP or F1 key.
		/// </summary>
		/// <param name="hevent"></param>
		protected override void OnHelpRequested(HelpEventArgs hevent)
 		{
			StringBuilder helpFileLocation;

			using (TraceTopics.Application.scope())
			{
				// If the help file cannot be found, no help is shown, but the event is still
				// marked handled so the default help handling does not run.
				if (ApplicationInternals.LocateHelpFile("SIPSoftPhone.chm", out helpFileLocation))
				{
					Help.ShowHelp(this, helpFileLocation.ToString(), HelpNavigator.TableOfContents);
				}
				hevent.Handled = true;
			}
		}

		/// <summary>
		/// Runs the startup sequence, and the order of its steps matters. The instance check runs
		/// before anything else. Registration in the Running Object Table and the station-id load
		/// both come before the named event is signalled. The station id must be loaded before the
		/// registry audio lookup, and the engine is initialized before the configuration is loaded
		/// and a station is created.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			OtherInstance otherInstance = new OtherInstance();
			RemoteObject.Pop += new EventHandler(RemoteObject_Pop);

			// Open the window of the running instance and close this one when the user
			// starts a second instance of the softphone desktop.
			if (otherInstance.InstanceRunning())
			{
				// A second launch brings the running instance forward and exits before base.OnLoad
				// and before any engine or station setup.
				otherInstance.PopOtherInstance();
				Application.Exit();
				return;
			}
			otherInstance.WatchForOtherInstances();
                
			base.OnLoad(e);

			// Keeps the form minimized, hidden and off the taskbar, so only the tray icon shows.
			WindowState				= FormWindowState.Minimized;
			ShowInTaskbar			= false;
			Visible					= false;

			_SIPStationImpl			= new SIPSoftStationImpl(this);

			// Stop the Softphone's window from appearing as a clickable task in the task bar.
			int dwExStyle = Win32.GetWindowLong(Handle.ToInt32(), GWL_EXSTYLE);
			dwExStyle |= WS_EX_TOOLWINDOW;
			Win32.SetWindowLong(Handle, GWL_EXSTYLE, dwExStyle);

			using (TraceTopics.Application.scope())
			{
				// Display the assemblies involved in the build of this executable.
				Module[] modules = Assembly.GetExecutingAssembly().GetModules();
				foreach (Module module in modules)
				{
					TraceTopics.Application.verbose("Assembly: {}.", module.FullyQualifiedName);
				}
				
				_HelpProvider = new HelpProvider();

				// Empty until LoadStationId fills it.
				_StationId		= string.Empty;
				_Lines			= new Dictionary<string,IntPtr>();
				_Config			= new SIPStationConfig();
				_Provision		= new PELMEDEX.SIPSoftStation.Provision.Provision();

				// Load Help, Audio Tuning Wizard, Make Call menu item icons.
				Stream helpMenuItemIconStream = Assembly.GetExecutingAssembly()
					.GetManifestResourceStream(@"PELMEDEX.SIPSoftStation.Desktop.help2.png");
				Stream audioTuningMenuItemIconStream = Assembly.GetExecutingAssembly()
					.GetManifestResourceStream(@"PELMEDEX.SIPSoftStation.Desktop.loudspeaker_preferences.png");
				Stream makeCallMenuItemIconStream = Assembly.GetExecutingAssembly()
					.GetManifestResourceStream(@"PELMEDEX.SIPSoftStation.Desktop.make_call.ico");

				// A missing resource gives a null stream, and the menu item then keeps no image.
				if (audioTuningMenuItemIconStream != null)
				{
					_AudioTuningWizardToolStripMenuItem.Image = Bitmap.FromStream(audioTuningMenuItemIconStream);
				}
				if (helpMenuItemIconStream != null)
				{
					_HelpToolStripMenuItem.Image = Bitmap.FromStream(helpMenuItemIconStream);
				}
				if (makeCallMenuItemIconStream != null)
				{
					makeCallToolStripMenuItem.Image = Bitmap.FromStream(makeCallMenuItemIconStream);
				}

				// Add icons to Configure and Provisioning menu items.
				Stream configureMenuItemIconStream = Assembly.GetExecutingAssembly()
					.GetManifestResourceStream(@"PELMEDEX.SIPSoftStation.Desktop.configuration.ico");

				if (configureMenuItemIconStream != null)
				{
					_ProvisionToolStripMenuItem.Image = Bitmap.FromStream(configureMenuItemIconStream);
				}

				Stream provisionMenuItemIconStream = Assembly.GetExecutingAssembly()
					.GetManifestResourceStream(@"PELMEDEX.SIPSoftStation.Desktop.propertiesORoptions.ico");

				if (provisionMenuItemIconStream != null)
				{
					configureToolStripMenuItem.Image = Bitmap.FromStream(provisionMenuItemIconStream);
				}

				// Set the text that is displayed on the icon in the Notification Area.
				ResourceManager rm = new ResourceManager(@"PELMEDEX.SIPSoftStation.Desktop.Strings",
					Assembly.GetExecutingAssembly());

				if (null != rm)
				{
					// The tray tooltip starts as the localized "disconnected" text.
					string strTooltipText = rm.GetString("strDisconnected");
					_NotifyIcon.Text = strTooltipText;
				}

				_LineCallbacks	= new SpeCallbacks();
				_CallCallbacks	= new SpeCallbacks();

				_Certificates = Certificates.Instance();

				EventWaitHandle connectionEvent = null;
				try
				{
					// Another process may have created this named event to wait for this one to
					// start. If the event does not exist or cannot be opened, startup continues
					// without signalling.
					connectionEvent = EventWaitHandle.OpenExisting(@"SoftPhoneClientConnection", EventWaitHandleRights.FullControl);
				}
				catch (WaitHandleCannotBeOpenedException)
				{
					TraceTopics.Application.verbose("No existing client connection event");
				}
				catch (UnauthorizedAccessException unauthorizedException)
				{
					TraceTopics.Application.warning("Unautorized access to event handle: {}", unauthorizedException.Message);
				}

				// Registration happens before the event is set, so a waiting process finds this
				// object in the Running Object Table once it is released.
				AddToRunningObjectTable();

				LoadStationId();

				if (null != connectionEvent)
				{
					TraceTopics.Application.verbose("Signaling that the process is up and registered in the Running Object Table.");
					// The event is set once, and its handle is then disposed because this process
					// does not use it again.
					connectionEvent.Set();
					connectionEvent.SafeWaitHandle.Dispose();
				}
				
				_ActiveCalls		= new Dictionary<string, IntPtr>();

				StringBuilder sbAudioInput		= new StringBuilder(512);
				StringBuilder sbAudioOutput		= new StringBuilder(512);

				AudioTuningWizardDialog.GetAvailableAudioInputDevices(sbAudioInput, 512);
				AudioTuningWizardDialog.GetAvailableAudioOutputDevices(sbAudioOutput, 512);

				TraceTopics.Application.verbose("Available audio input devices - {}.", sbAudioInput.ToString());
				TraceTopics.Application.verbose("Available audio output devices - {}.", sbAudioOutput.ToString());

				string[] asAudioInputDevices	= sbAudioInput.ToString().Split(new char[] { '|' });
				string[] asAudioOutputDevices	= sbAudioOutput.ToString().Split(new char[] { '|' });

				ReadOnlyCollection<AudioDeviceSettings> availableAudioInputDevices;
				ReadOnlyCollection<AudioDeviceSettings> availableAudioOutputDevices;

				availableAudioInputDevices = AudioDeviceSettings.GetDevicesFromStrings(asAudioInputDevices);
				availableAudioOutputDevices = AudioDeviceSettings.GetDevicesFromStrings(asAudioOutputDevices);

				// The first reported device of each kind becomes the provisional default. For a
				// provisioned station, the saved choice replaces it further down.
				if (null != availableAudioInputDevices && availableAudioInputDevices.Count > 0)
				{
					_SelectedMicrophone = availableAudioInputDevices[0];
					TraceTopics.Application.status("The default audio input device is {}.", availableAudioInputDevices[0].ToString());
				}
				else
				{
					TraceTopics.Application.warning("No audio input devices found!");
				}

				if (null != availableAudioOutputDevices && availableAudioOutputDevices.Count > 0)
				{
					_SelectedSpeakers = availableAudioOutputDevices[0];
					TraceTopics.Application.status("The default audio output device is {}.", availableAudioOutputDevices[0].ToString());
				}
				else
				{
					TraceTopics.Application.warning("No audio output devices found!");
				}

				// Stored as fields even when parsing returned no devices.
				_AvailableAudioInputDevices = availableAudioInputDevices;
				_AvailableAudioOutputDevices = availableAudioOutputDevices;

				NetworkChange.NetworkAvailabilityChanged += new NetworkAvailabilityChangedEventHandler(NetworkChange_NetworkAvailabilityChanged);
				// Adapters are loaded and assigned to SIP and RTP before the engine is initialized
				// and the station is created.
				LoadAvailableNetworkAdapters();
				AssignNetworkAdapters();
				
				SpeLibraryCallbacks libraryCallbacks = new SpeLibraryCallbacks();
				Collection<SpeProperty> initProps = new Collection<SpeProperty>();
				SpeErrorInfo error;
				libraryCallbacks.LibraryError = new LibraryErrorDelegate(OnSpeLibraryError);
				libraryCallbacks.LibraryNotify = new LibraryNotifyDelegate(OnSpeLibraryNotify);
				// No initialization properties are passed. Library errors and notifications come
				// back through the two delegates set above.
				SoftphoneEngine.spe_initialize(new ReadOnlyCollection<SpeProperty>(initProps), libraryCallbacks, IntPtr.Zero,
					out error);
				
				// An initialization failure is only traced, and startup continues.
				if(null != error)
				{
					TraceTopics.Application.error("Unable to initialize the Soft Phone Engine.\nError = {} [{}]", error.ErrorCode, error.ErrorMessage);
					error = null;
				}

				CreateConfigurationDirectory();

				LoadConfigurationFile();
						
				// A false result means the station is not provisioned. Auto-provisioning is tried
				// only when all three checks pass, and they are evaluated left to right, stopping
				// at the first that fails: a single NIC, auto discovery on the server, and a
				// configuration on the server.
				if (!LoadConfiguration())
				{
					TraceTopics.Application.status("Station is not provisioned, display a balloon tip to the user.");
					// Use the default station name.
					if (ComputerHasSingleNIC() &&
						ServerHasAutoDiscovery() &&
						ConfigurationExistsOnServer())
					{
						// Uses the computer name as the station id.
						StationId = GetComputerName();
						SetNetworkAdapters();
						if (CreateStation())
						{
							// The balloon reports the result of CreateStation. A failed check or a
							// failed creation shows the not-provisioned balloon instead.
							DisplayAutoProvisionedBalloon();
						}
						else
						{
							DisplayNotProvisionedBalloon();
						}
					}
					else
					{
						DisplayNotProvisionedBalloon();
					}
				}
				else
				{
					TraceTopics.Application.status("Station is provisioned, go ahead and connect to the SIP Engine.");

					// The saved registry choices replace the defaults picked above.
					GetAudioDeviceSettings(out _SelectedMicrophone, out _SelectedSpeakers);

					// Verify that the microphone exists.
					bool bDeviceExists = false;
					// The Count guard keeps index 0 valid in the fallback. With no devices at all,
					// the saved choice is kept without being checked.
					if (availableAudioInputDevices.Count > 0)
					{
						foreach (AudioDeviceSettings device in availableAudioInputDevices)
						{
							// Equality here is whatever the == operator on AudioDeviceSettings
							// defines.
							if (device == _SelectedMicrophone)
							{
								bDeviceExists = true;
								break;
							}
						}

						if (!bDeviceExists)
						{
							TraceTopics.Application.status("Could not find our microphone device {} in the list of audio devices, use the default {} instead.",
																_SelectedMicrophone.ToString(), availableAudioInputDevices[0].ToString());
							_SelectedMicrophone = availableAudioInputDevices[0];
						}
					}

					// Verify that the speakers exist
					bDeviceExists = false;
					if (availableAudioOutputDevices.Count > 0)
					{
						foreach (AudioDeviceSettings device in availableAudioOutputDevices)
						{
							if (device == _SelectedSpeakers)
							{
								bDeviceExists = true;
								break;
							}
						}

						if (!bDeviceExists)
						{
							TraceTopics.Application.status("Could not find our speaker device {} in the list of audio devices, use the default {} instead.",
																_SelectedSpeakers.ToString(), availableAudioOutputDevices[0].ToString());
							_SelectedSpeakers = availableAudioOutputDevices[0];
						}
					}

					// The return value is not checked on this path.
					CreateStation();
				}

				_IncomingCallId	= string.Empty;
			}

			// Call and line notifications are hooked up only after startup has tried to create the
			// station.
			CallHandler.Instance().CallNotify		+= new NotifyDelegate(HandleCallNotify);
			CallHandler.Instance().CallErrorNotify	+= new ErrorDelegate(HandleCallError);

			LineHandler.Instance().LineNotify		+= new NotifyDelegate(HandleLineNotify);
			LineHandler.Instance().LineError		+= new ErrorDelegate(HandleLineError);

			// Pick the notification area icon that matches the operating system version.
			OperatingSystem osInfo = Environment.OSVersion;
			Version v = osInfo.Version;
			// Major version 6 and later gets the newer icon, and earlier versions get the older
			// one.
			if(v.Major >= 6)
			{
				SetApplicationIcon(@"PELMEDEX.SIPSoftStation.Desktop.SoftPhone_Vista.ico");
			}
			else
			{
				SetApplicationIcon(@"PELMEDEX.SIPSoftStation.Desktop.SoftPhone_XP.ico");
			}

			// USB connectivity to headset
			_USBDeviceListener.DeviceChanged += new DeviceChanged(deviceListener_DeviceChanged);
			_USBDeviceListener.AssignHandle(Handle);

			// Monitor interfaces arriving/removals
			NetworkAdapterWatcher.Instance().NetworkAdapterArrival += new NetworkAdapterConnectedEventHandler(OnNetworkAdapterArrival);
			NetworkAdapterWatcher.Instance().NetworkAdapterRemoval += new NetworkAdapterDisconnectedEventHandler(OnNetworkAdapterRemoval);

			// Monitor interfaces being enabled or disabled.
			NetworkAdapterWatcher.Instance().NetworkAdapterDisconnected	+= new NetworkAdapterDisconnectedEventHandler(SIPSoftstationClient_NetworkAdapterDisconnected);
			NetworkAdapterWatcher.Instance().NetworkAdapterConnected += new NetworkAdapterConnectedEventHandler(SIPSoftstationClient_NetworkAdapterConnected);
			// The watcher receives the form's handle before StartWatching is called.
			NetworkAdapterWatcher.Instance().WindowHandle = this.Handle;
			NetworkAdapterWatcher.Instance().StartWatching();

			SystemEvents.PowerModeChanged += new PowerModeChangedEventHandler(SystemEvents_PowerModeChanged);			
		}

		/// <summary>
		/// If the machine is going to sleep or being disabled, disable our registration, the main station.
		/// If the machine is resuming from sleep, then check to see if our devices are back online (wireless).
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void SystemEvents_PowerModeChanged(object sender, PowerModeChangedEventArgs e)
		{
			using (TraceTopics.Application.scope())
			{
				// On suspend, all calls are disconnected before the station is destroyed.
				if (e.Mode == PowerModes.Suspend)
				{
					TraceTopics.Application.status("The system is about to be suspended so shut down SIP and audio connections.");

					DisconnectAllCalls();
					DestroyStation();
				}
				else if (e.Mode == PowerModes.Resume)
				{
					// Check to see if our network adapters are back online, we need to close our station and restart it with our new locations.
					if (_SIPAdapterInfo.Description.Equals(_RTPAdapterInfo.Description, StringComparison.OrdinalIgnoreCase))
					{
						// Only one adapter to check
						NetworkAdapterWatcher.Instance().WaitForAdapterEnabled(_SIPAdapterInfo.Description);
					}
					else
					{
						// When SIP and RTP use different adapters, both are waited for, RTP first.
						NetworkAdapterWatcher.Instance().WaitForAdapterEnabled(_RTPAdapterInfo.Description);
						NetworkAdapterWatcher.Instance().WaitForAdapterEnabled(_SIPAdapterInfo.Description);
					}
					
				}
				else
				{
					// Reached for power modes other than Suspend and Resume.
					TraceTopics.Application.status("The system is about to resume from a suspended state so restore the SIP and audio connections.");
				}
			}
		}

		/// <summary>
		/// Called with the description and IP address of an adapter that became available. It acts
		/// only when that adapter is the SIP or RTP adapter and no station exists. In that case it
		/// records the new IP address for each role the adapter fills, shows a localized balloon
		/// with a 10000 ms timeout, and recreates the station.
		/// </summary>
		private void HandleNetworkAdapterAvailable(string strAdapter, String strIPAddress)
		{
			using (TraceTopics.Application.scope())
			{
				TraceTopics.Application.status("The network adapter {} is now available.", strAdapter);
				TraceTopics.Application.verbose("The SIP Network adapter is '{}'.", _SIPAdapterInfo.Description);
				TraceTopics.Application.verbose("The RTP Network adapter is '{}'.", _RTPAdapterInfo.Description);

				// string.Compare without options is case-sensitive and culture-aware, unlike the
				// case-insensitive check in SystemEvents_PowerModeChanged.
				bool bSIP = string.Compare(_SIPAdapterInfo.Description, strAdapter) == 0;
				bool bRTP = string.Compare(_RTPAdapterInfo.Description, strAdapter) == 0;

				if (bSIP || bRTP)
				{
					// Only reconnect if our station is currently disconnected.
					if (_StationHandle == IntPtr.Zero)
					{
						TraceTopics.Application.always("Got back our network connection on {}, so recreate the station and lines.", strAdapter);
						// Use the registered SIP and RTP adapters.
						string strTitle = Localization.Instance().GetString(@"strNetworkAdapterTitle");
						string strBody = Localization.Instance().GetString(@"strNetworkAdapterAvailable");
						// Replaces %1 in the localized text with the adapter description.
						strBody = strBody.Replace(@"%1", strAdapter);
						// One adapter can fill both roles, so both updates may apply.
						if (bRTP)
						{
							_RTPAdapterInfo.IPAddress = strIPAddress;
						}
						if (bSIP)
						{
							_SIPAdapterInfo.IPAddress = strIPAddress;
						}

						_NotifyIcon.ShowBalloonTip(10000, strTitle, strBody, ToolTipIcon.Info);
						// Creates the station again using the updated adapter addresses.
						CreateStation();
					}
				}
			}
		}
	}
}
