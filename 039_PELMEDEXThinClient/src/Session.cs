/*
 * Declares session kinds and session lifecycle events. A factory builds a session either from a
 * bridge client with auth, session and station parameters or from an existing IceLib session. A
 * site interface exposes a session's ID, the session object, its bridge client and its last-error
 * state.
 */
using System;
using PELMEDEX.ThinBridge;

namespace PELMEDEX.ThinClient
{
    // Session types
    public enum SessionType
    {
        Normal,                              // regular session
        Restricted,                             // can make outbound calls only 
        Stationless,                             // user doesn't have a station
        NoOp
    }

    // Session events
    public delegate void SessionModifyEvent(object p_Session);
    public delegate void NewICServerEvent(NewICServerInfo[] p_Servers);
    public delegate void ScreenPopReceivedEvent(long callID, string actionName, string executableName, string applicationName, string topicName, string[] commands);

    public interface ISessionFactory
    {
        /// <summary>
        /// Both overloads return object, so callers must cast the result, and SessionCreated and
        /// SessionClosing also hand sessions out as object.
        /// </summary>
        object CreateSession(IBridgeClient p_BridgeClient, IAuthParameters p_AuthParameters, SessionParameters p_SessionParameters, StationParameters p_StationsParameters);
        object CreateSession(PELMEDEX.IceLib.Connection.Session p_IceLibSession);

        event SessionModifyEvent SessionCreated;
        event SessionModifyEvent SessionClosing;
    }


    public interface ISessionSite
    {
        long GetSessionID();
        object GetSession();
        IBridgeClient GetBridgeClient();
        bool CheckLastErrorList(NotifierReader p_Reader);
        bool CheckLastError(NotifierReader p_Reader);
        bool ReadLastError(NotifierReader p_Reader, out int p_LastError, out string p_LastErrorText, bool p_AlwaysReadErrorText);
        /// <summary>
        /// The last error is set either from a code with text or from an exception, and it is read
        /// back through LastError and LastErrorText.
        /// </summary>
        void SetLastError(int p_LastError, string p_LastErrorText);
        void SetLastError(Exception p_Exception);
        int LastError { get; }
        string LastErrorText { get; }
        bool AutoReconnect { set; get; }
    }
}
