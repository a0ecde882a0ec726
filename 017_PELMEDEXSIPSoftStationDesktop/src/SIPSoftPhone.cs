/*
 * Supplies the tray-resident form of a SIP soft phone, together with the small types that pass
 * softphone engine events to it. Engine call and line callbacks reach the process-wide CallHandler
 * and LineHandler instances, which hand each notification or error to whatever delegates have
 * subscribed. Engine library errors are moved onto the UI thread and then ask the user whether to
 * exit or restart. Active calls are found per line by reading the engine's callIdList property;
 * both the in-call check and the disconnect-all routine rely on this, and the reconfigure timer
 * reloads configuration only once the check reports no call. Provisioning runs a wizard and writes
 * the chosen host, station and audio devices under a current-user registry key named after the
 * machine.
 */
using System;
using System.Collections.Generic ;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing ;
using System.Data;
using System.Diagnostics;
using System.Reflection ;
using System.Text;
using System.Runtime.InteropServices;
using System.Threading ;
using System.Windows.Forms ;


using Microsoft.Win32;


using PELMEDEX.Interop.AudioTuningWizard;
using PELMEDEX.Interop.SoftphoneEngine;
using PELMEDEX.Interop.Windows ;


using PELMEDEX.Client.Common;
using PELMEDEX.Client.Common.UI ;

// using PELMEDEX.Logging;  // binds nothing in the tree

using PELMEDEX.SIPSoftStation.Internal ;

using SIPMessageBox = PELMEDEX.SIPSoftStation.Provision.ProvisioningMessageBox ;
using PELMEDEX.SIPSoftStation.Provision;


namespace PELMEDEX.SIPSoftStation.Desktop
{
	/// 
	/// Defines all the handlers and helper methods used in the SIP Soft Phone.
	/// Defines at this time helpers to find and fire balloon tips, registries,
	/// call handlers and line handlers.
	/// 
	public class BalloonTipIncomingCallData
	{
		/// <summary>
		/// Engine handles for the incoming call and the line it arrived on, kept beside the caller
		/// id; the class only stores them and checks nothing.
		/// </summary>
		private IntPtr		_CallHandle ;
		private IntPtr		_LineHandle ;
		private string		_IncomingCallerId ;

		public BalloonTipIncomingCallData()
		{
		}
		public string				IncomingCallerId
		{
			get
			{
				return( _IncomingCallerId ) ;
			}
			set
			{
				_IncomingCallerId = value ;
			}
		}
		public IntPtr				CallHandle
		{
			get
			{
				return( _CallHandle ) ;
			}
			set
			{
				_CallHandle = value ;
			}
		}
		public IntPtr				LineHandle
		{
			get
			{
				return( _LineHandle ) ;
			}
			set
			{
				_LineHandle = value ;
			}
		}
	}

	public class CallHandler
	{
		/// <summary>
		/// Created by the first Instance call and returned by every later one; the protected
		/// constructor keeps outside code from making another instance except through a subclass.
		/// </summary>
		private		static	CallHandler	_ThisInstance ;
		/// <summary>
		/// Backing multicast delegates for the two events below; the explicit add and remove
		/// accessors combine into and remove from these fields, and HandleCall and HandleCallError
		/// invoke them.
		/// </summary>
		private				NotifyDelegate	m_Notify ;
		private				ErrorDelegate	m_ErrorNotify ;

		public event		NotifyDelegate CallNotify
		{
			add
			{
				m_Notify += value ;
			}
			remove
			{
				m_Notify -= value ;
			}
		}

		public event		ErrorDelegate CallErrorNotify
		{
			add
			{
				m_ErrorNotify += value ;
			}
			remove
			{
				m_ErrorNotify -= value ;
			}
		}

		protected CallHandler()
		{
		}

		static public CallHandler Instance()
		{
			if( _ThisInstance == null )
			{
				_ThisInstance = new CallHandler() ;
			}
			return( _ThisInstance ) ;
		}

