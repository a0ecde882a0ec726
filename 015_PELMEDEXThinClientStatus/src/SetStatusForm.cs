using System;
using System.Collections.Generic;
using System.Drawing;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows.Forms;
using PELMEDEX.IceLib.People;
using PELMEDEX.IceLib.Connection;
using PELMEDEX.IceLib;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.Windows.Forms;



namespace PELMEDEX.ThinClient.Status
{
	using ConnectionState = PELMEDEX.IceLib.Connection.ConnectionState;  // the session's state, not 039's
    /// <summary>
    /// Set Status UI for an individual user.
    /// May optioanlly be passed the screen location to display at via a Point.  If a Point is passed
    /// in than the window is displayed there, adjusted to stay within the screen boundaries, and is
    /// not saved in the local settings for future display.  If no Point is passed then the
    /// last-displayed location will be used.
    /// The window is positioned in screen coordinates, since it is in essence a pop-up.
    /// </summary>
    public class SetStatusForm : System.Windows.Forms.Form
    {
        #region Statics

        // Instance management
        // Note: This is for a method for showing a single instance of the SetStatusForm per
        // user, keying on the user ID.
        static HybridDictionary _dictCommonForms = new HybridDictionary(true);


        #endregion


        // UI controls
        private PELMEDEX.ThinClient.Status.StatusCombo _status;
        /// <summary>
        /// Controls are created in InitializeComponent, which the constructor calls first; any code
        /// using them must run after that call.
        /// </summary>
        private StatusDetailsControl _statusdetails;
        private System.Windows.Forms.Button _btOK;
        private System.Windows.Forms.Button _btCancel;
        private System.ComponentModel.Container components = null;
        private System.Windows.Forms.Label _lbUser;
        private System.Windows.Forms.Label _lbErrorText;
        /// <summary>
        /// Key for the per-user instance dictionary and for the status watch; set in the
        /// constructor after InitializeIceLibSession and before the first status load or watch.
        /// </summary>
        private string _strUserID;
        /// <summary>
        /// Point.Empty means "use and later save the stored position"; any other value places the
        /// form there and skips saving on close.
        /// </summary>
        private Point _startLocation = Point.Empty;

        // IceLib PeopleManager and UserStatusList
        private PELMEDEX.IceLib.People.PeopleManager _peopleManager;
        private PELMEDEX.IceLib.People.UserStatusList _userStatusList;
        /// <summary>
        /// Keyed by status message details ID; null until the watch completes, and reset to null
        /// when watching stops or retrieval fails, so every reader checks for null first.
        /// </summary>
        private Dictionary<string, PELMEDEX.IceLib.People.UserStatusPreviousInfo> _userStatusPreviousInfo;
        /// <summary>
        /// Once set, this overrides the server's current status in every later UpdateStatus call
        /// for the life of this instance.
        /// </summary>
        private PELMEDEX.IceLib.People.StatusMessageDetails _initiallySelectedDetails;
        // Note that the UserStatusList only represents that we have done the async watch call;  we need
        // to keep track of whether the user's status has been loaded and displayed as well.
        private bool _userStatusLoaded = false;


        #region Delegates + Events
        // delegate for scheduling an update on the control's owner thread
        private delegate void UpdateStatusDel(PELMEDEX.IceLib.People.StatusMessageDetails statusDetails, PELMEDEX.IceLib.People.UserStatus status);

        #endregion


        /// <summary>
        /// Constructor for the SetStatus form.
        /// The form will use ConnManager to get the presence information for the specified
        /// user ID (specifically the presence/mode information).
        /// The main display text of the form will use the displayName string.
        /// </summary>
        /// <param name="strUserID">String of the configuration user ID to use when querying for presence/mode information.</param>
        /// <param name="strDisplayName">String of text to use as the display name in the form.</param>
        /// <remarks>
        /// The window will be displayed at the last saved location.
        /// </remarks>
        public SetStatusForm(string strUserID, string strDisplayName)
            : this(strUserID, strDisplayName, Point.Empty)
        {

        }

        /// <summary>
        /// Constructor for the SetStatus form.
        /// The form will use ConnManager to get the presence information for the specified
        /// user ID (specifically the presence/mode information).
        /// The main display text of the form will use the displayName string.
        /// </summary>
        /// <param name="strUserID">String of the configuration user ID to use when querying for presence/mode information.</param>
        /// <param name="strDisplayName">String of text to use as the display name in the form.</param>
        /// <param name="location">Point structure indicating where to display the set status form.</param>
        public SetStatusForm(string strUserID, string strDisplayName, Point location)
        {
            using (TraceTopics.Status.scope("UserId={}, DisplayName={}, Location={}", strUserID, strDisplayName, location))
            {
                //The InitializeComponents call is required for Windows Forms designer support.
                this.InitializeComponent();

                // Owning the form to the main window keeps it above that window and closes it
                // along with it.
                if (PrimeForm.Form != null)
                {
                    //Form has an owner, PrimeForm's MainForm
                    this.Owner = PrimeForm.Form;
                }

                // Stored before Load runs, since OnFormLoad and OnFormClosing both branch on
                // whether it is still Point.Empty.
                _startLocation = location;

                // If the Desktop is already connected on layout, the ConnectionStateChanged message
                // will not be sent, so we have to manually do the watch.
                this.InitializeIceLibSession();

                // Must be set before LoadStatuses and WatchStatus, which both read this ID.
                this._strUserID = strUserID;

                // Load all the statuses
                _status.LoadStatuses(this._strUserID, true);

                // handle UI events
                _lbUser.Text = string.Format(_lbUser.Text, strDisplayName);
                // Hooked after LoadStatuses, so filling the combo does not raise selection
                // handling before the form is set up.
                _status.SelectedValueChanged += new System.EventHandler(this.Status_SelectedValueChanged);

                // If the connection is already up, no Up state change will arrive to start the
                // watch, so it is started here; otherwise OnConnectionStateChanged starts it
                // later.
                if (ConnManager.Up)
                {
                    WatchStatus();
                }
            }
        }

