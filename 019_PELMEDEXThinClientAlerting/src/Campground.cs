using System;
using System.Windows.Forms;

using PELMEDEX.Windows.Forms;
using PELMEDEX.IceLib.Directories;
using PELMEDEX.IceLib.Connection;
using PELMEDEX.IceLib.People;
using PELMEDEX.ThinClient.Desktop;
// using PELMEDEX.ThinClient.Common.Tracing;  // binds nothing in the tree
using PELMEDEX.ThinClient.ClientHelpers;

namespace PELMEDEX.ThinClient.Alerting
{
    using ConnectionState = PELMEDEX.IceLib.Connection.ConnectionState;  // the session's state, not 039's
    /// <summary>
    /// Campground handles camping to a user's status. When a user
    /// camps tot he status of a ContactEntry, a toast is shown
    /// that displays the user's status. Campground takes site of the
    /// ConnectionManager, MainForm.StatusList, and ActionManager.
    /// Campground works under the following assumptions:
    /// 
    /// 1) Every ContactEntry passed to Campground is a person.
    /// 2) Campground is started.
    /// 
    /// Of these two, it is the second assumption that is the most
    /// important. If no one is starting/using Campground, then it
    /// is unlikely that it details assumption one doesn't matter.
    /// 
    /// Lastly: Performance has been largely unchecked at this point.
    /// </summary>
    public class Campground
    {
        // instance variables are non-static for testing purposes
        // and to make it easy to recreate the campground if
        // needed at a later time; however, the current version
        // uses a static instance, "_instance" to actually store
        // the data. No operations actually use "this".

        /// <summary>
        /// The Campground singleton instance. Use this to perform
        /// actions on the campground.
        /// </summary>
        static Campground _instance = null;
        /// <summary>
        /// Guards only the creation of the singleton. The campee list uses its own SyncRoot.
        /// </summary>
        static readonly object padlock = new object();
        /// <summary>
        /// Starts up the campground. Safe to call more than once, additional calls do nothing.
        /// </summary>
        public static void StartUp()
        {
            lock (padlock)
            {
                // Checked under the lock so that concurrent first calls create exactly one
                // instance.
                if (_instance == null)
                {
                    TraceTopics.Alerting.status("New Campground");
                    _instance = new Campground();
                }
            }
        }

        /// <summary>
        /// Use these as callbacks for a membership change event. Associated with the CampListChanged event.
        /// </summary>
        /// <param name="instance"></param>
        /// <param name="args"></param>
        public delegate void CampListChangedEventHandler(Campground instance, EventArgs args);

        private Campground()
        {
        }

        /// <summary>
        /// Adds a new person's status to the campground.
        /// </summary>
        /// <param name="contactEntry"></param>
        public static void AddCampee(ContactEntry contactEntry)
        {
            // Every public static entry calls StartUp first, so _instance is never null below.
            StartUp(); // starts it up if it isn't already
            _instance.AddCampeeInternal(contactEntry);
        }

        public static bool IsCamping(ContactEntry contactEntry)
        {
            StartUp();
            Campee campee = _instance.FindCampee(contactEntry);
            return campee != null;
        }

        /// <summary>
        /// Removes a person's status from the campground, potentially closing out a CampToast.
        /// </summary>
        /// <param name="contactEntry"></param>
        public static void StopCampee(ContactEntry contactEntry)
        {
            StartUp();
            _instance.StopCampeeInternal(contactEntry);
        }

        /// <summary>
        /// Raised on whichever thread adds or removes a campee, which is not necessarily the UI
        /// thread.
        /// </summary>
        public static event EventHandler CampListChanged;

