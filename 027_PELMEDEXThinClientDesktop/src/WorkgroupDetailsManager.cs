/*
 * Keeps a map of workgroup details objects, each watching a fixed set of attributes, and raises
 * WorkgroupsChanged after every refresh. There are two shared instances, MemberOf and Viewable,
 * and each reads a different user setting that lists workgroup names. Connection callbacks drive
 * the work: NewConn starts watching user settings and refreshes, ConnUp refreshes, and ConnKilled
 * stops every workgroup watch and empties the map. A refresh runs on a thread pool thread: it adds
 * watches for newly listed names and drops names that are no longer listed. A change to the
 * setting's value or to any watched attribute also triggers a refresh.
 */
using System;
using System.Collections.Generic;
using PELMEDEX.IceLib;
using PELMEDEX.IceLib.People;
using PELMEDEX.ThinClient.Desktop;

namespace PELMEDEX.ThinClient.Desktop
{
    public class WorkgroupDetailsManager : IConnManagerCallback, IDisposable, IUserSettingsCallback
    {
        private readonly PeopleManager _peopleManager;

        /// <summary>
        /// Guards only the lazy creation of the two shared instances. It does not guard the map.
        /// </summary>
        private static readonly object SyncRoot = new object();
        private static WorkgroupDetailsManager _memberOf;
        private static WorkgroupDetailsManager _viewable;

        /// <summary>
        /// Created on first read under SyncRoot, so concurrent first callers share one instance.
        /// The constructor subscribes it to connection callbacks, so it reacts to connections only
        /// from that first read on.
        /// </summary>
        public static WorkgroupDetailsManager MemberOf
        {
            get
            {
                lock (SyncRoot)
                {
                    if (_memberOf == null)
                    {
                        _memberOf = new WorkgroupDetailsManager(Permissions.WORKGROUP_MEMBERSHIP);
                    }
                    return _memberOf;
                }
            }
        }

        public static WorkgroupDetailsManager Viewable
        {
            get
            {
                lock (SyncRoot)
                {
                    if (_viewable == null)
                    {
                        _viewable = new WorkgroupDetailsManager(Permissions.WORKGROUP_QUEUE_LIST_VIEW);
                    }
                    return _viewable;
                }
            }
        }

        /// <summary>
        /// Set to false while a refresh changes the map, and to true after a non-null setting value
        /// has been applied. It stays false until the first such refresh completes.
        /// </summary>
        private bool _isWatching;

        public bool IsWatching
        {
            get { return _isWatching; }
            private set { _isWatching = value; }
        }

        /// <summary>
        /// Makes whole refreshes run one at a time, so two queued refreshes cannot interleave their
        /// add and clean steps. Individual map accesses lock _workgroups instead.
        /// </summary>
        private readonly object _listPadlock = new object();

        /// <summary>
        /// Keys compare case-insensitively, so "Sales" and "sales" refer to the same entry.
        /// </summary>
        private readonly Dictionary<string, WorkgroupDetails> _workgroups =
            new Dictionary<string, WorkgroupDetails>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// These attributes are passed to StartWatching for each workgroup. A change to any of them
        /// in any workgroup causes a full refresh through OnWorkgroupWatchedAttributesChanged.
        /// </summary>
        private static readonly string[] WatchedWorkgroupAttributes =
        {
            WorkgroupAttributes.WrapUpClientTimeout,
            WorkgroupAttributes.WrapUpCodes,
            WorkgroupAttributes.IsWrapUpActive,
            WorkgroupAttributes.QueueType,
            WorkgroupAttributes.CanReceiveWorkItems,
            WorkgroupAttributes.AcdRoutingOutboundMailboxes
        };

        /// <summary>
        /// Name of the user setting whose string array value lists the workgroups this instance
        /// tracks.
        /// </summary>
        private readonly string _permission;

        /// <summary>
        /// An event handler which is triggered once the member of workgroups has been calculated
        /// </summary>
        public event EventHandler WorkgroupsChanged;

        /// <summary>
        /// Reachable only through MemberOf and Viewable. It takes the people manager from the
        /// session that is current at construction time.
        /// </summary>
        private WorkgroupDetailsManager(string permission)
        {
            _permission = permission;
            _peopleManager = PeopleManager.GetInstance(ConnManager.IceLibSession);
            ConnManager.Subscribe(this);
        }

        /// <summary>
        /// Stops watching user settings changes
        /// </summary>
        private void StopWatching()
        {
            try
            {
                // Asks the server to stop only while the connection is up. Exceptions are logged,
                // not thrown, so callers such as Dispose and ClearWorkgroupsAndStopWatching always
                // continue.
                if (ConnManager.Up)
                {
                    TraceTopics.Desktop.note("StopWatching - no longer watching for user settings changes");
                    ConnManager.UserSettings.WatchUserSettingsChanges(this, false, true);
                }
            }
            catch (Exception ex)
            {
                TraceTopics.Desktop.exception(ex, "WorkgroupDetailsManager.StopWatching");
            }
        }

