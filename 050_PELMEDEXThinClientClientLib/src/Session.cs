using System;
using System.Net.Sockets;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Threading;

using PELMEDEX.IceLib.Connection;
using PELMEDEX.IceLib.Connection.Extensions;
using PELMEDEX.ThinBridge;
// using PELMEDEX.Common; (nothing of it is used)
// using PELMEDEX.ThinClient.ClientTypes; (nothing of it is used)

namespace PELMEDEX.ThinClient.ClientLib
{
	public partial class Session : 
		MarshalByRefObject, 
		ISessionSite, 
		IDisposable, 
		IErrorState,
		IConnection,
		IProfile,
		IUserSettings,
		IVoicePrompts,
		IQueue, 
		IInteractions, 
		IDirectories,
		IGeneralEvents,
		ILicense,
		IVoiceMessage,
		IServerParameters
	{
		static readonly string InteractionMonitorKey = "PELMEDEX.ClientLib.Session.InteractionMonitor";

		static readonly string[][] DisconnectRNA = new string[][]{
			new string[]{string.Empty, "0x95404002", string.Empty}
		};

		System.Threading.ManualResetEvent m_CommunicationFailure = new ManualResetEvent(false);
		PELMEDEX.IceLib.Connection.Session m_IceLibSession = null;
		ConnectionState m_ConnectionState = ConnectionState.Disconnected;
		PELMEDEX.IceLib.Connection.Extensions.ServerParameters m_ServerParameters = null;
		
		SessionConnection _server = null;
		
		// Current Profile. We maintain an extra copy of the profile so
		// that we can change the property without affecting this good copy.
		readonly HybridDictionary _profile = new HybridDictionary(true);
		HybridDictionary m_ProfileChanges = new HybridDictionary(true);
		HybridDictionary m_ProfileDeletes = new HybridDictionary(true);
		HybridDictionary m_ServerParameterCache = new HybridDictionary(true);
		
		// Cached UserSettings
		HybridDictionary m_CachedUserSettings = new HybridDictionary();
		
		// Cached AvailableDirectories
		HybridDictionary m_CachedAvailableDirectories = null;
		
		// Connection state monitoring
		ArrayList m_ConnectionCallbacks = new ArrayList();
		HybridDictionary m_AvailableDirectoriesCallbacks = new HybridDictionary();
		HybridDictionary m_UserSettingsCallbacks = new HybridDictionary();
		HybridDictionary m_InteractionWatchCallbacks = new HybridDictionary();
		DirectoryWatch m_DirectoryWatch = new DirectoryWatch();
		QueueWatch m_QueueWatch = new QueueWatch();

		Dictionary<string, OcsStatus> m_ICToOCSStatusMap = new Dictionary<string, OcsStatus>(StringComparer.InvariantCultureIgnoreCase);
		Dictionary<OcsStatus, string> m_OCSToICStatusMap = new Dictionary<OcsStatus, string>();
		
		WatchedInteractions m_WatchedInteractions = new WatchedInteractions();
		static readonly string NULL = null;
		static DummyUserSettingsCallback g_CauseAllUserSettingsToBeCached;
		static DateTime _defaultDateTime;
		
		// ICS Communication failure
		PELMEDEX.ThinBridge.Message m_CommunicationFailureMessage = null;
		
		object m_ProfileChanged;
		NewICServerEvent f;
		ProfileChangedEvent g;
		QueueLostRightsEvent h;
		AutoAnsweredInteractionDelegate i;
		BeforeActionEventHandler j;
		EventHandler<AfterActionEventArgs> k;
		CallMadeEventHandler l;
		ClientMemoEvent m;
		ClientMemoDeletedEvent n;
		VoicemailWaitingChangedEvent o;
		CallHistoryItemAddedEvent p;
		ScreenPopReceivedEvent q;
		VoicemailEvent r;
		VoicemailEvent s;
		VoicemailDeletedEvent t;
		MessagePlayResultEvent u;
		
		EventHandler<PELMEDEX.IceLib.Internal.MessageReceivedEventArgs> m_IceLibMessageReceived;
		
		private bool disposed = false;
		
		ArrayList _groupsStatsWatchers = new ArrayList();
		Hashtable _agentActivationWatchers = new Hashtable();
		Queue _memoQueue = new Queue();
		Hashtable _receivedVoicemails = new Hashtable();


		/// <summary>
		/// Returns null, to avoid a problem of .net remoting not returning our createed session object.
		/// </summary>
		/// <returns>null</returns>
		public override object InitializeLifetimeService()
		{
			// A null lease keeps this remoted object alive for the life of the application domain
			// instead of expiring.
			return null;
		}

		/// <summary>
		/// Returns the underlying ICE Lib session object.
		/// </summary>
		public object GetSession()
		{
			return this.m_IceLibSession;
		}

		/// <summary>
		/// Returns the id of the underlying ICE Lib session.
		/// </summary>
		public long GetSessionID()
		{
			return this.m_IceLibSession.SessionId;
		}

		/// <summary>
		/// Not supported for this session type.
		/// </summary>
		public PELMEDEX.ThinBridge.IBridgeClient GetBridgeClient()
		{
			throw new ClientLibException("GetBridgeClient() not supported for Session");
		}

		/// <summary>
		/// Reads the error list from a response.
		/// </summary>
		public bool CheckLastErrorList(PELMEDEX.ThinBridge.NotifierReader p_Reader)
		{
			return _server.m_Error.CheckLastErrorList(p_Reader);
		}

		/// <summary>
		/// Reads the error information from a response.
		/// </summary>
		public bool CheckLastError(PELMEDEX.ThinBridge.NotifierReader p_Reader)
		{
			return _server.m_Error.CheckLastError(p_Reader);
		}

		/// <summary>
		/// Reads the error code and text from a response.
		/// </summary>
		public bool ReadLastError(PELMEDEX.ThinBridge.NotifierReader p_Reader, out int p_LastError, out string p_LastErrorText, bool p_AlwaysReadErrorText)
		{
			return ErrorInformation.ReadLastError(p_Reader, out p_LastError, out p_LastErrorText, p_AlwaysReadErrorText);
		}

		/// <summary>
		/// Sets the last error code and text.
		/// </summary>
		public void SetLastError(int p_LastError, string p_LastErrorText)
		{
			_server.m_Error.SetLastError(p_LastError, p_LastErrorText);
		}

		/// <summary>
		/// Sets the last error from an exception.
		/// </summary>
		public void SetLastError(Exception p_Exception)
		{
			_server.m_Error.SetLastError(p_Exception);
		}

		/// <summary>
		/// The last error code.
		/// </summary>
		public int LastError
		{
			get
			{
				return GetLastError();
			}
		}

		/// <summary>
		/// The last error text.
		/// </summary>
		public string LastErrorText
		{
			get
			{
				return GetLastErrorText();
			}
		}

		/// <summary>
		/// Whether the underlying session reconnects automatically.
		/// </summary>
		public bool AutoReconnect
		{
			get
			{
				return this.m_IceLibSession.AutoReconnectEnabled;
			}

			set
			{
				this.m_IceLibSession.AutoReconnectEnabled = value;
			}
		}

		internal Session(PELMEDEX.IceLib.Connection.Session p_IceLibSession)
		{
			this.m_IceLibSession = p_IceLibSession;
			this._server = new SessionConnection(m_IceLibSession);

			m_ServerParameters = new PELMEDEX.IceLib.Connection.Extensions.ServerParameters(p_IceLibSession);

			// The handler delegate is created once and kept in a field so the same instance can
			// later be passed to DeregisterMessageHandler.
			m_IceLibMessageReceived = new EventHandler<PELMEDEX.IceLib.Internal.MessageReceivedEventArgs>(IceLib_MessageReceived);
			m_ServerParameters.ServerParametersChanged += new EventHandler<PELMEDEX.IceLib.Connection.Extensions.ServerParametersChangedEventArgs>(OnIceLibServerParametersChanged);

			// Deregistering first ensures the handler is never registered twice for a message
			// type, which would deliver each message twice.
			this.DeregisterDelegates();
			this.RegisterDelegates();
		}

		/// <summary>
		/// Returns the underlying ICE Lib session object.
		/// </summary>
		public PELMEDEX.IceLib.Connection.Session IceLibSession
		{
			get
			{
				return this.m_IceLibSession;
			}

			set
			{
				this.m_IceLibSession = value;
			}
		}

		/// <summary>
		/// Returns a TimeSpan object representing the clock skew of the current client PC.
		/// </summary>
		internal TimeSpan ClockSkew
		{
			get
			{
				return this.m_IceLibSession.ClockSkew;
			}
		}
 
		#region Backend impl. details

		~Session()
		{
			Dispose(false);
		}

		/// <summary>
		/// Call this to clean up the object.
		/// </summary>
		public void Dispose()
		{
			using(TraceTopics.ClientLibSession.scope("Dispose")) {

				Dispose(true);

				// Since we called easy dispose, no need to call the finalizer.
				GC.SuppressFinalize(this);
			}
		}

		protected virtual void Dispose(bool disposing)
		{
			// Only the explicit Dispose path deregisters handlers; the finalizer path skips it
			// because the IceLib session may already have been finalized.
			if(!this.disposed)
			{
				// If disposing equals true, release the message handlers.
				if(disposing)
				{

					using(TraceTopics.ClientLibSession.scope("Dispose")) {

						DeregisterDelegates();
					}
				}

				// Note disposing has been done.
				disposed = true;
			}
		}

		/// <summary>
		/// Hooks up our call backs
		/// </summary>
		private void RegisterDelegates()
		{
			using(TraceTopics.ClientLibSession.scope("RegisterDelegates")) {
				if(m_IceLibSession != null) {
					// Every message type registered here must also be deregistered in
					// DeregisterDelegates, or the session keeps receiving messages after disposal.
					m_IceLibSession.RegisterMessageHandler((long)Message.Type.Name_Values_Response, this.m_IceLibMessageReceived);
					m_IceLibSession.RegisterMessageHandler((long)Message.Type.Connection_Event, this.m_IceLibMessageReceived);
					m_IceLibSession.RegisterMessageHandler((long)Message.Type.Lost_Sequence, this.m_IceLibMessageReceived);
					m_IceLibSession.RegisterMessageHandler((long)Message.Type.Status_Notify_Event, this.m_IceLibMessageReceived);
					m_IceLibSession.RegisterMessageHandler((long)Message.Type.Table_List_Add, this.m_IceLibMessageReceived);
					m_IceLibSession.RegisterMessageHandler((long)Message.Type.Table_List_Edit, this.m_IceLibMessageReceived);
					m_IceLibSession.RegisterMessageHandler((long)Message.Type.Table_List_Clear, this.m_IceLibMessageReceived);
					m_IceLibSession.RegisterMessageHandler((long)Message.Type.Table_List_Reload, this.m_IceLibMessageReceived);
					m_IceLibSession.RegisterMessageHandler((long)Message.Type.Table_List_Delete, this.m_IceLibMessageReceived);
					m_IceLibSession.RegisterMessageHandler((long)Message.Type.Watch_Event_Created, this.m_IceLibMessageReceived);
					m_IceLibSession.RegisterMessageHandler((long)Message.Type.Watch_Event, this.m_IceLibMessageReceived);
					m_IceLibSession.RegisterMessageHandler((long)Message.Type.Watch_Status_Changed, this.m_IceLibMessageReceived);
					m_IceLibSession.RegisterMessageHandler((long)Message.Type.Watch_Queue_State, this.m_IceLibMessageReceived);
					m_IceLibSession.RegisterMessageHandler((long)Message.Type.Time_Change_Event, this.m_IceLibMessageReceived);
					m_IceLibSession.RegisterMessageHandler((long)Message.Type.Profile_Change_Event, this.m_IceLibMessageReceived);
					m_IceLibSession.RegisterMessageHandler((long)Message.Type.Applied_Classification_Event, this.m_IceLibMessageReceived);
					m_IceLibSession.RegisterMessageHandler((long)Message.Type.Queue_Statistic_Change_Event, this.m_IceLibMessageReceived);
					m_IceLibSession.RegisterMessageHandler((long)Message.Type.Agent_Queue_Statistic_Change_Event, this.m_IceLibMessageReceived);
					m_IceLibSession.RegisterMessageHandler((long)Message.Type.Keyexchange_AES_Encrypt_Event, this.m_IceLibMessageReceived);
					m_IceLibSession.RegisterMessageHandler((long)Message.Type.Queue_Last_Interaction, this.m_IceLibMessageReceived);
					m_IceLibSession.RegisterMessageHandler((long)Message.Type.Queue_Watch_Record_On_Queue, this.m_IceLibMessageReceived);					
					m_IceLibSession.RegisterMessageHandler((long)Message.Type.Queue_Lost_Rights, this.m_IceLibMessageReceived);
					m_IceLibSession.RegisterMessageHandler((long)Message.Type.Auto_Answered_Interaction_Event, this.m_IceLibMessageReceived);
					m_IceLibSession.RegisterMessageHandler((long)Message.Type.Before_Action_Occurs, this.m_IceLibMessageReceived);
					m_IceLibSession.RegisterMessageHandler((long)Message.Type.After_Action_Occurs, this.m_IceLibMessageReceived);
					m_IceLibSession.RegisterMessageHandler((long)Message.Type.Call_Made_Event, this.m_IceLibMessageReceived);
					m_IceLibSession.RegisterMessageHandler((long)Message.Type.Client_Memo_Event, this.m_IceLibMessageReceived);
					m_IceLibSession.RegisterMessageHandler((long)Message.Type.Client_Memo_Deleted, this.m_IceLibMessageReceived);
					m_IceLibSession.RegisterMessageHandler((long)Message.Type.Voicemail_Notifier_Event, this.m_IceLibMessageReceived);
					m_IceLibSession.RegisterMessageHandler((long)Message.Type.Call_History_Item_Added_Event, this.m_IceLibMessageReceived);
					m_IceLibSession.RegisterMessageHandler((long)Message.Type.Screen_Pop_Received_Event, this.m_IceLibMessageReceived);
					m_IceLibSession.RegisterMessageHandler((long)Message.Type.Voicemail_Progress_Finished, this.m_IceLibMessageReceived);
					m_IceLibSession.RegisterMessageHandler((long)Message.Type.Voicemail_Greeting_Finished, this.m_IceLibMessageReceived);
				}
			}
		}

		/// <summary>
		/// Unregister the callbacks
		/// </summary>
		private void DeregisterDelegates()
		{
			using(TraceTopics.ClientLibSession.scope("DeregisterDelegates")) {
				if(m_IceLibSession != null) {
					m_IceLibSession.DeregisterMessageHandler((long)Message.Type.Name_Values_Response, this.m_IceLibMessageReceived);
					m_IceLibSession.DeregisterMessageHandler((long)Message.Type.Connection_Event, this.m_IceLibMessageReceived);
					m_IceLibSession.DeregisterMessageHandler((long)Message.Type.Lost_Sequence, this.m_IceLibMessageReceived);
					m_IceLibSession.DeregisterMessageHandler((long)Message.Type.Status_Notify_Event, this.m_IceLibMessageReceived);
					m_IceLibSession.DeregisterMessageHandler((long)Message.Type.Table_List_Add, this.m_IceLibMessageReceived);
					m_IceLibSession.DeregisterMessageHandler((long)Message.Type.Table_List_Edit, this.m_IceLibMessageReceived);
					m_IceLibSession.DeregisterMessageHandler((long)Message.Type.Table_List_Clear, this.m_IceLibMessageReceived);
					m_IceLibSession.DeregisterMessageHandler((long)Message.Type.Table_List_Reload, this.m_IceLibMessageReceived);
					m_IceLibSession.DeregisterMessageHandler((long)Message.Type.Table_List_Delete, this.m_IceLibMessageReceived);
					m_IceLibSession.DeregisterMessageHandler((long)Message.Type.Watch_Event_Created, this.m_IceLibMessageReceived);
					m_IceLibSession.DeregisterMessageHandler((long)Message.Type.Watch_Event, this.m_IceLibMessageReceived);
					m_IceLibSession.DeregisterMessageHandler((long)Message.Type.Watch_Status_Changed, this.m_IceLibMessageReceived);
					m_IceLibSession.DeregisterMessageHandler((long)Message.Type.Watch_Queue_State, this.m_IceLibMessageReceived);
					m_IceLibSession.DeregisterMessageHandler((long)Message.Type.Time_Change_Event, this.m_IceLibMessageReceived);
					m_IceLibSession.DeregisterMessageHandler((long)Message.Type.Profile_Change_Event, this.m_IceLibMessageReceived);
					m_IceLibSession.DeregisterMessageHandler((long)Message.Type.Applied_Classification_Event, this.m_IceLibMessageReceived);
					m_IceLibSession.DeregisterMessageHandler((long)Message.Type.Queue_Statistic_Change_Event, this.m_IceLibMessageReceived);
					m_IceLibSession.DeregisterMessageHandler((long)Message.Type.Agent_Queue_Statistic_Change_Event, this.m_IceLibMessageReceived);
					m_IceLibSession.DeregisterMessageHandler((long)Message.Type.Keyexchange_AES_Encrypt_Event, this.m_IceLibMessageReceived);
					m_IceLibSession.DeregisterMessageHandler((long)Message.Type.Queue_Last_Interaction, this.m_IceLibMessageReceived);
					m_IceLibSession.DeregisterMessageHandler((long)Message.Type.Queue_Watch_Record_On_Queue, this.m_IceLibMessageReceived);					
					m_IceLibSession.DeregisterMessageHandler((long)Message.Type.Queue_Lost_Rights, this.m_IceLibMessageReceived);
					m_IceLibSession.DeregisterMessageHandler((long)Message.Type.Auto_Answered_Interaction_Event, this.m_IceLibMessageReceived);
					m_IceLibSession.DeregisterMessageHandler((long)Message.Type.Before_Action_Occurs, this.m_IceLibMessageReceived);
					m_IceLibSession.DeregisterMessageHandler((long)Message.Type.After_Action_Occurs, this.m_IceLibMessageReceived);
					m_IceLibSession.DeregisterMessageHandler((long)Message.Type.Call_Made_Event, this.m_IceLibMessageReceived);
					m_IceLibSession.DeregisterMessageHandler((long)Message.Type.Client_Memo_Event, this.m_IceLibMessageReceived);
					m_IceLibSession.DeregisterMessageHandler((long)Message.Type.Client_Memo_Deleted, this.m_IceLibMessageReceived);
					m_IceLibSession.DeregisterMessageHandler((long)Message.Type.Voicemail_Notifier_Event, this.m_IceLibMessageReceived);
					m_IceLibSession.DeregisterMessageHandler((long)Message.Type.Call_History_Item_Added_Event, this.m_IceLibMessageReceived);
					m_IceLibSession.DeregisterMessageHandler((long)Message.Type.Screen_Pop_Received_Event, this.m_IceLibMessageReceived);
					m_IceLibSession.DeregisterMessageHandler((long)Message.Type.Voicemail_Progress_Finished, this.m_IceLibMessageReceived);
					m_IceLibSession.DeregisterMessageHandler((long)Message.Type.Voicemail_Greeting_Finished, this.m_IceLibMessageReceived);
				}
			}
		}
		#endregion

		/// <summary>
		/// This method is for reconnecting watches after a reconnect.
		/// </summary>
		public void OnReconnect()
		{
			// Refresh the contents for any open queue watchers.
			this.m_QueueWatch.NotifyCurrentContents(this);
		}

		private void ReadNamesValues(PELMEDEX.ThinBridge.NotifierReader p_Reader, out string[] p_Names, out string[][] p_Values)
		{
			using(TraceTopics.ClientLibSession.scope("ReadNamesValues")) {

				// A zero or negative count yields null arrays rather than empty ones; callers must
				// check for null.
				int iLen = p_Reader.ReadInt32();
				
				if(iLen > 0) {

					p_Names = new string[iLen];
					p_Values = new string[iLen][];

					for(int iName = 0; iName < iLen; iName++)
					{

						p_Names[iName] = p_Reader.ReadString();
						// Each name is followed by its own array of values, so p_Values[i] holds
						// all values for p_Names[i].
						p_Values[iName] = p_Reader.ReadStrings();
					}
				} else {

					p_Names = null;
					p_Values = null;
				}
			}
		}

		//******************************* ClientLib implementation *********************
		#region ClientLib implementation
		#region ISession (Listed by priority 1 to 4)

		//****** Priority 1 methods ***********

		/// <summary>
		/// Write current system information to trace.
		/// </summary>
		public void TraceSystemInfo() {
			PELMEDEX.IceLib.Internal.SystemInfo.TraceAllInfo();
		}

		/// <summary>
		/// Get last error information corresponding to the failed function.
		/// </summary>
		/// <returns>A string holding the error message</returns>
		public string GetLastErrorText() {
			return _server.m_Error.m_LastErrorText;
		}

		/// <summary>
		/// Get last error information corresponding to the failed function.
		/// </summary>
		/// <returns>An int holding the last error code</returns>
		public int GetLastError() {
			return _server.m_Error.m_LastError;
		}

		/// <summary>
		/// This value is set true when we have first connected to the internal cache.
		/// This value is set to false when we have detected the connection is down.
		/// </summary>
		public ConnectionState ConnectionState
		{
			get
			{
				return this.m_ConnectionState;
			}

			set
			{
				this.m_ConnectionState = value;
			}
		}

		/// <summary>
		/// Add and remove Connection queue callback. The callback handle the client to
		/// client with internal.
		/// </summary>
		/// <param name="p_Callback">IConnectionCallback of the class implemented by the client.</param>
		/// <param name="p_On">true to add callback, false to remove the callback.</param>
		/// <returns>true if succeed otherwise false.</returns>
		public bool WatchConnectionState(IConnectionCallback p_Callback, bool p_On)
		{
			using(TraceTopics.ClientLibSession.scope("WatchConnectionState")) {

				// A null callback is rejected with false; every other call returns true, even when
				// removing a callback that was never added.
				if(p_Callback == null)
					return false;
				
				lock(this.m_ConnectionCallbacks)
				{
					if(p_On == true)
					{

						TraceTopics.ClientLibSession.verbose("WatchConnectionState: Adding {}", p_Callback.GetHashCode());  
						// The same callback may be added more than once; Remove takes out only one
						// occurrence per call.
						this.m_ConnectionCallbacks.Add(p_Callback);
					} else { 
						TraceTopics.ClientLibSession.verbose("WatchConnectionState: Removing {}", p_Callback.GetHashCode());  
						this.m_ConnectionCallbacks.Remove(p_Callback);
					}
				}
			}

			return true;
		}

		/// <summary>
		/// Check if the connection is active
		/// </summary>
		/// <returns>bool true if the connection is still up, otherwise false</returns>
		public bool IsConnectionUp()
		{
			// A missing IceLib session is reported as down rather than throwing.
			return (this.m_IceLibSession==null? false : (m_IceLibSession.ConnectionState == PELMEDEX.IceLib.Connection.ConnectionState.Up));
		}

		//******* End Priority 1 methods *********

		//******* Priority 2 methods *************
#pragma warning disable 0108

		/// <summary>
		/// The session is reconnected, defunct
		/// </summary>
		public bool Reconnect(IAuthParameters p_AuthParameters, PELMEDEX.ThinBridge.IBridgeClient p_BridgeClient)
		{
			throw new ClientLibException("Reconnect is no longer available");
		}

#pragma warning restore 0108

		/// <summary>
		/// Disconnect the current session from ICS
		/// </summary>
		public bool Disconnect()
		{
			using(TraceTopics.ClientLibSession.scope("Disconnect")) {
				return Disconnect(false);
			}
		}

		private bool Disconnect(bool p_DuringDispose) {
			using(TraceTopics.ClientLibSession.scope(I3Trace.TraceLevel_Status, "Disconnect: DuringDispose={}", p_DuringDispose)) {

				bool bDisconnected = false;
				try {
					// CheckSession throwing means there is no usable session; the method then
					// reports false without touching the last error.
					this.m_IceLibSession.CheckSession();
				}
				catch(Exception) {
					return bDisconnected;
				}

				// Check if we are connected
				if(this.IsConnectionUp()==true) {

					// Listeners are told the session is closing before the disconnect is
					// attempted, so they are notified even if Disconnect then throws.
					SessionFactory.NotifySessionClosing(this);
					try {
						this.m_IceLibSession.Disconnect();
						bDisconnected = true;
					}
					catch(Exception ex) {
						// A failed disconnect is recorded as the last error and reported as false
						// rather than thrown.
						SetLastError(ex);
					}
				}
				else {
					bDisconnected = false;
				}

				return bDisconnected;
			}
		}

		/// <summary>
		/// Change the current session parameters when already connected
		/// </summary>
		/// <param name="p_SessionParameters">The session parameters to change the connection</param>
		/// <returns>bool true if the function succeded otherwise false</returns>
		public bool ChangeSession(SessionParameters p_SessionParameters)
		{
			using(TraceTopics.ClientLibSession.scope("ChangeSession")) {
				TraceTopics.ClientLibSession.warning("ChangeSession called, but is not implemented.");
				
				// The error is written directly so callers see -1 and the message text through
				// GetLastError and GetLastErrorText.
				_server.m_Error.m_LastError = -1;
				_server.m_Error.m_LastErrorText = "Not Implemented";
				
				return false;
			}
		}

		/// <summary>
		/// Change the current session station information
		/// </summary> 
		/// <param name="p_StationSettings">The new station settings to attempt.</param>
		/// <returns>true if the function succeded otherwise false</returns>
		public bool ChangeStation(PELMEDEX.IceLib.Connection.StationSettings p_StationSettings)
		{

			if(p_StationSettings == null)
				throw new System.ArgumentNullException("p_StationSettings");

			try {
				
				// A failure to change the station is traced and recorded as the last error;
				// listeners are not notified and the method returns false.
				m_IceLibSession.ChangeStation(p_StationSettings);
			}
			catch(Exception ex) {
				TraceTopics.ClientLibSession.exception(ex, "ChangeStation: Error changing station to [{}]", p_StationSettings.ToString());
				SetLastError(ex);
				return false;
			}

			// Callbacks are copied under the lock and invoked outside it, so a callback may add or
			// remove watchers without deadlocking or invalidating the loop.
			IConnectionCallback[] aICallbacks = null;
			lock( m_ConnectionCallbacks )
				aICallbacks = (IConnectionCallback[])m_ConnectionCallbacks.ToArray(typeof(IConnectionCallback));
			foreach(IConnectionCallback iICallback in aICallbacks) {

				// One failing callback is traced and skipped so the remaining listeners still
				// receive StationChanged.
				try {

					TraceTopics.ClientLibSession.verbose("ChangeStation: Notifying IConnectionCallback.StationChanged={}", iICallback.GetHashCode());
					iICallback.StationChanged(p_StationSettings);
				}
				catch(Exception ex) {

					TraceTopics.ClientLibSession.exception(ex, "ChangeStation: IConnectionCallback.StationChanged threw an exception");
				}
			}

			return true;
		}
		
		private bool StringsAreAllEmpty(string[] strings)
		{
			if(strings == null)
				return false;
			
			foreach(string sz in strings)
			{
				// Only string.Empty counts as blank; a null element or whitespace makes the list
				// non-empty.
				if(sz != string.Empty)
				{
					return false;
				}
			}
			return true;
		}
		
		/// <summary>
		/// Query station details.
		/// </summary>
		public bool QueryStationDetails(string[] p_Stations, out StationInfo[] p_StationInfo)
		{
			using(TraceTopics.ClientLibSession.scope("QueryStationDetails")) {
				// A null array is not treated as all empty here, so null falls through to
				// BeginQueryStationDetails, which throws ArgumentNullException; an empty array
				// counts as all empty and returns false with a zero-length result.
				if(StringsAreAllEmpty(p_Stations))
				{
					TraceTopics.ClientLibSession.warning("All stations requested were blank, returning false");
					p_StationInfo = new StationInfo[0];
					return false;
				}

				p_StationInfo = null;
				bool bStatus = false;
				System.IAsyncResult res = 
					this.BeginQueryStationDetails(p_Stations, null, null);
				// Begin returns null when sending failed and the last error was set, so the query
				// returns false with a null result.
				if(res != null)
				{
					bStatus = this.EndQueryStationDetails(out p_StationInfo, res);
				}

				return bStatus;
			}
		}

		/// <summary>
		/// Query Number details.
		/// </summary>
		public bool QueryNumberDetails(string[] p_Numbers, out PhoneNumberInfo[] p_PhoneNumberInfo)
		{
			using(TraceTopics.ClientLibSession.scope("QueryNumberDetails")) {

				p_PhoneNumberInfo = null;
				bool bStatus = false;
				System.IAsyncResult res = 
					this.BeginQueryNumberDetails(p_Numbers, null, null);
				if(res != null)
				{
					bStatus = this.EndQueryNumberDetails(out p_PhoneNumberInfo, res);
				}

				return bStatus;
			}
		}

		/// <summary>
		/// Query System Info
		/// </summary>
		public bool QuerySystemInfo(string[] p_Names, out SystemInfo[] p_SystemInfos)
		{
			using(TraceTopics.ClientLibSession.scope("QuerySystemInfo")) {

				p_SystemInfos = null;
				bool bStatus = false;
				System.IAsyncResult res = 
					this.BeginQuerySystemInfo(p_Names, null, null);
				if(res != null)
				{
					bStatus = this.EndQuerySystemInfo(out p_SystemInfos, res);
				}

				return bStatus;
			}
		}

		/// <summary>
		/// Query CallHistory
		/// </summary>
		public bool QueryCallHistory(CallHistoryFilterCriteria p_Filter, out CallHistoryInfo[] p_Items)
		{
			using(TraceTopics.ClientLibSession.scope("QueryCallHistory")) {

				p_Items = null;
				bool bStatus = false;
				System.IAsyncResult res = 
					this.BeginQueryCallHistory(p_Filter, null, null);
				if(res != null)
				{
					bStatus = this.EndQueryCallHistory(out p_Items, res);
				}

				return bStatus;
			}
		}

		/// <summary>
		/// Query station details.
		/// </summary>
		public System.IAsyncResult BeginQueryStationDetails(string[] p_Stations, System.AsyncCallback p_Callback, object p_State)
		{
			using(TraceTopics.ClientLibSession.scope("BeginQueryStationDetails")) {
			
				if(p_Stations == null)
					throw new System.ArgumentNullException("p_Stations");
				// An empty array is rejected here; QueryStationDetails returns false for it before
				// reaching this check.
				if(p_Stations.Length == 0)
					throw new System.ArgumentException("Empty", "p_Stations");

				this._server.CheckSession();

				System.IAsyncResult res = null;
				try
				{
					TraceTopics.ClientLibSession.note("BeginQueryStationDetails: Sending QueryStationDetails Request: Stations={}", string.Join(",", p_Stations));
					
					PELMEDEX.ThinBridge.Message OutMessage = 
						m_IceLibSession.CreateMessage((long)Message.Type.Station_Info_Request_1);
					PELMEDEX.ThinBridge.NotifierWriter Writer = OutMessage.Payload.Writer;
					Writer.Write(p_Stations);
					
					// Exceptions while building or sending are stored as the last error and null
					// is returned instead of thrown.
					res = m_IceLibSession.BeginSendMessage(OutMessage, p_Callback, p_State);
					
				}
				catch(Exception e)
				{
					this.SetLastError(e);
				}
				return res;
			}
		}

		/// <summary>
		/// Read the station info
		/// </summary>
		/// <param name="p_Reader">The notifier reader</param>
		/// <returns></returns>
		private StationInfo ReadStationInfo(PELMEDEX.ThinBridge.NotifierReader p_Reader)
		{
			StationInfo stationInfo = new StationInfo();

			stationInfo.Extension = p_Reader.ReadString();
			stationInfo.Type = (StationType)(p_Reader.ReadInt32());
			stationInfo.Dialable = p_Reader.ReadBoolean();
			stationInfo.RingAlways = p_Reader.ReadBoolean();
			stationInfo.SipAddress = p_Reader.ReadString();
			stationInfo.SipUser = p_Reader.ReadString();
			stationInfo.SipPassword = p_Reader.ReadString();

			return stationInfo;
		}

		/// <summary>
		/// Call this method to end the Query callback.
		/// </summary>
		/// <param name="p_StationInfo">The output station information</param>
		/// <param name="p_AsyncResult">The IAsyncResult return by BeginQueryStationDetails</param>
		/// <returns></returns>
		public bool EndQueryStationDetails(out StationInfo[] p_StationInfo, System.IAsyncResult p_AsyncResult)
		{
			using(TraceTopics.ClientLibSession.scope("EndQueryStationDetails")) {

				p_StationInfo = null;
				this._server.CheckSession();

				if(p_AsyncResult == null)
					throw new System.ArgumentNullException("p_AsyncResult");

				bool bStatus = false;
				try
				{
					PELMEDEX.ThinBridge.Message inMessage = 
						this.m_IceLibSession.EndSendMessage(p_AsyncResult);

					// CheckLastError consumes the error header from the same payload reader, so
					// the reader fetched next is positioned at the result list; on a reported
					// error the out array stays null and the method returns false.
					if(this.CheckLastError(inMessage.Payload.Reader))
					{
						PELMEDEX.ThinBridge.NotifierReader Reader = inMessage.Payload.Reader;

						// Read the list
						uint iCount = Reader.ReadUInt32();
						// The count is read as unsigned, so the array length comes straight from
						// the reply; each entry is an id string followed by the seven fields
						// ReadStationInfo consumes, and the id is assigned after the record is
						// read so it overrides nothing in StationInfo.
						p_StationInfo = new StationInfo[iCount];
						for(uint iIndex = 0; iIndex < iCount; iIndex ++)
						{
							string id = Reader.ReadString();
							p_StationInfo[iIndex] = this.ReadStationInfo(Reader);
							p_StationInfo[iIndex].Id = id;
						}

						bStatus = true;

					}
				}
				catch(Exception e)
				{
					this.SetLastError(e);
				}
				return bStatus;
			}
		}

		/// <summary>
		/// Query number details.
		/// </summary>
		public System.IAsyncResult BeginQueryNumberDetails(string[] p_Numbers, System.AsyncCallback p_Callback, object p_State)
		{
			using(TraceTopics.ClientLibSession.scope("BeginQueryNumberDetails")) {

				if(p_Numbers == null)
					throw new System.ArgumentNullException("p_Numbers");
				if(p_Numbers.Length == 0)
					throw new System.ArgumentException("Empty", "p_Numbers");

				this._server.CheckSession();

				System.IAsyncResult res = null;
				try
				{
					PELMEDEX.ThinBridge.Message OutMessage = 
						this.m_IceLibSession.CreateMessage((long)Message.Type.Station_Info_Request_2);
					PELMEDEX.ThinBridge.NotifierWriter Writer = OutMessage.Payload.Writer;
					Writer.Write(p_Numbers);
					res = this.m_IceLibSession.BeginSendMessage(OutMessage, p_Callback, p_State);
				}
				catch(Exception e)
				{
					this.SetLastError(e);
				}
				return res;
			}
		}

		/// <summary>
		/// Call this method to end the Query callback.
		/// </summary>
		/// <param name="p_PhoneNumberInfo">The output number information</param>
		/// <param name="p_AsyncResult">The IAsyncResult return by BeginQueryNumberDetails</param>
		/// <returns></returns>
		public bool EndQueryNumberDetails(out PhoneNumberInfo[] p_PhoneNumberInfo, System.IAsyncResult p_AsyncResult)
		{
			using(TraceTopics.ClientLibSession.scope("EndQueryNumberDetails")) {

				p_PhoneNumberInfo = null;
				// Unlike EndQueryStationDetails, the argument is checked before the session check,
				// so a null result throws ArgumentNullException even without a session.
				if(p_AsyncResult == null)
					throw new System.ArgumentNullException("p_AsyncResult");

				this._server.CheckSession();

				bool bStatus = false;
				try
				{
					PELMEDEX.ThinBridge.Message inMessage = 
						m_IceLibSession.EndSendMessage(p_AsyncResult);

					if(this.CheckLastError(inMessage.Payload.Reader))
					{
						PELMEDEX.ThinBridge.NotifierReader Reader = inMessage.Payload.Reader;

						// Read the array
						uint iCount = Reader.ReadUInt32();
						// Each entry starts with the requested number string, which is read and
						// discarded before the nine fields below; the reads must stay in this
						// exact order because the reader is positional and any change misaligns
						// every later entry.
						p_PhoneNumberInfo = new PhoneNumberInfo[iCount];
						for(uint iIndex = 0; iIndex < iCount; iIndex ++)
						{
							PhoneNumberInfo phoneNumberInfo = new PhoneNumberInfo();
							// Read the string from the array.
							Reader.ReadString();
							phoneNumberInfo.NormalizedNumber = Reader.ReadString();
							phoneNumberInfo.DisplayNumber = Reader.ReadString();
							phoneNumberInfo.DefaultClassification = Reader.ReadString();
							phoneNumberInfo.Dialable = Reader.ReadBoolean();
							phoneNumberInfo.QueueType = Reader.ReadString();
							phoneNumberInfo.QueueName = Reader.ReadString();
							phoneNumberInfo.HasVoiceMail = Reader.ReadBoolean();
							phoneNumberInfo.IsInternal = Reader.ReadBoolean();
							// This assignment overwrites the classification read from the reply,
							// so callers always receive this literal rather than the server value.
							phoneNumberInfo.DefaultClassification = "TODO";

							p_PhoneNumberInfo[iIndex] = phoneNumberInfo;
						}
						bStatus = true;
					}
				}
				catch(Exception e)
				{
					this.SetLastError(e);
				}
				return bStatus;
			}
		}
		#endregion
		#endregion
	}
}
