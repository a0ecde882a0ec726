/*
 * Hosts one named directory grid in the desktop client and keeps its column layout and sort in the
 * user's server profile. The constructor reads saved state from the profile item DirectoryState
 * under the namespace Directories.<name>. When no item exists it falls back to
 * DirectoryStateConverter, and it reads again once the session comes up if the first read found
 * nothing. Changes to column width, visibility, order or sort restart a 3000 ms timer, so a burst
 * of changes is written in one save, and Dispose writes any pending state at once. The control
 * also sends link clicks to dialing, the browser or the mail handler, runs the menu's default
 * action on double-click, and starts contact drags from the grid.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Diagnostics;
using System.Windows.Forms;
using System.Runtime.InteropServices;

// using PELMEDEX.Client.Common.Interactions;  // binds nothing in the tree
using PELMEDEX.Client.Common.UI;
// using PELMEDEX.ThinClient.Common.Interactions;  // binds nothing in the tree
using PELMEDEX.IceLib.Connection;
using PELMEDEX.IceLib.Connection.Extensions;
using PELMEDEX.IceLib.Directories;
using PELMEDEX.IceLib.People;
using PELMEDEX.ThinClient.Common;
// using PELMEDEX.ThinClient.Core;  // binds nothing in the tree
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.Windows.Forms;

namespace PELMEDEX.ThinClient.Directory
{
    /// <summary>
    /// Class ContainedDirectoryControl.
    /// This is the sub control for the DirectoryControl.
    /// </summary>
    /// <seealso cref="DirectoryControl" />
    /// <seealso cref="IContainedDirectoryControl" />
    internal class ContainedDirectoryControl : PELMEDEX.Client.Common.UI.DirectoryControl, IContainedDirectoryControl
    {
        /// <summary>
        /// The directory state key
        /// </summary>
        private const string DIRECTORY_STATE_KEY = "DirectoryState";

        /// <summary>
        /// The message type simple beep
        /// </summary>
        private const int MESSAGE_TYPE_SIMPLE_BEEP = -1;

        /// <summary>
        /// The directory name
        /// </summary>
        private readonly string _directoryName = String.Empty;

        /// <summary>
        /// The profilenamespace
        /// </summary>
        private readonly string _profileNamespace = String.Empty;

        /// <summary>
        /// The _profile
        /// </summary>
        readonly CustomProfile _profile;

        /// <summary>
        /// The _update profile timer
        /// </summary>
        private System.Windows.Forms.Timer _updateProfileTimer;

        /// <summary>
        /// The _directory state loaded
        /// </summary>
        private bool _directoryStateLoaded;

        /// <summary>
        /// The _drag drop handler
        /// </summary>
        private static readonly ContactEntryDragDropHandler _dragDropHandler = new ContactEntryDragDropHandler();
        /// <summary>
        /// Initializes a new instance of the <see cref="ContainedDirectoryControl"/> class.
        /// </summary>
        /// <param name="directoryName">Name of the directory.</param>
        public ContainedDirectoryControl(string directoryName)
        {
            // The save timer is built stopped. SaveDirectoryState starts it and each Tick stops it
            // again, so it fires at most once per burst of changes. Dispose stops it, releases it
            // and sets the field back to null.
            this._updateProfileTimer = new System.Windows.Forms.Timer();
            this._updateProfileTimer.Enabled = false;
            // The profile is written only after 3000 ms pass with no further layout change. For
            // example, three width drags one second apart produce a single save about three
            // seconds after the last drag.
            this._updateProfileTimer.Interval = 3000;
            this._updateProfileTimer.Tick += OnUpdateProfileTimerTick;

            _directoryName = directoryName;
            // The namespace keeps saved state separate for each directory. A directory named Sales
            // stores its layout under Directories.Sales with the key DirectoryState, so two
            // directories never overwrite each other's layout.
            _profileNamespace = "Directories." + directoryName;


            // The profile wrapper and the base control share the connection manager's session.
            // GetDirectoryState below reads through _profile, so _profile must be built before the
            // state is read.
            this._profile = new CustomProfile(ConnManager.IceLibSession);

            base.SetSession(ConnManager.IceLibSession);

            // This control owns the drag-drop helper and disposes it in Dispose.
            _contactdragdrop = new ContactDragDrop(this);
            this.AllowDrop = true;

            if (this.DirectoryDataGridView != null)
            {
                // A mouse press on the grid may begin a contact drag. Dispose removes this handler
                // again.
                this.DirectoryDataGridView.MouseDown += this.DataGridView_MouseDown;
            }

            // The state is read here, after _profile, _profileNamespace and _directoryName are set
            // and before the base class initializes the directory. When the session is not up this
            // yields null and leaves _directoryStateLoaded false, which lets
            // OnSessionConnectionStateChanged load the state later.
            this.DirectoryState = GetDirectoryState();

            base.InitializeDirectory(_directoryName);
        }

        /// <summary>
        /// The _contactdragdrop
        /// </summary>
        private readonly ContactDragDrop _contactdragdrop;

        /// <summary>
        /// The _subscribed for column changes
        /// </summary>
        private bool _subscribedForColumnChanges;
        /// <summary>
        /// Gets the contactdragdrop.
        /// </summary>
        /// <value>The contactdragdrop.</value>
        public ContactDragDrop Contactdragdrop
        {
            get
            {
                return _contactdragdrop;
            }
        }

        /// <summary>
        /// Occurs when [selected contact changed].
        /// </summary>
        public event SelectedContactChangedDelegate SelectedContactChanged;

        /// <summary>
        /// The _directorymenu
        /// </summary>
        private FullDirectoryMenu _directorymenu;



        /// <summary>
        /// Gets the action control.
        /// </summary>
        /// <value>The action control.</value>
        public Control ActionControl
        {
            get
            {
                return this;
            }
        }


        /// <summary>
        /// Gets the control.
        /// </summary>
        /// <value>The control.</value>
        public Control Control
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// Gets the name of the directory.
        /// </summary>
        /// <value>The name of the directory.</value>
        public string DirectoryName
        {
            get
            {
                // The name comes from the base directory metadata when present, otherwise from the
                // loaded contact directory's metadata. When neither is available it is an empty
                // string, never null.
                if (this.DirectoryMetadata != null)
                {
                    return this.DirectoryMetadata.DisplayName;
                }
                else if (this.ContactDirectory != null && this.ContactDirectory.Metadata != null)
                {
                    return this.ContactDirectory.Metadata.DisplayName;
                }
                return String.Empty;
            }
        }

        /// <summary>
        /// Performs when an action has been performed from an action menu.
        /// </summary>
        /// <param name="actionPerformed">The action performed.  Can be null if nothing has been performed.</param>
        public void OnActionPerformed(PELMEDEX.ThinClient.Common.Action actionPerformed)
        {
            // Nothing happens unless an action was actually performed and the connection manager
            // reports operator-console mode.
            if (actionPerformed == null)
            {
                return;
            }
            if (!ConnManager.OperatorConsole)
            {
                return;
            }

            // Only voicemail, park and transfer actions clear the table filter and pop the prime
            // form. Any other action type leaves the view as it is.
            if (actionPerformed is SendToVoicemailAction ||
                actionPerformed is ParkAction ||
                actionPerformed is TransferAction)
            {
                base.Table.ClearFilter();
                PrimeForm.Form.Pop();
            }
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        public void Initialize()
        {
            // Places this control first in the tab order of its parent.
            this.TabIndex = 0;
        }

        /// <summary>
        /// Activates for the docking architecture.
        /// </summary>
        public void ActivateForDockingArchitecture()
        {
            // Focus goes to the filter bar when both the table and its filter bar exist; otherwise
            // the call does nothing.
            if (base.Table != null && base.Table.FilterBar != null)
            {
                base.Table.FilterBar.Focus();
            }
        }

        #region Drag Drop

        /// <summary>
        /// Handles the DragEnter event.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.DragEventArgs" /> instance containing the event data.</param>
        public virtual void ItemDragEnter(object sender, DragEventArgs e)
        {
            // Only the effect that VerifyItemDrag writes into e matters in the enter, over and
            // hover handlers, because they ignore its return value.
            VerifyItemDrag(e);
        }

        /// <summary>
        /// Handles the DragOver event.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.DragEventArgs" /> instance containing the event data.</param>
        public virtual void ItemDragOver(object sender, DragEventArgs e)
        {
            VerifyItemDrag(e);
        }

        /// <summary>
        /// Handles the DragDrop event.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.DragEventArgs" /> instance containing the event data.</param>
        public virtual void ItemDragDrop(object sender, DragEventArgs e)
        {
            // The drop continues only when VerifyItemDrag returns true. That happens only when the
            // incoming effect was None and the data carries an interaction.
            if (!VerifyItemDrag(e))
            {
                return;
            }

            // If no contact row lies under the drop point, the user is told that drops work only
            // on contacts. If a row is found, nothing further is done here.
            ContactEntry target = GetContactEntryAtPoint(e.X, e.Y);

            // Try to get at this to see where we are going to transfer
            if (target == null)
            {
                LocalizedMessageBox.Show(Localization.LoadString("INTERACTION_DROP_SUPPORTED_ON_CONTACT_ONLY"),
                                         Localization.LoadString("DRAG_DROP_TITLE"));
            }
        }

        /// <summary>
        /// Handles the DragHover event.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.DragEventArgs" /> instance containing the event data.</param>
        public virtual void ItemDragHover(object sender, DragEventArgs e)
        {
            VerifyItemDrag(e);
        }

        /// <summary>
        /// Verifies the item drag.
        /// </summary>
        /// <param name="e">The <see cref="System.Windows.Forms.DragEventArgs" /> instance containing the event data.</param>
        /// <returns>System.Boolean.</returns>
        private bool VerifyItemDrag(DragEventArgs e)
        {
            // The dragged interaction is looked up under a fixed data format name. Any other
            // payload gives null, which leaves the effect unchanged and returns false.
            var tas = e.Data.GetData("PELMEDEX.ThinClient.Interaction") as Interaction;
            // There are three outcomes. Effect None with an interaction becomes Move and returns
            // true. An effect already set, with an interaction but no contact under the pointer,
            // becomes None and returns false. Every other case, including an interaction over a
            // contact with an effect already set, returns false without touching the effect.
            if (e.Effect == DragDropEffects.None)
            {
                if (tas != null)
                {
                    e.Effect = DragDropEffects.Move;
                    return true;
                }
            }
            else if (tas != null)
            {
                ContactEntry target = GetContactEntryAtPoint(e.X, e.Y);

                // Try to get at this to see where we are going to transfer
                if (target == null)
                {
                    e.Effect = DragDropEffects.None;
                    return false;
                }
            }
            return false;
        }

        #endregion

        #region Column State Call-backs

        /// <summary>
        /// Gets the state of the directory.
        /// </summary>
        /// <returns>DirectoryState.</returns>
        private DirectoryState GetDirectoryState()
        {
            // The result is null whenever the session is not up, no state is found, or reading
            // throws.
            DirectoryState dirState = null;

            try
            {
                if (ConnManager.IceLibSession.ConnectionState == PELMEDEX.IceLib.Connection.ConnectionState.Up)
                {
                    // A saved profile item takes priority over converted settings. Its value is
                    // cast with as, so a value of another type yields null but still marks the
                    // state as loaded, which prevents a retry on reconnect.
                    var profileItem = this._profile.GetProfileItem(this._profileNamespace, DIRECTORY_STATE_KEY);
                    if (profileItem != null)
                    {
                        dirState = profileItem.Value as DirectoryState;
                        this._directoryStateLoaded = true;
                    }
                    else
                    {
                        // Without a profile item, locally kept settings are converted. The
                        // converter returns null once those settings are marked migrated, so only
                        // a non-null result marks the state as loaded.
                        dirState = DirectoryStateConverter.ConvertFrom2_4Settings(this._directoryName);
                        if (dirState != null)
                        {
                            this._directoryStateLoaded = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Load failures are traced and swallowed, so neither construction nor a reconnect
                // fails because of layout state.
                TraceTopics.Directory.status("DirectoryState not loaded. Non-critical, but not good either: {}", ex.Message);
            }

            return dirState;
        }

        /// <summary>
        /// Saves the state of the directory.
        /// </summary>
        private void SaveDirectoryState()
        {
            TraceTopics.Directory.verbose("SaveDirectoryState called, resetting save timer");

            // Stop followed by Start restarts the interval. Each further change within 3000 ms
            // pushes the save back, and nothing is written until the changes pause.
            this._updateProfileTimer.Stop();
            this._updateProfileTimer.Start();
        }

        /// <summary>
        /// Called when [update profile timer tick].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void OnUpdateProfileTimerTick(object sender, EventArgs e)
        {
            // A tick that arrives after disposal does nothing.
            if (this.IsDisposed)
            {
                return;
            }

            // Stopping first makes the timer fire once; the next layout change starts it again.
            this._updateProfileTimer.Stop();

            DoSaveState();
        }

        /// <summary>
        /// Performs the save state.
        /// </summary>
        private void DoSaveState()
        {
            try
            {
                // Saving needs a live session. When the session is down the state is not queued,
                // so the change is written only if another save later runs while connected.
                if (ConnManager.IceLibSession.ConnectionState == PELMEDEX.IceLib.Connection.ConnectionState.Up)
                {
                    // The state is read from the base control at save time, so the latest layout
                    // is written rather than the layout that started the timer.
                    DirectoryState curState = this.DirectoryState;
                    if (curState == null)
                    {
                        TraceTopics.Directory.note("Null state retrieved from DirectoryControl, returning without performing any actions.");
                        return;
                    }

                    TraceTopics.Directory.note("Saving DirectoryState to profile");
                    // The item is stored under the same namespace and key that GetDirectoryState
                    // reads. It is then flushed with no callback, and the flush's completion is
                    // not awaited here.
                    this._profile.SetProfileItem(this._profileNamespace, DIRECTORY_STATE_KEY, curState);
                    this._profile.FlushChangesAsync(null, null);
                }
            }
            catch (Exception ex)
            {
                TraceTopics.Directory.warning("DirectoryState not saved!  Error={}", ex.Message);
            }
        }

        /// <summary>
        /// Handles column initialization.
        /// </summary>
        /// <param name="e">System.EventArgs.</param>
        protected override void OnColumnsInitialized(EventArgs e)
        {
            // Subscribing here, once columns exist, means the layout work done while the grid is
            // being built does not reach these handlers. The flag in SubscribeForColumnChanges
            // makes repeated initialization harmless.
            this.SubscribeForColumnChanges();

            base.OnColumnsInitialized(e);
        }

        /// <summary>
        /// Subscribes for column changes.
        /// </summary>
        private void SubscribeForColumnChanges()
        {
            // _subscribedForColumnChanges stops the handlers being attached twice, which would run
            // SaveDirectoryState twice per change. It also tells Dispose whether there is anything
            // to detach.
            if (!this._subscribedForColumnChanges)
            {
                TraceTopics.Directory.verbose("Subscribing to ColumnChanged events");

                this.ColumnDisplayIndexChanged += ContainedDirectoryControl_ColumnDisplayIndexChanged;
                this.ColumnVisibilityChanged += ContainedDirectoryControl_ColumnVisibilityChanged;
                this.ColumnWidthChanged += ContainedDirectoryControl_ColumnWidthChanged;
                this.SortChanged += ContainedDirectoryControl_SortChanged;

                this._subscribedForColumnChanges = true;
            }
            else
            {
                TraceTopics.Directory.verbose("Already subscribed to ColumnChanged events, ignoring request to subscribe again");
            }
        }

        /// <summary>
        /// Handles the ColumnWidthChanged event of the ContainedDirectoryControl control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.DataGridViewColumnEventArgs"/> instance containing the event data.</param>
        private void ContainedDirectoryControl_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
        {
            // All four layout events lead to SaveDirectoryState, so they share one debounce timer.
            this.SaveDirectoryState();
        }

        /// <summary>
        /// Handles the ColumnVisibilityChanged event of the ContainedDirectoryControl control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.DataGridViewColumnEventArgs"/> instance containing the event data.</param>
        private void ContainedDirectoryControl_ColumnVisibilityChanged(object sender, DataGridViewColumnEventArgs e)
        {
            this.SaveDirectoryState();
        }

        /// <summary>
        /// Handles the ColumnDisplayIndexChanged event of the DirectoryControl control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.DataGridViewColumnEventArgs" /> instance containing the event data.</param>
        private void ContainedDirectoryControl_ColumnDisplayIndexChanged(object sender, DataGridViewColumnEventArgs e)
        {
            this.SaveDirectoryState();
        }

        /// <summary>
        /// Handles the SortChanged event of the ContainedDirectoryControl control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void ContainedDirectoryControl_SortChanged(object sender, EventArgs e)
        {
            this.SaveDirectoryState();
        }

        /// <summary>
        /// Handles the connection state changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="PELMEDEX.IceLib.Connection.ConnectionStateChangedEventArgs"/> instance containing the event data.</param>
        protected override void OnSessionConnectionStateChanged(object sender, ConnectionStateChangedEventArgs e)
        {
            try
            {
                // Another read is triggered only by a Session sender that has come up while no
                // state has been loaded yet. Once state is loaded, later reconnects keep the
                // current layout and do not read the profile again.
                Session curSession = sender as Session;

                if (curSession != null &&
                    curSession.ConnectionState == PELMEDEX.IceLib.Connection.ConnectionState.Up &&
                    !this._directoryStateLoaded)
                {
                    // Assigning the base DirectoryState applies the loaded layout. If the read
                    // still finds nothing, the flag stays false and the next transition to Up
                    // tries again.
                    base.DirectoryState = GetDirectoryState();
                }
            }
            catch (Exception ex)
            {
                // Errors are traced so that the base handler below still runs.
                TraceTopics.Directory.exception(ex, "Error processing connection state changed");
            }

            base.OnSessionConnectionStateChanged(sender, e);
        }
        #endregion //Column State Call-backs

        #region Dialing Methods

        /// <summary>
        /// Gets the dial action type from a phone number type.
        /// </summary>
        /// <param name="primaryNumber">Type of the primary number.</param>
        /// <returns>eActnType.</returns>
        public static Resources.eActnType GetDialActionTypeForPrimaryNumberValue(ContactPrimaryNumberDesignation primaryNumber)
        {
            // eDial is the fallback, kept for None and for any designation not listed below. For
            // example, Business2Phone maps to eDialBusiness and Home2Phone to eDialHome, so both
            // numbers of a kind share one action type.
            Resources.eActnType returnval = Resources.eActnType.eDial;

            if (primaryNumber != ContactPrimaryNumberDesignation.None)
            {
                switch (primaryNumber)
                {
                    case ContactPrimaryNumberDesignation.MobilePhone:
                        returnval = Resources.eActnType.eDialMobile;
                        break;
                    case ContactPrimaryNumberDesignation.BusinessPhone:
                    case ContactPrimaryNumberDesignation.Business2Phone:
                        returnval = Resources.eActnType.eDialBusiness;
                        break;
                    case ContactPrimaryNumberDesignation.HomePhone:
                    case ContactPrimaryNumberDesignation.Home2Phone:
                        returnval = Resources.eActnType.eDialHome;
                        break;
                    case ContactPrimaryNumberDesignation.Fax:
                        returnval = Resources.eActnType.eDialFax;
                        break;
                    case ContactPrimaryNumberDesignation.Pager:
                        returnval = Resources.eActnType.eDialPager;
                        break;
                    default:
                        break;
                }
            }

            return returnval;
        }

        #endregion //Dialing Methods

        #region Menu Methods

        /// <summary>
        /// Sets the context menu.
        /// </summary>
        /// <value>The context menu.</value>
        public FullDirectoryMenu Menu
        {
            set
            {
                // This menu instance is reused for every contact context menu and every
                // double-click. It must be set before either happens, because both handlers use
                // it.
                this._directorymenu = value;
            }
        }

        /// <summary>
        /// Sets the main context menu.
        /// </summary>
        /// <value>The main context menu.</value>
        public MainDirectoryMenu MainContextMenu
        {
            set
            {
                // This menu becomes the grid's no-selection context menu, separate from the
                // per-contact menu above.
                base.DirectoryDataGridView.NoSelectionContextMenuStrip = value;
            }
        }

        /// <summary>
        /// Handles the DirectoryContextMenuStripNeeded event.
        /// </summary>
        /// <param name="e">The <see cref="PELMEDEX.Client.Common.UI.DirectoryContextMenuStripNeededEventArgs"/> instance containing the event data.</param>
        protected override void OnDirectoryContextMenuStripNeeded(PELMEDEX.Client.Common.UI.DirectoryContextMenuStripNeededEventArgs e)
        {
            // For a click on a contact, the shared menu is pointed at that contact and returned
            // through e. Otherwise e is left as received before the base handler runs.
            if (e.ContactEntry != null)
            {
                this._directorymenu.SelectedContact = e.ContactEntry;
                e.ContextMenuStrip = this._directorymenu;
            }
            base.OnDirectoryContextMenuStripNeeded(e);
        }

        /// <summary>
        /// Handles the ContactEntryDoubleClick event.
        /// </summary>
        /// <param name="e">The <see cref="PELMEDEX.Client.Common.UI.ContactEntryEventArgs"/> instance containing the event data.</param>
        protected override void OnContactEntryDoubleClick(PELMEDEX.Client.Common.UI.ContactEntryEventArgs e)
        {
            using (ScopeTrace functionScope = TraceTopics.Directory.scope("ContainedDirectoryControl.OnContactEntryDoubleClick"))
            {
                try
                {
                    // The menu is pointed at the clicked contact before its default item is looked
                    // up.
                    this._directorymenu.SelectedContact = e.ContactEntry;

                    var curAction = this._directorymenu.GetDefaultItem();
                    if (curAction != null)
                    {
                        // A default item runs only when it is enabled and visible. Finding a
                        // default item returns early either way, so base double-click handling is
                        // skipped. With no default item, or after an exception, control falls
                        // through to the base handler.
                        if (curAction.Enabled && curAction.Visible)
                        {
                            TraceTopics.Directory.note("ContainedDirectoryControl.OnContactEntryDoubleClick {} ", curAction.ID);

                            curAction.PerformAction();
                        }
                        else
                        {
                            TraceTopics.Directory.note("ContainedDirectoryControl.OnContactEntryDoubleClick default menu item is disabled {} ", curAction.ID);
                        }
                        return;
                    }
                    else
                    {
                        TraceTopics.Directory.note("ContainedDirectoryControl.OnContactEntryDoubleClick no default item found");
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.Directory.exception(ex, "ContainedDirectoryControl.OnContactEntryDoubleClick error received while invoking default action");
                }
            }
            base.OnContactEntryDoubleClick(e);
        }
        #endregion //Menu Methods

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="T:System.Windows.Forms.Control" /> and its child controls and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Teardown runs in order: unhook the grid mouse handler, dispose the drag helper,
                // stop and release the timer so no tick can fire later, then save.
                using (ScopeTrace functionScope = TraceTopics.Directory.scope("ContainedDirectoryControl.Dispose"))
                {
                    // Unhook events
                    if (this.DirectoryDataGridView != null)
                    {
                        this.DirectoryDataGridView.MouseDown -= this.DataGridView_MouseDown;
                    }

                    if (_contactdragdrop != null)
                    {
                        _contactdragdrop.Dispose();
                    }

                    // The timer is discarded without ticking, so any change still waiting on it is
                    // written by the direct DoSaveState call that follows.
                    if (this._updateProfileTimer != null)
                    {
                        this._updateProfileTimer.Stop();
                        this._updateProfileTimer.Tick -= OnUpdateProfileTimerTick;
                        this._updateProfileTimer.Dispose();
                        this._updateProfileTimer = null;
                    }

                    // Save quickly
                    this.DoSaveState();

                    // Column handlers are detached only if OnColumnsInitialized attached them.
                    if (this._subscribedForColumnChanges)
                    {
                        this.ColumnDisplayIndexChanged -= ContainedDirectoryControl_ColumnDisplayIndexChanged;
                        this.ColumnVisibilityChanged -= ContainedDirectoryControl_ColumnVisibilityChanged;
                        this.ColumnWidthChanged -= ContainedDirectoryControl_ColumnWidthChanged;
                        this.SortChanged -= ContainedDirectoryControl_SortChanged;
                    }
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Handles the SelectedContactEntryChanged event.
        /// </summary>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected override void OnSelectedContactEntryChanged(EventArgs e)
        {
            try
            {
                // Subscribers receive the newly selected entry. An exception they throw is traced
                // and does not stop the base handler.
                if (this.SelectedContactChanged != null)
                {
                    this.SelectedContactChanged(this.SelectedContactEntry);
                }
            }
            catch (Exception ex)
            {
                TraceTopics.Directory.exception(ex, "Exception caught in OnSelectedContactEntryChanged");
            }
            base.OnSelectedContactEntryChanged(e);
        }

        #region Email, Web, & Phone Handling
        /// <summary>
        /// Handles the DirectoryLinkClicked event.
        /// </summary>
        /// <param name="e">The <see cref="PELMEDEX.Client.Common.UI.DirectoryLinkClickedEventArgs" /> instance containing the event data.</param>
        protected override void OnDirectoryLinkClicked(PELMEDEX.Client.Common.UI.DirectoryLinkClickedEventArgs e)
        {
            // Column names are compared case-insensitively under the invariant culture, so
            // businessemail matches BusinessEmail. Email and webpage columns go to their own
            // handlers, and every other linked column is treated as a phone number. The base
            // handler runs afterwards in all cases.
            if ((String.Compare(e.ColumnName, "BusinessEmail", true, CultureInfo.InvariantCulture) == 0)
                || (String.Compare(e.ColumnName, "HomeEmail", true, CultureInfo.InvariantCulture) == 0))
            {
                EmailLinkClicked(e);
            }
            else if (String.Compare(e.ColumnName, "Webpage", true, CultureInfo.InvariantCulture) == 0)
            {
                this.WebsiteLinkClicked(e);
            }
            else
            {
                this.PhoneNumberLinkClicked(e);
            }
            base.OnDirectoryLinkClicked(e);
        }

        /// <summary>
        /// Phone numbers the link clicked.
        /// </summary>
        /// <param name="e">The <see cref="PELMEDEX.Client.Common.UI.DirectoryLinkClickedEventArgs" /> instance containing the event data.</param>
        private void PhoneNumberLinkClicked(PELMEDEX.Client.Common.UI.DirectoryLinkClickedEventArgs e)
        {
            string dialstring = String.Empty;
            string display = String.Empty;

            // A plain string is used for both dialing and display, while a DirectoryPhoneNumber
            // supplies separate dial and display strings. Any other value leaves the dial string
            // empty, and the method returns below.
            if (e.ColumnValue is String)
            {
                dialstring = e.ColumnValue as String;
                display = dialstring;
            }
            else if (e.ColumnValue is DirectoryPhoneNumber)
            {
                dialstring = (e.ColumnValue as DirectoryPhoneNumber).DialString;
                display = (e.ColumnValue as DirectoryPhoneNumber).DisplayString;
            }

            if (!ConnManager.Up || String.IsNullOrEmpty(dialstring))
            {
                return;
            }

            string userconfirm;
            // ConfirmDial is a user setting read through the connection manager, whereas the
            // website and email handlers read a local setting.
            ConnManager.UserSettings.UserSettingsGetValue("ConfirmDial", out userconfirm);
            bool confirmRequired = Permissions.IsValueTrue(userconfirm, true);

            string strconfirm = null;
            // With confirmation on, a confirmation text is built and handed to the dial helper.
            // With it off, a beep sounds and the text passed along stays null.
            if (confirmRequired)
            {
                TraceTopics.Directory.note("PhoneNumberLinkClicked confirming for number: {}", dialstring);

                //build the confirm message

                if (e.ContactEntry != null)
                {
                    // The text names the contact when it has a displayable identifier, formatting
                    // DIAL_CONFIRM with the name and the display number. A missing contact or an
                    // empty identifier falls back to DIAL_CONFIRM_NONAME with the number alone.
                    var strid = e.ContactEntry.GetDisplayableIdentifier();
                    if (!String.IsNullOrEmpty(strid))
                    {
                        strconfirm = String.Format(
                            Localization.LoadString("DIAL_CONFIRM"),
                            strid, 
                            display);
                    }
                }
                if (String.IsNullOrEmpty(strconfirm))
                {
                    strconfirm = String.Format(
                        Localization.LoadString("DIAL_CONFIRM_NONAME"),
                        display);
                }
            }
            else
            {
                // MessageBeep receives the simple-beep value, and its result is ignored.
                ContainedDirectoryControl.MessageBeep(MESSAGE_TYPE_SIMPLE_BEEP);
                TraceTopics.Directory.note("PhoneNumberLinkClicked confirm turned off");
            }

            // dial it
            TraceTopics.Directory.always("PhoneNumberLinkClicked dialing via AdvancedDialOptionsHelper:{}", dialstring);

            // Using the AdvancedDialOptionsHelper
            AdvancedDialOptionsHelper.Instance.BeginDial(dialstring, strconfirm, null);
        }

        /// <summary>
        /// Websites the link clicked.
        /// </summary>
        /// <param name="e">The <see cref="PELMEDEX.Client.Common.UI.DirectoryLinkClickedEventArgs" /> instance containing the event data.</param>
        private void WebsiteLinkClicked(PELMEDEX.Client.Common.UI.DirectoryLinkClickedEventArgs e)
        {
            // Only string values are treated as web addresses. Anything else becomes null and
            // returns below.
            string website = e.ColumnValue as string;

            if (!ConnManager.Up || String.IsNullOrEmpty(website))
            {
                return;
            }

            Uri websiteUri;
            if (!Uri.TryCreate(website, UriKind.Absolute, out websiteUri))
            {
                Uri.TryCreate("http://" + website, UriKind.Absolute, out websiteUri);
            }
            if (websiteUri == null ||
                (websiteUri.Scheme != Uri.UriSchemeHttp && websiteUri.Scheme != Uri.UriSchemeHttps))
            {
                TraceTopics.Directory.warning("WebsiteLinkClicked ignoring value that is not a web address: {}", website);
                return;
            }

            // Confirmation uses the local ConfirmSingleClickDialing setting, which defaults to
            // true. The browser launches when the setting is off or the user answers Yes; any
            // other answer cancels.
            bool confirm = LocalSettings.GetValue("ConfirmSingleClickDialing", true);
            if (confirm)
            {
                TraceTopics.Directory.note("WebsiteLinkClicked confirming for website: {}", website);

                string message = String.Format(Localization.LoadString("LAUNCH_URL_CONFIRM"), website);
                DialogResult result = LocalizedMessageBox.Show(message, Localization.LoadString("APP_TITLE"), MessageBoxButtons.YesNo);

                if (DialogResult.Yes == result)
                {
                    TraceTopics.Directory.note("WebsiteLinkClicked confirmed");
                }
                else
                {
                    confirm = false;
                    TraceTopics.Directory.note("WebsiteLinkClicked NOT confirmed");
                }
            }
            else
            {
                confirm = true;
                TraceTopics.Directory.note("WebsiteLinkClicked confirm turned off");
            }

            if (confirm)
            {
                TraceTopics.Directory.always("WebsiteLinkClicked navigating to:{}", website);
                try
                {
                    // The normalized absolute URI is started, not the raw cell text. Launch
                    // failures are only traced.
                    Process.Start(websiteUri.AbsoluteUri);
                }
                catch (Exception ex)
                {
                    TraceTopics.Directory.warning("Error received while trying to load website: {}", ex.Message);
                }
            }
        }

        /// <summary>
        /// Emails the link clicked.
        /// </summary>
        /// <param name="e">The <see cref="PELMEDEX.Client.Common.UI.DirectoryLinkClickedEventArgs"/> instance containing the event data.</param>
        private void EmailLinkClicked(PELMEDEX.Client.Common.UI.DirectoryLinkClickedEventArgs e)
        {
            // As with websites, the method ends on a non-string or empty value or a down
            // connection.
            string email = e.ColumnValue as string;

            if (!ConnManager.Up || String.IsNullOrEmpty(email))
            {
                return;
            }

            bool confirm = LocalSettings.GetValue("ConfirmSingleClickDialing", true);
            if (confirm)
            {
                TraceTopics.Directory.note("EmailLinkClicked confirming for email address: {}", email);

                // The confirmation names the contact by its displayable identifier when there is a
                // contact, and otherwise by the localized default name.
                string displayableIdentifier = Localization.LoadString("SEND_EMAIL_CONFIRM_DEFAULT_NAME");
                if (e.ContactEntry != null)
                {
                    displayableIdentifier = e.ContactEntry.GetDisplayableIdentifier();
                }
                string message = String.Format(Localization.LoadString("SEND_EMAIL_CONFIRM"), displayableIdentifier, email);

                DialogResult result = LocalizedMessageBox.Show(message, Localization.LoadString("APP_TITLE"), MessageBoxButtons.YesNo);

                if (DialogResult.Yes == result)
                {
                    TraceTopics.Directory.note("EmailLinkClicked confirmed");
                }
                else
                {
                    confirm = false;
                    TraceTopics.Directory.note("EmailLinkClicked NOT confirmed");
                }
            }
            else
            {
                confirm = true;
                TraceTopics.Directory.note("EmailLinkClicked confirm turned off");
            }

            if (confirm)
            {
                TraceTopics.Directory.always("EmailLinkClicked navigating to:{}", email);

                try
                {
                    string mailto = email;

                    // The mailto: prefix is added unless the value already starts with it. The
                    // prefixed string is then started, which hands it to the system's mail
                    // handler.
                    if (!email.StartsWith("mailto:"))
                    {
                        mailto = "mailto:" + email;
                    }
                    Process.Start(mailto);
                }
                catch (Exception ex)
                {
                    TraceTopics.Directory.warning("Error received while trying to launch mailto handler: {}", ex.Message);
                }
            }
        }
        #endregion Email, Web, & Phone Handling

        #region Directory Data Grid View Methods
        /// <summary>
        /// Handles the MouseDown event of the DataGridView control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.MouseEventArgs"/> instance containing the event data.</param>
        private void DataGridView_MouseDown(object sender, MouseEventArgs e)
        {
            // Only presses from a DataGridView sender are handled.
            DataGridView dgv = sender as DataGridView;
            if (dgv == null)
            {
                return;
            }

            // A press on a contact row hands the entry and its directory to the static handler,
            // which all instances share, offering a Link effect. A press on empty space starts
            // nothing.
            ContactEntry contactEntry = this.GetContactEntryAtPoint(e.Location);
            if (contactEntry != null)
            {
                _dragDropHandler.StartTrackingMouseDown(
                                        new ContactEntryDragInfo(contactEntry, this.ContactDirectory),
                                        this.DirectoryDataGridView,
                                        e,
                                        System.Windows.Forms.DragDropEffects.Link);
            }
        }
        #endregion Directory Data Grid View Methods

        #region IContainedDirectoryControl Members

        /// <summary>
        /// Gets the contact directory.
        /// </summary>
        /// <value>The contact directory.</value>
        ContactDirectory IContainedDirectoryControl.ContactDirectory
        {
            get
            {
                // The explicit implementation exposes the base class's ContactDirectory through
                // the interface.
                return this.ContactDirectory;
            }
        }

        #endregion

        #region PInvoke

        /// <summary>
        /// Messages the beep.
        /// </summary>
        /// <param name="uType">Type of the u.</param>
        /// <returns><c>true</c> if the call succeeded, <c>false</c> if it did not.</returns>
        [DllImport("user32.dll")]
        private extern static bool MessageBeep(int uType);
        #endregion
    }
}