        /// <summary>
        /// Initializes the PeopleManager, UserStatusList, and other IceLib objects.
        /// Called from the constructor.  Exists as a separate method from the constructor
        /// as this was necessary for VS' Windows Forms Designer to load.
        /// </summary>
        private void InitializeIceLibSession()
        {
            // ConnManager.IceLibSession is used here with no null check, so a session has to exist
            // before any SetStatusForm is constructed.
            _peopleManager = PeopleManager.GetInstance(ConnManager.IceLibSession);
            this._userStatusList = new UserStatusList(this._peopleManager);   // Desktop instance of UserStatusList

            // hook to the connection manager to deal with future status list changes
            ConnManager.IceLibSession.ConnectionStateChanged += new EventHandler<ConnectionStateChangedEventArgs>(OnConnectionStateChanged);
            // Both handlers are removed again in Dispose; without that, the session event would
            // keep a closed form reachable.
            this._userStatusList.WatchedObjectsChanged += new EventHandler<PELMEDEX.IceLib.Connection.WatchedObjectsEventArgs<UserStatusProperty>>(_userStatusList_WatchedObjectsChanged);
        }

        /// <summary>
        /// Event fired when a set status form is shown.
        /// </summary>
        public static event EventHandler<SetStatusFormShownEventArgs> SetStatusFormShown;

        /// <summary>
        /// Raises the SetStatusFormShownEventArgs event.  This event fires when the SetStatusForm has been shown.
        /// </summary>
        /// <param name="e">SetStatusFormShownEventArgs, to be included with event.</param>
        private static void OnSetStatusFormShown(SetStatusFormShownEventArgs e)
        {
            try
            {
                // Copied to a local first so a handler removed on another thread between the null
                // check and the call cannot cause a null invocation.
                EventHandler<SetStatusFormShownEventArgs> handler = SetStatusForm.SetStatusFormShown;

                // Raise event
                if (handler != null)
                {
                    // Sender is null because the event is static; handlers take the form from
                    // e.SetStatusForm.
                    handler(null, e);
                }
            }
            catch
            {
                // Ignore errors raised by the handlers.
            }
        }

        /// <summary>
        /// Shows the Set Status form in a common/managed instance, and returns that instance
        /// to the host for display.
        /// Subsequent calls to this method will show the same instance of the form again, rather
        /// than a new instance (which is what the standard constructor will do).
        /// The form will use ConnManager to get the presence information for the specified
        /// user ID (specifically the presence/mode information).
        /// The main display text of the form will use the displayName string.
        /// </summary>
        /// <param name="strUserID">String of the configuration user ID to use when querying for presence/mode information.</param>
        /// <param name="strDisplayName">String of text to use as the display name in the form.</param>
        /// <param name="location">Point structure indicating where to display the SetStatusForm.  If this value is Point.Empty,
        /// the form is displayed at the user's last saved location.  If this
        /// value is another point, the form is displayed at that location, adjusted to remain
        /// visible on the screen.</param>
        /// <remarks>
        /// Callers of ShowCommonForm do not need to call the Show method on the returned SetStatusForm.
        /// </remarks>
        /// <returns>An instance of a SetStatusForm that is in "Show" mode</returns>
        public static SetStatusForm ShowCommonForm(string strUserID, string strDisplayName, Point location)
        {
            return ShowCommonForm(strUserID, strDisplayName, null, location);
        }

        /// <summary>
        /// Shows the Set Status form in a common/managed instance, and returns that instance
        /// to the host for display.
        /// Subsequent calls to this method will show the same instance of the form again, rather
        /// than a new instance (which is what the standard constructor will do).
        /// The form will use ConnManager to get the presence information for the specified
        /// user ID (specifically the presence/mode information).
        /// The main display text of the form will use the displayName string.
        /// </summary>
        /// <param name="strUserID">String of the configuration user ID to use when querying for presence/mode information.</param>
        /// <param name="strDisplayName">String of text to use as the display name in the form.</param>
        /// <remarks>
        /// Callers of ShowCommonForm do not need to call the Show method on the returned SetStatusForm.
        /// </remarks><returns>An instance of a SetStatusForm that is in "Show" mode</returns>
        public static SetStatusForm ShowCommonForm(string strUserID, string strDisplayName)
        {
            return ShowCommonForm(strUserID, strDisplayName, null);
        }

