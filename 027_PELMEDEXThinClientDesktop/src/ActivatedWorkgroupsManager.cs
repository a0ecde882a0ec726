/*
 * Tracks which of the user's member workgroups are activated and raises ActivatedWorkgroupsChanged
 * each time that set is rebuilt or cleared. The static constructor creates the single instance,
 * which keeps a workgroup activation watch aimed at the current membership list. A new connection
 * or a membership change runs StartOrChangeWatching, which starts, changes or stops the watch and
 * then rebuilds the activated list; events from the watch also rebuild it. _lockWatch guards the
 * watch and the watched list, while _lockActivatedWorkgroups guards the activated list that
 * readers copy.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using PELMEDEX.IceLib.Connection;
using PELMEDEX.IceLib.People;

namespace PELMEDEX.ThinClient.Desktop
{
    public class ActivatedWorkgroupsManager : IConnManagerCallback
    {
        /// <summary>
        /// Runs once from the static constructor, so the connection's session must be available the
        /// first time the type is used.
        /// </summary>
        private ActivatedWorkgroupsManager()
        {
            TraceTopics.Desktop.status("Instantiating");

            _activatedWorkgroups = new List<string>();
            _workgroupsBeingWatched = new List<string>();

            _lockActivatedWorkgroups = new object();
            _lockWatch = new object();

            WorkgroupDetailsManager.MemberOf.WorkgroupsChanged += OnWorkgroupsChanged;

            var iceLibSession = ConnManager.IceLibSession;
            var peopleManager = PeopleManager.GetInstance(iceLibSession);
            _userWorkgroupActivationList = new UserWorkgroupActivationList(peopleManager);
            _userWorkgroupActivationList.WatchedObjectsChanged += OnWatchedObjectsChanged;

            // Subscribing means NewConn starts the watch on every new connection.
            ConnManager.Subscribe(this);
        }

        public static ActivatedWorkgroupsManager Instance
        {
            get
            {
                return _instance;
            }
        }

        /// <summary>
        /// The body only traces, but calling it touches the type, which runs the static constructor
        /// and creates the instance.
        /// </summary>
        public static void Initialize()
        {
            TraceTopics.Desktop.status("Initialized");
        }

        #region IConnManagerCallback Members

        public void NewConn()
        {
            TraceTopics.Desktop.status("NewConn");
            // Exceptions are traced here so a failed watch does not escape the connection
            // callback.
            try
            {
                StartOrChangeWatching();
            }
            catch (Exception e)
            {
                TraceTopics.Desktop.exception(e, "An exception occurred while calling StartOrChangeWatching().");
            }
        }

        public void ConnKilled()
        {
            TraceTopics.Desktop.status("ConnKilled");
            try
            {
                StopWatching();
            }
            catch (Exception e)
            {
                TraceTopics.Desktop.exception(e, "An exception occurred while calling StopWatching().");
            }
        }

        public void ConnUp()
        {
        }

        public void ConnDown()
        {
        }

        #endregion

        /// <summary>
        /// Returns a copy taken under the lock, so callers can enumerate it while the stored list
        /// is replaced.
        /// </summary>
        public IList<string> ActivatedWorkgroups
        {
            get
            {
                IList<string> workgroups;
                lock (_lockActivatedWorkgroups)
                {
                    workgroups = new List<string>(_activatedWorkgroups);
                }
                return workgroups;
            }
        }

        public event EventHandler ActivatedWorkgroupsChanged;

        private void OnActivatedWorkgroupsChanged()
        {
            TraceTopics.Desktop.verbose("Raising ActivatedWorkgroupsChanged event");
            // Also raised by StopWatching, so handlers see an empty list after the watch stops.
            EventsHelper.Raise(ActivatedWorkgroupsChanged, this, EventArgs.Empty);
        }

        public void StartOrChangeWatching()
        {
            // Serializes membership events and connection callbacks so only one of them changes
            // the watch at a time.
            lock (_lockWatch)
            {
                if (!ConnManager.Up)
                {
                    TraceTopics.Desktop.status("ConnManager is not Up.");
                    return;
                }

                var workgroups = WorkgroupDetailsManager.MemberOf.Workgroups;

                // Example: watching {A,B} with membership {B,A} counts as identical and ends here
                // without rebuilding the activated list.
                if (AreIdentical(workgroups, _workgroupsBeingWatched))
                {
                    TraceTopics.Desktop.verbose("Workgroups did not change.");
                    return;
                }

                // An empty membership with an active watch stops the watch instead of changing it
                // to nothing.
                if (workgroups.Count == 0 && _userWorkgroupActivationList.IsWatching())
                {
                    TraceTopics.Desktop.status("Now no workgroups to watch, stopping watch.");
                    StopWatching();
                    return;
                }

                // A running watch is retargeted in place; otherwise a new one is started.
                if (_userWorkgroupActivationList.IsWatching())
                {
                    TraceTopics.Desktop.verbose("Will change watching to {}", ToArray(workgroups));
                    ChangeWatching(workgroups);
                }
                else
                {
                    TraceTopics.Desktop.verbose("Will start watching {}", ToArray(workgroups));
                    StartWatching(workgroups);
                }
                // Update the list of the activated workgroups
                UpdateActivatedWorkgroups();
            }
        }

        /// <summary>
        /// On failure the watch is stopped and cleared, then the exception is rethrown; NewConn
        /// traces it, while OnWorkgroupsChanged does not catch it.
        /// </summary>
        private void StartWatching(IList<string> newWorkgroups)
        {
            TraceTopics.Desktop.status("Starting the watch to watch: {}", ToArray(newWorkgroups));

            try
            {
                _userWorkgroupActivationList.StartWatching(ToArray(newWorkgroups));
                // Stored only after a successful start, so a failed start leaves the watched list
                // empty.
                _workgroupsBeingWatched = newWorkgroups;
            }
            catch (Exception e)
            {
                TraceTopics.Desktop.exception(e, "An exception occurred starting to watch workgroups.");
                StopWatching();
                throw;
            }
        }

        private void ChangeWatching(IList<string> newWorkgroups)
        {
            TraceTopics.Desktop.status("Changing the watch to watch: {}", ToArray(newWorkgroups));

            try
            {
                _userWorkgroupActivationList.ChangeWatchedWorkgroups(ToArray(newWorkgroups), null, true);
                _workgroupsBeingWatched = newWorkgroups;
            }
            catch (Exception e)
            {
                TraceTopics.Desktop.exception(e, "An exception occurred changing watched workgroups.");
                StopWatching();
                throw;
            }
        }

        private void OnWorkgroupsChanged(object sender, EventArgs e)
        {
            TraceTopics.Desktop.status("Workgroups changed. Start or change watching.");

            StartOrChangeWatching();
        }

        /// <summary>
        /// True when both collections have the same count and every element of list1 is found in
        /// list2, regardless of order.
        /// </summary>
        private static bool AreIdentical(ICollection<string> list1, ICollection<string> list2)
        {
            if (list1.Count != list2.Count)
            {
                return false;
            }

            IList<string> remainders = new List<string>(list1);
            for (var i = 0; i < remainders.Count; i++)
            {
                var obj1 = remainders[i];
                if (list2.Contains(obj1))
                {
                    // Decrementing i after RemoveAt keeps the index on the element that slid into
                    // the removed slot. Example: {A,B} against {B,A} removes A with i going back
                    // to 0, then removes B, leaving 0 remainders.
                    remainders.RemoveAt(i--);
                }
            }

            return remainders.Count == 0;
        }

        /// <summary>
        /// Public and safe to call repeatedly; the outer catch traces any failure, so callers never
        /// see one.
        /// </summary>
        public void StopWatching()
        {
            lock (_lockWatch)
            {

                try
                {
                    TraceTopics.Desktop.status("Stopping Watch");

                    try
                    {
                        _userWorkgroupActivationList.StopWatching();
                    }
                    finally
                    {
                        // Clearing the watched list, even when stopping the watch throws, makes
                        // the next StartOrChangeWatching treat any non-empty membership as new.
                        _workgroupsBeingWatched.Clear();
                        _activatedWorkgroups.Clear();

                        // Raised even when stopping the watch throws, so listeners always learn
                        // that the list is cleared.
                        OnActivatedWorkgroupsChanged();
                    }
                }
                catch (Exception e)
                {
                    TraceTopics.Desktop.exception(e, "An exception occurred while stopping watch.");
                }
            }
        }

        private void UpdateActivatedWorkgroups()
        {
            ReadOnlyCollection<UserWorkgroupActivation> userWorkgroupActivationList;
            // Monitor locks are reentrant, so calls from StartOrChangeWatching, which already
            // holds _lockWatch, do not block here.
            lock (_lockWatch)
            {
                userWorkgroupActivationList = _userWorkgroupActivationList.GetList();
                TraceTopics.Desktop.verbose("Now _userWorkgroupActivationList.GetList() is {}", userWorkgroupActivationList);
            }

            lock (_lockActivatedWorkgroups)
            {
                if (userWorkgroupActivationList == null || userWorkgroupActivationList.Count <= 0)
                {
                    _activatedWorkgroups = new List<string>();
                }
                else
                {
                    // Only workgroups whose activation is marked active are kept, so the capacity
                    // may exceed the final count.
                    _activatedWorkgroups = new List<string>(userWorkgroupActivationList.Count);
                    foreach (UserWorkgroupActivation userWorkgroupActivation in userWorkgroupActivationList)
                    {
                        if (userWorkgroupActivation.IsActive)
                        {
                            _activatedWorkgroups.Add(userWorkgroupActivation.Workgroup);
                        }
                    }
                }

                if (TraceTopics.Desktop.should_trace(I3Trace.TraceLevel_Note))
                {
                    TraceTopics.Desktop.note("Activated Workgroups are {}", ToArray(_activatedWorkgroups));
                }
            }
            
            TraceTopics.Desktop.verbose("Now _activatedWorkgroups is {}", ToArray(_activatedWorkgroups));

            OnActivatedWorkgroupsChanged();
            return;
        }

        /// <summary>
        /// Copies the list into an array for the watch calls and the trace formatting.
        /// </summary>
        private static T[] ToArray<T>(IList<T> list)
        {
            var arr = new T[list.Count];
            for (var i = 0; i < arr.Length; i++)
            {
                arr[i] = list[i];
            }
            return arr;
        }

        private void OnWatchedObjectsChanged(object sender, WatchedObjectsEventArgs<UserWorkgroupActivationProperty> args)
        {
            try
            {
                // Exceptions are traced so a failed refresh does not escape the watch's event.
                UpdateActivatedWorkgroups();
            }
            catch (Exception e)
            {
                TraceTopics.Desktop.exception(e, "An exception occurred");
            }
        }

        private static readonly ActivatedWorkgroupsManager _instance;
        private readonly UserWorkgroupActivationList _userWorkgroupActivationList;
        private readonly object _lockActivatedWorkgroups;
        private IList<string> _activatedWorkgroups;
        private readonly object _lockWatch;
        private IList<string> _workgroupsBeingWatched;

        static ActivatedWorkgroupsManager()
        {
            _instance = new ActivatedWorkgroupsManager();
        }
    }
}