		/// <summary>
		/// Passes one engine call event to every subscriber, in subscription order, on the calling
		/// thread. With no subscribers the event is dropped. An exception from one subscriber
		/// reaches the caller and skips the subscribers after it.
		/// </summary>
		public void HandleCall( IntPtr data, IntPtr callHandle, String strEvent, ReadOnlyCollection<SpeProperty> props )
		{
			if( m_Notify != null )
			{
				m_Notify( data, callHandle, strEvent, props ) ;
			}
		}
		/// <summary>
		/// Same fan-out for engine call errors; with nobody subscribed the error is discarded
		/// without logging.
		/// </summary>
		public void HandleCallError( IntPtr data, IntPtr callHandle, SpeErrorInfo errorInfo )
		{
			if( m_ErrorNotify != null )
			{
				m_ErrorNotify( data, callHandle, errorInfo ) ;
			}
		}
	}

	public class LineHandler
	{
		/// <summary>
		/// Shared instance created lazily by Instance, in the same way as CallHandler, but for
		/// line-level notifications and errors.
		/// </summary>
		private		static	LineHandler	_Instance ;
		private				NotifyDelegate	m_LineNotify ;
		private				ErrorDelegate	m_LineError ;

		public event		NotifyDelegate LineNotify
		{
			add
			{
				m_LineNotify += value ;
			}
			remove
			{
				m_LineNotify -= value ;
			}
		}

		public event		ErrorDelegate LineError
		{
			add
			{
				m_LineError += value ;
			}
			remove
			{
				m_LineError -= value ;
			}
		}
		protected LineHandler()
		{
		}
		static public LineHandler Instance()
		{
			if( _Instance == null )
			{
				_Instance = new LineHandler() ;
			}
			return( _Instance ) ;
		}
		/// <summary>
		/// Runs subscribers synchronously on whatever thread calls it; with no subscribers the line
		/// event is silently lost.
		/// </summary>
		public void HandleLine( IntPtr data, IntPtr lineHandle, String strEvent, ReadOnlyCollection<SpeProperty> props )
		{
			if( m_LineNotify != null )
			{
				m_LineNotify( data, lineHandle, strEvent, props ) ;
			}
		}
		public void HandleLineError( IntPtr userData, IntPtr lineHandle, SpeErrorInfo errorInfo )
		{
			if( m_LineError != null )
			{
				m_LineError( userData, lineHandle, errorInfo ) ;
			}
		}
	}

	public class SIPSoftPhoneRegistrationKey
	{
		private string				_ServerName ;
		private string				_StationName;
		/// <summary>
		/// Starts at 0; ProvisionNew also sets 0 but does not write this value to the registry.
		/// </summary>
		private int					_InUse ;
		
		/// <summary>
		/// Names start empty rather than null, so an unset key prints as "Server = ,Station = ".
		/// </summary>
		public SIPSoftPhoneRegistrationKey()
		{
			_InUse = 0 ;
			_StationName = String.Empty ;
			_ServerName = String.Empty ;
		}
		public string ServerName
		{
			get
			{
				return( this._ServerName );
			}
			set
			{
				this._ServerName	=	value;
			}
		}
		public string StationName
		{
			get
			{
				return( this._StationName );
			}
			set
			{
				this._StationName	=	value;
			}
		}
		public int InUse
		{
			get
			{
				return( _InUse ) ;
			}
			set
			{
				_InUse = value ;
			}
		}
		/// <summary>
		/// For server "host" and station "desk" this gives "Server = host,Station = desk", with no
		/// space after the comma.
		/// </summary>
		public override string ToString()
		{
			StringBuilder strBuilder = new StringBuilder();
			strBuilder.Append( "Server = " ).Append( _ServerName ).Append( "," ).Append( "Station = " ).Append( _StationName ) ;
			return strBuilder.ToString() ;
		}
		/// <summary>
		/// Two keys match when server and station names are equal ignoring case; InUse is not
		/// compared, and null or another type gives false.
		/// </summary>
		public override bool Equals(object obj)
		{
			SIPSoftPhoneRegistrationKey p = obj as SIPSoftPhoneRegistrationKey;
			if( p != null )
			{
				if( String.Compare( p.ServerName, this._ServerName, StringComparison.OrdinalIgnoreCase ) == 0 &&
					String.Compare( p.StationName, this._StationName, StringComparison.OrdinalIgnoreCase ) == 0)
				{
					return true ;
				}
			}
			return false;
		}
		public override int GetHashCode()
		{
			
			return base.GetHashCode ();
		}
	}