        /// <summary>
        /// Shows the Set Status form in a common/managed instance, and returns that instance
        /// to the host for display.
        /// Subsequent calls to this method will show the same instance of the form again, rather
        /// than a new instance (which is what the standard constructor will do).
        /// The form will use ConnManager to get the presence information for the specified
        /// user ID (specifically the presence/mode information).
        /// The main display text of the form will use the displayName string.
        /// </summary>
        /// <param name="strUserID">String of the configuration user ID to use when querying for presence/mode information.</param>
        /// <param name="strDisplayName">String of text to use as the display name in the form.</param>
        /// <param name="StatusToSelect">StatusMessageDetails specifying the Set Status to initially select.</param>
        /// <param name="location">Point structure indicating where to display the Set Status form.  If this value is Point.Empty,
        /// the form is displayed at the user's last saved location.  If this
        /// value is another point, the form is displayed at that location, adjusted to remain
        /// visible on the screen.</param>
        /// <remarks>
        /// Callers of ShowCommonForm do not need to call the Show method on the returned SetStatusForm.
        /// </remarks>
        /// <returns>An instance of a SetStatusForm that is in "Show" mode</returns>
        public static SetStatusForm ShowCommonForm(string strUserID, string strDisplayName, StatusMessageDetails StatusToSelect, Point location)
        {
            return ShowCommonForm(strUserID, strDisplayName, StatusToSelect, false, location);
        }

        /// <summary>
        /// Shows the Set Status form in a common/managed instance, and returns that instance
        /// to the host for display.
        /// Subsequent calls to this method will show the same instance of the form again, rather
        /// than a new instance (which is what the standard constructor will do).
        /// The form will use ConnManager to get the presence information for the specified
        /// user ID (specifically the presence/mode information).
        /// The main display text of the form will use the displayName string.
        /// </summary>
        /// <param name="strUserID">String of the configuration user ID to use when querying for presence/mode information.</param>
        /// <param name="strDisplayName">String of text to use as the display name in the form.</param>
        /// <param name="StatusToSelect">StatusMessageDetails specifying the Set Status to initially select.</param>
        /// <remarks>
        /// Callers of ShowCommonForm do not need to call the Show method on the returned SetStatusForm.
        /// </remarks>
        /// <returns>An instance of a SetStatusForm that is in "Show" mode</returns>
        public static SetStatusForm ShowCommonForm(string strUserID, string strDisplayName, StatusMessageDetails StatusToSelect)
        {
            return ShowCommonForm(strUserID, strDisplayName, StatusToSelect, false);
        }

        /// <summary>
        /// Shows the Set Status form in a common/managed instance, and returns that instance
        /// to the host for display.
        /// Subsequent calls to this method will show the same instance of the form again, rather
        /// than a new instance (which is what the standard constructor will do).
        /// The form will use ConnManager to get the presence information for the specified
        /// user ID (specifically the presence/mode information).
        /// The main display text of the form will use the displayName string.
        /// </summary>
        /// <param name="strUserID">String of the configuration user ID to use when querying for presence/mode information.</param>
        /// <param name="strDisplayName">String of text to use as the display name in the form.</param>
        /// <param name="StatusToSelect">StatusMessageDetails specifying the Set Status to initially select.</param>
        /// <param name="SetTopMost">Boolean indicating if the SetStatusForm should be join the application's topmost winodws.
        /// Set to true to make the form a topmost window; false leaves the form's
        /// current topmost behavior unchanged.</param>
        /// <remarks>
        /// Callers of ShowCommonForm do not need to call the Show method on the returned SetStatusForm.
        /// </remarks>
        /// <returns>An instance of a SetStatusForm that is in "Show" mode</returns>
        public static SetStatusForm ShowCommonForm(string strUserID, string strDisplayName, StatusMessageDetails StatusToSelect, bool SetTopMost)
        {
            return ShowCommonForm(strUserID, strDisplayName, StatusToSelect, SetTopMost, Point.Empty);
        }

        /// <summary>
        /// Shows the Set Status form in a common/managed instance, and returns that instance
        /// to the host for display.
        /// Subsequent calls to this method will show the same instance of the form again, rather
        /// than a new instance (which is what the standard constructor will do).
        /// The form will use ConnManager to get the presence information for the specified
        /// user ID (specifically the presence/mode information).
        /// The main display text of the form will use the displayName string.
        /// </summary>
        /// <param name="strUserID">String of the configuration user ID to use when querying for presence/mode information.</param>
        /// <param name="strDisplayName">String of text to use as the display name in the form.</param>
        /// <param name="StatusToSelect">StatusMessageDetails specifying the Set Status to initially select.</param>
        /// <param name="SetTopMost">Boolean indicating if the SetStatusForm should be join the application's topmost winodws.
        /// Set to true to make the form a topmost window; false leaves the form's
        /// current topmost behavior unchanged.</param>
        /// <param name="location">Point structure indicating where to display the set status form.  If this value is Point.Empty,
        /// the form is displayed at the user's last saved location.  If this
        /// value is another point, the form is displayed at that location, adjusted to remain
        /// visible on the screen.</param>
        /// <remarks>
        /// Callers of ShowCommonForm do not need to call the Show method on the returned SetStatusForm.
        /// </remarks>
        /// <returns>An instance of a SetStatusForm that is in "Show" mode</returns>
        // Note: This is the main method for showing a new Set Status window, or showing an existing one.
        public static SetStatusForm ShowCommonForm(string strUserID, string strDisplayName, StatusMessageDetails StatusToSelect, bool SetTopMost, Point location)
        {
            using (TraceTopics.Status.scope("ShowCommonForm(strUserID='{}', strDisplayName='{}', StatusToSelect={}, SetTopMost={}, Location={})", strUserID, strDisplayName, StatusToSelect, SetTopMost, location))
            {
                // We'll cache the instances of the form by user id in the common form dictionary.
                // Each new form and each search in the dictionary waits on the syncroot of the dictionary.
                lock (_dictCommonForms.SyncRoot)
                {
                    // Get a cached form for this user ID
                    if (_dictCommonForms.Contains(strUserID))
                    {
                        // We'll use the same instance of the form (if it hasn't been closed by the user)
                        SetStatusForm frm = _dictCommonForms[strUserID] as SetStatusForm;
                        // A closed form is disposed but can still be in the dictionary, for
                        // example if removal in OnFormClosing threw; such an entry falls through
                        // and is replaced by a new form below.
                        if (frm != null && !frm.IsDisposed)
                        {
                            // Activate then Show brings an already visible form to the front and
                            // makes a hidden one visible again.
                            frm.Activate();
                            frm.Show();

                            // Reset the selection to the requested status, if any.
                            if (StatusToSelect != null)
                            {
                                // Called on every reuse, so a later request can replace the status
                                // chosen by an earlier one; a null request keeps the previous
                                // choice.
                                frm.InitiallySelectStatus(StatusToSelect);
                            }

                            // Set the form's top-most behavior
                            if (SetTopMost)
                            {
                                // TopMost is only ever turned on here; passing false never clears
                                // it on a reused form.
                                frm.TopMost = true;
                            }

                            // Raise the set status form shown event
                            OnSetStatusFormShown(new SetStatusFormShownEventArgs(strUserID, frm));

                            return frm;
                        }
                    }

                    // Create a new instance for this user of the set status form, at
                    // the requested or last saved display location
                    SetStatusForm newFrm = new SetStatusForm(strUserID, strDisplayName, location);
                    // Stored before Show so a re-entrant ShowCommonForm for the same user during
                    // Show finds this instance instead of making a second one.
                    _dictCommonForms[strUserID] = newFrm;
                    // Show raises Load, so the location is applied before InitiallySelectStatus
                    // and TopMost are set.
                    newFrm.Show();

                    // Specify the status to use in the combobox list.
                    if (StatusToSelect != null)
                    {
                        newFrm.InitiallySelectStatus(StatusToSelect);
                    }

                    // Set the form's top-most behavior
                    if (SetTopMost)
                    {
                        newFrm.TopMost = true;
                    }

                    // Raise the set status form shown event
                    OnSetStatusFormShown(new SetStatusFormShownEventArgs(strUserID, newFrm));

                    return newFrm;
                }
            }
        }

