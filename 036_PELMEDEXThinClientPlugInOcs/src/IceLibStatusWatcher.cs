/*
 * Tracks the local user's IceLib status and raises StatusChanged when it changes. The constructor
 * builds a filtered status message list and a user status list on the session's PeopleManager, and
 * subscribes to list changes and connection-state changes. Setting EnableRaisingEvents under
 * m_Padlock starts or stops the asynchronous watches. The connection handler restarts them on Up
 * while enabled and stops them on Down. When the user status watch is established, its completion
 * callback stores the current status and raises one event. Later change notifications raise the
 * event only when the status ID differs case-insensitively from the stored one.
 */
using System;
using System.Threading;

using PELMEDEX.IceLib;
using PELMEDEX.IceLib.Connection;
using PELMEDEX.IceLib.People;
using PELMEDEX.ThinClient.Desktop;

namespace PELMEDEX.ThinClient.PlugIn.Ocs {
    /// <summary>
    /// A simple lock for use with .NET <see cref="System.Threading.Monitor"/>
    /// </summary>
    public class IceLibStatusWatcherLock {
    }

    public class IceLibStatusWatcher {
        #region instance fields

        private UserStatusList m_LocalStatusList; /// IceLib status list for local user
        private FilteredStatusMessageList m_FilteredStatusMessageList; /// IceLib status message list for local user
        private PeopleManager m_PeopleManager; /// An IceLib people manager used for watching user statuses
        private StatusMessageDetails m_CurrentStatus; /// The current user status
        private Session m_Session; /// The current session
        private string m_User; /// The current user's ID
        private bool m_EnableRaisingEvents; /// A flag for controlling whether or not events for status changes are raised or not
        /// <summary>
        /// Null until WatchStatus gets past its connection check; it is then set to m_User together
        /// with m_LocalStatusListUserId.
        /// </summary>
        private string m_FilteredStatusMessageListUserId;
        /// <summary>
        /// MyStatus returns null while this is null or empty, so callers get no status until
        /// WatchStatus has run with the connection Up.
        /// </summary>
        private string m_LocalStatusListUserId;

        /// <summary>
        /// Serializes the EnableRaisingEvents setter with the connection-state handler, so starting
        /// and stopping watches cannot interleave between those two paths.
        /// </summary>
        private IceLibStatusWatcherLock m_Padlock = new IceLibStatusWatcherLock();

        #endregion

        #region instance constructors

        /// <summary>
        /// Starts no watch; the caller must set EnableRaisingEvents to true before any
        /// StatusChanged event can follow.
        /// </summary>
        public IceLibStatusWatcher(Session session, string user) {
            Guard.ArgumentNotNull(session, "session");
            Guard.ArgumentNotNullOrEmptyString(user, "user");

            m_Session = session;
            m_User = user;

            // Both lists are built on the PeopleManager instance for this session, and SetStatus
            // uses the same manager.
            m_PeopleManager = PeopleManager.GetInstance(m_Session);
            m_FilteredStatusMessageList = new FilteredStatusMessageList(m_PeopleManager);
            m_LocalStatusList = new UserStatusList(m_PeopleManager);
            // The handler reads the list by m_User and compares against m_CurrentStatus, which the
            // watch-completion callback fills first.
            m_LocalStatusList.WatchedObjectsChanged += OnIceLibLocalStatusChangeNotification;
            
            // Lets watches be re-established after a reconnect without the caller toggling
            // EnableRaisingEvents.
            m_Session.ConnectionStateChanged += OnIceLibConnectionStateChanged;
        }

        #endregion

        #region instance events

        /// <summary>
        /// Raised once when the user status watch is established, carrying the initial status, and
        /// again on each later change of status ID.
        /// </summary>
        public event EventHandler<LocalStatusChangedEventArgs> StatusChanged;

        #endregion