        /// <summary>
        /// Queuing lets connection and settings callbacks return at once. Refreshes queued close
        /// together run one after another because of _listPadlock.
        /// </summary>
        private void RefreshSettings()
        {
            // No need to be super careful - this just comes from server CAB file
            System.Threading.ThreadPool.QueueUserWorkItem(RefreshSettingsAsync);
        }

        private void RefreshSettingsAsync(object state)
        {
            try
            {
                // Grab new values.  No need to optimize this because these come from a local file
                lock (_listPadlock)
                {
                    string[] membership;
                    ConnManager.UserSettings.UserSettingsGetValue(_permission, out membership);
                    // A null setting value leaves the map and IsWatching unchanged, but
                    // WorkgroupsChanged is still raised below.
                    if (membership != null)
                    {
                        TraceTopics.Desktop.status("Updating our workgroup details watches, Member of Workgroups: {}", membership);
                        IsWatching = false;
                        AddWorkgroups(membership);
                        // Adding first and cleaning second brings the map to match the setting.
                        // For example, with map {sales, billing} and membership
                        // {"Sales","Support"}, Support is added and watched, billing is removed,
                        // and sales stays.
                        CleanWorkgroupTable(membership);
                        IsWatching = true;
                    }

					TraceTopics.Desktop.note("Raising WorkgroupChanged event");
					// Raised on the thread pool thread while _listPadlock is held. Subscribers
					// that touch UI must marshal the call themselves.
					EventsHelper.Raise(WorkgroupsChanged, this, EventArgs.Empty);
                }
            }
            catch (Exception ex)
            {
                TraceTopics.Desktop.exception(ex, "An exception occurred.");
            }
        }

        /// <summary>
        /// Gets an array of workgroup details
        /// </summary>
        public WorkgroupDetails[] WorkgroupDetails
        {
            get
            {
                lock (_workgroups)
                {
                    // Returns a snapshot array, so callers can enumerate it while the map keeps
                    // changing.
                    WorkgroupDetails[] workgroupDetails = new WorkgroupDetails[_workgroups.Values.Count];
                    _workgroups.Values.CopyTo(workgroupDetails, 0);
                    return workgroupDetails;
                }
            }
        }

        /// <summary>
        /// Gets a list of workgroup names
        /// </summary>
        public IList<string> Workgroups
        {
            get
            {
                // Reading the WorkgroupDetails property here takes the _workgroups lock again on
                // the same thread, which Monitor allows. Each such read builds a new snapshot.
                lock (_workgroups)
                {
                    List<string> workgroups = new List<string>(WorkgroupDetails.Length);
                    for (int index = 0; index < WorkgroupDetails.Length; index++)
                    {
                        WorkgroupDetails details = WorkgroupDetails[index];
                        // The name comes from the details object, which keeps the spelling taken
                        // from the setting, not the lowercased map key.
                        workgroups.Add(details.Name);
                    }
                    return workgroups;
                }
            }
        }

