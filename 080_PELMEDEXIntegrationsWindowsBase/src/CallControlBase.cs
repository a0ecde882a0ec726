/*
 * Connects an integration to the running client over .NET remoting and keeps the integration told
 * the client's state. The constructor subscribes to the client's connection events over a
 * per-process TCP channel. OnNewConn fetches the remote session proxies, checks the licence and
 * starts a watch on the user's queue, whose changes come back through CallControlQueueWatcher into
 * InteractionChanged, InteractionRemoved, VisibilityChanged and QueueLostRights. These keep the
 * call list and its details under m_Lock and push caller ID, button state and pops to
 * ICallControlImpl. PerformAction, MakeCall and the query methods act through the current proxies.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;

using PELMEDEX.ThinClient;
using PELMEDEX.ThinClient.ClientLib;

using PELMEDEX.Integrations.Windows.Base;

namespace PELMEDEX.Integrations
{
    /// <summary>
    /// The link of an integration to the running client. It subscribes to the connection events of the
    /// client's remoting plug-in (034), and while the client is logged on it watches the user's queue there
    /// through IRemoteSession: it tells the integration (ICallControlImpl) the login state, the caller ID and
    /// the button state of the current call, pops calls meant for it, and runs call-control commands.
    /// </summary>
    public class CallControlBase : IDisposable
    {
        /// <summary>
        /// These are command names that PerformAction accepts; any name it does not recognise goes
        /// to the implementation's PerformCustomAction.
        /// </summary>
        public const string CommandPickup = "Pickup";
        public const string CommandHold = "Hold";
        public const string CommandMute = "Mute";
        public const string CommandTransfer = "Transfer";
        public const string CommandVoicemail = "Voicemail";
        public const string CommandDisconnect = "Disconnect";
        public const string CommandListen = "Listen";
        public const string CommandPause = "Pause";
        public const string CommandPrivate = "Private";
        public const string CommandRecord = "Record";
        public const string CommandAssistance = "Assistance";
        public const string CommandPopClient = "PopClient";
        public const string CommandUpdateToolbar = "UpdateToolbar";
        private const string CommandDialpad = "Dialpad";
        private const string CommandChangeStatus = "ChangeStatus";

        /// <summary>
        /// Shared by every instance in the process and created on first use of Channel.
        /// </summary>
        private static TcpChannel s_Channel;

        /// <summary>
        /// Guards m_Interactions, m_Details and m_Popped, and the session fields while OnNewConn
        /// and OnConnKilled swap them together.
        /// </summary>
        private readonly object m_Lock = new object();
        private ICallControlImpl m_Impl;
        private ICallControlLicenseImpl m_LicenseImpl;
        private RemoteSessionEvents m_Events;
        private EventMonitor m_Monitor;
        private CallControlQueueWatcher m_Watcher;
        private IRemoteSession m_RemoteSession;
        private Session m_Session;
        private string m_ScopedQueueName;
        private bool m_Connected;
        /// <summary>
        /// Holds the last button capability mask from the queue watch, so UpdateAll can resend it;
        /// the integration is sent this mask only while connected, and 0 otherwise.
        /// </summary>
        private int m_Visibility;
        /// <summary>The calls on the user's queue, oldest first; the current one is the newest still connected.</summary>
        private List<Interaction> m_Interactions = new List<Interaction>();
        /// <summary>
        /// Kept alongside m_Interactions: both gain an entry on the first change for an ID and lose
        /// it together on removal or when cleared.
        /// </summary>
        private Dictionary<long, InteractionDetails> m_Details = new Dictionary<long, InteractionDetails>();
        /// <summary>
        /// Records the IDs already popped, so each interaction is popped at most once while it
        /// stays on the queue.
        /// </summary>
        private List<long> m_Popped = new List<long>();

        /// <summary>
        /// The implementation may also be the licence implementation; if it does not implement
        /// ICallControlLicenseImpl, no licence check runs.
        /// </summary>
        public CallControlBase(ICallControlImpl p_Impl)
            : this(p_Impl, p_Impl as ICallControlLicenseImpl)
        {
        }

        public CallControlBase(ICallControlImpl p_Impl, ICallControlLicenseImpl p_LicenseImpl)
        {
            if (p_Impl == null)
            {
                throw new ArgumentNullException("p_Impl");
            }
            m_Impl = p_Impl;
            m_LicenseImpl = p_LicenseImpl;
            m_Watcher = new CallControlQueueWatcher(this);

            // The integration hears "not connected" at first, after its own construction (off the caller's thread).
            System.Threading.ThreadPool.QueueUserWorkItem(delegate
            {
                try
                {
                    if (!m_Connected)
                    {
                        m_Impl.UpdateLoginInfo(false, null);
                        m_Impl.UpdateButtonVisibility(0);
                        m_Impl.UpdateCallerID(string.Empty, string.Empty);
                    }
                }
                catch (Exception ex)
                {
                    BaseTraceTopics.IntegrationsBase.exception(ex, "CallControlBase: first state");
                }
            });

            m_Events = new RemoteSessionEvents();
            m_Events.NewConn += OnNewConn;
            m_Events.ConnUp += OnConnUp;
            m_Events.ConnDown += OnConnDown;
            m_Events.ConnKilled += OnConnKilled;
            // The subscriber name is the app name plus the process ID; for example, app "Crm" in
            // process 4321 gives "Crm[4321]".
            m_Monitor = new EventMonitor(Channel, m_Events, typeof(RemoteSessionEvents),
                string.Format("{0}[{1}]", m_Impl.GetAppName(), Process.GetCurrentProcess().Id));
            BaseTraceTopics.IntegrationsBase.note("CallControlBase: subscribed for the client's session as {}", m_Impl.GetAppName());
        }

        /// <summary>One channel per process, on a free port of localhost, for the client to call back.</summary>
        private static TcpChannel Channel
        {
            get
            {
                // Locking on the type makes the lazy creation happen only once, even when
                // instances are built on several threads.
                lock (typeof(CallControlBase))
                {
                    if (s_Channel == null)
                    {
                        Hashtable formatter = new Hashtable();
                        // Full type filtering on the server formatter lets incoming calls carry
                        // any serializable types and object references, which the low filter level
                        // would reject.
                        formatter["typeFilterLevel"] = "Full";
                        Hashtable properties = new Hashtable();
                        properties["port"] = "0";
                        properties["machineName"] = "localhost";
                        properties["bindTo"] = "127.0.0.1";
                        properties["name"] = "integrationcallcontrol";
                        s_Channel = new TcpChannel(properties, new BinaryClientFormatterSinkProvider(),
                            new BinaryServerFormatterSinkProvider(formatter, null));
                        // Registered once per process without security (false), since remoting
                        // refuses to register a channel name twice.
                        ChannelServices.RegisterChannel(s_Channel, false);
                    }
                    return s_Channel;
                }
            }
        }

        /// <summary>True while the client is logged on and this base watches its queue.</summary>
        public bool CurrentlyConnected
        {
            get { return m_Connected; }
        }

        /// <summary>The client session (a proxy into the client), or null.</summary>
        public Session Session
        {
            get { return m_Session; }
        }

        /// <summary>The newest call on the user's queue that is not disconnected, or null.</summary>
        public Interaction CurrentInteraction()
        {
            lock (m_Lock)
            {
                // Walks from newest to oldest. With call A (connected) added before call B
                // (disconnected), B is skipped and A is current.
                for (int i = m_Interactions.Count - 1; i >= 0; i--)
                {
                    InteractionDetails details;
                    if (m_Details.TryGetValue(m_Interactions[i].ID, out details) && !details.Disconnected)
                    {
                        return m_Interactions[i];
                    }
                }
                return null;
            }
        }

        private InteractionDetails CurrentDetails(out Interaction p_Interaction)
        {
            lock (m_Lock)
            {
                p_Interaction = CurrentInteraction();
                // The lock is re-entered inside CurrentInteraction, so the interaction found there
                // still has its m_Details entry and the indexer cannot miss.
                return p_Interaction != null ? m_Details[p_Interaction.ID] : null;
            }
        }

        /// <summary>A server parameter read through the client; false when not connected or absent.</summary>
        public bool GetServerParameter(string p_Name, ref string p_Value)
        {
            // The proxy is copied to a local first, because OnConnKilled or Dispose can null the
            // field from another thread.
            IRemoteSession remote = m_RemoteSession;
            if (!m_Connected || remote == null)
            {
                return false;
            }
            string value;
            bool found = remote.GetServerParameter(p_Name, out value);
            if (found)
            {
                // p_Value is left unchanged when the parameter is not found, so callers can preset
                // a default.
                p_Value = value;
            }
            return found;
        }

        /// <summary>The value of an attribute of the current call; empty without a call.</summary>
        public string QueryCurrentCallAttribute(string p_AttributeName)
        {
            Interaction current = CurrentInteraction();
            Session session = m_Session;
            string value = null;
            if (current != null && session != null)
            {
                // The attribute is read through the session proxy, a call into the client; a null
                // result becomes empty below.
                session.QueryAttribute(current, p_AttributeName, out value);
            }
            return value ?? string.Empty;
        }

        /// <summary>Places a call to the number from the user's station.</summary>
        public bool MakeCall(string p_Number)
        {
            Session session = m_Session;
            if (!m_Connected || session == null)
            {
                BaseTraceTopics.IntegrationsBase.warning("MakeCall '{}': the client is not connected", p_Number);
                return false;
            }
            Interaction call;
            // The new call object is not kept; only the success flag is traced and returned.
            bool made = session.MakeCall(p_Number, null, MakeCallParams.UserInitiated, out call);
            BaseTraceTopics.IntegrationsBase.note("MakeCall '{}': {}", p_Number, made);
            return made;
        }

        /// <summary>Runs a client command on the current call (or on the client); others go to the integration.</summary>
        public void PerformAction(string p_Command)
        {
            using (BaseTraceTopics.IntegrationsBase.scope("CallControlBase.PerformAction({})", p_Command))
            {
                IRemoteSession remote = m_RemoteSession;
                Session session = m_Session;
                // UpdateToolbar needs no connection, because it only resends the current state,
                // connected or not, to the integration.
                if (p_Command == CommandUpdateToolbar)
                {
                    UpdateAll();
                    return;
                }
                if (!m_Connected || remote == null || session == null)
                {
                    BaseTraceTopics.IntegrationsBase.warning("Not connected to the client: '{}' not run", p_Command);
                    return;
                }
                Interaction call;
                // Read once, so each toggle below flips the state as it was at this moment; for
                // example, a held call (Held true) gets Hold(call, false).
                InteractionDetails details = CurrentDetails(out call);
                switch (p_Command)
                {
                    // These client-level commands run without a current call.
                    case CommandPopClient: remote.PopClient(); return;
                    case CommandDialpad: remote.ShowDialpad(); return;
                    case CommandChangeStatus: remote.ChangeStatus(); return;
                }
                if (call == null)
                {
                    // Only the built-in call commands need a call; custom names still reach
                    // PerformCustomAction without one.
                    switch (p_Command)
                    {
                        case CommandPickup: case CommandHold: case CommandMute: case CommandTransfer: case CommandVoicemail:
                        case CommandDisconnect: case CommandListen: case CommandPause: case CommandPrivate: case CommandRecord:
                        case CommandAssistance:
                            BaseTraceTopics.IntegrationsBase.status("No current call for '{}'", p_Command);
                            return;
                    }
                }
                switch (p_Command)
                {
                    case CommandPickup: session.Pickup(call); break;
                    case CommandHold: session.Hold(call, !details.Held); break;
                    case CommandMute: session.Mute(call, !details.Muted); break;
                    case CommandTransfer: remote.Transfer(call.ID); break;
                    case CommandVoicemail: session.Voicemail(call); break;
                    case CommandDisconnect: session.Disconnect(call); break;
                    case CommandListen: session.Listen(call, !details.Listening, false); break;
                    case CommandPause: session.Pause(call, !details.Paused); break;
                    case CommandPrivate: session.Private(call, !details.Private); break;
                    case CommandRecord: session.Record(call, !details.Recorded, false); break;
                    case CommandAssistance: remote.RequestHelp(call.ID); break;
                    default: m_Impl.PerformCustomAction(p_Command, session); break;
                }
            }
        }

        #region Client connection events

        private void OnNewConn(string p_RemoteSessionUrl, string p_SessionUrl)
        {
            using (BaseTraceTopics.IntegrationsBase.scope("CallControlBase.OnNewConn({}, {})", p_RemoteSessionUrl, p_SessionUrl))
            {
                try
                {
                    // Any watch on the previous session's queue is stopped before the proxies are
                    // replaced.
                    StopWatch();
                    // Activator.GetObject only builds proxies from the URLs the client sent. An
                    // unreachable client first fails at the licence check or at session.UserId,
                    // and either failure lands in the catch below.
                    IRemoteSession remote = (IRemoteSession)Activator.GetObject(typeof(IRemoteSession), p_RemoteSessionUrl);
                    Session session = (Session)Activator.GetObject(typeof(Session), p_SessionUrl);
                    if (m_LicenseImpl != null)
                    {
                        // If the licence check throws, the catch below reports the integration as
                        // logged out, and no watch starts.
                        m_LicenseImpl.CheckLicense(session);
                    }
                    // For example, user ID "agent1" watches "System Queue:agent1".
                    string queue = "System Queue:" + session.UserId;
                    // The new session is installed and the old calls are dropped under one lock,
                    // so readers never see the new session paired with the old session's calls.
                    lock (m_Lock)
                    {
                        m_RemoteSession = remote;
                        m_Session = session;
                        m_ScopedQueueName = queue;
                        m_Interactions.Clear();
                        m_Details.Clear();
                    }
                    // The watched attribute names come from the integration, and null means none.
                    remote.QueueStartWatch(m_Watcher, queue, m_Impl.GetWatchedAttributes() ?? new string[0]);
                    // Set only after the watch has started, so a failed QueueStartWatch leaves
                    // m_Connected false.
                    m_Connected = true;
                    UpdateAll();
                }
                catch (Exception ex)
                {
                    BaseTraceTopics.IntegrationsBase.exception(ex, "CallControlBase.OnNewConn");
                    // A failed connect is reported to the integration as logged out with no
                    // session.
                    m_Connected = false;
                    m_Impl.UpdateLoginInfo(false, null);
                }
            }
        }

        private void OnConnUp()
        {
            // When the link comes back, it counts as connected only if OnNewConn obtained a
            // session earlier.
            m_Connected = m_Session != null;
            m_Impl.UpdateLoginInfo(m_Connected, m_Session);
            NotifyConnectionStateChange();
        }

        private void OnConnDown()
        {
            // The proxies are kept, so a later ConnUp can restore the connection without a new
            // OnNewConn.
            m_Connected = false;
            m_Impl.UpdateLoginInfo(false, m_Session);
            NotifyConnectionStateChange();
        }

        private void OnConnKilled()
        {
            // The client session is gone for good: the proxies, the calls and the button mask are
            // dropped, and then the integration hears the empty state.
            lock (m_Lock)
            {
                m_Connected = false;
                m_RemoteSession = null;
                m_Session = null;
                m_Interactions.Clear();
                m_Details.Clear();
                m_Visibility = 0;
            }
            UpdateAll();
        }

        /// <summary>Tells the integration everything again: login, allowed buttons, current caller and its state.</summary>
        private void UpdateAll()
        {
            m_Impl.UpdateLoginInfo(m_Connected, m_Session);
            // While disconnected the integration always gets 0, whatever mask arrived last.
            m_Impl.UpdateButtonVisibility(m_Connected ? m_Visibility : 0);
            UpdateCurrentCall();
            NotifyConnectionStateChange();
        }

        /// <summary>Tells the implementation and the licence implementation that want it that the connection state changed.</summary>
        private void NotifyConnectionStateChange()
        {
            // When the licence implementation is the same object as m_Impl, it is replaced by
            // null, so that one object is never told twice.
            foreach (object o in new object[] { m_Impl, m_LicenseImpl == (object)m_Impl ? null : m_LicenseImpl })
            {
                IConnectionStateChange c = o as IConnectionStateChange;
                if (c != null) c.ConnectionStateChanged();
            }
        }

        /// <summary>
        /// Sends the current call's address, name and button state, or empty values and default
        /// button state when there is no current call.
        /// </summary>
        private void UpdateCurrentCall()
        {
            Interaction call;
            InteractionDetails details = CurrentDetails(out call);
            if (details == null)
            {
                m_Impl.UpdateCallerID(string.Empty, string.Empty);
                m_Impl.UpdateButtonState(new ButtonStateParams());
            }
            else
            {
                m_Impl.UpdateCallerID(details.Address ?? string.Empty, details.Name ?? string.Empty);
                m_Impl.UpdateButtonState(new ButtonStateParams(details));
            }
        }

        private void StopWatch()
        {
            // Failures are traced and swallowed, so OnNewConn and Dispose carry on.
            IRemoteSession remote = m_RemoteSession;
            if (remote != null && m_ScopedQueueName != null)
            {
                try
                {
                    remote.QueueStopWatch(m_Watcher, m_ScopedQueueName);
                }
                catch (Exception ex)
                {
                    BaseTraceTopics.IntegrationsBase.exception(ex, "CallControlBase.StopWatch");
                }
            }
        }

        #endregion

        #region Queue events (from CallControlQueueWatcher)

        internal void InteractionChanged(Interaction p_Interaction, InteractionDetails p_Details)
        {
            bool pop = false;
            lock (m_Lock)
            {
                // A first sighting appends to the list, which keeps arrival order; later changes
                // only replace the details.
                if (!m_Details.ContainsKey(p_Interaction.ID))
                {
                    m_Interactions.Add(p_Interaction);
                }
                m_Details[p_Interaction.ID] = p_Details;
                // A call pops once, when it is connected and names this integration as its pop
                // application, compared without regard to case: PopApplication "crm" matches app
                // name "CRM".
                if (!p_Details.Disconnected && !m_Popped.Contains(p_Interaction.ID)
                    && !string.IsNullOrEmpty(p_Details.PopApplication)
                    && string.Equals(p_Details.PopApplication, m_Impl.GetAppName(), StringComparison.OrdinalIgnoreCase))
                {
                    m_Popped.Add(p_Interaction.ID);
                    pop = true;
                }
            }
            // The integration is called outside the lock, so other queue events are not held up
            // while its handlers run.
            UpdateCurrentCall();
            if (pop)
            {
                BaseTraceTopics.IntegrationsBase.note("Popping interaction {} in {}", p_Interaction, p_Details.PopApplication);
                m_Impl.PopInteraction(m_Session, p_Interaction);
            }
        }

        internal void InteractionRemoved(Interaction p_Interaction)
        {
            lock (m_Lock)
            {
                // All three collections drop the call, so the next current call is chosen from the
                // rest.
                m_Interactions.Remove(p_Interaction);
                m_Details.Remove(p_Interaction.ID);
                m_Popped.Remove(p_Interaction.ID);
            }
            UpdateCurrentCall();
        }

        internal void VisibilityChanged(int p_Capabilities)
        {
            // Stored so that UpdateAll can resend it; the integration sees it only while
            // connected.
            m_Visibility = p_Capabilities;
            m_Impl.UpdateButtonVisibility(m_Connected ? p_Capabilities : 0);
        }

        internal void QueueLostRights()
        {
            lock (m_Lock)
            {
                // Every known call is dropped and the caller display is cleared. The popped IDs
                // are kept, so a call that shows up again is not popped a second time.
                m_Interactions.Clear();
                m_Details.Clear();
            }
            UpdateCurrentCall();
        }

        #endregion

        public void Dispose()
        {
            // The queue watch is stopped while the remote proxy is still set, and the fields are
            // cleared only afterwards.
            StopWatch();
            if (m_Monitor != null)
            {
                m_Monitor.Dispose();
                m_Monitor = null;
            }
            if (m_Events != null)
            {
                m_Events.NewConn -= OnNewConn;
                m_Events.ConnUp -= OnConnUp;
                m_Events.ConnDown -= OnConnDown;
                m_Events.ConnKilled -= OnConnKilled;
                m_Events = null;
            }
            m_Connected = false;
            m_RemoteSession = null;
            m_Session = null;
        }
    }
}