        #region instance methods
        /// <summary>
        /// Sets the current IceLib status for the watched user.
        /// </summary>
        /// <param name="status">the status to set, may not be null or empty string</param>
        public void SetStatus(string status) {
            using (TraceTopics.OcsPlugin.scope("Setting status to: {}", status)) {
                // This Guard call sits outside the try, so whatever it raises is not swallowed by
                // the catch below.
                Guard.ArgumentNotNullOrEmptyString(status, "status");

                try {
                    UserStatusUpdate us = new UserStatusUpdate(m_PeopleManager, m_User);
                    // The status string is turned into message details by ConnManager; an error
                    // there or in sending is logged and swallowed, and the caller gets no failure
                    // signal.
                    us.StatusMessageDetails = ConnManager.GetStatusMessageDetails(status);
                    // Returns before the server applies the update; the new status comes back
                    // through the list notification, not through this call.
                    us.UpdateRequestAsync(UpdateRequestAsyncCompleted, null);
                } catch (Exception e) {
                    TraceTopics.OcsPlugin.exception(e, "SetStatus failed!");
                }
            }
        }

        private void UpdateRequestAsyncCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e) {
            TraceTopics.OcsPlugin.note("Status updated successfully");
        }
        #endregion

        #region instance properties

        /// <summary>
        /// Updates status watching for on or off.
        /// </summary>
        /// <remarks>
        /// When false: stops watching the status lists. When true: sets up watches for the local user.
        /// Actual IceLib connection state is taken into account as well.
        /// </remarks>
        /// <param name="value">true or false</param>
        public virtual bool EnableRaisingEvents {
            get {
                return m_EnableRaisingEvents;
            }
            set {
                TraceTopics.OcsPlugin.verbose("Acquiring lock");
                lock (m_Padlock) {
                    TraceTopics.OcsPlugin.verbose("Lock acquired");
                    // Setting the same value twice is a no-op, so repeated true values do not
                    // restart watches that are already running.
                    if (value == m_EnableRaisingEvents) {
                        TraceTopics.OcsPlugin.note("EnableRaisingEvents already set to {}, performing nop", value);
                        return;
                    }
                    if (value)
                        WatchStatus();
                    else
                        StopWatchingStatus();

                    // Stored even when WatchStatus returned early because the connection was not
                    // Up; the connection handler reads this true value on the next Up and starts
                    // the watches then.
                    m_EnableRaisingEvents = value;
                }
            }
        }


        /// <summary>
        /// Gets the local user status (backed by an IceLib data watch).
        /// </summary>
        /// <remarks>
        /// May return null if the status is empty or not readable yet.
        /// </remarks>
        /// <seealso cref="StatusChanged"/>
        public UserStatus MyStatus {
            get {
                try {
                    if (string.IsNullOrEmpty(m_LocalStatusListUserId)) return null;
                    // Covers the window between StartWatchingAsync and its completion, when the ID
                    // is set but the list is not yet watching it.
                    if (!m_LocalStatusList.IsWatching(m_LocalStatusListUserId)) return null;
                    return m_LocalStatusList[m_LocalStatusListUserId];
                } catch (NotCachedException e) {
                    TraceTopics.OcsPlugin.exception(e, "Error retrieving user status for user {}", m_LocalStatusListUserId);
                    return null;
                }
            }
        }
        #endregion

        #region instance methods