	/// 
	/// Defines the main application form for the SIP Soft Phone.  Contains main logic to control the 
	/// programs interactions with users and the configuration of the phone.
	/// 
	public partial class SIPSoftstationClient : System.Windows.Forms.Form
	{
		// Defines the name of the configuration file used by SIP softphone.
		static private readonly string	SIPStationConfigFileName = "SIPStationConfig.xml" ;
		static private readonly string	SIPStationFoldername = "SIP Soft Station" ;

		// Determines whether there is a call in progress.
		internal bool CallInProgress()
		{
			bool bRet = false;
			ReadOnlyCollection<SpeProperty> props;
			SpeErrorInfo errorInfo;

			// First, make sure the station is "open"
			if ( _StationHandle != IntPtr.Zero )
			{
				// Iterate through all lines
				foreach ( KeyValuePair<string, IntPtr> kvp in _Lines )
				{
					// Queries the engine per line with no filter properties; props is only read
					// after the error check.
					SoftphoneEngine.spe_get_active_calls( kvp.Value, null, out props, out errorInfo );
					if ( errorInfo != null )
					{
						TraceTopics.Call.error( "spe_get_active_calls failed. Error: ({}) {}", errorInfo.ErrorCode, errorInfo.ErrorMessage );
						// An engine error ends the whole check and reports false, so lines after
						// the failing one are never asked.
						return bRet;
					}

					// In each, iterate through the call data to determine if a call is over
					string strIdList = string.Empty;

					foreach ( SpeProperty prop in props )
					{
						// Only the first value of the first callIdList property counts; a property
						// with no values is passed over.
						if ( string.Compare( prop.Name, "callIdList", StringComparison.OrdinalIgnoreCase ) == 0 && prop.Values.Count > 0 )
						{
							strIdList = prop.Values[ 0 ];
							break;
						}
					}
					// If there is at least one call (which is identified by a non-empty call id list, then break out)
					if ( strIdList != string.Empty )
					{
						bRet = true;
						break;
					}
				}
			}
			return bRet;
		}

		/// <summary>
		/// Returns every callIdList value for one line, or an empty collection when the engine
		/// fails or reports no such property. Unlike CallInProgress it does not look at the station
		/// handle.
		/// </summary>
		private ReadOnlyCollection<string> GetActiveCalls( IntPtr line )
		{
			Collection<string> CallIdCollection = new Collection<string>();
			ReadOnlyCollection<SpeProperty> props;
			SpeErrorInfo errorInfo;

			// First, figure out how many calls there are on this line...
			using ( TraceTopics.Application.scope() )
			{
				SoftphoneEngine.spe_get_active_calls( line, null, out props, out errorInfo );
				if ( ( errorInfo == null ) )
				{
					foreach ( SpeProperty prop in props )
					{
						// Stops at the first matching property, so any later callIdList entries
						// are ignored.
						if ( string.Compare( prop.Name, "callIdList", StringComparison.OrdinalIgnoreCase ) == 0 && prop.Values.Count > 0 )
						{
							foreach( string str in prop.Values )
							{
								CallIdCollection.Add( str );
							}
							break;
						}
					}
				}
				else
				{
					TraceTopics.Call.error( "spe_get_active_calls failed. Error: ({}) {}", errorInfo.ErrorCode, errorInfo.ErrorMessage );
				}

				ReadOnlyCollection<string> ret = new ReadOnlyCollection<string>( CallIdCollection );
				return( ret ) ;
			}
		}
		/// <summary>
		/// Hangs up every active call on every line, one at a time. Any exception is logged, not
		/// rethrown, so callers cannot tell whether every call was dropped.
		/// </summary>
		private void DisconnectAllCalls()
		{
			using ( TraceTopics.Application.scope() )
			{
				try
				{
					if ( _StationHandle != IntPtr.Zero )
					{
						// Iterate through all lines
						foreach ( KeyValuePair<string, IntPtr> kvp in _Lines )
						{ 
							ReadOnlyCollection<string> CallIdCollection = GetActiveCalls( kvp.Value );

							foreach ( String str in CallIdCollection )
							{
								// Builds a one-entry property set, callId = this id, that the
								// engine uses to look up the call handle.
								Collection<SpeProperty> CallParams = new Collection<SpeProperty>();
								SpeProperty prop = new SpeProperty();
								ReadOnlyCollection<SpeProperty> Props = null;
								SpeErrorInfo errorInfo = null ;
								IntPtr callHandle ;

								// get call handle
								prop.Name = "callId";
								prop.Values = Array.AsReadOnly( new string[] { str } );
								CallParams.Add( prop );

								callHandle = SoftphoneEngine.spe_get_call( kvp.Value, new ReadOnlyCollection<SpeProperty>(CallParams), out Props, out errorInfo );

								if ( errorInfo != null )
								{
									TraceTopics.Call.error( "spe_get_call failed. Error: ({}) {}", errorInfo.ErrorCode, errorInfo.ErrorMessage );
									// A failed lookup abandons the remaining calls on this line
									// only; the outer loop still goes on to the next line.
									break;
								}

								// disconnect
								SoftphoneEngine.spe_control_call( callHandle, "disconnect", null, out Props, out errorInfo );
								// A failed disconnect is logged and the loop moves on to the next
								// call id.
								if ( errorInfo != null )
								{
									TraceTopics.Application.error( "spe_control_call error issuing a disconnect command: {}", errorInfo.ErrorMessage );
									errorInfo = null;
								}
							}
						}
					}
				}
				catch ( Exception ex )
				{
					TraceTopics.Application.exception( ex );
				}
			}
		}
		/// <summary>
		/// Returns the first property whose name matches ignoring case, or null when the set is
		/// null or has no match.
		/// </summary>
		private SpeProperty FindProperty( string propertyName, ReadOnlyCollection<SpeProperty> propertySet )
		{
			SpeProperty prop = null;

			if ( propertySet != null )
			{
				foreach ( SpeProperty p in propertySet )
				{
					if ( string.Compare( p.Name, propertyName, StringComparison.OrdinalIgnoreCase ) == 0 )
					{
						prop = p;
						break;
					}
				}
			}
			return prop;
		}