        static void InvokeCampListChangedEvent(Campground instance)
        {
            // A handler that unsubscribes between the null check and the call can still cause a
            // NullReferenceException.
            if (CampListChanged != null)
            {
                TraceTopics.Alerting.note("InvokeCampListChangedEvent");
                CampListChanged(instance, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Thread safe operations for accessing and modifying the campground list, which
        /// is a list of camptoasts (people who have asked to camp out on another person's
        /// status).
        /// </summary>
        System.Collections.ArrayList _arrCampees = new System.Collections.ArrayList();

        /// <summary>
        /// Lists everyone who is camping on anyone else's status
        /// </summary>
        /// <returns></returns>
        public static ContactEntry[] GetCampeeList()
        {
            StartUp();

            // The array is built under the list lock so that Count and the indexed reads see the
            // same snapshot.
            lock (_instance._arrCampees.SyncRoot)
            {
                ContactEntry[] res = new ContactEntry[_instance._arrCampees.Count];
                for (int i = 0; i < _instance._arrCampees.Count; i++)
                {
                    Campee campee = _instance._arrCampees[i] as Campee;
                    res[i] = campee.ContactEntry;
                }
                return res;
            }
        }

        /// <summary>
        /// Internal implementation of AddCampee
        /// </summary>
        /// <param name="contactEntry"></param>
        void AddCampeeInternal(ContactEntry contactEntry)
        {
            lock (_arrCampees.SyncRoot)
            {
                // The lock is reentrant, so FindCampee's nested lock on the same SyncRoot does not
                // deadlock.
                Campee campee = FindCampee(contactEntry);
                if (campee != null)
                {
                    TraceTopics.Alerting.note("AddCampeeInternal already camping on {}", contactEntry.StatusUri);

                    // A repeat request for the same status URI refreshes or reopens the existing
                    // toast instead of adding a second campee.
                    campee.Show(); // update
                    return;
                }

                try
                {
                    TraceTopics.Alerting.note("AddCampeeInternal new Campee {}", contactEntry.StatusUri);
                    campee = new Campee(contactEntry);
                    campee.OnDisposed += campee_OnDisposed;
                    // The campee is added before Show, so the rollback in the catch has an entry
                    // to remove.
                    _arrCampees.Add(campee);
                    campee.Show();
                }
                catch (Exception e)
                {
                    TraceTopics.Alerting.exception(e, "Campground.AddCampeeInternal");
                    // the show failed, so get rid of the item.
                    _arrCampees.Remove(campee);
                }
            }

            // Raised outside the lock, so handlers calling back into Campground do not hold it. It
            // is also raised for an existing campee or after a failed add.
            InvokeCampListChangedEvent(this);
        }

        /// <summary>
        /// Dispose removes the campee, whether it came from StopCampee or from a toast cancelled on
        /// screen.
        /// </summary>
        void campee_OnDisposed(Campee campee)
        {
            lock (_arrCampees.SyncRoot)
            {
                _arrCampees.Remove(campee);
            }
            InvokeCampListChangedEvent(this);
        }

        /// <summary>
        /// Internal implementation of StopCampee
        /// </summary>
        /// <param name="contactEntry"></param>
        void StopCampeeInternal(ContactEntry contactEntry)
        {
            // The lookup takes the list lock, but Dispose runs outside it and removes the entry
            // through OnDisposed.
            Campee campee = FindCampee(contactEntry);
            if (campee != null)
            {
                TraceTopics.Alerting.note("StopCampeeInternal stopping Campee {}", contactEntry.StatusUri);
                campee.Dispose();
            }
        }

        /// <summary>
        /// Internal implementation - finds a Campee, using a SyncRoot
        /// </summary>
        /// <param name="contactEntry"></param>
        /// <returns></returns>
        Campee FindCampee(ContactEntry contactEntry)
        {
            lock (_arrCampees.SyncRoot)
            {
                foreach (Campee campee in _arrCampees)
                {
                    // Campees are identified only by StatusUri, compared without regard to case.
                    if (string.Equals(campee.ContactEntry.StatusUri, contactEntry.StatusUri, StringComparison.InvariantCultureIgnoreCase))
                    {
                        return campee;
                    }
                }
            }
            return null;
        }

        class Campee : IDisposable
        {
            CampToast _camptoast;

            PeopleManager _peopleManager;
            UserStatusList _userStatusList;
            bool _userStatusLoaded = false;

            ContactEntry _contactEntry;

            bool _bAlwaysPopOnStatusChange = false;
            bool _bDead = false;

            public delegate void OnDisposedDelegate(Campee campee);

            public Campee(ContactEntry contactEntry)
            {
                using (TraceTopics.Alerting.scope("Campee ctor"))
                {
                    // An entry with a null or empty StatusUri leaves every field unset. Show or
                    // Dispose on such a campee would then hit null fields.
                    if (!string.IsNullOrEmpty(contactEntry.StatusUri))
                    {
                        _contactEntry = contactEntry;

                        InitializeIceLibData();
                        LocalSettings.Events.ValueChanged += LocalSettings_ValueChanged;
                            
                        // If the connection is down now, OnConnectionStateChanged starts watching
                        // once it comes up.
                        if (ConnManager.Up)
                        {
                            UpdatePopSetting();
                            StartWatchingStatus();
                        }
                    }
                }
            }

            void InitializeIceLibData()
            {
                _peopleManager = PeopleManager.GetInstance(ConnManager.IceLibSession);
                _userStatusList = new UserStatusList(_peopleManager);
                _userStatusList.WatchedObjectsChanged += _userStatusList_WatchedObjectsChanged;
                // Each campee subscribes to the session itself. TearDownIceLibData must undo this,
                // or the session keeps the campee alive.
                ConnManager.IceLibSession.ConnectionStateChanged += OnConnectionStateChanged;
            }

            void TearDownIceLibData()
            {
                ConnManager.IceLibSession.ConnectionStateChanged -= OnConnectionStateChanged;
                _userStatusList.WatchedObjectsChanged -= _userStatusList_WatchedObjectsChanged;
                _userStatusList = null;
                _peopleManager = null;
            }

            void StartWatchingStatus()
            {
                // Stops a second watch from starting when Show and a reconnect race.
                if (!_userStatusList.IsWatching())
                {
                    TraceTopics.Alerting.note("Starting status watch for {}", _contactEntry.StatusUri);
                    // Completion sets _userStatusLoaded and then processes the first status.
                    _userStatusList.StartWatchingAsync(
                        new string[] { _contactEntry.StatusUri },
                        UserStatusListStartWatchingAsyncCompleted,
                        null);
                }
            }

            void StopWatchingStatus()
            {
                // Cleared first so that status events arriving during the stop are ignored until
                // the next watch completes.
                _userStatusLoaded = false;
                if (_userStatusList != null && _userStatusList.IsWatching())
                {
                    TraceTopics.Alerting.note("Stopping status watch");
                    _userStatusList.StopWatchingAsync(null, null);
                }
            }

            #region IceLib callbacks
            void UserStatusListStartWatchingAsyncCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
            {
                // If we'd like to get a snapshot in here of users, we can
                // But when the list changes, we don't get the old one.
                _userStatusLoaded = true;
                ProcessStatusChanged();
            }

            void _userStatusList_WatchedObjectsChanged(object sender, WatchedObjectsEventArgs<UserStatusProperty> e)
            {
                ProcessStatusChanged();
            }

            void OnConnectionStateChanged(object sender, ConnectionStateChangedEventArgs e)
            {
                if (e.State == ConnectionState.Up)
                {
                    UpdatePopSetting();
                    StartWatchingStatus();
                }
                else if (e.State == ConnectionState.Down)
                {
                    StopWatchingStatus();
                }
            }            

            void ProcessStatusChanged()
            {
                // Nothing is processed until the first snapshot has loaded, or after Dispose.
                if (_userStatusLoaded == false || _bDead == true)
                    return;

                UserStatus status = _userStatusList[_contactEntry.StatusUri];

                // The toast pops when the person becomes available, or on any change when the
                // always-pop setting is on. Otherwise an open toast is only updated.
                if (_bAlwaysPopOnStatusChange || ClientHelpers.Status.IsUserAvailable(_contactEntry.StatusUri, status))
                {
                    Show();
                    return;
                }
                UpdateCampToastStatus();
            }
            #endregion

            #region public methods and properties
            public ContactEntry ContactEntry
            {
                get
                {
                    return _contactEntry;
                }
            }

            public void Show()
            {
                // Re-enters on the UI thread because creating and updating the toast must happen
                // there. BeginInvoke makes the call asynchronous when the caller is off that
                // thread.
                if (Form.InvokeRequired)
                {
                    MethodInvoker del = new MethodInvoker(Show);
                    Form.BeginInvoke(del);
                    return;
                }

                if (_bDead)
                    return;

                UserStatus status = null;
                // Status stays null until the watch covers this URI, so the toast can first appear
                // without a status.
                if (_userStatusList.IsWatching(_contactEntry.StatusUri))
                {
                    status = _userStatusList[_contactEntry.StatusUri];
                }

                // A new toast is created only when none is open. Otherwise the existing one is
                // refreshed in place.
                if (_camptoast == null || _camptoast.IsDisposed)
                {
                    TraceTopics.Alerting.note("Campground.Showing CampToast for {}", _contactEntry.StatusUri);

                    _camptoast = new CampToast();
                    _camptoast.SetContactEntry(_contactEntry, status);
                    _camptoast.Closed += _camptoast_Closed;

                    Toaster.PopNewToast(_camptoast);
                }
                else
                {
                    TraceTopics.Alerting.note("Campground CampToast exists, updating status information");

                    _camptoast.SetContactStatus(status);
                }
            }

            void UpdateCampToastStatus()
            {
                if (Form.InvokeRequired)
                {
                    MethodInvoker del = new MethodInvoker(UpdateCampToastStatus);
                    Form.BeginInvoke(del);
                    return;
                }

                if (_bDead)
                    return;

                UserStatus status = _userStatusList[_contactEntry.StatusUri];

                // Null status is skipped here, unlike in Show, so a missing entry does not clear
                // the status shown.
                if (status != null && _camptoast != null && !_camptoast.IsDisposed)
                {
                    _camptoast.SetContactStatus(status);
                }
            }

            void Close()
            {
                if (_camptoast != null)
                {
                    // When called from Dispose off the UI thread, the close runs later, after the
                    // watch is already torn down.
                    if (Form.InvokeRequired)
                    {
                        MethodInvoker del = new MethodInvoker(Close);
                        Form.BeginInvoke(del);
                        return;
                    }

                    TraceTopics.Alerting.note("Campground.Closing CampToast for {}", _contactEntry.StatusUri);
                    _camptoast.Close();
                }
            }
            #endregion

            Form Form
            {
                get { return PrimeForm.Form; }
            }

            #region Pop Setting
            void LocalSettings_ValueChanged(string p_strName, EventArgs e)
            {
                if (p_strName == CampToast.ALWAYS_POP_SETTING)
                {
                    UpdatePopSetting();
                }
            }

            void UpdatePopSetting()
            {
                _bAlwaysPopOnStatusChange = LocalSettings.GetValue(
                            CampToast.ALWAYS_POP_SETTING,
                            false);
            }
            #endregion

            #region IDisposable Members

            public void Dispose()
            {
                // Set first so that status callbacks already queued stop acting on this campee.
                _bDead = true;
                LocalSettings.Events.ValueChanged -= LocalSettings_ValueChanged;
                StopWatchingStatus();
                // This runs after StopWatchingStatus because that method reads _userStatusList,
                // and this sets it to null.
                TearDownIceLibData();
                Close();
                // Campground removes the campee from its list here and raises CampListChanged.
                if (OnDisposed != null)
                    OnDisposed(this);
            }

            public event OnDisposedDelegate OnDisposed;
            #endregion

            void _camptoast_Closed(object sender, EventArgs e)
            {
                TraceTopics.Alerting.verbose("_camptoast_Closed");
                // Clears the reference only if the closed toast is the current one, so an older
                // toast closing late cannot drop a newer one.
                if (_camptoast == sender)
                {
                    TraceTopics.Alerting.verbose("_camptoast_Closed:_camptoast==sender");
                    _camptoast = null;
                }
                CampToast ctoast = sender as CampToast;
                if (ctoast != null)
                {
                    TraceTopics.Alerting.verbose("_camptoast_Closed:_camptoast!=null");
                    // Cancel means the user dismissed camping, so the whole campee is stopped. Any
                    // other result closes only the toast and keeps the watch running.
                    if (ctoast.DialogResult == DialogResult.Cancel)
                    {
                        TraceTopics.Alerting.verbose("_camptoast_Closed:disposing camptoast");
                        Dispose();
                    }
                }
            }

        }
    }
}