        /// <summary>
        /// Starts watching status ID attributes in locally cached objects for updates
	    /// </summary>
        private void WatchStatus() {
            using (TraceTopics.OcsPlugin.scope()) {
                try {
                    // Reads the state of ConnManager.IceLibSession, not the session passed to the
                    // constructor.
                    if (ConnManager.IceLibSession.ConnectionState != PELMEDEX.IceLib.Connection.ConnectionState.Up) {
                        TraceTopics.OcsPlugin.status("ConnectionState != Up (Actual = {}), aborting watching status",    
                                                     ConnManager.IceLibSession.ConnectionState);    
                        return;
                    }

                    m_FilteredStatusMessageListUserId = m_LocalStatusListUserId = m_User;
                    
                    // The IsWatching checks keep a repeated call, such as after a reconnect, from
                    // starting a second watch on a list that is still active.
                    if (!m_FilteredStatusMessageList.IsWatching(m_FilteredStatusMessageListUserId)) {
                        TraceTopics.OcsPlugin.note("Not watching {}, so starting it", m_FilteredStatusMessageList);
                        m_FilteredStatusMessageList.StartWatchingAsync(new string[] { m_FilteredStatusMessageListUserId }, StartWatchingFilteredStatusCompleted, null);
                    }
                    
                    if (!m_LocalStatusList.IsWatching(m_LocalStatusListUserId)) {
                        TraceTopics.OcsPlugin.note("Not watching local {}, so starting it", m_LocalStatusListUserId);
                        m_LocalStatusList.StartWatchingAsync(new string[] { m_LocalStatusListUserId }, StartWatchingUserStatusListCompleted, null);
                    }
                } catch (Exception e) {
                    TraceTopics.OcsPlugin.exception(e);
                }
            }
        }