		static public string UrlToDialString( string strUrl )
		{
			int iAt;
			string strTmp = String.Empty;
			string strAddress = String.Empty;

			// get the portion after "sip:"
			iAt = strUrl.IndexOf( ':' );
			if ( iAt != -1 )
			{
				// Skip the first character, drag in the rest
				strTmp = strUrl.Substring( ++iAt );
				// Get rid of the server name portion
				iAt = strTmp.IndexOf( '@' );
				if ( iAt != -1 )
				{
					// Remove drops the '@' and everything after it.
					strTmp = strTmp.Remove( iAt );
				}
				strAddress = strTmp ;
			}
			else
			{
				strAddress = strUrl ;
			}
			return strAddress;
		}

		/// <summary>
		/// Logs the error, then shows a localized OK/Cancel box: Cancel exits the application and
		/// OK restarts it, so this method always ends the running instance.
		/// </summary>
		private void HandleSpeLibraryError( IntPtr userData, PELMEDEX.Interop.SoftphoneEngine.SpeErrorInfo errorInfo )
		{
			using ( TraceTopics.Application.scope() )
			{
				TraceTopics.Application.error( "Error from SPE library: {}", errorInfo.ErrorMessage ) ;
				string msg = Localization.Instance().GetString( "strLibraryError" );
				string strCaption = Localization.Instance().GetString( "strAppName" );

				// The hook, stored in _MessageBoxHook and bound to this thread, is installed
				// before the box is shown so OnPromptExitMessageBox is active while it is up.
				this._MessageBoxHook = Win32.SetWindowsHookEx( 5, OnPromptExitMessageBox, IntPtr.Zero, Win32.GetCurrentThreadId() );

				DialogResult dialogResult = PELMEDEX.Windows.Forms.LocalizedMessageBox.Show( this, msg, strCaption, MessageBoxButtons.OKCancel, MessageBoxIcon.Error );
				if ( dialogResult == DialogResult.Cancel )
				{
					System.Windows.Forms.Application.Exit();
				}
				else
				{
					TraceTopics.Application.always( "Restarting the SIP Soft Phone." );
					System.Windows.Forms.Application.Restart();
				}
			}
		}

		delegate void SpeLibraryErrorAction( IntPtr userData, SpeErrorInfo errorInfo );