        /// <summary>
        /// Adds new workgroups to map
        /// </summary>
        /// <param name="membership">The membership permissions string</param>
        private void AddWorkgroups(IEnumerable<string> membership)
        {
            try
            {
                lock (_workgroups)
                {
                    foreach (string workgroupName in membership)
                    {
                        // The key is lowercased, but because the comparer ignores case, an
                        // existing entry stored under any case still counts as present.
                        string workgroupKey = workgroupName.ToLowerInvariant();
                        if (!_workgroups.ContainsKey(workgroupKey))
                        {
                            TraceTopics.Desktop.status("Adding workgroup {} to the map", workgroupKey);
                            WorkgroupDetails workgroupDetails = new WorkgroupDetails(_peopleManager, workgroupName);
                            // The handler is attached before StartWatching, and the failure path
                            // below detaches it again.
                            workgroupDetails.WatchedAttributesChanged += OnWorkgroupWatchedAttributesChanged;

                            try
                            {
                                TraceTopics.Desktop.note("Starting a watch on workgroup {}", workgroupName);
                                workgroupDetails.StartWatching(WatchedWorkgroupAttributes);
                                // Stored only after StartWatching succeeds. A workgroup that
                                // failed is therefore absent from the map and is tried again on
                                // the next refresh.
                                _workgroups[workgroupKey] = workgroupDetails;
                            }
                            catch (IceLibException ex)
                            {
                                TraceTopics.Desktop.exception(ex, "Error watching workgroup {} - not adding to the list of available workgroups!", workgroupName);
                                workgroupDetails.WatchedAttributesChanged -= OnWorkgroupWatchedAttributesChanged;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception other than IceLibException ends the loop here, so the names after
                // it are not added during this refresh.
                TraceTopics.Desktop.exception(ex, "WorkgroupDetailsManager.AddWorkgroups");
            }
        }

        /// <summary>
        /// Removes workgroups which don't exist in the passed list
        /// </summary>
        /// <param name="membership">The membership list to check against</param>
        private void CleanWorkgroupTable(IEnumerable<string> membership)
        {
            try
            {
                // Enumerate the list and remove any we aren't supposed to have
                lock (_workgroups)
                {
                    // The keys are copied first because removing entries while enumerating Keys
                    // would throw InvalidOperationException.
                    string[] workgroupTableArray = new string[_workgroups.Count];
                    _workgroups.Keys.CopyTo(workgroupTableArray, 0);
                    foreach (String workgroupName in workgroupTableArray)
                    {
                        bool remove = false;
                        foreach (string membershipWorkgroupName in membership)
                        {
                            // Check if it's in our new list
                            if (String.Equals(workgroupName, membershipWorkgroupName, StringComparison.OrdinalIgnoreCase))
                            {
                                TraceTopics.Desktop.note("Found workgroup {} in the map, do not remove it", membershipWorkgroupName);
                                // Here true means the name was found, so the workgroup is kept.
                                // Only names with no case-insensitive match in the membership list
                                // are removed.
                                remove = true;
                                break;
                            }
                        }

                        // It's not in our new permissions, remove it
                        if (!remove)
                        {
                            TraceTopics.Desktop.note("No permissions for workgroup {}, removing from WG map", workgroupName);
                            // Remove it!
                            WorkgroupDetails workgroupDetails = _workgroups[workgroupName];
                            // Once the handler is detached, attribute changes on this workgroup no
                            // longer trigger refreshes.
                            workgroupDetails.WatchedAttributesChanged -= OnWorkgroupWatchedAttributesChanged;
                            _workgroups.Remove(workgroupName);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                TraceTopics.Desktop.exception(ex);
            }
        }

        /// <summary>
        /// Clears workgroups and removes permission events
        /// </summary>
        private void ClearWorkgroupsAndStopWatching()
        {
            WorkgroupDetails workgroupDetails;

            using (TraceTopics.Desktop.scope("Stopping watching of all workgroups due to re-connect"))
            {
                try
                {
                    lock (_workgroups)
                    {
                        // Keys are only read inside the loop. The map is cleared after the loop,
                        // which avoids changing the collection while enumerating it.
                        foreach (string workgroupName in _workgroups.Keys)
                        {
                            workgroupDetails = _workgroups[workgroupName];
                            workgroupDetails.WatchedAttributesChanged -= OnWorkgroupWatchedAttributesChanged;
                            // These three exception types are logged and ignored, so the remaining
                            // workgroups are still processed. Any other exception reaches the
                            // outer catch, which skips the Clear and StopWatching below.
                            try
                            {
                                workgroupDetails.StopWatching();
                            }
                            catch (ArgumentNullException ex)
                            {
                                TraceTopics.Desktop.note("Ignoring exception {}", ex.Message);
                            }
                            catch (InvalidOperationException ex)
                            {
                                TraceTopics.Desktop.note("Ignoring exception {}", ex.Message);
                            }
                            catch (NotCachedException ex)
                            {
                                TraceTopics.Desktop.note("Ignoring exception {}", ex.Message);
                            }
                        }

                        _workgroups.Clear();
                        // After the workgroup watches are gone, the user settings watch is dropped
                        // as well.
                        StopWatching();
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.Desktop.exception(ex);
                }
            }
        }


        private static void WorkgroupStopWatchingCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                TraceTopics.Desktop.exception(e.Error);
            }
        }

        #region IConnManagerCallback Members
// ReSharper disable InconsistentNaming
        public void NewConn()
        {
            TraceTopics.Desktop.status("NewConn, starting to watch user settings and refreshing settings");
            // Starts watching the settings first, then refreshes so the current value is read.
            ConnManager.UserSettings.WatchUserSettingsChanges(this, true, true);
            RefreshSettings();
        }

        public void ConnKilled()
        {
            TraceTopics.Desktop.status("ConnKilled");
            // Only a killed connection empties the map. ConnDown keeps all watches in place, and
            // ConnUp just refreshes against what is already there.
            ClearWorkgroupsAndStopWatching();
        }

        public void ConnDown()
        {
            TraceTopics.Desktop.status("ConnDown, no action taken");
        }

        public void ConnUp()
        {
            TraceTopics.Desktop.status("ConnUp, refreshing settings");
            RefreshSettings();
        }

        public void Dispose()
        {
            StopWatching();
        }
// ReSharper restore InconsistentNaming
        #endregion

        #region IUserSettingsCallback Members

        public void UserSettingsFileChanged(string p_FileName)
        {
            // We don't care when an entire file changes
        }

        public void UserSettingsValuesChanged(string[] p_Names, string[][] p_Values)
        {
            // Names are compared with ==, which is case-sensitive. The loop stops at the first
            // match, so one change notification causes at most one refresh.
            for (int index = 0; index < p_Names.Length; index++)
            {
                string name = p_Names[index];
                if (name == _permission)
                {
                    TraceTopics.Desktop.status("Workgroup values changed, refreshing settings");
                    RefreshSettings();
                    break;
                }
            }
        }

        /// <summary>
        /// A change in any one workgroup refreshes the whole list and raises WorkgroupsChanged
        /// again.
        /// </summary>
        private void OnWorkgroupWatchedAttributesChanged(object sender, WatchedAttributesEventArgs args)
        {
            using (TraceTopics.Desktop.scope("Workgroup attributes changed, refreshing settings"))
            {
                RefreshSettings();
            }
        }

        #endregion
    }
}