        /// <summary>
        /// Runs when the user status watch finishes starting; on success it primes m_CurrentStatus
        /// so later notifications can detect a real change.
        /// </summary>
        private void StartWatchingUserStatusListCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e) {
            using (TraceTopics.OcsPlugin.scope()) {
                try {	
                    if (e.Error == null) {
                        // Re-checks the watch because the async start can report no error while
                        // the list is still not watching the ID.
                        if (m_LocalStatusList.IsWatching(m_LocalStatusListUserId)) {
                            TraceTopics.OcsPlugin.note("Watching UserStatus list for {}", m_LocalStatusListUserId);
                            
                            UserStatus us = m_LocalStatusList[m_LocalStatusListUserId];
                            m_CurrentStatus = us.StatusMessageDetails;
                            // Note: Without this event, the first status change goes unnoticed (even if we check us.StatusMessageDetails in WatchStatus)
                            OnStatusChanged(new LocalStatusChangedEventArgs(us.StatusMessageDetails));                            
                        }                        
                    } else {
                        // A failed start is only logged, so MyStatus stays null and no initial
                        // event is raised until watching succeeds later.
                        TraceTopics.OcsPlugin.warning("Error watching user status list -- non-fatal, but definitely unexpected: {}", e.Error.Message);
                    }
                } catch (Exception ex) {
                    TraceTopics.OcsPlugin.exception(ex);
                }
            }
        }

        /// <summary>
        /// Only traces the outcome; the filtered list keeps no state here.
        /// </summary>
        private void StartWatchingFilteredStatusCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e) {
            using (TraceTopics.OcsPlugin.scope()) {
                if (e.Error == null) {
                    if (m_FilteredStatusMessageList.IsWatching(m_FilteredStatusMessageListUserId)) {
                        TraceTopics.OcsPlugin.note("Watching filtered statuses for {}", m_FilteredStatusMessageListUserId);
                    }
                } else {
                    TraceTopics.OcsPlugin.warning("Error watching user status list -- non-fatal, but definitely unexpected: {}", e.Error.Message);
                }
            }
        }
        
        private void StopWatchingUserStatusListCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e) {
            TraceTopics.OcsPlugin.note("Stopped watching UserStatus list for {}", m_LocalStatusListUserId);
        }

        private void StopWatchingFilteredStatusCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e) {
            TraceTopics.OcsPlugin.note("Stopped watching filtered statuses for {}", m_FilteredStatusMessageListUserId);
        }

        /// <summary>
        /// Any state other than Up or Down is ignored.
        /// </summary>
        private void OnIceLibConnectionStateChanged(object sender, ConnectionStateChangedEventArgs e) {
            using (TraceTopics.OcsPlugin.scope()) {
                Guard.ArgumentNotNull(e, "e");

                try {
                    TraceTopics.OcsPlugin.verbose("Acquiring lock");
                    lock (m_Padlock) {
                        TraceTopics.OcsPlugin.verbose("Lock acquired");
                        switch (e.State) {
                            case PELMEDEX.IceLib.Connection.ConnectionState.Up:
                                // The getter is read while m_Padlock is held, so its value cannot
                                // change partway through this branch.
                                if (EnableRaisingEvents) {
                                    WatchStatus();
                                }
                                break;

                            case PELMEDEX.IceLib.Connection.ConnectionState.Down:
                                // Leaves m_EnableRaisingEvents as it is, so a later Up starts
                                // watching again without the caller being involved.
                                StopWatchingStatus();
                                break;
                        }
                    }
                } catch (Exception ex) {
                    TraceTopics.OcsPlugin.exception(ex);
                }
            }
        }

        /// <summary>
        /// Unsubscribes from watching filter and local status lists.
        /// </summary>
        private void StopWatchingStatus() {
            using (TraceTopics.OcsPlugin.scope()) {
                try {
                    // Each list is stopped only if it reports watching the stored ID; the
                    // completion callbacks only trace.
                    if (m_FilteredStatusMessageList.IsWatching(m_FilteredStatusMessageListUserId))
                    {
                        TraceTopics.OcsPlugin.note("Stop watching {}", m_FilteredStatusMessageList);
                        m_FilteredStatusMessageList.StopWatchingAsync(StopWatchingFilteredStatusCompleted, null);
                    }
                    if (m_LocalStatusList.IsWatching(m_LocalStatusListUserId)) 
                    {
                        TraceTopics.OcsPlugin.note("Stop watching local {}", m_LocalStatusListUserId);
                        m_LocalStatusList.StopWatchingAsync(StopWatchingUserStatusListCompleted, null);
                    }
                } catch (Exception e) {
                    TraceTopics.OcsPlugin.exception(e);
                }
            }
        }

        /// <summary>
        /// Reads the list by m_User, which equals m_LocalStatusListUserId once WatchStatus has run.
        /// </summary>
        private void OnIceLibLocalStatusChangeNotification(object sender, WatchedObjectsEventArgs<UserStatusProperty> e) {
            using (TraceTopics.OcsPlugin.scope()) {
                try {
                    UserStatus us = m_LocalStatusList[m_User];

                    // A null status or null details returns without touching m_CurrentStatus, so
                    // the next valid notification is still compared with the last good value.
                    if (us == null) {
                        TraceTopics.OcsPlugin.warning("my status is null");
                        return;
                    }

                    if (us.StatusMessageDetails == null) {
                        TraceTopics.OcsPlugin.warning("my status message details is null");
                        return;
                    }

                    // IDs are compared ignoring case, so a stored "Away" and a new "away" give no
                    // event; if m_CurrentStatus is null, any non-null details raise one.
                    if (m_CurrentStatus != null && string.Equals(m_CurrentStatus.Id, us.StatusMessageDetails.Id, StringComparison.OrdinalIgnoreCase)) {
                        TraceTopics.OcsPlugin.note("status hasn't changed. nop");
                        return;
                    }

                    // Updated before raising, so handlers that trigger another notification see
                    // the new value and get no duplicate event.
                    m_CurrentStatus = us.StatusMessageDetails;                    

                    OnStatusChanged(new LocalStatusChangedEventArgs(us.StatusMessageDetails));
                } catch (Exception ex) {
                    TraceTopics.OcsPlugin.exception(ex);
                }
            }
        }

        private void OnStatusChanged(LocalStatusChangedEventArgs e) {
            using (TraceTopics.OcsPlugin.scope("OnStatusChange broadcasting: {}", e.NewStatus)) {            
                // Copies the delegate to a local so an unsubscribe between the null check and the
                // call cannot cause a NullReferenceException.
                EventHandler<LocalStatusChangedEventArgs> statusChanged = StatusChanged;
                if (statusChanged != null) {                    
                    statusChanged(this, e);
                } else {
                    TraceTopics.OcsPlugin.note("no listeners to OnStatusChange");
                }
            }
        }

        #endregion
    }
}
