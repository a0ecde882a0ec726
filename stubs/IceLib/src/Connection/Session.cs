// Stand-in for the vendor client SDK (PELMEDEX.IceLib.Connection.Session): a logon to the in-process stand-in server
// (PELMEDEX.IceLib.Server.StandInServer). Raw bridge messages run over an IBridgeClient answered by that server.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using PELMEDEX.IceLib.Internal;
using PELMEDEX.IceLib.Server;
using PELMEDEX.ThinBridge;
using PELMEDEX.ThinBridge.Types;

namespace PELMEDEX.IceLib.Connection
{
    public class Session : IDisposable
    {
        private static long s_NextSessionId;
        private readonly IBridgeClient m_GivenBridge;
        private IBridgeClient m_Bridge;
        private readonly Dictionary<long, EventHandler<MessageReceivedEventArgs>> m_Handlers = new Dictionary<long, EventHandler<MessageReceivedEventArgs>>();
        private SessionSettings m_SessionSettings;
        private HostSettings m_HostSettings;
        private AuthSettings m_AuthSettings;
        private StationSettings m_StationSettings;

        public Session() { }

        /// <summary>A session whose messages run over the given bridge instead of a new one to the stand-in server.</summary>
        public Session(IBridgeClient bridge) { m_GivenBridge = bridge; }

        public event EventHandler<ConnectionStateChangedEventArgs> ConnectionStateChanged;

        public ConnectionState ConnectionState { get; private set; }
        public string UserId { get; private set; }
        public long SessionId { get; private set; }
        public string SessionManagerName { get { return StandInServer.Instance.Data.ServerName; } }
        public Version SessionManagerVersion { get { return new Version(4, 0); } }
        public string ICServer { get { return StandInServer.Instance.Data.ServerName; } }
        public TimeSpan ClockSkew { get { return TimeSpan.Zero; } }
        public bool AutoReconnectEnabled { get; set; }
        public int AutoReconnectInterval { get; private set; }
        public int AutoReconnectMaximum { get; private set; }
        public bool IsReadyForInteractions { get; private set; }

        public void SetAutoReconnectInterval(int seconds) { SetAutoReconnectInterval(seconds, -1); }
        public void SetAutoReconnectInterval(int seconds, int maximumSeconds) { AutoReconnectInterval = seconds; AutoReconnectMaximum = maximumSeconds; }

        /// <summary>Tells the server the client can take interactions now (needs a connected session).</summary>
        public void SetReadyForInteractionsAsync(System.ComponentModel.AsyncCompletedEventHandler completed, object userState)
        {
            System.Threading.ThreadPool.QueueUserWorkItem(delegate
            {
                Exception error = null;
                try { CheckSession(); IsReadyForInteractions = true; }
                catch (Exception e) { error = e; }
                if (completed != null) completed(this, new System.ComponentModel.AsyncCompletedEventArgs(error, false, userState));
            });
        }
        /// <summary>The stand-in server runs in this process: nothing goes over a network, nothing is encrypted.</summary>
        public bool IsEncrypted { get { return false; } }

        public void Connect(SessionSettings sessionSettings, HostSettings hostSettings, AuthSettings authSettings, StationSettings stationSettings)
        {
            if (sessionSettings == null || hostSettings == null || authSettings == null || stationSettings == null)
                throw new ArgumentNullException(sessionSettings == null ? "sessionSettings" : hostSettings == null ? "hostSettings" : authSettings == null ? "authSettings" : "stationSettings");
            SetState(ConnectionState.Attempting, ConnectionStateReason.LogOn, "Logging on");
            try
            {
                StandInServer server = StandInServer.Instance;
                ICAuthSettings ic = authSettings as ICAuthSettings;
                AlternateWindowsAuthSettings alt = authSettings as AlternateWindowsAuthSettings;
                ServerUser user = ic != null ? server.Logon(ic.UserId, ic.Password) : alt != null ? server.Logon(alt.AccountName, alt.Password) : server.LogonWindows(Environment.UserName);
                CheckStation(stationSettings);
                m_SessionSettings = sessionSettings;
                m_HostSettings = hostSettings;
                m_AuthSettings = authSettings;
                m_StationSettings = stationSettings;
                UserId = user.Id;
                SessionId = Interlocked.Increment(ref s_NextSessionId);
                m_Bridge = m_GivenBridge ?? new LocalBridgeClient(new ClientLibAnswers(this));
                m_Bridge.MessageReceived += OnBridgeMessage;
            }
            catch (IceLibException e)
            {
                SetState(ConnectionState.Down, ConnectionStateReason.LogOnFailed, e.Message);
                throw;
            }
            SetState(ConnectionState.Up, ConnectionStateReason.ConnectSucceeded, "Logged on");
        }

        public void Disconnect()
        {
            m_Lost = false;
            if (ConnectionState != ConnectionState.Up) return;
            m_Bridge.MessageReceived -= OnBridgeMessage;
            StandInServer.Instance.Logoff(UserId);
            SetState(ConnectionState.Down, ConnectionStateReason.UserLogOff, "Logged off");
        }

        public void Dispose() { Disconnect(); }

        private bool m_Lost;
        private Timer m_Reconnect;