		/// <summary>
		/// Engine errors may come in on a non-UI thread, and the form and message box may only be
		/// touched on the thread that created the form.
		/// </summary>
		private void OnSpeLibraryError( IntPtr userData, PELMEDEX.Interop.SoftphoneEngine.SpeErrorInfo errorInfo )
		{
			using ( TraceTopics.Application.scope() )
			{
				// if the calling thread is not the UI-thread, then dispatch the notification to the UI-thread.
				if ( this.InvokeRequired )
				{
					// The lambda wraps HandleSpeLibraryError so it fits the SpeLibraryErrorAction
					// signature that BeginInvoke needs.
					SpeLibraryErrorAction action = new SpeLibraryErrorAction( ( IntPtr x, PELMEDEX.Interop.SoftphoneEngine.SpeErrorInfo y ) => { HandleSpeLibraryError( x, y ); } );

					// BeginInvoke allows the calling thread to continue executing.  Use Invoke if
					// it is important to the calling code that the invocation occurs BEFORE the code continues
					// running (i.e., if it is important to the calling thread that the error be dispatched and
					// handled prior to the calling thread continuing execution).
					this.BeginInvoke( action, new object[] { userData, errorInfo } );
				}
				else
				{
					// otherwise, handle the notification directly
					HandleSpeLibraryError( userData, errorInfo );
				}
			}
		}

		/// <summary>
		/// General library notifications are only traced at verbose level; no state changes.
		/// </summary>
		private void OnSpeLibraryNotify( IntPtr userData, String evt, ReadOnlyCollection<SpeProperty> properties )
		{
			using ( TraceTopics.Application.scope() )
			{
				TraceTopics.Application.verbose( "SPE Library notification: {}.", evt ) ;
			}
		}

		/// <summary>
		/// Opens the provisioning wizard for this machine and, on OK, saves its results to the
		/// registry. Nothing is written if the wizard is cancelled or the parent soft phone key is
		/// missing.
		/// </summary>
		static public void ProvisionNew()
		{
			PELMEDEX.SIPSoftStation.Provision.ProvisioningWizardForm	form = new PELMEDEX.SIPSoftStation.Provision.ProvisioningWizardForm() ;

			// 256 is both the buffer capacity and the size passed by reference; the call's return
			// value is not checked, and the buffer contents become the computer name.
			uint dwSize = 256 ;
			StringBuilder strBuilder = new StringBuilder( (int)dwSize ) ;
			Win32.GetComputerNameEx( COMPUTER_NAME_FORMAT.ComputerNameDnsFullyQualified, strBuilder, ref dwSize ) ;
			string strComputerName = strBuilder.ToString() ;


			form.StartPosition = FormStartPosition.CenterScreen ;
			// The fully qualified DNS name identifies the phone in the wizard and also names the
			// registry subkey written below.
			form.SIPSoftPhoneId = strComputerName ;

			form.ProvisionData = new PELMEDEX.SIPSoftStation.Provision.Provision() ;

			Win32.SetForegroundWindow( form.Handle );
			System.IO.Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("PELMEDEX.SIPSoftStation.Desktop.configuration.ico");
			form.Icon = new Icon( stream ) ;

			if ( form.ShowDialog() == DialogResult.OK )
			{
				// Save the newly entered values
				RegistryKey l_LocalMachineKey = Registry.CurrentUser ;
				// Opened writable under the current-user hive; a null result means the key is
				// absent and the save is skipped.
				RegistryKey stationKey = l_LocalMachineKey.OpenSubKey( "Software\\Interactive Intelligence\\SIP Soft Phone", true ) ;

				if ( stationKey != null )
				{
					try
					{
						TraceTopics.Application.verbose( "Station Key: {}", stationKey.ToString() ) ;

						// CreateSubKey opens the subkey if it already exists, so provisioning
						// again overwrites the four values in place.
						RegistryKey key = stationKey.CreateSubKey( strComputerName ) ;
						if ( key != null )
						{
							SIPSoftPhoneRegistrationKey ssphReg = new SIPSoftPhoneRegistrationKey() ;

							ssphReg.StationName = form.ProvisionData.StationName ;
							// Needs at least one proxy in the wizard's data; the host stored is
							// the one GetHostName resolves from the first proxy's IP address.
							ssphReg.ServerName = GetHostName( form.ProvisionData.Proxies[ 0 ].IPAddress ) ;
							ssphReg.InUse = 0 ;

							key.SetValue( "Host", ssphReg.ServerName, RegistryValueKind.String ) ;
							key.SetValue( "Station", ssphReg.StationName, RegistryValueKind.String ) ;
							key.SetValue( "Selected Audio Input Device", form.SelectedMicrophoneDevice.ToString(), RegistryValueKind.String ) ;
							key.SetValue( "Selected Audio Output Device", form.SelectedSpeakersDevice.ToString(), RegistryValueKind.String ) ;

							key.Close() ;
						}
					}
					catch ( Exception e )
					{
						TraceTopics.Application.exception( e ) ;
					}
					finally
					{
						// The parent key is closed in finally, so it is released whether or not
						// writing the values threw.
						stationKey.Close() ;
					}
				}
			}
		}

