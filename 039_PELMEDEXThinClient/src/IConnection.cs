namespace PELMEDEX.ThinClient
{
    using System;
    using PELMEDEX.IceLib.Connection;

    /// <summary>
    /// Implements a Connection instance
    /// </summary>
    public interface IConnection
    {
        /// <summary>
        /// Change station on the current connection
        /// </summary>
        /// <param name="p_Settings">
        /// Settings for the station.
        /// </param>
        /// <returns>True if successful, else false</returns>
        /// <remarks>
        /// May cause the station to change.
        /// </remarks>
        bool ChangeStation(StationSettings p_Settings);

        /// <summary>
        /// Change options on the interaction Manager
        /// </summary>
        /// <param name="p_Parameters">
        /// The parameters.
        /// </param>
        /// <returns>True if successful, else false</returns>
        bool ChangeSession(SessionParameters p_Parameters);

        /// <summary>
        /// Reconnect the current connection.
        /// </summary>
        /// <param name="p_AuthParameters">
        /// The Authentication parameters used to login
        /// </param>
        /// <param name="p_BridgeClient">
        /// The bridge client to use when connecting.
        /// </param>
        /// <returns>True if successful, else false</returns>
        /// <remarks>
        /// May cause the user or station to change.
        /// </remarks>
        bool Reconnect(IAuthParameters p_AuthParameters, PELMEDEX.ThinBridge.IBridgeClient p_BridgeClient);
        
        /// <summary>
        /// Disconnect the current connection.
        /// </summary>
        /// <returns>True if successful, else false</returns>
        bool Disconnect();

        /// <summary>
        /// Returns true if connection is up.
        /// </summary>
        /// <returns>True ig connection is up, else false.</returns>
        bool IsConnectionUp();

        /// <summary>
        /// Get or set the connectionstate
        /// </summary>
        ConnectionState ConnectionState { get; set; }

        /// <summary>
        /// Watch the connection state for changes.
        /// </summary>
        /// <param name="p_Callback">
        /// The object to receive callback events.
        /// </param>
        /// <param name="p_On">
        /// True to start watching, false to stop.
        /// </param>
        /// <returns>
        /// True if successful, else false.
        /// </returns>
        bool WatchConnectionState(IConnectionCallback p_Callback, bool p_On);

        /// <summary>
        /// Query station details for a given list of station ids
        /// </summary>
        /// <param name="p_Stations">Station full names</param>
        /// <param name="p_StationInfo">
        /// An array of StationInfo objects; if a station id can't be found, 
        /// null is passed back in that location's slot.
        /// </param>
        /// <returns>True if the query was successful, else false.</returns>
        bool QueryStationDetails(string[] p_Stations, out StationInfo[] p_StationInfo);

        /// <summary>
        /// Queries information about the specified phone number(s).
        /// </summary>
        /// <param name="p_Numbers">Array of phone numbers for which to retrieve built-in, root directory details.</param>
        /// <param name="p_PhoneNumberInfo">
        /// Information about the specified phone number
        /// </param>
        /// <returns>True if the query was successful, else false.</returns>
        bool QueryNumberDetails(string[] p_Numbers, out PhoneNumberInfo[] p_PhoneNumberInfo);
        
        /// <summary>
        /// Gets basic information about about a specific named system objects.
        /// </summary>
        /// <param name="p_Names">An array of object names.</param>
        /// <param name="p_SystemInfos">An array of SystemInfo objects; if a name can't 
        /// be found, null is passed back in that location's slot.
        /// </param>
        /// <returns>True if the query was successful, else false.</returns>
        bool QuerySystemInfo(string[] p_Names, out SystemInfo[] p_SystemInfos);
        
        /// <summary>
        /// Query Call History
        /// </summary>
        /// <param name="p_Filter">
        /// Valid Call History filter to use in search. See <see cref="CallHistoryFilterCriteria">CallHistoryFilterCriteria</see>
        /// </param>
        /// <param name="p_Items">
        /// A collection of CallHistoryInfo objects that match the filter.
        /// </param>
        /// <returns>True if query was successful, else false</returns>
        bool QueryCallHistory(CallHistoryFilterCriteria p_Filter, out CallHistoryInfo[] p_Items);

        /// <summary>
        /// Start an asynchronous query of station information for a set of stations.
        /// </summary>
        /// <param name="p_Stations">
        /// A string array of stations for which to retrieve details. Pass
        /// an empty array or a null to retrieve the details for all stations.
        /// </param>
        /// <param name="p_Callback">
        /// Pass a callback to be invoked when the query is completed.
        /// </param>
        /// <param name="p_State">
        /// State object that will be accessible in the async result. Pass null
        /// if you don't need access to it in your callback.
        /// </param>
        /// <returns>An IAsyncResult object.</returns>
        System.IAsyncResult BeginQueryStationDetails(string[] p_Stations, AsyncCallback p_Callback, object p_State);

        /// <summary>
        /// Completes an asynchronous name-based StationQueryDetails operation.
        /// </summary>
        /// <param name="p_StationInfo">
        /// An array of StationInfo objects; if a station id can't be found, 
        /// null is passed back in that location's slot.
        /// </param>
        /// <param name="p_AsyncResult">The IAsyncResult to finish.</param>
        /// <returns>True if the query was successful, else false.</returns>
        bool EndQueryStationDetails(out StationInfo[] p_StationInfo, System.IAsyncResult p_AsyncResult);
        
        /// <summary>
        /// Start an asynchronous query of phone number details.
        /// </summary>
        /// <param name="p_Numbers">A string array of phone numbers.</param>
        /// <param name="p_Callback">
        /// Pass a callback to be invoked when the query is completed.
        /// </param>
        /// <param name="p_State">
        /// State object that will be accessible in the async result. Pass null
        /// if you don't need access to it in your callback.
        /// </param>
        /// <returns>An IAsyncResult object.</returns>
        System.IAsyncResult BeginQueryNumberDetails(string[] p_Numbers, AsyncCallback p_Callback, object p_State);

        /// <summary>
        /// Completes an asynchronous QueryPhoneNumberInfoArray operation.
        /// </summary>
        /// <param name="p_PhoneNumberInfo">
        /// Information about the specified phone number
        /// </param>
        /// <param name="p_AsyncResult">The IAsyncResult to finish.</param>
        /// <returns>True if the query was successful, else false.</returns>
        bool EndQueryNumberDetails(out PhoneNumberInfo[] p_PhoneNumberInfo, System.IAsyncResult p_AsyncResult);

        /// <summary>
        /// Start an asynchronous query of basic information about about a 
        /// specific named system objects.
        /// </summary>
        /// <param name="p_Names">An array of object names.</param>
        /// <param name="p_Callback">
        /// Pass a callback to be invoked when the query is completed.
        /// </param>
        /// <param name="p_State">
        /// State object that will be accessible in the async result. Pass null
        /// if you don't need access to it in your callback.
        /// </param>
        /// <returns>An IAsyncResult object.</returns>
        System.IAsyncResult BeginQuerySystemInfo(string[] p_Names, AsyncCallback p_Callback, object p_State);

        /// <summary>
        /// Completes an asynchronous name-based SystemInfoQuery operation.
        /// </summary>
        /// <param name="p_SystemInfos">An array of SystemInfo objects; if a name can't 
        /// be found, null is passed back in that location's slot.
        /// </param>
        /// <param name="p_AsyncResult">The IAsyncResult to finish.</param>
        /// <returns>True if the query was successful, else false.</returns>
        bool EndQuerySystemInfo(out SystemInfo[] p_SystemInfos, System.IAsyncResult p_AsyncResult);

        /// <summary>
        /// Start an asynchronous query of call History
        /// </summary>
        /// <param name="p_Filter">
        /// Valid Call History filter to use in search. <see cref="CallHistoryFilterCriteria">CallHistoryFilterCriteria</see>
        /// </param>
        /// <param name="p_Callback">
        /// Pass a callback to be invoked when the query is completed.
        /// </param>
        /// <param name="p_State">
        /// State object that will be accessible in the async result. Pass null
        /// if you don't need access to it in your callback.
        /// </param>
        /// <returns>An IAsyncResult object.</returns>
        System.IAsyncResult BeginQueryCallHistory(CallHistoryFilterCriteria p_Filter, AsyncCallback p_Callback, object p_State);

        /// <summary>
        /// Completes an asynchronous QueryCallHistory operation
        /// </summary>
        /// <param name="p_Items">
        /// A collection of CallHistoryInfo objects that match the filter.
        /// </param>
        /// <param name="p_AsyncResult">The IAsyncResult to finish.</param>
        /// <returns>True if the query was successful, else false.</returns>
        bool EndQueryCallHistory(out CallHistoryInfo[] p_Items, System.IAsyncResult p_AsyncResult);

        /// <summary>
        /// Converts a local DateTime value to a UTC formatted string.
        /// </summary>
        /// <param name="p_LocalTime">
        /// The local time to be converted.
        /// </param>
        /// <param name="p_UTC">
        /// The resultant UTC formatted string.
        /// </param>
        /// <returns>True if successful, else false.</returns>
        bool LocalTimeToUTCString(DateTime p_LocalTime, out string p_UTC);

        /// <summary>
        /// Converts a UTC formatted string to a local DateTime value.
        /// </summary>
        /// <param name="p_UTC">
        /// The UTC formatted string to be converted.
        /// </param>
        /// <param name="p_LocalTime">
        /// The resultant local time.
        /// </param>
        /// <returns>True if successful, else false.</returns>
        bool UTCStringToLocalTime(string p_UTC, out DateTime p_LocalTime);

        #region Connection Properties
        /// <summary>
        /// The connected IC user id
        /// </summary>
        string UserId { get; }

        /// <summary>
        /// The connected IC Station id
        /// </summary>
        string StationId { get; }

        /// <summary>
        /// The connected IC workstation address
        /// </summary>
        string Workstation { get; }

        /// <summary>
        /// The Session Manager name this connection is attached to.
        /// A value of -sm: means that it is direct connected
        /// to the IC Server.
        /// </summary>
        string SessionManagerName { get; }

        /// <summary>
        /// The Interaction Server this connection is connected to.
        /// </summary>
        string ICServer { get; }

        /// <summary>
        /// Returns true if this session is a remote type session.
        /// </summary>
        bool IsRemoteStation { get; }

        /// <summary>
        /// Returns true if this is a persistent connection session.
        /// </summary>
        bool PersistentConnection { get; }

        /// <summary>
        /// Remote Station number for remote stations
        /// </summary>
        string RemoteNumber { get; }

        /// <summary>
        /// The 3 letter iso code of the language to use for this user's connection.
        /// </summary>
        string IsoLanguage { get; }

        /// <summary>
        /// The remote client's ID.  Only relevent if this is a remote 
        /// (basic) connection.
        /// </summary>
        string RemoteClientId { get; }

        /// <summary>
        /// The client version number that was negotiated at login.
        /// </summary>
        /// <seealso cref="PELMEDEX.IceLib.VersionInfo.VersioningSupport">Version Championship</seealso>
        int ClientVersion { get; }
    
        #region ClassOfService
        /// <summary>
        /// Class of Service for this Session.
        /// </summary>
        ClassOfService ClassOfService { get; }
        #endregion

        #region DeviceType
        /// <summary>
        /// Device Type of this Session
        /// </summary>
        DeviceType DeviceType { get; }
        #endregion

        #region SessionType
        /// <summary>
        /// End Service Type
        /// </summary>
        SessionType SessionType { get; }
        #endregion

        #region MediaSupported
        /// <summary>
        /// Get all media supported for this connection.
        /// </summary>
        int MediaSupported { get; }
        #endregion


        #region Station
        /// <summary>
        /// Get the station object.
        /// </summary>
        StationInfo Station { get; }
        #endregion

        #endregion

        #region Connection Events
        /// <summary>
        /// Event to be notified when this connection has been redirecting
        /// to a new Interaction Server.
        /// </summary>
        event NewICServerEvent NewICServer;

        #endregion
    }
}