        /// <summary>The connection to the server is lost (a network failure, a server restart): the session goes down and, from
        /// AutoReconnectInterval seconds on, logs on again with its last settings whenever AutoReconnectEnabled is set.</summary>
        internal void LoseConnection(string message)
        {
            if (ConnectionState != ConnectionState.Up) return;
            m_Bridge.MessageReceived -= OnBridgeMessage;
            m_Lost = true;
            SetState(ConnectionState.Down, ConnectionStateReason.ServerNotResponding, message);
            if (m_Reconnect != null) m_Reconnect.Dispose();
            m_Reconnect = new Timer(delegate
            {
                if (!m_Lost || ConnectionState != ConnectionState.Down) return;
                try { if (AutoReconnectEnabled) { Connect(m_SessionSettings, m_HostSettings, m_AuthSettings, m_StationSettings); m_Lost = false; return; } }
                catch (IceLibException) { }
                m_Reconnect.Change(Math.Max(1, AutoReconnectInterval) * 1000, Timeout.Infinite);
            });
            m_Reconnect.Change(Math.Max(1, AutoReconnectInterval) * 1000, Timeout.Infinite);
        }

        public void CheckSession()
        {
            if (ConnectionState != ConnectionState.Up)
                throw new IceLibException("The session is not connected.");
        }

        public void ChangeStation(StationSettings stationSettings)
        {
            CheckSession();
            CheckStation(stationSettings);
            m_StationSettings = stationSettings;
        }

        private static void CheckStation(StationSettings settings)
        {
            if (settings is WorkstationSettings && StandInServer.Instance.FindStation(settings.StationId) == null)
                throw new IceLibException("The station '" + settings.StationId + "' does not exist.");
        }

        public SessionSettings GetSessionSettings() { return m_SessionSettings; }
        public AuthSettings GetAuthSettings() { return m_AuthSettings; }
        public StationSettings GetStationSettings() { return m_StationSettings; }

        public StationInfo GetStationInfo()
        {
            CheckSession();
            ServerStation s = StandInServer.Instance.FindStation(m_StationSettings.StationId);
            RemoteStationSettings remote = m_StationSettings as RemoteStationSettings;
            return new StationInfo
            {
                Id = m_StationSettings.StationId,
                Extension = s != null ? s.Extension : remote != null ? remote.RemoteNumber : string.Empty,
                CanBeDialed = s != null || remote != null,
                Type = remote != null ? StationType.Transient : StationType.User,
                SipAddress = s != null ? "sip:" + s.Extension + "@" + ICServer : string.Empty,
                SipUser = s != null ? s.Id : string.Empty,
                SipPassword = string.Empty
            };
        }

        // ---- raw messages ----
        public Message CreateMessage(long messageType) { return new Message(messageType); }

        public Message SendMessage(Message message)
        {
            CheckSession();
            return m_Bridge.SendMessage(message);
        }

        public IAsyncResult BeginSendMessage(Message message, AsyncCallback callback, object state)
        {
            CheckSession();
            return m_Bridge.BeginSendMessage(message, callback, state);
        }

        public Message EndSendMessage(IAsyncResult asyncResult) { return m_Bridge.EndSendMessage(asyncResult); }

        public void RegisterMessageHandler(long messageType, EventHandler<MessageReceivedEventArgs> handler)
        {
            lock (m_Handlers)
            {
                EventHandler<MessageReceivedEventArgs> h;
                m_Handlers.TryGetValue(messageType, out h);
                m_Handlers[messageType] = h + handler;
            }
        }

        public void DeregisterMessageHandler(long messageType, EventHandler<MessageReceivedEventArgs> handler)
        {
            lock (m_Handlers)
            {
                EventHandler<MessageReceivedEventArgs> h;
                if (m_Handlers.TryGetValue(messageType, out h)) m_Handlers[messageType] = h - handler;
            }
        }

        private void OnBridgeMessage(object sender, BridgeMessageEventArgs e)
        {
            EventHandler<MessageReceivedEventArgs> h;
            lock (m_Handlers) m_Handlers.TryGetValue(e.Message.MessageType, out h);
            if (h != null) h(this, new MessageReceivedEventArgs(e.Message));
            if (e.Message.MessageType == (long)Message.Type.Connection_Event && e.Message.EventID == 3 && ConnectionState == ConnectionState.Up)
            {   // the server logged this session off
                m_Bridge.MessageReceived -= OnBridgeMessage;
                e.Message.Payload.Reset();
                e.Message.Payload.Reader.ReadUInt32();
                SetState(ConnectionState.Down, ConnectionStateReason.AdminLogoff, e.Message.Payload.Reader.ReadString());
            }
        }

        // ---- time ----
        private const string UtcFormat = "yyyyMMdd'T'HHmmss'Z'";

        public string LocalTimeToUtcString(DateTime localTime)
        {
            return localTime.ToUniversalTime().ToString(UtcFormat, CultureInfo.InvariantCulture);
        }

        public DateTime UtcStringToLocalTime(string utc)
        {
            // work-item times (Eic_DueDate) come without the 'T'
            return DateTime.ParseExact(utc, new[] { UtcFormat, "yyyyMMddHHmmss'Z'" }, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal).ToLocalTime();
        }

        private void SetState(ConnectionState state, ConnectionStateReason reason, string message)
        {
            ConnectionState = state;
            EventHandler<ConnectionStateChangedEventArgs> h = ConnectionStateChanged;
            if (h != null) h(this, new ConnectionStateChangedEventArgs(state, reason, message));
        }
    }
}