		void WriteToApplicationEventLog( string strText, string strAppName, EventLogEntryType eventType )
		{
			EventLog eventLogger = new EventLog();
			// Registers strAppName as a source of the Application log the first time it is seen;
			// later calls reuse it.
			if ( !EventLog.SourceExists( strAppName ) )
			{
				EventLog.CreateEventSource( strAppName, "Application" );
			}
			eventLogger.Source = strAppName;
			eventLogger.WriteEntry( strText, eventType );
		}

		/// <summary>
		/// Reads the station name from _Provision, so _Provision must already be set.
		/// </summary>
		public string GetStationName()
		{
			return _Provision.StationName;
		}

		private void _AboutToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			IAboutImpl aboutImpl = new IAboutImpl() ;
			StringBuilder builder = new StringBuilder();

			aboutImpl.ProductName =
				"SIP Soft Phone" ;
			aboutImpl.Flags =	AboutDialogFlags.InteractionAttendant	|
				AboutDialogFlags.WindowsOS				|
				AboutDialogFlags.Comm						|
				AboutDialogFlags.ProcessorInfo			|
				AboutDialogFlags.MemInfo					|
				AboutDialogFlags.DiskInfo;

			aboutImpl.ProductVersion			= builder.ToString();

			Version assemblyVersion = new Version(System.Windows.Forms.Application.ProductVersion);
			builder.Append( string.Format( "{0:D1}", assemblyVersion.Major ) ).Append( "." )
				.Append( string.Format( "{0:D2}", assemblyVersion.MajorRevision ) ).Append( "." )
				.Append( string.Format( "{0:D2}", assemblyVersion.Minor ) ).Append( "." )
				.Append( string.Format( "{0:D3}", assemblyVersion.MinorRevision ) );
			aboutImpl.ProductVersion = builder.ToString();

			AboutDialog aboutDialog = new AboutDialog() ;
			aboutDialog.EICAboutImpl = aboutImpl ;
			aboutDialog.ShowDialog(this);
		}