        /// <summary>
        /// OnLoad event handler.  Updates the display with the user's current status if it has been loaded.
        /// </summary>
        /// <param name="e">EventArgs, passed to the base implementation.</param>
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                // The watch can complete before the handle exists; UpdateStatus skips work until a
                // handle is created, so the status is applied again here on load.
                if (this._userStatusLoaded && (this._userStatusList != null) && this._userStatusList.IsWatching(this._strUserID))
                {
                    PELMEDEX.IceLib.People.UserStatus status = this._userStatusList[this._strUserID];

                    UpdateStatus(status.StatusMessageDetails, status);
                }
            }
            catch (Exception ex)
            {
                TraceTopics.Status.exception(ex, "Non-fatal error updating status, continuing");
            }

            // Base OnLoad is called last, after the status is in place, so it also raises the Load
            // event handled by OnFormLoad.
            base.OnLoad(e);
        }

        /// <summary>
        /// Dispose method.
        /// </summary>
        /// <param name="disposing">Boolean, pass true to dispose of the object, pass false to not dispose of the object.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                TraceTopics.Status.note("SetStatusForm Dispose user:{}", this._strUserID);

                // unhook from the connection manager
                ConnManager.IceLibSession.ConnectionStateChanged -= new EventHandler<ConnectionStateChangedEventArgs>(OnConnectionStateChanged);

                // dispose of the status list watching
                this._userStatusList.WatchedObjectsChanged -= new EventHandler<PELMEDEX.IceLib.Connection.WatchedObjectsEventArgs<UserStatusProperty>>(_userStatusList_WatchedObjectsChanged);
                StopWatchingStatus();
                // Cleared so later calls see null; StopWatchingStatus checks for null, while
                // WatchStatus does not and relies on its catch.
                this._userStatusList = null;

                this._userStatusPreviousInfo = null;

                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SetStatusForm));
            this._statusdetails = new PELMEDEX.ThinClient.Status.StatusDetailsControl();
            this._status = new PELMEDEX.ThinClient.Status.StatusCombo();

            this._lbUser = new System.Windows.Forms.Label();
            this._btOK = new System.Windows.Forms.Button();
            this._btCancel = new System.Windows.Forms.Button();
            this._lbErrorText = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // _statusdetails
            // 
            resources.ApplyResources(this._statusdetails, "_statusdetails");
            this._statusdetails.Name = "_statusdetails";
            this._statusdetails.UserID = null;
            this._statusdetails.DetailsChanged += new System.EventHandler(this.OnDetailsChanged);
            // 
            // _status
            // 
            resources.ApplyResources(this._status, "_status");
            this._status.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._status.InInvalidState = false;
            this._status.MaxMRU = 0;
            this._status.MRUTimerInterval = 2000;
            this._status.Name = "_status";
            this._status.ShowAvailableStatuses = true;
            this._status.ShowDoNotDisturbStatuses = true;
            this._status.ShowUnselectableStatuses = false;
            // 
            // _lbUser
            // 
            resources.ApplyResources(this._lbUser, "_lbUser");
            this._lbUser.Name = "_lbUser";
            // 
            // _btOK
            // 
            resources.ApplyResources(this._btOK, "_btOK");
            this._btOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this._btOK.Name = "_btOK";
            this._btOK.Click += new System.EventHandler(this.OnOK);
            // 
            // _btCancel
            // 
            resources.ApplyResources(this._btCancel, "_btCancel");
            this._btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._btCancel.Name = "_btCancel";
            this._btCancel.Click += new System.EventHandler(this.OnCancel);
            // 
            // _lbErrorText
            // 
            this._lbErrorText.ForeColor = System.Drawing.Color.Red;
            resources.ApplyResources(this._lbErrorText, "_lbErrorText");
            this._lbErrorText.Name = "_lbErrorText";
            // 
            // SetStatusForm
            // 
            this.AcceptButton = this._btOK;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this._btCancel;
            this.Controls.Add(this._lbErrorText);
            this.Controls.Add(this._btCancel);
            this.Controls.Add(this._btOK);
            this.Controls.Add(this._lbUser);
            this.Controls.Add(this._status);
            this.Controls.Add(this._statusdetails);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SetStatusForm";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.OnFormLoad);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.OnFormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion


        #region Private Methods, Online/Offline and User Status Watching


        /// <summary>
        /// Event handler for the IceLib "ConnectionStateChanged" event.
        /// Fires on a change to the connection state of the session.
        /// </summary>
        /// <param name="sender">Object, not used.</param>
        /// <param name="e">ConnectionStateChangedEventArgs, containing the current connection state.</param>
        // Note: On the connection coming up we start watching the user state on the IceLib
        // People Manager.  When the connection goes down, we stop watching that state.
        void OnConnectionStateChanged(object sender, ConnectionStateChangedEventArgs e)
        {
            // States other than Up and Down are ignored and leave the watch as it is.
            switch (e.State)
            {
                case ConnectionState.Up:
                    WatchStatus();
                    break;
                case ConnectionState.Down:
                    StopWatchingStatus();
                    break;
            }
        }

        /// <summary>
        /// Async watch of the status list for the user.
        /// </summary>
        private void WatchStatus()
        {
            try
            {
                // Skipping an active watch keeps repeated Up events from starting a second watch
                // for the same user.
                if (!this._userStatusList.IsWatching(this._strUserID))
                {
                    this._userStatusList.StartWatchingAsync(new string[] { this._strUserID }, new AsyncCompletedEventHandler(StartWatchingUserStatusListCompleted), null);
                }
            }
            catch (Exception e)
            {
                TraceTopics.Status.exception(e, "SetStatusForm.WatchStatus");
            }
        }

        /// <summary>
        /// Async stop watching the user status and drop the previous user status information.
        /// </summary>
        private void StopWatchingStatus()
        {
            // Cleared first, even when nothing is being watched, so UpdateStatus stops touching
            // the UI until the next watch completes.
            _userStatusLoaded = false;

            if ((this._userStatusList != null) && this._userStatusList.IsWatching())
            {
                this._userStatusPreviousInfo = null;
                // No completion handler is given; the previous status info was already dropped
                // above.
                this._userStatusList.StopWatchingAsync(null, null);
            }
        }

        /// <summary>
        /// Called to update UI once the async watch status call is complete.
        /// Retrieves the previous status information for the user and updates the UI
        /// with the current user status.
        /// </summary>
        /// <param name="sender">Object, sender, not used.</param>
        /// <param name="e">AsyncCompletedEventArgs, async completion arguments, to be checked for success/failure.</param>
        private void StartWatchingUserStatusListCompleted(object sender, AsyncCompletedEventArgs e)
        {
            // On failure _userStatusLoaded stays false, so the UI is never filled from this watch
            // and OnLoad does not try either.
            if (e.Error != null)
            {
                TraceTopics.Status.exception(e.Error, "Error watching user status -- non-fatal, continuing");
                return;
            }

            // Set before the previous info is loaded so the UpdateStatus call below, and a later
            // OnLoad, are not skipped.
            this._userStatusLoaded = true;

            try
            {
                TraceTopics.Status.note("Retrieving Previous Status Info for user {}", this._strUserID);

                // Retrieve the previous status information for the user
                this._userStatusPreviousInfo = this._userStatusList.GetPreviousStatusInfo(this._strUserID);
            }
            catch (Exception e1)
            {
                // Not a fatal error, so log it and continue
                this._userStatusPreviousInfo = null;
                // Without the previous info, status details are shown with no earlier values
                // filled in.
                TraceTopics.Status.warning("UserPreviousStatusInfo not retrieved, continuing without using it. Error: {}", e1.Message);
            }

            try
            {
                // This handler may run off the UI thread; UpdateStatus marshals to the form's
                // thread itself.
                PELMEDEX.IceLib.People.UserStatus status = this._userStatusList[this._strUserID];
                this.UpdateStatus(status.StatusMessageDetails, status);
            }
            catch (Exception e2)
            {
                TraceTopics.Status.exception(e2, "Error updating status - continuing");
            }
        }

        /// <summary>
        /// Event handler method for when watching a user's status list has changed (or status itself has changed).
        /// </summary>
        /// <param name="sender">Object, sender, not used.</param>
        /// <param name="e">WatchedObjectsEventArgs&lt;UserStatusProperty&gt;, containing information about changed properties and as well, the underlying user status itself.</param>
        void _userStatusList_WatchedObjectsChanged(object sender, PELMEDEX.IceLib.Connection.WatchedObjectsEventArgs<PELMEDEX.IceLib.People.UserStatusProperty> e)
        {
        }

        /// <summary>
        /// Accepts a status detail to be used upon form display to influence the initialization
        /// of the form.  
        /// Callers may specify a particular status to select in the set status form when
        /// launching it, rather than the default current user status choice.
        /// </summary>
        /// <param name="details">StatusMessageDetails, describing the status to select in the SetStatusForm.</param>
        private void InitiallySelectStatus(StatusMessageDetails details)
        {
            // Stored before updating so UpdateStatus uses it in place of the given details; if the
            // watch has not finished, UpdateStatus returns at once and the choice is applied when
            // it does.
            this._initiallySelectedDetails = details;

            // The selected status is remembered for the life of this form instance and
            // overrides the user's current status in the UI, without changing the user's
            // status on the server.
            this.UpdateStatus(this._initiallySelectedDetails, null);
        }

        /// <summary>
        /// Method used to update the UI to reflect a new status for the logged-in user
        /// on the Interaction Server.
        /// </summary>
        /// <param name="statusDetails">StatusMessageDetails to use in updating the UI.</param>
        /// <param name="status">UserStatus to use in updating the UI.</param>
        // Note: Called on UI load, after the status watch has started, and when an initial
        // status is selected.  An initially selected status overrides statusDetails.
        private void UpdateStatus(StatusMessageDetails statusDetails, UserStatus status)
        {
            // Since user status may (or may not) have been loaded
            if (!this._userStatusLoaded)
            {
                // Before the watch completes there is no server status to show; the watch
                // completion or OnLoad calls this again.
                return;
            }

            // UI updates on owner thread
            if (this.InvokeRequired)
            {
                // BeginInvoke queues the same call on the form's thread and returns at once; the
                // loaded check runs again there.
                SetStatusForm.UpdateStatusDel deleg = new SetStatusForm.UpdateStatusDel(this.UpdateStatus);
                this.BeginInvoke(deleg, statusDetails, status);
                return;
            }

            // No updates to UI if UI not visible
            if (!this.IsHandleCreated || this.IsDisposed)
            {
                // A form without a handle is updated later from OnLoad; a disposed form is never
                // updated.
                return;
            }

            // An initially selected status will override any current user status of the logged in user.
            bool initial = false;
            if (this._initiallySelectedDetails != null)
            {
                TraceTopics.Status.note("A specific status details was specified, using that value: {}", this._initiallySelectedDetails.Id);

                initial = true;
                // Initial also stops the server's UserStatus from being applied below, so the
                // chosen status is not overwritten.
                statusDetails = this._initiallySelectedDetails;
            }

            // Retrieve previous status details
            UserStatusPreviousInfo info = null;
            // Starts empty so the previous-info lookup below is a plain miss when there are
            // neither details nor status.
            string strDetailsID = "";

            if (statusDetails != null)
            {
                strDetailsID = statusDetails.Id;
            }
            else if (status != null)
            {
                strDetailsID = status.StatusMessageDetails.Id;
            }

            // Previous info is optional; with no entry for this ID, info stays null and the
            // details control gets no earlier values.
            if ((this._userStatusPreviousInfo != null) && (this._userStatusPreviousInfo.ContainsKey(strDetailsID)))
            {
                info = this._userStatusPreviousInfo[strDetailsID];
            }

            // Update current status
            if (statusDetails != null)
            {
                // The combo changes only when details exist; with only a UserStatus, the current
                // combo selection stays.
                _status.UpdateCurrentStatus(statusDetails);
            }

            // Update status of secondary status controls
            _statusdetails.UserID = this._strUserID;

            TraceTopics.Status.note("SetStatusForm UpdateStatus user:{}; statusmessagedetails:{}; previous info:{}", this._strUserID, statusDetails, info);

            // Do we have StatusMessageDetails to update the UI?
            if (statusDetails != null)
            {
                // When both details and status are given and there is no initial choice, the
                // status call below runs second and wins.
                _statusdetails.SetDetails(statusDetails, info);
            }

            // Or do we have a UserStatus to update the UI?
            if (!initial && status != null)
            {
                TraceTopics.Status.note("No specific status details specified, and status was not null, updating status details control based on current status.");
                _statusdetails.SetDetails(status, info);
            }

            TraceTopics.Status.note("SetStatusForm UpdateStatus user:{}; status:{}", this._strUserID, status);
        }
        #endregion


        #region UI Event Handlers
        /// <summary>
        /// Event handler for the OK button.  Handles user status updating.
        /// </summary>
        /// <param name="sender">Object, not used.</param>
        /// <param name="e">EventArgs, not used.</param>
        // Note: This method is used solely to communicate the new status to the Interaction
        // Server, which it stores on the server for the user.
        void OnOK(object sender, EventArgs e)
        {
            // OK closes the form in all cases except a failed server update, including when the
            // connection is down or nothing usable is selected.
            TraceTopics.Status.note("SetStatusForm OnOK user:{}", this._strUserID);

            // If the connection is not up, don't bother attempting to set status
            if (ConnManager.Up && (this._status.Items.Count > 0))
            {
                // retrieve the selected status object
                StatusCombo.StatusItem statusItem = this._status.SelectedItem as StatusCombo.StatusItem;
                // Error entries in the combo have no StatusMessageDetails and are skipped without
                // sending anything.
                if ((statusItem != null) && (statusItem.Status != null))
                {
                    //get an updatable UserStatus object
                    UserStatusUpdate newStatus = new UserStatusUpdate(this._peopleManager, this._strUserID);
                    // The selected status is set first and the detail fields are filled after it.
                    newStatus.StatusMessageDetails = statusItem.Status;

                    // update other properties of the UserStatus object based on secondary status window
                    _statusdetails.FillDetails(newStatus);

                    TraceTopics.Status.note("SetStatusForm setting status for user:{} to:{}", this._strUserID, newStatus);

                    // Update the user status through the interaction center
                    try
                    {
                        // On failure the form stays open with the user's entries, so the user can
                        // correct, for example, the forward number and press OK again.
                        newStatus.UpdateRequest();
                    }
                    catch (Exception ex)
                    {
                        TraceTopics.Status.warning("SetStatusForm unable to set status for user, not closing window. Error: {}", ex.Message);

                        // For a forward status the failure most likely means an invalid forward
                        // number was specified, so we show a specific message for that case.
                        if (statusItem.Status.IsForwardStatus)
                        {
                            // The forward-number message receives only a newline to format; the
                            // generic message below also receives the exception text.
                            LocalizedMessageBox.Show(string.Format(Localization.LoadString("SET_STATUS_ERROR_FORWARDNUM"), Environment.NewLine),
                        Localization.LoadString("SET_STATUS_ERROR_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        else
                        {
                            LocalizedMessageBox.Show(string.Format(Localization.LoadString("SET_STATUS_ERROR_GENERIC"), Environment.NewLine, ex.Message),
                            Localization.LoadString("SET_STATUS_ERROR_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        return;
                    }
                }
                else
                {
                    TraceTopics.Status.status("StatusCombo.SelectedItem either isn't a StatusItem object, or it doesn't contain a StatusMessageDetails object -- it's likely an error entry, ignoring");
                }
            }

            // This will close the form normally
            this.Close();
        }

        /// <summary>
        /// Event handler for the "Cancel" button.  Prevents the user's selected status from
        /// effecting the server's user status, and closes the form.
        /// </summary>
        /// <param name="sender">Object, not used.</param>
        /// <param name="e">EventArgs, not used.</param>
        void OnCancel(object sender, EventArgs e)
        {
            TraceTopics.Status.note("SetStatusForm OnCancel user:{}", this._strUserID);

            // This does not submit a set status request to the interaction server
            this.Close();
        }

        /// <summary>
        /// Form Load event handler.  If no starting location was given, the form is loaded at
        /// the last saved location; otherwise it is moved to the starting location, adjusted
        /// to the screen boundaries.
        /// </summary>
        /// <param name="sender">Object, not used.</param>
        /// <param name="e">EventArgs, not used.</param>
        void OnFormLoad(object sender, EventArgs e)
        {
            try
            {
                // The two branches here match the two in OnFormClosing: a stored position is
                // loaded only when one will be saved again on close.
                if (this._startLocation == Point.Empty)
                {
                    TraceTopics.Status.note("Form being shown at previously saved location");
                    LocalSettings.LoadFormPosition(this, "SetStatusForm");
                }
                else
                {
                    // An explicit location is kept inside the working area of the screen that
                    // holds that point.
                    SetFormLocation(this._startLocation);
                }
            }
            catch (Exception ex)
            {
                TraceTopics.Status.exception(ex, "Error updating the SetStatusForm location - ignoring");
            }
        }

        /// <summary>
        /// Sets the form's location (position on the screen).  Takes into considration
        /// screen boundaries and adjusts the form to be more visible if necessary.
        /// </summary>
        /// <param name="location">Point, containing the coordinates (on the screen) where the form should be displayed.</param>
        private void SetFormLocation(Point location)
        {
            // Both corrections below use this.Width and this.Height, so the size must already be
            // set; this runs from Load, after InitializeComponent.
            TraceTopics.Status.note("Setting form location (not yet adjusted for screen boundaries) to: {}", location.ToString());

            //before we show the form position, make sure provided location will actually allow
            //it to be shown.  If the form is being shown out of the current bounds of the specified
            //screen, we'll adjust the location so it's more visible.
            Screen s = Screen.FromPoint(location);
            TraceTopics.Status.verbose("SetStatusForm is located on screen: {}", s.ToString());

            // WorkingArea excludes the taskbar, so the form is kept clear of it.
            Rectangle screenBounds = s.WorkingArea;
            // Note:  Change X if it's off-screen
            if (location.X < screenBounds.Left)
            {
                TraceTopics.Status.verbose("Form Left coordinate {} < current screen's Left coordinate {}, adjusting", location.X, screenBounds.Left);
                // Left overflow is checked first; a form wider than the working area ends up
                // aligned to the left edge.
                location.X = screenBounds.Left;
            }
            else if (location.X + this.Width > screenBounds.Right)
            {
                TraceTopics.Status.verbose("Form \"Right\" coordinate {} > current screen's Right coordinate {}, adjusting", (location.X + this.Width), screenBounds.Right);
                // Example: Right 1920, Width 300, X 1800 gives X = 1620, so the right edge lands
                // on 1920.
                location.X = screenBounds.Right - this.Width;
            }

            // Note:  Change Y if it's off-screen
            if (location.Y < screenBounds.Top)
            {
                TraceTopics.Status.verbose("Form Top coordinate {} < current screen's Top coordinate {}, adjusting", location.Y, screenBounds.Top);
                location.Y = screenBounds.Top;
            }
            else if (location.Y + this.Height > screenBounds.Bottom)
            {
                TraceTopics.Status.verbose("Form \"Bottom\" coordinate {} > current screen's Bottom coordinate {}, adjusting", (location.Y + this.Height), screenBounds.Bottom);
                // Example: Bottom 1040, Height 200, Y 950 gives Y = 840; a form taller than the
                // working area keeps its top edge on screen instead.
                location.Y = screenBounds.Bottom - this.Height;
            }

            TraceTopics.Status.status("Setting form location (adjusted for screen boundaries) to: {}", location.ToString());

            this.Location = location;
        }

        /// <summary>
        /// Event handler for when the form closes.  Saves the last location of the form to the local settings
        /// if no starting location was given, and removes the form from the common form instances.
        /// </summary>
        /// <param name="sender">Object, not used.</param>
        /// <param name="e">EventArgs, not used.</param>
        void OnFormClosing(object sender, CancelEventArgs e)
        {
            TraceTopics.Status.note("SetStatusForm OnFormClosing user:{}", this._strUserID);

            try
            {
                // A form opened at a given point does not overwrite the saved position used by
                // forms opened without one.
                if (this._startLocation == Point.Empty)
                {
                    TraceTopics.Status.note("No starting location given, saving form position for future use");
                    LocalSettings.SaveFormPosition(this, "SetStatusForm");
                }
                else
                {
                    TraceTopics.Status.note("A starting location was specified, not saving current location");
                }

                // Remove from a common form instance
                lock (_dictCommonForms.SyncRoot)
                {
                    if (_dictCommonForms.Contains(this._strUserID))
                    {
                        SetStatusForm frm = _dictCommonForms[this._strUserID] as SetStatusForm;
                        // Only this instance's own entry is removed; a newer form for the same
                        // user, stored after this one was replaced, stays registered.
                        if (frm == this)
                        {
                            _dictCommonForms.Remove(this._strUserID);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and the close goes on, because e.Cancel is never set here.
                TraceTopics.Status.exception(ex, "Error processing form close event - ignoring");
            }
        }

        /// <summary>
        /// Event handler when the selected status changes in the combo box.
        /// Retrieves the status message details.
        /// </summary>
        /// <param name="sender">Object, not used.</param>
        /// <param name="e">EventArgs, not used.</param>
        private void Status_SelectedValueChanged(object sender, System.EventArgs e)
        {
            try
            {
                // Update whether OK is currently enabled
                UpdateOK();

                // An empty combo means no statuses are loaded yet; UpdateOK above has already left
                // OK enabled for that case.
                if (this._status.Items.Count > 0)
                {

                    // retrieve the selected status object
                    StatusCombo.StatusItem statusItem = this._status.SelectedItem as StatusCombo.StatusItem;
                    if ((statusItem != null) && (statusItem.Status != null))
                    {
                        UserStatusPreviousInfo info = null;
                        if ((_userStatusPreviousInfo != null) && (_userStatusPreviousInfo.ContainsKey(statusItem.Status.Id)))
                        {
                            info = _userStatusPreviousInfo[statusItem.Status.Id];
                        }
                        // Details refresh with the previous values stored for that status, if any.
                        _statusdetails.SetDetails(statusItem.Status, info);
                    }
                    else
                    {
                        TraceTopics.Status.status("StatusCombo.SelectedItem either isn't a StatusItem object, or it doesn't contain a StatusMessageDetails object -- it's likely an error entry, ignoring");
                    }
                }
            }
            catch (Exception ex)
            {
                TraceTopics.Status.exception(ex, "Error responding to selectedvaluechanged event");
            }
        }

        /// <summary>
        /// Event handler for when there's a change to the associated status details.
        /// </summary>
        /// <param name="sender">Object, not used.</param>
        /// <param name="e">EventArgs, not used.</param>
        private void OnDetailsChanged(object sender, System.EventArgs e)
        {
            // Update whether OK is currently enabled
            UpdateOK();
        }

        /// <summary>
        /// Updates the OK button, enabling or disabling it depending
        /// on whether the UI is in an invalid state, i.e., the selected status
        /// is invalid or no forward number has been entered for a forward status.
        /// </summary>
        private void UpdateOK()
        {
            // OK is enabled by default; it is turned off only for an invalid status, a forward
            // status with no number, or an entry that is not a status, and stays on when the combo
            // is empty.
            bool fOK = true;

            // Check to see iif the combo box is not in an invalid state
            bool fShowError = false;
            if (this._status.Items.Count > 0)
            {
                StatusCombo.StatusItem statusItem = this._status.SelectedItem as StatusCombo.StatusItem;
                if ((statusItem != null) && (statusItem.Status != null))
                {
                    if (!statusItem.Status.IsValid)
                    {
                        fOK = false;
                        this._lbErrorText.Text = Localization.LoadString("INVALID_STATUS_SELECTED");
                        fShowError = true;
                        TraceTopics.Status.note("SetStatusForm disable ok because current status is invalid:{}", this._strUserID);
                    }
                    else if (statusItem.Status.IsForwardStatus)
                    {
                        // If the user had selected "Forward Calls", then a forward number is required.
                        if (this._statusdetails.ForwardNumber.Length == 0)
                        {
                            fOK = false;
                            this._lbErrorText.Text = Localization.LoadString("FORWARD_NUMBER_REQUIRED");
                            fShowError = true;

                            TraceTopics.Status.note("SetStatusForm disable ok because no forward number set user:{}", this._strUserID);
                        }
                    }
                }
                else
                {
                    TraceTopics.Status.status("StatusCombo.SelectedItem either isn't a StatusItem object, or it doesn't contain a StatusMessageDetails object -- it's likely an error entry, disabling OK buttons");
                    fOK = false;
                    // An error entry disables OK without the error label, since it is not
                    // something the user chose wrongly.
                    fShowError = false;
                }
            }


            // Show the error text and enable the OK button according to the checks above.
            _lbErrorText.Visible = fShowError;
            // With fShowError false the label is hidden, so old error text in it is never shown.
            _btOK.Enabled = fOK;
        }
        #endregion
    }
}
