namespace PELMEDEX.ThinClient.Desktop
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using DirectoryInfo = PELMEDEX.ThinClient.DirectoryInfo;
    using System.Diagnostics;
    using PELMEDEX.IceLib.Directories;
    using PELMEDEX.ThinBridge;
    using StationSettings = PELMEDEX.IceLib.Connection.StationSettings;

    /// <summary>
    /// Specialized no-op session used to allow the thin clients to run for administrative
    /// or personal work only, where no interaction with Interaction Center is required.
    /// </summary>
    class NoOpSession : IConnection, IUserSettings, IInteractions, IProfile, IQueue,
        IErrorState, IDirectories, IGeneralEvents, IVoiceMessage, IServerParameters, IVoicePrompts, ILicense
    {
        #region Events

        public event NewICServerEvent NewICServer;
        public event AutoAnsweredInteractionDelegate AutoAnsweredInteraction;
        public event BeforeActionEventHandler BeforeAction;
        public event EventHandler<AfterActionEventArgs> AfterAction;
        public event CallMadeEventHandler CallMade;

        public event ProfileChangedEvent ProfileChanged;

        public event QueueLostRightsEvent QueueLostRights;

        public event VoicemailWaitingChangedEvent VoicemailWaitingChanged;
        public event ClientMemoDeletedEvent ClientMemoDeleted;
        public event CallHistoryItemAddedEvent CallHistoryItemAdded;
        public event ScreenPopReceivedEvent ScreenPopReceived;
        public event ClientMemoEvent NewClientMemo;
        public event VoicemailEvent NewVoicemail;
        public event VoicemailEvent VoicemailUpdated;
        public event VoicemailDeletedEvent VoicemailDeleted;
        public event MessagePlayResultEvent MessagePlayResult;
        #endregion

        #region Private Methods - NoOp and Event Stubs

        /// <summary>
        /// Without documenting every method here, this NoOp() method writes a trace
        /// warning indicating NoOp() was called (and what the caller of
        /// NoOp() was).
        /// </summary>
        private void NoOp()
        {
            // Skipping one frame drops NoOp itself, so frame 0 is the member that called it. The
            // log then names the interface member that was hit; a property getter shows up as
            // get_Name. If this call moves into a helper, the skip count must grow with it, or the
            // log will name the helper instead.
            StackTrace _Trace = new StackTrace(1);
            StackFrame _StackFrame = _Trace.GetFrame(0);

            // The {} placeholder takes the caller's method name, so each warning says which
            // request reached the no-op session.
            TraceTopics.Desktop.warning("NoOpSession {}", _StackFrame.GetMethod().Name);
        }

        /// <summary>
        /// This method is the dummy event consumer for the NewICServer event
        /// when the client is in NoOp() session mode.
        /// </summary>
        /// <param name="p_Servers"></param>
        private void NoOpSession_NewICServer(NewICServerInfo[] p_Servers)
        {
        }

        /// <summary>
        /// This method is the dummy event consumer for the AutoAnsweredInteraction event
        /// when the client is in NoOp() session mode.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void NoOpSession_AutoAnsweredInteraction(object sender, AutoAnswerEventArgs args)
        {
            
        }

        /// <summary>
        /// This method is the dummy event consumer for the BeforeAction event
        /// when the client is in NoOp() session mode.
        /// </summary>
        /// <param name="p_Sender"></param>
        /// <param name="p_Args"></param>
        private void NoOpSession_BeforeAction(object p_Sender, BeforeActionEventArgs p_Args)
        {
            
        }

        /// <summary>
        /// This method is the dummy event consumer for the CallMade event
        /// when the client is in NoOp() session mode.
        /// </summary>
        /// <param name="p_Sender"></param>
        /// <param name="p_Args"></param>
        private void NoOpSession_CallMade(object p_Sender, CallMadeEventArgs p_Args)
        {
            
        }

        /// <summary>
        /// This method is the dummy event consumer for the ProfileChanged event
        /// when the client is in NoOp() session mode.
        /// </summary>
        /// <param name="p_OldestChange"></param>
        /// <param name="p_Changes"></param>
        /// <param name="p_Deletes"></param>
        private void NoOpSession_ProfileChanged(DateTime p_OldestChange, int p_Changes, int p_Deletes)
        {
            
        }

        /// <summary>
        /// This method is the dummy event consumer for the QueueLostRights event
        /// when the client is in NoOp() session mode.
        /// </summary>
        /// <param name="p_ScopedQueueName"></param>
        private void NoOpSession_QueueLostRights(string p_ScopedQueueName)
        {
            
        }

        /// <summary>
        /// This delegate is never called, and was included only to make for fewer
        /// #if statements in the Session class when constructing default
        /// IInteraction event dispatchers.
        /// </summary>
        /// <param name="p_Interaction"></param>
        private void NoOpSession_InteractionLostRights(Interaction p_Interaction)
        {

        }

        /// <summary>
        /// This method is the dummy event consumer for the VoicemailWaitingChanged event
        /// when the client is in NoOp() session mode.
        /// </summary>
        /// <param name="p_On"></param>
        private void NoOpSession_VoicemailWaitingChanged(bool p_On)
        {
            
        }

        /// <summary>
        /// This method is the dummy event consumer for the ClientMemoDeleted event
        /// when the client is in NoOp() session mode.
        /// </summary>
        /// <param name="MsgName"></param>
        private void NoOpSession_ClientMemoDeleted(string MsgName)
        {
        }

        /// <summary>
        /// This method is the dummy event consumer for the CallHistoryItemAdded event
        /// when the client is in NoOp() session mode.
        /// </summary>
        /// <param name="p_HistoryItem"></param>
        private void NoOpSession_CallHistoryItemAdded(CallHistoryInfo p_HistoryItem)
        {
            
        }

        /// <summary>
        /// This method is the dummy event consumer for the NewClientMemo event
        /// when the client is in NoOp() session mode.
        /// </summary>
        /// <param name="memo"></param>
        private void NoOpSession_NewClientMemo(ClientMemoStruct memo)
        {
        }

        /// <summary>
        /// This method is the dummy event consumer for the ScreenPopReceived event
        /// when the client is in NoOp() session mode.
        /// </summary>
        /// <param name="callID"></param>
        /// <param name="actionName"></param>
        /// <param name="executableName"></param>
        /// <param name="applicationName"></param>
        /// <param name="topicName"></param>
        /// <param name="commands"></param>
        private void NoOpSession_ScreenPopReceived(long callID, string actionName, 
            string executableName, string applicationName, string topicName, string[] commands)
        {
        }

        /// <summary>
        /// This method is the dummy event consumer for the NewVoicemail event
        /// when the client is in NoOp() session mode.
        /// </summary>
        /// <param name="voicemail"></param>
        private void NoOpSession_NewVoicemail(VoicemailMessage voicemail)
        {
        }

        /// <summary>
        /// This method is the dummy event consumer for the VoicemailUpdated event
        /// when the client is in NoOp() session mode.
        /// </summary>
        /// <param name="voicemail"></param>
        private void NoOpSession_VoicemailUpdated(VoicemailMessage voicemail)
        {
        }

        /// <summary>
        /// This method is the dummy event consumer for the VoicemailDeleted event
        /// when the client is in NoOp() session mode.
        /// </summary>
        /// <param name="voicemailID">Unique ID of the voicemail that was deleted.</param>
        private void NoOpSession_VoicemailDeleted(string voicemailID)
        {
        }

        /// <summary>
        /// This method is the dummy event consumer for the MessagePlayResult event
        /// when the client is in NoOp() session mode.
        /// </summary>
        /// <param name="result"></param>
        private void NoOpSession_MessagePlayResult(VoiceMessageResult result)
        {
        }

        #endregion

        #region Disable Warning Methods

        /// <summary>
        /// NoOpSession assigns default event handlers for every event defined above.
        /// This method is meant only to keep the compiler happy - we don't want any
        /// compiler warnings 
        /// </summary>
        internal void DisableWarnings()
        {
            // After this runs, every event has at least one do-nothing subscriber, so raising any
            // of them never finds a null delegate. The handlers ignore their arguments, so
            // subscribing twice only doubles the empty calls.
            NewICServer += NoOpSession_NewICServer;
            AutoAnsweredInteraction += NoOpSession_AutoAnsweredInteraction;
            BeforeAction += NoOpSession_BeforeAction;
            CallMade += NoOpSession_CallMade;

            ProfileChanged += NoOpSession_ProfileChanged;
            QueueLostRights += NoOpSession_QueueLostRights;

            VoicemailWaitingChanged += NoOpSession_VoicemailWaitingChanged;
            ClientMemoDeleted += NoOpSession_ClientMemoDeleted;
            CallHistoryItemAdded += NoOpSession_CallHistoryItemAdded;
            NewClientMemo += NoOpSession_NewClientMemo;
            ScreenPopReceived += NoOpSession_ScreenPopReceived;
            NewVoicemail += NoOpSession_NewVoicemail;
            VoicemailUpdated += NoOpSession_VoicemailUpdated;
            VoicemailDeleted += NoOpSession_VoicemailDeleted;
            MessagePlayResult += NoOpSession_MessagePlayResult;
        }

        #endregion

        #region IConnection properties

        /// <summary>
        /// This property may never be implemented, but it was defined here to keep the
        /// compiler happy, as an empty value is acceptable.
        /// </summary>
        public StationInfo Station
        {
            get
            {
                NoOp();
                // Callers get no station; anything reading Station must handle null.
                return null;
            }
        }

        /// <summary>
        /// This property would be used to indicate the success or failure of the
        /// asynchronous query for system information, but this method is also meant
        /// merely to keep the compiler happy.  This method never returns system information.
        /// </summary>
        /// <param name="p_SystemInfos"></param>
        /// <param name="p_AsyncResult"></param>
        /// <returns></returns>
        public bool EndQuerySystemInfo(out SystemInfo[] p_SystemInfos, IAsyncResult p_AsyncResult)
        {
            NoOp();
            // An out parameter must be assigned before returning. Null, not an empty array, is
            // handed back, so callers must test for null before reading Length.
            p_SystemInfos = null;
            return false;
        }

        /// <summary>
        /// This property is implemented as a dummy manner only and is meant to keep the
        /// compiler happy.  This property always returns ConnectionState.None.
        /// </summary>
        public ConnectionState ConnectionState
        {
            get
            {
                NoOp();
                // The getter always reports None whatever was written here, so a set followed by a
                // get never round-trips.
                return ConnectionState.None;
            }
            set
            {
                // The assigned value is dropped; only the warning is logged.
                NoOp();
            }
        }

        /// <summary>
        /// This property is implemented as a dummy manner only and is meant to keep the
        /// compiler happy.  This property always returns NoOp.
        /// </summary>
        public SessionType SessionType
        {
            get
            {
                NoOp();
                // This is the one value that tells callers they are in no-op mode. Code that
                // branches on the session type depends on it, so it must stay NoOp.
                return SessionType.NoOp;
            }
        }

        /// <summary>
        /// This property is implemented as a dummy manner only and is meant to keep the
        /// compiler happy.  This property always returns false.
        /// </summary>
        public bool IsRemoteStation
        {
            get
            {
                NoOp();
                return false;
            }
        }
        #endregion

        #region IConnection methods

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_LocalTime"></param>
        /// <param name="p_UTC"></param>
        /// <returns></returns>
        public bool LocalTimeToUTCString(DateTime p_LocalTime, out string p_UTC)
        {
            NoOp();
            // This method hands back an empty string, while several other string out parameters
            // here get null. Callers cannot rely on one convention across the class.
            p_UTC = string.Empty;
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns null.
        /// </summary>
        /// <param name="p_Numbers"></param>
        /// <param name="p_Callback"></param>
        /// <param name="p_State"></param>
        /// <returns></returns>
        public IAsyncResult BeginQueryNumberDetails(string[] p_Numbers, AsyncCallback p_Callback, object p_State)
        {
            NoOp();
            // No IAsyncResult is created and p_Callback is never invoked. A caller waiting on the
            // callback or on AsyncWaitHandle would wait forever, and any matching End call
            // receives null.
            return null;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_Callback"></param>
        /// <param name="p_On"></param>
        /// <returns></returns>
        public bool WatchConnectionState(IConnectionCallback p_Callback, bool p_On)
        {
            NoOp();
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <returns></returns>
        public bool Disconnect()
        {
            NoOp();
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns an empty string.
        /// </summary>
        public string RemoteClientId
        {
            get
            {
                NoOp();
                return string.Empty;
            }
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns an empty string.
        /// </summary>
        public string ICServer
        {
            get
            {
                NoOp();
                return string.Empty;
            }
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false;
        /// </summary>
        /// <param name="p_Settings"></param>
        /// <returns></returns>
        public bool ChangeStation(StationSettings p_Settings)
        {
            NoOp();
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns 0.
        /// </summary>
        public int ClientVersion
        {
            get
            {
                NoOp();
                return 0;
            }
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <returns></returns>
        public bool IsConnectionUp()
        {
            NoOp();
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns an empty string.
        /// </summary>
        public string UserId
        {
            get
            {
                NoOp();
                return string.Empty;
            }
        }

        /// <summary>
        /// This method should never be called.  This dummy implementation always
        /// returns false.
        /// </summary>
        /// <param name="p_AuthParameters"></param>
        /// <param name="p_BridgeClient"></param>
        /// <returns></returns>
        public bool Reconnect(IAuthParameters p_AuthParameters, IBridgeClient p_BridgeClient)
        {
            NoOp();
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_UTC"></param>
        /// <param name="p_LocalTime"></param>
        /// <returns></returns>
        public bool UTCStringToLocalTime(string p_UTC, out DateTime p_LocalTime)
        {
            NoOp();
            // DateTime.MinValue is only the required out value; the false return is what tells the
            // caller no conversion happened.
            p_LocalTime = DateTime.MinValue;
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns null.
        /// </summary>
        /// <param name="p_Stations"></param>
        /// <param name="p_Callback"></param>
        /// <param name="p_State"></param>
        /// <returns></returns>
        public IAsyncResult BeginQueryStationDetails(string[] p_Stations, AsyncCallback p_Callback, object p_State)
        {
            NoOp();
            return null;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns ClassOfService.NoOp.
        /// </summary>
        public ClassOfService ClassOfService
        {
            get
            {
                NoOp();
                // A distinct NoOp class of service, rather than a real one, so features gated on
                // class of service stay off.
                return ClassOfService.NoOp;
            }
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_Names"></param>
        /// <param name="p_SystemInfos"></param>
        /// <returns></returns>
        public bool QuerySystemInfo(string[] p_Names, out SystemInfo[] p_SystemInfos)
        {
            NoOp();
            p_SystemInfos = null;
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_Filter"></param>
        /// <param name="p_Items"></param>
        /// <returns></returns>
        public bool QueryCallHistory(CallHistoryFilterCriteria p_Filter, out CallHistoryInfo[] p_Items)
        {
            NoOp();
            p_Items = null;
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_Parameters"></param>
        /// <returns></returns>
        public bool ChangeSession(SessionParameters p_Parameters)
        {
            NoOp();
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns an empty string.
        /// </summary>
        public string SessionManagerName
        {
            get
            {
                NoOp();
                return string.Empty;
            }
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns an empty string.
        /// </summary>
        public string IsoLanguage
        {
            get
            {
                NoOp();
                return string.Empty;
            }
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns an empty string.
        /// </summary>
        public string RemoteNumber
        {
            get
            {
                NoOp();
                return string.Empty;
            }
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_PhoneNumberInfo"></param>
        /// <param name="p_AsyncResult"></param>
        /// <returns></returns>
        public bool EndQueryNumberDetails(out PhoneNumberInfo[] p_PhoneNumberInfo, IAsyncResult p_AsyncResult)
        {
            NoOp();
            p_PhoneNumberInfo = null;
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns 0.
        /// </summary>
        public int MediaSupported
        {
            get
            {
                NoOp();
                return 0;
            }
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_Stations"></param>
        /// <param name="p_StationInfo"></param>
        /// <returns></returns>
        public bool QueryStationDetails(string[] p_Stations, out StationInfo[] p_StationInfo)
        {
            NoOp();
            p_StationInfo = null;
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_StationInfo"></param>
        /// <param name="p_AsyncResult"></param>
        /// <returns></returns>
        public bool EndQueryStationDetails(out StationInfo[] p_StationInfo, IAsyncResult p_AsyncResult)
        {
            NoOp();
            p_StationInfo = null;
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns DeviceType.NoOp.
        /// </summary>
        public DeviceType DeviceType
        {
            get
            {
                NoOp();
                // Reports a NoOp device type so no real device handling is chosen.
                return DeviceType.NoOp;
            }
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        public bool PersistentConnection
        {
            get
            {
                NoOp();
                return false;
            }
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns an empty string.
        /// </summary>
        public string StationId
        {
            get
            {
                NoOp();
                return string.Empty;
            }
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns an empty string.
        /// </summary>
        public string Workstation
        {
            get
            {
                NoOp();
                return string.Empty;
            }
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns null.
        /// </summary>
        /// <param name="p_Names"></param>
        /// <param name="p_Callback"></param>
        /// <param name="p_State"></param>
        /// <returns></returns>
        public IAsyncResult BeginQuerySystemInfo(string[] p_Names, AsyncCallback p_Callback, object p_State)
        {
            NoOp();
            return null;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns null.
        /// </summary>
        /// <param name="p_Filter"></param>
        /// <param name="p_Callback"></param>
        /// <param name="p_State"></param>
        /// <returns></returns>
        public IAsyncResult BeginQueryCallHistory(CallHistoryFilterCriteria p_Filter, AsyncCallback p_Callback, object p_State)
        {
            NoOp();
            return null;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_Items"></param>
        /// <param name="p_AsyncResult"></param>
        /// <returns></returns>
        public bool EndQueryCallHistory(out CallHistoryInfo[] p_Items, IAsyncResult p_AsyncResult)
        {
            NoOp();
            p_Items = null;
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_Numbers"></param>
        /// <param name="p_PhoneNumberInfo"></param>
        /// <returns></returns>
        public bool QueryNumberDetails(string[] p_Numbers, out PhoneNumberInfo[] p_PhoneNumberInfo)
        {
            NoOp();
            p_PhoneNumberInfo = null;
            return false;
        }

        #endregion

        #region IUserSettings methods

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_FileName"></param>
        /// <param name="p_FileData"></param>
        /// <returns></returns>
        public bool UserSettingsGetFile(string p_FileName, BinaryWriter p_FileData)
        {
            NoOp();
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_On"></param>
        /// <param name="p_GetExistingSettings"></param>
        /// <returns></returns>
        public bool CacheUserSettingsValues(bool p_On, bool p_GetExistingSettings)
        {
            NoOp();
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_Names"></param>
        /// <param name="p_Values"></param>
        /// <returns></returns>
        public bool UserSettingsGetValues(string[] p_Names, out string[][] p_Values)
        {
            NoOp();
            p_Values = null;
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_Callback"></param>
        /// <param name="p_On"></param>
        /// <param name="p_CacheExistingSettingsValues"></param>
        /// <returns></returns>
        public bool WatchUserSettingsChanges(IUserSettingsCallback p_Callback, bool p_On, bool p_CacheExistingSettingsValues)
        {
            NoOp();
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_Names"></param>
        /// <param name="p_Values"></param>
        /// <returns></returns>
        public bool UserSettingsSetValues(string[] p_Names, string[][] p_Values)
        {
            NoOp();
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_Name"></param>
        /// <param name="p_Value"></param>
        /// <returns></returns>
        public bool UserSettingsGetValue(string p_Name, out string[] p_Value)
        {
            NoOp();
            p_Value = null;
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_Name"></param>
        /// <param name="p_Value"></param>
        /// <returns></returns>
        bool IUserSettings.UserSettingsGetValue(string p_Name, out string p_Value)
        {
            // This explicit implementation is reached only through an IUserSettings reference. It
            // differs from the public overload only by a string rather than a string[] out
            // parameter.
            NoOp();
            p_Value = null;
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_FileName"></param>
        /// <param name="p_FileData"></param>
        /// <returns></returns>
        public bool UserSettingsPutAudioFile(string p_FileName, BinaryReader p_FileData)
        {
            NoOp();
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_FileName"></param>
        /// <param name="p_FileData"></param>
        /// <returns></returns>
        public bool UserSettingsPutFile(string p_FileName, BinaryReader p_FileData)
        {
            NoOp();
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_Name"></param>
        /// <param name="p_Value"></param>
        /// <returns></returns>
        public bool UserSettingsSetValue(string p_Name, string[] p_Value)
        {
            NoOp();
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_Name"></param>
        /// <param name="p_Value"></param>
        /// <returns></returns>
        bool IUserSettings.UserSettingsSetValue(string p_Name, string p_Value)
        {
            // Reached only through an IUserSettings reference; the public overload takes string[].
            NoOp();
            return false;
        }

        #endregion

        #region IInteractions

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_Interaction"></param>
        /// <param name="p_AsyncResult"></param>
        /// <returns></returns>
        public bool EndMakeCall(out Interaction p_Interaction, IAsyncResult p_AsyncResult)
        {
            NoOp();
            p_Interaction = null;
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_AsyncResult"></param>
        /// <returns></returns>
        public bool EndMute(IAsyncResult p_AsyncResult)
        {
            NoOp();
            return false;
        }
        
        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_Interaction"></param>
        /// <returns></returns>
        public bool Join(Interaction p_Interaction)
        {
            NoOp();
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_AsyncResult"></param>
        /// <returns></returns>
        public bool EndDisconnect(IAsyncResult p_AsyncResult)
        {
            NoOp();
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns null.
        /// </summary>
        /// <param name="p_Interaction"></param>
        /// <param name="p_On"></param>
        /// <param name="p_Supervisor"></param>
        /// <param name="p_Callback"></param>
        /// <param name="p_State"></param>
        /// <returns></returns>
        public IAsyncResult BeginListen(Interaction p_Interaction, bool p_On, bool p_Supervisor, AsyncCallback p_Callback, object p_State)
        {
            NoOp();
            return null;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns null.
        /// </summary>
        /// <param name="p_Interaction"></param>
        /// <param name="p_On"></param>
        /// <param name="p_Supervisor"></param>
        /// <param name="p_Callback"></param>
        /// <param name="p_State"></param>
        /// <returns></returns>
        public IAsyncResult BeginCoach(Interaction p_Interaction, bool p_On, bool p_Supervisor, AsyncCallback p_Callback, object p_State)
        {
            NoOp();
            return null;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_ConferenceType"></param>
        /// <param name="p_ConferenceID"></param>
        /// <param name="p_Interactions"></param>
        /// <returns></returns>
        public bool MakeNewConference(string p_ConferenceType, out int p_ConferenceID, params Interaction[] p_Interactions)
        {
            NoOp();
            // Zero is only the required out value; with a false return it names no conference.
            p_ConferenceID = 0;
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_Interaction"></param>
        /// <returns></returns>
        bool IInteractions.Disconnect(Interaction p_Interaction)
        {
            // Explicit so that it does not clash with the parameterless IConnection Disconnect on
            // this class; reached only through an IInteractions reference.
            NoOp();
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns null.
        /// </summary>
        /// <param name="p_Interaction"></param>
        /// <param name="p_Target"></param>
        /// <param name="p_Callback"></param>
        /// <param name="p_State"></param>
        /// <returns></returns>
        public IAsyncResult BeginBlindTransfer(Interaction p_Interaction, string p_Target, AsyncCallback p_Callback, object p_State)
        {
            NoOp();
            return null;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns null.
        /// </summary>
        /// <param name="p_Interaction"></param>
        /// <param name="p_ScopedQueueName"></param>
        /// <param name="p_Callback"></param>
        /// <param name="p_State"></param>
        /// <returns></returns>
        public IAsyncResult BeginTransferToVoicemail(Interaction p_Interaction, string p_ScopedQueueName, AsyncCallback p_Callback, object p_State)
        {
            NoOp();
            return null;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_ConferenceID"></param>
        /// <param name="p_AsyncResult"></param>
        /// <returns></returns>
        public bool EndMakeNewConference(out int p_ConferenceID, IAsyncResult p_AsyncResult)
        {
            NoOp();
            p_ConferenceID = 0;
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_Interaction"></param>
        /// <param name="p_Name"></param>
        /// <param name="p_AppendedValue"></param>
        /// <returns></returns>
        public bool AppendAttribute(Interaction p_Interaction, string p_Name, string p_AppendedValue)
        {
            NoOp();
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns null.
        /// </summary>
        /// <param name="p_Target"></param>
        /// <param name="p_InBehalfOfWorkgroup"></param>
        /// <param name="p_Params"></param>
        /// <returns></returns>
        public IAsyncResult BeginMakeCall(string p_Target, string p_InBehalfOfWorkgroup, MakeCallParams p_Params)
        {
            NoOp();
            return null;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns null.
        /// </summary>
        /// <param name="p_Target"></param>
        /// <param name="p_InBehalfOfWorkgroup"></param>
        /// <param name="p_Params"></param>
        /// <param name="p_Callback"></param>
        /// <param name="p_State"></param>
        /// <returns></returns>
        IAsyncResult IInteractions.BeginMakeCall(string p_Target, string p_InBehalfOfWorkgroup, MakeCallParams p_Params, AsyncCallback p_Callback, object p_State)
        {
            // Only an IInteractions reference reaches this overload. The public one without
            // callback and state also returns null.
            NoOp();
            return null;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_Target"></param>
        /// <param name="p_InBehalfOfWorkgroup"></param>
        /// <param name="p_Params"></param>
        /// <param name="p_Interaction"></param>
        /// <returns></returns>
        public bool MakeCall(string p_Target, string p_InBehalfOfWorkgroup, MakeCallParams p_Params, out Interaction p_Interaction)
        {
            NoOp();
            p_Interaction = null;
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_AsyncResult"></param>
        /// <returns></returns>
        public bool EndPark(IAsyncResult p_AsyncResult)
        {
            NoOp();
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_ConferenceType"></param>
        /// <param name="p_ConferenceID"></param>
        /// <param name="p_Interactions"></param>
        /// <returns></returns>
        public bool ConferenceAddParties(string p_ConferenceType, ref int p_ConferenceID, params Interaction[] p_Interactions)
        {
            // p_ConferenceID is passed by ref and left as the caller supplied it.
            NoOp();
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_Interaction"></param>
        /// <param name="p_On"></param>
        /// <param name="p_Supervisor"></param>
        /// <returns></returns>
        public bool Record(Interaction p_Interaction, bool p_On, bool p_Supervisor)
        {
            NoOp();
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_Interaction"></param>
        /// <param name="p_Name"></param>
        /// <param name="p_Value"></param>
        /// <returns></returns>
        public bool SetAttribute(Interaction p_Interaction, string p_Name, DateTime p_Value)
        {
            NoOp();
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_Interaction"></param>
        /// <param name="p_Name"></param>
        /// <param name="p_Value"></param>
        /// <returns></returns>
        bool IInteractions.SetAttribute(Interaction p_Interaction, string p_Name, string p_Value)
        {
            NoOp();
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_Interaction"></param>
        /// <param name="p_ScopedQueueName"></param>
        /// <returns></returns>
        public bool TransferToVoicemail(Interaction p_Interaction, string p_ScopedQueueName)
        {
            NoOp();
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_AsyncResult"></param>
        /// <returns></returns>
        public bool EndConsultTransfer(IAsyncResult p_AsyncResult)
        {
            NoOp();
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns null.
        /// </summary>
        /// <param name="p_Interaction"></param>
        /// <param name="p_Callback"></param>
        /// <param name="p_State"></param>
        /// <returns></returns>
        public IAsyncResult BeginJoin(Interaction p_Interaction, AsyncCallback p_Callback, object p_State)
        {
            NoOp();
            return null;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns null.
        /// </summary>
        /// <param name="p_Interaction"></param>
        /// <param name="p_On"></param>
        /// <param name="p_Supervisor"></param>
        /// <param name="p_Callback"></param>
        /// <param name="p_State"></param>
        /// <returns></returns>
        public IAsyncResult BeginRecord(Interaction p_Interaction, bool p_On, bool p_Supervisor, AsyncCallback p_Callback, object p_State)
        {
            NoOp();
            return null;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns null.
        /// </summary>
        /// <param name="p_ConferenceType"></param>
        /// <param name="p_Callback"></param>
        /// <param name="p_State"></param>
        /// <param name="p_Interactions"></param>
        /// <returns></returns>
        public IAsyncResult BeginMakeNewConference(string p_ConferenceType, AsyncCallback p_Callback, object p_State, params Interaction[] p_Interactions)
        {
            NoOp();
            return null;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_AsyncResult"></param>
        /// <returns></returns>
        public bool EndPickup(IAsyncResult p_AsyncResult)
        {
            NoOp();
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns null.
        /// </summary>
        /// <param name="p_Interaction"></param>
        /// <param name="p_Callback"></param>
        /// <param name="p_State"></param>
        /// <returns></returns>
        public IAsyncResult BeginDisconnect(Interaction p_Interaction, AsyncCallback p_Callback, object p_State)
        {
            NoOp();
            return null;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_Interaction"></param>
        /// <param name="p_On"></param>
        /// <returns></returns>
        public bool Hold(Interaction p_Interaction, bool p_On)
        {
            NoOp();
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_AsyncResult"></param>
        /// <returns></returns>
        public bool EndPlayDigits(IAsyncResult p_AsyncResult)
        {
            NoOp();
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_AsyncResult"></param>
        /// <returns></returns>
        public bool EndRequestHelp(IAsyncResult p_AsyncResult)
        {
            NoOp();
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_Interaction"></param>
        /// <param name="p_Message"></param>
        /// <returns></returns>
        public bool RequestHelp(Interaction p_Interaction, string p_Message)
        {
            NoOp();
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_Interaction"></param>
        /// <param name="p_Name"></param>
        /// <param name="p_Value"></param>
        /// <returns></returns>
        public bool QueryAttribute(Interaction p_Interaction, string p_Name, out DateTime p_Value)
        {
            NoOp();
            p_Value = DateTime.MinValue;
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_Interaction"></param>
        /// <param name="p_Name"></param>
        /// <param name="p_Value"></param>
        /// <returns></returns>
        bool IInteractions.QueryAttribute(Interaction p_Interaction, string p_Name, out string p_Value)
        {
            // String out overload, reached through IInteractions; the public overload returns
            // DateTime.MinValue instead.
            NoOp();
            p_Value = null;
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_Interaction"></param>
        /// <param name="p_On"></param>
        /// <returns></returns>
        public bool Private(Interaction p_Interaction, bool p_On)
        {
            NoOp();
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_AsyncResult"></param>
        /// <returns></returns>
        public bool EndHold(IAsyncResult p_AsyncResult)
        {
            NoOp();
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns null.
        /// </summary>
        /// <param name="p_Interaction"></param>
        /// <param name="p_Callback"></param>
        /// <param name="p_State"></param>
        /// <returns></returns>
        public IAsyncResult BeginVoicemail(Interaction p_Interaction, AsyncCallback p_Callback, object p_State)
        {
            NoOp();
            return null;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_Interaction"></param>
        /// <param name="p_InteractionConsult"></param>
        /// <returns></returns>
        public bool ConsultTransfer(Interaction p_Interaction, Interaction p_InteractionConsult)
        {
            NoOp();
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns null.
        /// </summary>
        /// <param name="p_Interaction"></param>
        /// <param name="p_Target"></param>
        /// <param name="p_Callback"></param>
        /// <param name="p_State"></param>
        /// <returns></returns>
        public IAsyncResult BeginPark(Interaction p_Interaction, string p_Target, AsyncCallback p_Callback, object p_State)
        {
            NoOp();
            return null;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns null.
        /// </summary>
        /// <param name="p_Interaction"></param>
        /// <param name="p_On"></param>
        /// <param name="p_Callback"></param>
        /// <param name="p_State"></param>
        /// <returns></returns>
        public IAsyncResult BeginHold(Interaction p_Interaction, bool p_On, AsyncCallback p_Callback, object p_State)
        {
            NoOp();
            return null;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns null.
        /// </summary>
        /// <param name="p_Interaction"></param>
        /// <param name="p_Callback"></param>
        /// <param name="p_State"></param>
        /// <returns></returns>
        public IAsyncResult BeginPickup(Interaction p_Interaction, AsyncCallback p_Callback, object p_State)
        {
            NoOp();
            return null;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_Interaction"></param>
        /// <param name="p_On"></param>
        /// <returns></returns>
        public bool Mute(Interaction p_Interaction, bool p_On)
        {
            NoOp();
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_Interaction"></param>
        /// <param name="p_On"></param>
        /// <returns></returns>
        public bool Pause(Interaction p_Interaction, bool p_On)
        {
            NoOp();
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns null.
        /// </summary>
        /// <param name="p_Target"></param>
        /// <param name="p_Params"></param>
        /// <returns></returns>
        public IAsyncResult BeginConsultMakeCall(string p_Target, MakeCallParams p_Params)
        {
            NoOp();
            return null;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns null.
        /// </summary>
        /// <param name="p_Target"></param>
        /// <param name="p_Params"></param>
        /// <param name="p_Callback"></param>
        /// <param name="p_State"></param>
        /// <returns></returns>
        IAsyncResult IInteractions.BeginConsultMakeCall(string p_Target, MakeCallParams p_Params, AsyncCallback p_Callback, object p_State)
        {
            NoOp();
            return null;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns null.
        /// </summary>
        /// <param name="p_ConferenceType"></param>
        /// <param name="p_ConferenceID"></param>
        /// <param name="p_Callback"></param>
        /// <param name="p_State"></param>
        /// <param name="p_Interactions"></param>
        /// <returns></returns>
        public IAsyncResult BeginConferenceAddParties(string p_ConferenceType, int p_ConferenceID, AsyncCallback p_Callback, object p_State, params Interaction[] p_Interactions)
        {
            NoOp();
            return null;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_Interactions"></param>
        /// <param name="p_AsyncResult"></param>
        /// <returns></returns>
        public bool EndConferenceGetParties(out Interaction[] p_Interactions, IAsyncResult p_AsyncResult)
        {
            NoOp();
            p_Interactions = null;
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns null.
        /// </summary>
        /// <param name="target"></param>
        /// <param name="callback"></param>
        /// <param name="state"></param>
        /// <returns></returns>
        public IAsyncResult BeginCreateChat(string target, AsyncCallback callback, object state)
        {
            NoOp();
            return null;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="interaction"></param>
        /// <param name="asyncResult"></param>
        /// <returns></returns>
        public bool EndCreateChat(out Interaction interaction, IAsyncResult asyncResult)
        {
            NoOp();
            interaction = null;
            return false;
        }


        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_Interaction"></param>
        /// <returns></returns>
        public bool Pickup(Interaction p_Interaction)
        {
            NoOp();
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_AsyncResult"></param>
        /// <returns></returns>
        public bool EndPause(IAsyncResult p_AsyncResult)
        {
            NoOp();
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns null.
        /// </summary>
        /// <param name="p_Interaction"></param>
        /// <param name="p_On"></param>
        /// <param name="p_Callback"></param>
        /// <param name="p_State"></param>
        /// <returns></returns>
        public IAsyncResult BeginPause(Interaction p_Interaction, bool p_On, AsyncCallback p_Callback, object p_State)
        {
            NoOp();
            return null;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_Interaction"></param>
        /// <param name="p_AsyncResult"></param>
        /// <returns></returns>
        public bool EndConsultMakeCall(out Interaction p_Interaction, IAsyncResult p_AsyncResult)
        {
            NoOp();
            p_Interaction = null;
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_Interaction"></param>
        /// <param name="p_On"></param>
        /// <param name="p_Supervisor"></param>
        /// <returns></returns>
        public bool Listen(Interaction p_Interaction, bool p_On, bool p_Supervisor)
        {
            NoOp();
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_Interaction"></param>
        /// <param name="p_On"></param>
        /// <param name="p_Supervisor"></param>
        /// <returns></returns>
        public bool Coach(Interaction p_Interaction, bool p_On, bool p_Supervisor)
        {
            NoOp();
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_Target"></param>
        /// <param name="p_Params"></param>
        /// <param name="p_Interaction"></param>
        /// <returns></returns>
        public bool ConsultMakeCall(string p_Target, MakeCallParams p_Params, out Interaction p_Interaction)
        {
            NoOp();
            p_Interaction = null;
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_AsyncResult"></param>
        /// <returns></returns>
        public bool EndTransferToVoicemail(IAsyncResult p_AsyncResult)
        {
            NoOp();
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_AsyncResult"></param>
        /// <returns></returns>
        public bool EndJoin(IAsyncResult p_AsyncResult)
        {
            NoOp();
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_Interaction"></param>
        /// <param name="p_Name"></param>
        /// <param name="p_Value"></param>
        /// <returns></returns>
        public bool QueryWatchedAttribute(Interaction p_Interaction, string p_Name, out DateTime p_Value)
        {
            NoOp();
            p_Value = DateTime.MinValue;
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_Interaction"></param>
        /// <param name="p_Name"></param>
        /// <param name="p_Value"></param>
        /// <returns></returns>
        bool IInteractions.QueryWatchedAttribute(Interaction p_Interaction, string p_Name, out string p_Value)
        {
            // String out overload, reached through IInteractions; the DateTime form above returns
            // MinValue.
            NoOp();
            p_Value = null;
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_ConferenceType"></param>
        /// <param name="p_ConferenceID"></param>
        /// <param name="p_Interactions"></param>
        /// <returns></returns>
        public bool ConferenceGetParties(string p_ConferenceType, int p_ConferenceID, out Interaction[] p_Interactions)
        {
            NoOp();
            p_Interactions = null;
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_AsyncResult"></param>
        /// <returns></returns>
        public bool EndVoicemail(IAsyncResult p_AsyncResult)
        {
            NoOp();
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns null.
        /// </summary>
        /// <param name="p_Interaction"></param>
        /// <param name="p_InteractionConsult"></param>
        /// <param name="p_Callback"></param>
        /// <param name="p_State"></param>
        /// <returns></returns>
        public IAsyncResult BeginConsultTransfer(Interaction p_Interaction, Interaction p_InteractionConsult, AsyncCallback p_Callback, object p_State)
        {
            NoOp();
            return null;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns null.
        /// </summary>
        /// <param name="p_Interaction"></param>
        /// <param name="p_On"></param>
        /// <param name="p_Callback"></param>
        /// <param name="p_State"></param>
        /// <returns></returns>
        public IAsyncResult BeginMute(Interaction p_Interaction, bool p_On, AsyncCallback p_Callback, object p_State)
        {
            NoOp();
            return null;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_Interaction"></param>
        /// <param name="p_Target"></param>
        /// <returns></returns>
        public bool Park(Interaction p_Interaction, string p_Target)
        {
            NoOp();
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_Interaction"></param>
        /// <param name="p_Digits"></param>
        /// <returns></returns>
        public bool PlayDigits(Interaction p_Interaction, string p_Digits)
        {
            NoOp();
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns null.
        /// </summary>
        /// <param name="p_ConferenceType"></param>
        /// <param name="p_ConferenceID"></param>
        /// <param name="p_Callback"></param>
        /// <param name="p_State"></param>
        /// <returns></returns>
        public IAsyncResult BeginConferenceGetParties(string p_ConferenceType, int p_ConferenceID, AsyncCallback p_Callback, object p_State)
        {
            NoOp();
            return null;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_ConferenceID"></param>
        /// <param name="p_AsyncResult"></param>
        /// <returns></returns>
        public bool EndConferenceAddParties(out int p_ConferenceID, IAsyncResult p_AsyncResult)
        {
            NoOp();
            p_ConferenceID = 0;
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns null.
        /// </summary>
        /// <param name="p_Interaction"></param>
        /// <param name="p_Message"></param>
        /// <param name="p_Callback"></param>
        /// <param name="p_State"></param>
        /// <returns></returns>
        public IAsyncResult BeginRequestHelp(Interaction p_Interaction, string p_Message, AsyncCallback p_Callback, object p_State)
        {
            NoOp();
            return null;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_Interaction"></param>
        /// <param name="p_Target"></param>
        /// <returns></returns>
        public bool BlindTransfer(Interaction p_Interaction, string p_Target)
        {
            NoOp();
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns null.
        /// </summary>
        /// <param name="p_Interaction"></param>
        /// <param name="p_Digits"></param>
        /// <param name="p_Callback"></param>
        /// <param name="p_State"></param>
        /// <returns></returns>
        public IAsyncResult BeginPlayDigits(Interaction p_Interaction, string p_Digits, AsyncCallback p_Callback, object p_State)
        {
            NoOp();
            return null;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_AsyncResult"></param>
        /// <returns></returns>
        public bool EndBlindTransfer(IAsyncResult p_AsyncResult)
        {
            NoOp();
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns null.
        /// </summary>
        /// <param name="p_Interaction"></param>
        /// <param name="p_On"></param>
        /// <param name="p_Callback"></param>
        /// <param name="p_State"></param>
        /// <returns></returns>
        public IAsyncResult BeginPrivate(Interaction p_Interaction, bool p_On, AsyncCallback p_Callback, object p_State)
        {
            NoOp();
            return null;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_AsyncResult"></param>
        /// <returns></returns>
        public bool EndRecord(IAsyncResult p_AsyncResult)
        {
            NoOp();
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_AsyncResult"></param>
        /// <returns></returns>
        public bool EndListen(IAsyncResult p_AsyncResult)
        {
            NoOp();
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_AsyncResult"></param>
        /// <returns></returns>
        public bool EndCoach(IAsyncResult p_AsyncResult)
        {
            NoOp();
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_Interaction"></param>
        /// <returns></returns>
        public bool Voicemail(Interaction p_Interaction)
        {
            NoOp();
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_AsyncResult"></param>
        /// <returns></returns>
        public bool EndPrivate(IAsyncResult p_AsyncResult)
        {
            NoOp();
            return false;
        }

        #endregion

        #region IProfile methods

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_Namespace"></param>
        /// <param name="p_Name"></param>
        /// <param name="p_Value"></param>
        /// <returns></returns>
        public bool ProfileGetValue(string p_Namespace, string p_Name, out string p_Value)
        {
            NoOp();
            p_Value = null;
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_Namespace"></param>
        /// <param name="p_Name"></param>
        /// <param name="p_Value"></param>
        /// <returns></returns>
        public bool ProfileSetValue(string p_Namespace, string p_Name, string p_Value)
        {
            NoOp();
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_Namespace"></param>
        /// <param name="p_Name"></param>
        /// <returns></returns>
        public bool DeleteProfile(string p_Namespace, string p_Name)
        {
            NoOp();
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_Namespace"></param>
        /// <returns></returns>
        bool IProfile.DeleteProfile(string p_Namespace)
        {
            // Single-argument overload, reached only through IProfile.
            NoOp();
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_Namespace"></param>
        /// <param name="p_Name"></param>
        /// <param name="p_Values"></param>
        /// <returns></returns>
        public bool ProfileSetValues(string p_Namespace, string p_Name, IList p_Values)
        {
            NoOp();
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_Namespace"></param>
        /// <param name="p_Name"></param>
        /// <param name="p_Values"></param>
        /// <returns></returns>
        public bool ProfileGetValues(string p_Namespace, string p_Name, out string[] p_Values)
        {
            NoOp();
            p_Values = null;
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_Namespaces"></param>
        /// <returns></returns>
        public bool GetProfileInfo(string[] p_Namespaces)
        {
            NoOp();
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_Namespace"></param>
        /// <param name="p_Recursive"></param>
        /// <returns></returns>
        bool IProfile.GetProfileInfo(string p_Namespace, bool p_Recursive)
        {
            // Reached only through IProfile; it differs from the two-string overload by its bool
            // parameter.
            NoOp();
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_Namespace"></param>
        /// <param name="p_Name"></param>
        /// <returns></returns>
        bool IProfile.GetProfileInfo(string p_Namespace, string p_Name)
        {
            NoOp();
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <returns></returns>
        public bool SetProfileInfo()
        {
            NoOp();
            return false;
        }

        #endregion

        #region IQueue

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_Callback"></param>
        /// <param name="p_ScopedQueueName"></param>
        /// <returns></returns>
        public bool QueueStopWatch(IQueueWatchCallback p_Callback, string p_ScopedQueueName)
        {
            NoOp();
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_Callback"></param>
        /// <param name="p_ScopedQueueName"></param>
        /// <param name="p_AttributeNames"></param>
        /// <returns></returns>
        public bool QueueStartWatch(IQueueWatchCallback p_Callback, string p_ScopedQueueName, params string[] p_AttributeNames)
        {
            NoOp();
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_ScopedQueueName"></param>
        /// <param name="p_Interactions"></param>
        /// <returns></returns>
        public bool QueueGetContents(string p_ScopedQueueName, out Interaction[] p_Interactions)
        {
            NoOp();
            p_Interactions = null;
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns null.
        /// </summary>
        /// <param name="workgroup"></param>
        /// <param name="method"></param>
        /// <param name="asyncallback"></param>
        /// <param name="state"></param>
        /// <returns></returns>
        public IAsyncResult BeginWorkgroupStatsStartWatch(string workgroup, WorkgroupStatsEventDelegate method, AsyncCallback asyncallback, object state)
        {
            NoOp();
            return null;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="result"></param>
        /// <returns></returns>
        public bool EndWorkgroupStatsStartWatch(IAsyncResult result)
        {
            NoOp();
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns null.
        /// </summary>
        /// <param name="workgroup"></param>
        /// <param name="method"></param>
        /// <param name="asyncallback"></param>
        /// <param name="state"></param>
        /// <returns></returns>
        public IAsyncResult BeginWorkgroupStatsStopWatch(string workgroup, WorkgroupStatsEventDelegate method, AsyncCallback asyncallback, object state)
        {
            NoOp();
            return null;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="result"></param>
        /// <returns></returns>
        public bool EndWorkgroupStatsStopWatch(IAsyncResult result)
        {
            NoOp();
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns null.
        /// </summary>
        /// <param name="workgroup"></param>
        /// <param name="asyncallback"></param>
        /// <param name="state"></param>
        /// <returns></returns>
        public IAsyncResult BeginGetAgentWorkgroupStats(string workgroup, AsyncCallback asyncallback, object state)
        {
            NoOp();
            return null;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="agentWorkgroupStats"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public bool EndGetAgentWorkgroupStats(out AgentWorkgroupStats agentWorkgroupStats,IAsyncResult result)
        {
            // Unlike the other stubs, the out value is set before the log call; either order
            // satisfies the rule that it is assigned before return.
            agentWorkgroupStats=null;
            NoOp();
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns null.
        /// </summary>
        /// <param name="user"></param>
        /// <param name="on"></param>
        /// <param name="method"></param>
        /// <param name="asyncallback"></param>
        /// <param name="state"></param>
        /// <returns></returns>
        public IAsyncResult BeginWatchAgentWorkgroupActivation(string user, bool on, AgentActivationEventDelegate method, AsyncCallback asyncallback, object state)
        {
            NoOp();
            return null;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="result"></param>
        /// <returns></returns>
        public bool EndWatchAgentWorkgroupActivation(IAsyncResult result)
        {
            NoOp();
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns null.
        /// </summary>
        /// <param name="workgroups"></param>
        /// <param name="active"></param>
        /// <param name="asyncallback"></param>
        /// <param name="state"></param>
        /// <returns></returns>
        public IAsyncResult BeginWorkgroupActivateSelf(string[] workgroups, bool[] active, AsyncCallback asyncallback, object state)
        {
            NoOp();
            return null;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="result"></param>
        /// <returns></returns>
        public bool EndWorkgroupActivateSelf(IAsyncResult result)
        {
            NoOp();
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_ScopedQueueName"></param>
        /// <param name="on"></param>
        /// <param name="silentAlerting"></param>
        /// <returns></returns>
        public bool QueueSetAlerting(string p_ScopedQueueName, bool on, bool silentAlerting)
        {
            NoOp();
            return false;
        }

        #endregion

        #region IErrorState

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns an empty string.
        /// </summary>
        /// <returns></returns>
        public string GetLastErrorText()
        {
            NoOp();
            return string.Empty;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns 0.
        /// </summary>
        /// <returns></returns>
        public int GetLastError()
        {
            NoOp();
            return 0;
        }

        #endregion

        #region IDirectories

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_DirectoryResult"></param>
        /// <param name="p_Contacts"></param>
        /// <param name="p_MoreRows"></param>
        /// <param name="p_Result"></param>
        /// <returns></returns>
        public bool EndGetDirectoryRows(out DirectoryResult p_DirectoryResult, out DirectoryContact[] p_Contacts, out bool p_MoreRows, IAsyncResult p_Result)
        {
            NoOp();
            // A dedicated NoOp result lets callers tell that no directory was queried apart from a
            // real empty result.
            p_DirectoryResult = DirectoryResult.NoOp;
            p_Contacts = null;
            // With false here, a paging loop that keeps going while more rows remain ends after
            // one pass.
            p_MoreRows = false;
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_DirectoryNames"></param>
        /// <param name="p_Callback"></param>
        /// <param name="p_On"></param>
        /// <returns></returns>
        public bool WatchDirectoryChanges(string[] p_DirectoryNames, IDirectoryCallback p_Callback, bool p_On)
        {
            NoOp();
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_Callback"></param>
        /// <param name="p_On"></param>
        /// <returns></returns>
        public bool WatchAvailableDirectoriesChanges(IDirectoriesCallback p_Callback, bool p_On)
        {
            NoOp();
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns null.
        /// </summary>
        /// <param name="p_DirectoryName"></param>
        /// <param name="p_Keys"></param>
        /// <param name="p_Callback"></param>
        /// <param name="p_State"></param>
        /// <returns></returns>
        public IAsyncResult BeginDirectoryDeleteContacts(string p_DirectoryName, string[] p_Keys, AsyncCallback p_Callback, object p_State)
        {
            NoOp();
            return null;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_DirectoryName"></param>
        /// <param name="p_Contacts"></param>
        /// <returns></returns>
        public bool DirectoryUpdateContacts(string p_DirectoryName, DirectoryContact[] p_Contacts)
        {
            NoOp();
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_DirectoryName"></param>
        /// <param name="p_Start"></param>
        /// <param name="p_Keys"></param>
        /// <param name="p_KeysRemoved"></param>
        /// <param name="p_ContactsAdded"></param>
        /// <param name="p_Matches"></param>
        /// <returns></returns>
        public bool DirectoryCompareKeys(string p_DirectoryName, int p_Start, string[] p_Keys, out string[] p_KeysRemoved, out DirectoryContact[] p_ContactsAdded, out int p_Matches)
        {
            NoOp();
            p_KeysRemoved = null;
            p_ContactsAdded = null;
            // Zero matches, with null key and contact arrays; callers must test for null before
            // iterating.
            p_Matches = 0;
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_DirectoryInfos"></param>
        /// <returns></returns>
        public bool GetAvailableDirectories(out DirectoryInfo[] p_DirectoryInfos)
        {
            NoOp();
            p_DirectoryInfos = null;
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_DirectoryName"></param>
        /// <param name="p_Keys"></param>
        /// <returns></returns>
        public bool DirectoryDeleteContacts(string p_DirectoryName, string[] p_Keys)
        {
            NoOp();
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns null.
        /// </summary>
        /// <param name="p_DirectoryName"></param>
        /// <param name="p_Contacts"></param>
        /// <param name="p_Callback"></param>
        /// <param name="p_State"></param>
        /// <returns></returns>
        public IAsyncResult BeginDirectoryUpdateContacts(string p_DirectoryName, DirectoryContact[] p_Contacts, AsyncCallback p_Callback, object p_State)
        {
            NoOp();
            return null;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_KeysRemoved"></param>
        /// <param name="p_ContactsAdded"></param>
        /// <param name="p_Matches"></param>
        /// <param name="p_Result"></param>
        /// <returns></returns>
        public bool EndDirectoryCompareKeys(out string[] p_KeysRemoved, out DirectoryContact[] p_ContactsAdded, out int p_Matches, IAsyncResult p_Result)
        {
            NoOp();
            p_KeysRemoved = null;
            p_ContactsAdded = null;
            p_Matches = 0;
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns null.
        /// </summary>
        /// <param name="p_DirectoryName"></param>
        /// <param name="p_Start"></param>
        /// <param name="p_Keys"></param>
        /// <param name="p_Callback"></param>
        /// <param name="p_State"></param>
        /// <returns></returns>
        public IAsyncResult BeginDirectoryCompareKeys(string p_DirectoryName, int p_Start, string[] p_Keys, AsyncCallback p_Callback, object p_State)
        {
            NoOp();
            return null;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns null.
        /// </summary>
        /// <param name="p_Params"></param>
        /// <param name="p_Callback"></param>
        /// <param name="p_State"></param>
        /// <returns></returns>
        public IAsyncResult BeginGetDirectoryRows(GetRowsParameters p_Params, AsyncCallback p_Callback, object p_State)
        {
            NoOp();
            return null;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_Result"></param>
        /// <returns></returns>
        public bool EndDirectoryUpdateContacts(IAsyncResult p_Result)
        {
            NoOp();
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_Params"></param>
        /// <param name="p_DirectoryResult"></param>
        /// <param name="p_Contacts"></param>
        /// <param name="p_MoreRows"></param>
        /// <returns></returns>
        public bool GetDirectoryRows(GetRowsParameters p_Params, out DirectoryResult p_DirectoryResult, out DirectoryContact[] p_Contacts, out bool p_MoreRows)
        {
            NoOp();
            p_DirectoryResult = DirectoryResult.NoOp;
            p_Contacts = null;
            p_MoreRows = false;
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_Result"></param>
        /// <returns></returns>
        public bool EndDirectoryDeleteContacts(IAsyncResult p_Result)
        {
            NoOp();
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_DirectoryName"></param>
        /// <returns></returns>
        public bool DirectoryRefreshContacts(string p_DirectoryName)
        {
            NoOp();
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_SpeedDialName"></param>
        /// <param name="p_AccessMask"></param>
        /// <param name="p_NewSpeedDialIdentity"></param>
        /// <returns></returns>
        public bool DirectoryCreateSpeedDial(string p_SpeedDialName, int p_AccessMask, out string p_NewSpeedDialIdentity)
        {
            NoOp();
            // An empty string rather than null is handed back as the new identity. Callers should
            // still go by the false return.
            p_NewSpeedDialIdentity = string.Empty;
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns null.
        /// </summary>
        /// <param name="p_SpeedDialName"></param>
        /// <param name="p_AccessMask"></param>
        /// <param name="p_Callback"></param>
        /// <param name="p_State"></param>
        /// <returns></returns>
        public IAsyncResult BeginDirectoryCreateSpeedDial(string p_SpeedDialName, int p_AccessMask, AsyncCallback p_Callback, object p_State)
        {
            NoOp();
            return null;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_NewSpeedDialIdentity"></param>
        /// <param name="p_Result"></param>
        /// <returns></returns>
        public bool EndDirectoryCreateSpeedDial(out string p_NewSpeedDialIdentity, IAsyncResult p_Result)
        {
            NoOp();
            p_NewSpeedDialIdentity = string.Empty;
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_DirectoryName"></param>
        /// <param name="p_NewName"></param>
        /// <returns></returns>
        public bool DirectoryRenameSpeedDial(string p_DirectoryName, string p_NewName)
        {
            NoOp();
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns null.
        /// </summary>
        /// <param name="p_DirectoryName"></param>
        /// <param name="p_NewName"></param>
        /// <param name="p_Callback"></param>
        /// <param name="p_State"></param>
        /// <returns></returns>
        public IAsyncResult BeginDirectoryRenameSpeedDial(string p_DirectoryName, string p_NewName, AsyncCallback p_Callback, object p_State)
        {
            NoOp();
            return null;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_Result"></param>
        /// <returns></returns>
        public bool EndDirectoryRenameSpeedDial(IAsyncResult p_Result)
        {
            NoOp();
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_SpeedDialName"></param>
        /// <returns></returns>
        public bool DirectoryDeleteSpeedDial(string p_SpeedDialName)
        {
            NoOp();
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns null.
        /// </summary>
        /// <param name="p_SpeedDialName"></param>
        /// <param name="p_Callback"></param>
        /// <param name="p_State"></param>
        /// <returns></returns>
        public IAsyncResult BeginDirectoryDeleteSpeedDial(string p_SpeedDialName, AsyncCallback p_Callback, object p_State)
        {
            NoOp();
            return null;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_Result"></param>
        /// <returns></returns>
        public bool EndDirectoryDeleteSpeedDial(IAsyncResult p_Result)
        {
            NoOp();
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_DirectoryName"></param>
        /// <param name="p_Links"></param>
        /// <returns></returns>
        public bool DirectoryUpdateLinkedContacts(string p_DirectoryName, DirectoryContactLink[] p_Links)
        {
            NoOp();
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns null.
        /// </summary>
        /// <param name="p_DirectoryName"></param>
        /// <param name="p_Links"></param>
        /// <param name="p_Callback"></param>
        /// <param name="p_State"></param>
        /// <returns></returns>
        public IAsyncResult BeginDirectoryUpdateLinkedContacts(string p_DirectoryName, DirectoryContactLink[] p_Links, AsyncCallback p_Callback, object p_State)
        {
            NoOp();
            return null;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_Result"></param>
        /// <returns></returns>
        public bool EndDirectoryUpdateLinkedContacts(IAsyncResult p_Result)
        {
            NoOp();
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="trackerDirectoryName"></param>
        /// <param name="settings"></param>
        /// <param name="attributes"></param>
        /// <param name="newTrackerDirectoryId"></param>
        /// <returns></returns>
        public bool CreateTrackerFilteredDirectory(string trackerDirectoryName, Dictionary<string, string> settings, Dictionary<string, string> attributes, out string newTrackerDirectoryId)
        {
            NoOp();
            newTrackerDirectoryId = string.Empty;
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="trackerDirectoryId"></param>
        /// <returns></returns>
        public bool DeleteTrackerFilteredDirectory(string trackerDirectoryId)
        {
            NoOp();
            return false;
        }

        #endregion

        #region IGeneralEvents

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_On"></param>
        /// <returns></returns>
        public bool WatchVoicemailWaitingEvents(bool p_On)
        {
            // No watch is started, so the VoicemailWaitingChanged event is never raised by this
            // class.
            NoOp();
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_On"></param>
        /// <returns></returns>
        public bool WatchCallHistoryEvents(bool p_On)
        {
            NoOp();
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_On"></param>
        /// <returns></returns>
        public bool WatchScreenPopEvents(bool p_On)
        {
            NoOp();
            return false;
        }

        #endregion

        #region IVoiceMessage

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_MessageId"></param>
        /// <param name="p_AttachmentId"></param>
        /// <param name="MarkAsRead"></param>
        /// <returns></returns>
        public bool VoiceMessagePlay(string p_MessageId, string p_AttachmentId, bool MarkAsRead)
        {
            // No playback starts, so MessagePlayResult is never raised for it.
            NoOp();
            return false;
        }
        
        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <returns></returns>
        public bool VoiceMessageStop()
        {
            NoOp();
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_MessageId"></param>
        /// <returns></returns>
        public bool VoiceMessageDelete(string p_MessageId)
        {
            NoOp();
            return false;
        }
        #endregion

        #region IServerParameters Members

        /// <summary>
        /// This method will always fail in the NoOp case.
        /// </summary>
        /// <param name="p_Name">The key in the dictionary.</param>
        /// <param name="p_Value">The returned value.</param>
        /// <returns></returns>
        public bool GetServerParameter(string p_Name, out string p_Value)
        {
            NoOp();
            // The empty string is not a parameter value; only the false return says the lookup
            // failed.
            p_Value = string.Empty;

            return false;
        }

        #endregion

        #region IVoicePrompts Members

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_Type"></param>
        /// <param name="p_VoicePromptAction"></param>
        /// <returns></returns>
        public bool ManageVoicePrompts(VoicePromptType p_Type, int p_VoicePromptAction)
        {
            NoOp();
            return false;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns null.
        /// </summary>
        /// <param name="p_Type"></param>
        /// <param name="p_VoicePromptAction"></param>
        /// <param name="p_Callback"></param>
        /// <param name="p_State"></param>
        /// <returns></returns>
        public IAsyncResult BeginManageVoicePrompts(VoicePromptType p_Type, int p_VoicePromptAction, AsyncCallback p_Callback, object p_State)
        {
            NoOp();
            return null;
        }

        /// <summary>
        /// This method is implemented as a dummy method and is meant to keep the
        /// compiler happy.  This method always returns false.
        /// </summary>
        /// <param name="p_Result"></param>
        /// <returns></returns>
        public bool EndManageVoicePrompts(IAsyncResult p_Result)
        {
            NoOp();
            return false;
        }

        #endregion

        #region ILicense Members

        /// <summary>
        /// Do nothing.
        /// </summary>
        /// <param name="p_Callback"></param>
        /// <param name="p_On"></param>
        /// <param name="p_LicenseNames"></param>
        /// <returns></returns>
        public bool WatchLicenseChanges(ILicenseCallback p_Callback, bool p_On, string[] p_LicenseNames)
        {
            // No callback is registered, so p_Callback never receives a licence change.
            NoOp();
            return false;
        }

        /// <summary>
        /// Do nothing.
        /// </summary>
        /// <param name="p_Requests"></param>
        /// <param name="p_Responses"></param>
        /// <returns></returns>
        public bool RequestLicenses(LicenseRequest[] p_Requests, out bool[] p_Responses)
        {
            NoOp();
            // A zero-length array, not null, so callers can read Length or loop over the responses
            // without a null check. No request is granted.
            p_Responses = new bool[0];
            return false;
        }

        #endregion
    }
}