		private void configureToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			DisplayOptionsDialog();
		}

		private void _ContextMenu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
		{
		}

		private void m_ReconfigureTimer_Tick( object sender, EventArgs e )
		{
			using ( TraceTopics.Application.scope() )
			{
				try
				{
					// Polls every timer tick (500 ms interval) and waits until no line reports a
					// call before reloading.
					if ( CallInProgress() == false )
					{
						// Stopping before the reload keeps a later tick from starting a second
						// reload while this one runs.
						m_ReconfigureTimer.Stop();
						ReloadConfiguration();
					}
				}
				catch ( Exception ex )
				{
					TraceTopics.Application.exception( ex );
					// After a failure the timer is stopped, so the same exception is not logged
					// again on every tick.
					m_ReconfigureTimer.Stop();
				}
			}
		}

		/// 
		/// Clean up any resources being used.
		/// 
		protected override void Dispose( bool disposing )
		{
			// The container and tray icon are released only on an explicit Dispose, not during
			// finalization.
			if ( disposing )
			{
				if ( components != null )
				{
					components.Dispose();
				}
				if ( _NotifyIcon != null ) _NotifyIcon.Dispose();  // Mono's NotifyIcon(IContainer) does not join components
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// 
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// 
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PELMEDEX.SIPSoftStation.Desktop.SIPSoftstationClient));
			this._NotifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
			this._ContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this._ProvisionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
			this.configureToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this._AudioTuningWizardToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.makeCallToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this._HelpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this._AboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
			this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_ReconfigureTimer = new System.Windows.Forms.Timer(this.components);
			this._ContextMenu.SuspendLayout();
			this.SuspendLayout();
			// 
			// _NotifyIcon
			// 
			this._NotifyIcon.ContextMenuStrip = this._ContextMenu;
			resources.ApplyResources(this._NotifyIcon, "_NotifyIcon");
			// 
			// _ContextMenu
			// 
			this._ContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._ProvisionToolStripMenuItem,
            this.toolStripMenuItem1,
            this.configureToolStripMenuItem,
            this._AudioTuningWizardToolStripMenuItem,
            this.toolStripSeparator1,
            this.makeCallToolStripMenuItem,
            this._HelpToolStripMenuItem,
            this._AboutToolStripMenuItem,
            this.toolStripMenuItem4,
            this.exitToolStripMenuItem});
			this._ContextMenu.Name = "_ContextMenu";
			resources.ApplyResources(this._ContextMenu, "_ContextMenu");
			this._ContextMenu.Opening += new System.ComponentModel.CancelEventHandler(this._ContextMenu_Opening);
			// 
			// _ProvisionToolStripMenuItem
			// 
			this._ProvisionToolStripMenuItem.Name = "_ProvisionToolStripMenuItem";
			resources.ApplyResources(this._ProvisionToolStripMenuItem, "_ProvisionToolStripMenuItem");
			this._ProvisionToolStripMenuItem.Click += new System.EventHandler(this._ProvisionToolStripMenuItem_Click);
			// 
			// toolStripMenuItem1
			// 
			this.toolStripMenuItem1.Name = "toolStripMenuItem1";
			resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
			// 
			// configureToolStripMenuItem
			// 
			this.configureToolStripMenuItem.Name = "configureToolStripMenuItem";
			resources.ApplyResources(this.configureToolStripMenuItem, "configureToolStripMenuItem");
			this.configureToolStripMenuItem.Click += new System.EventHandler(this.configureToolStripMenuItem_Click);
			// 
			// _AudioTuningWizardToolStripMenuItem
			// 
			this._AudioTuningWizardToolStripMenuItem.Name = "_AudioTuningWizardToolStripMenuItem";
			resources.ApplyResources(this._AudioTuningWizardToolStripMenuItem, "_AudioTuningWizardToolStripMenuItem");
			this._AudioTuningWizardToolStripMenuItem.Click += new System.EventHandler(this._AudioTuningWizardToolStripMenuItem_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
			// 
			// makeCallToolStripMenuItem
			// 
			resources.ApplyResources(this.makeCallToolStripMenuItem, "makeCallToolStripMenuItem");
			this.makeCallToolStripMenuItem.Name = "makeCallToolStripMenuItem";
			this.makeCallToolStripMenuItem.Click += new System.EventHandler(this.makeCallToolStripMenuItem_Click);
			// 
			// _HelpToolStripMenuItem
			// 
			this._HelpToolStripMenuItem.Name = "_HelpToolStripMenuItem";
			resources.ApplyResources(this._HelpToolStripMenuItem, "_HelpToolStripMenuItem");
			this._HelpToolStripMenuItem.Click += new System.EventHandler(this._HelpToolStripMenuItem_Click);
			// 
			// _AboutToolStripMenuItem
			// 
			this._AboutToolStripMenuItem.Name = "_AboutToolStripMenuItem";
			resources.ApplyResources(this._AboutToolStripMenuItem, "_AboutToolStripMenuItem");
			this._AboutToolStripMenuItem.Click += new System.EventHandler(this._AboutToolStripMenuItem_Click);
			// 
			// toolStripMenuItem4
			// 
			this.toolStripMenuItem4.Name = "toolStripMenuItem4";
			resources.ApplyResources(this.toolStripMenuItem4, "toolStripMenuItem4");
			// 
			// exitToolStripMenuItem
			// 
			this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
			resources.ApplyResources(this.exitToolStripMenuItem, "exitToolStripMenuItem");
			this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
			// 
			// m_ReconfigureTimer
			// 
			this.m_ReconfigureTimer.Interval = 500;
			this.m_ReconfigureTimer.Tick += new System.EventHandler(this.m_ReconfigureTimer_Tick);
			// 
			// SIPSoftstationClient
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SIPSoftstationClient";
			this.ShowInTaskbar = false;
			this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
			this._ContextMenu.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
