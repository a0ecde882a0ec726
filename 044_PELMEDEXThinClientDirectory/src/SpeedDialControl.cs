/*
 * Shows speed-dial contacts as a grid of SpeedDialContact tiles inside a scrolling panel and keeps
 * them in step with a WatchedDirectoryDataSet. Setup must run exactly once; the constructors call
 * it. It hooks the dataset's change, delete and clear events, all of which restart a short timer
 * whose tick rebuilds the tiles by position from the dataset's default view. Users can drop
 * directory contacts to create speed-dial links, drag the gap beside a tile to change the shared
 * tile width (saved as XML in the page description), and move the selection with keyboard helpers.
 * The selected interaction is passed to every tile. Code that reads or changes the tile list locks
 * m_contactControls.
 */
using System;
using System.Threading;
using System.IO;
using System.Data;
using System.Drawing;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

using PELMEDEX.Client.Common.UI;
using PELMEDEX.IceLib.Directories;
using PELMEDEX.IceLib.People;
using PELMEDEX.IceLib.Connection;

using PELMEDEX.ThinClient.ClientHelpers;
using PELMEDEX.ThinClient.ClientLib;
using PELMEDEX.Windows.Forms;
// using PELMEDEX.Diagnostics;  // binds nothing in the tree
using PELMEDEX.ThinClient.Common;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.Interactions;
// using PELMEDEX.ThinClient.Core;  // binds nothing in the tree

namespace PELMEDEX.ThinClient.Directory
{
    /// <summary>
    /// This user control provides a UI container for SpeedDialContact user controls.
    /// </summary>
    public class SpeedDialControl : UserControl, IContainedDirectoryControl
    {
        //***************
        // Class constants
        //***************
        private const int START_CONTACT_X = 2;
        /// <summary>
        /// Pixel offset of the first tile from the panel's top-left corner.
        /// GetNextContactControlPosition returns (START_CONTACT_X, START_CONTACT_Y) for the first
        /// tile, and every new row starts again at START_CONTACT_X.
        /// </summary>
        private const int START_CONTACT_Y = 2;
        /// <summary>
        /// Pixel gap between neighbouring tiles. It is added to the tile width to get the
        /// horizontal step, added below the previous tile's height when a row wraps, and used in
        /// ShouldShowSplitter's probe offset.
        /// </summary>
        private const int CONTACT_SEPARATOR_WIDTH = 1;
        /// <summary>
        /// Fallback limits and default width in pixels. MinContactWidth and MaxContactWidth use the
        /// first and last when the local config has no override; the middle value is used when the
        /// page has no stored width.
        /// </summary>
        private const int DEF_MIN_SPEED_DIAL_ENTRY_WIDTH = 100;
        private const int DEF_SPEED_DIAL_ENTRY_WIDTH = 185;
        private const int DEF_MAX_SPEED_DIAL_ENTRY_WIDTH = 325;
        /// <summary>
        /// Key under which the tile width is stored in m_settings and therefore in the page
        /// description's Configuration XML.
        /// </summary>
        private const string SPEED_DIAL_ENTRY_WIDTH_NAME = "SpeedDialEntryWidth";

        //*******************
        // designed containers
        //*******************
        private System.ComponentModel.IContainer components;

        //**************
        // member fields
        //**************
        private PELMEDEX.ThinClient.Desktop.PageDescription m_pageDesc;       // Gets set during the Setup method and works much the same as the tag property
        /// <summary>
        /// Scrolling host for every tile. The splitter-resize mouse handlers are attached to it,
        /// and all tile positions are in its client coordinates.
        /// </summary>
        private System.Windows.Forms.Panel _panelBorder = new System.Windows.Forms.Panel();             // Container for all the contact controls
        /// <summary>
        /// Source of the rows shown as tiles; it is null until Setup and again after Dispose.
        /// </summary>
        private PELMEDEX.Client.Common.UI.WatchedDirectoryDataSet m_dataSet = null;       // Gets set up during the Setup method

        /////////////////////////////////////////////////////////
        #region // Member fields used for managing contact controls.  NOTE: lock m_contactControls before accessing
        private SpeedDialContactList m_contactControls = new SpeedDialContactList(); // A collection of speed dial controls.
        #endregion
        /////////////////////////////////////////////////////////

        private System.Windows.Forms.ListView listView1;
        /// <summary>
        /// Created in InitializeComponent and owned by the components container; the ToolTip
        /// property hands it out.
        /// </summary>
        private System.Windows.Forms.ToolTip contactTooltip;

        private ContactDragDrop m_contactDragDrop; // Does custom drag and drop logic
        /// <summary>
        /// Set at the start of Setup so a second call throws InvalidOperationException. It is set
        /// before the argument guards, so even a call that fails those guards counts as the one
        /// allowed call.
        /// </summary>
        private bool m_HasBeenCalled = false;
        /// <summary>
        /// Name/value settings parsed from and written back to m_pageDesc.Configuration; null while
        /// no settings exist.
        /// </summary>
        private PELMEDEX.ThinClient.Common.SerializableNameValueCollection m_settings;
        /// <summary>
        /// Width of every tile in pixels. It is 0 until ConfigureFromSettings runs and is then kept
        /// between MinContactWidth and MaxContactWidth by SetContactWidth.
        /// </summary>
        private int m_contactWidth;
        /// <summary>
        /// Tile width plus CONTACT_SEPARATOR_WIDTH, the horizontal step between tile origins and
        /// the divisor in ContactsPerRow. It starts at 1 rather than 0 so the step is nonzero
        /// before a width is set.
        /// </summary>
        private int m_contactWidthPlusSeparator = 1;
        /// <summary>
        /// Backing delegate for the SelectedContactChanged event; the event's add and remove
        /// accessors combine into it, and FireSelectedContactChanged invokes it.
        /// </summary>
        private SelectedContactChangedDelegate h = null;
        private FullDirectoryMenu _directorymenu;
        /// <summary>
        /// 300 ms debounce timer. StartUpdateTimer restarts it on every dataset change, so a burst
        /// of changes produces one resync in m_updateTimer_Tick.
        /// </summary>
        private System.Windows.Forms.Timer m_updateTimer; // Timer that's started whenever a directory row is changed.
        /// <summary>
        /// Entry id of a changed row that had no tile yet. After the next resync,
        /// AutoSelectAddedContact focuses that tile if UserAddedContactKey is still set, then
        /// empties this value.
        /// </summary>
        private string m_autoSelectContactEntryId = string.Empty;
        /// <summary>
        /// True from the moment the user drops a contact until the new tile is auto-selected, the
        /// add fails, or m_userAddedContactResetTimer fires.
        /// </summary>
        private bool m_userAddedContactKey = false;
        private System.Windows.Forms.Timer m_userAddedContactResetTimer;

        //**************
        // member fields
        //**************
        private PELMEDEX.IceLib.Directories.ContactEntry m_selectedContact = null;
        /// <summary>
        /// Tracks whether the DragDrop, DragEnter and DragOver handlers are attached, so
        /// HookDragDropEvents does not subscribe twice and Dispose knows whether to unhook.
        /// </summary>
        private bool m_bDragDropEventsHooked = false;
        /// <summary>
        /// 125 ms poll that puts the default cursor back once the pointer is no longer over a
        /// splitter zone.
        /// </summary>
        private System.Windows.Forms.Timer m_splitTimer;
        /// <summary>
        /// Tile whose right edge is being dragged. ProcessClientPtMouseDown sets it,
        /// _panelBorder_MouseMove resizes it live, and _panelBorder_MouseUp commits its width and
        /// clears it.
        /// </summary>
        private SpeedDialContact m_contactBeingResized = null;

        //**************
        // Constructors
        //**************

        /// <summary>
        /// Constructor for the speed dial control
        /// </summary>
        public SpeedDialControl()
        {
            // Runs the designer setup first so that components and contactTooltip exist before the
            // panel and timers are configured.
            InitializeComponent();

            // The panel fills the control and scrolls by itself, so tiles that wrap past the
            // visible height stay reachable.
            _panelBorder.BackColor = SystemColors.Window;
            _panelBorder.BorderStyle = BorderStyle.FixedSingle;
            _panelBorder.Dock = DockStyle.Fill;
            _panelBorder.AutoScroll = true;

            // These three handlers implement splitter resizing: down starts a drag over a gap,
            // move resizes or updates the cursor, and up commits the width.
            _panelBorder.MouseMove += new System.Windows.Forms.MouseEventHandler(_panelBorder_MouseMove);
            _panelBorder.MouseDown += new System.Windows.Forms.MouseEventHandler(_panelBorder_MouseDown);
            _panelBorder.MouseUp += new System.Windows.Forms.MouseEventHandler(_panelBorder_MouseUp);
            // Adds the configured panel as a child of the control.
            Controls.Add(_panelBorder);

            AutoScroll = true;
            // A click on empty background, on the control or the panel, clears the selection. The
            // panel now has two MouseDown handlers, and _panelBorder_MouseDown was attached first,
            // so it runs first.
            MouseDown += new System.Windows.Forms.MouseEventHandler(SpeedDial_MouseDown);
            _panelBorder.MouseDown += new System.Windows.Forms.MouseEventHandler(SpeedDial_MouseDown);

            // Creates the ContactDragDrop helper with a reference to this control.
            m_contactDragDrop = new ContactDragDrop(this);

            m_splitTimer = new System.Windows.Forms.Timer();
            // Sets how often m_splitTimer_Tick checks the cursor while a splitter cursor is shown.
            m_splitTimer.Interval = 125;
            m_splitTimer.Tick += new EventHandler(m_splitTimer_Tick);

            m_userAddedContactResetTimer = new System.Windows.Forms.Timer();
            // Auto-select window read from local config, defaulting to 10000 ms;
            // UserAddedContactKey starts this timer when set true.
            m_userAddedContactResetTimer.Interval = PELMEDEX.ThinClient.Desktop.LocalSettings.GetConfigValue("TimeoutForNewContactAutoSelection", 10000);
            m_userAddedContactResetTimer.Tick += new EventHandler(m_userAddedContactResetTimer_Tick);

            m_updateTimer = new System.Windows.Forms.Timer();
            // The 300 ms delay lets several row events collapse into one resync.
            m_updateTimer.Interval = 300;
            m_updateTimer.Tick += new System.EventHandler(m_updateTimer_Tick);

        }

        /// <summary>
        /// Constructor that takes a PageDescription and uses a speed dial watched directory dataset
        /// </summary>
        /// <param name="SpeedDialDescription">The abstraction of a directory page</param>
        public SpeedDialControl(PELMEDEX.ThinClient.Desktop.PageDescription SpeedDialDescription)
            : this(SpeedDialDescription, new SpeedDialWatchedDirectoryDataSet())
        {
            // These checks run only after the chained constructors have finished, including their
            // call to Setup with this description.
            if (SpeedDialDescription == null)
            {
                throw new ArgumentNullException("SpeedDialDescription", "The page description cannot be null.");
            }

            // This constructor accepts only descriptions that report themselves as speed-dial
            // pages.
            if (!SpeedDialDescription.IsSpeedDialDirectory)
            {
                throw new ArgumentException("The page description must point to a speed dial page.", "SpeedDialDescription");
            }

        }

        /// <summary>
        /// Accepts any WatchedDirectoryDataSet. It runs the parameterless constructor first, so the
        /// panel and timers exist before Setup hooks events and lays out tiles.
        /// </summary>
        public SpeedDialControl(PELMEDEX.ThinClient.Desktop.PageDescription description, PELMEDEX.Client.Common.UI.WatchedDirectoryDataSet dataset)
            : this()
        {
            // Performs the single allowed Setup for this instance; a later explicit Setup call
            // throws.
            Setup(description, dataset);
        }

        //********************
        // Public methods
        //********************
        /// <summary>
        /// A method for handling the setup (this is meant in place of a constructor).
        /// </summary>
        /// <param name="description">A PELMEDEX.ThinClient.Desktop.PageDescription object</param>
        /// <param name="dataset">A SpeedDialWatchedDirectoryDataSet object</param>
        public void Setup(PELMEDEX.ThinClient.Desktop.PageDescription description, PELMEDEX.Client.Common.UI.WatchedDirectoryDataSet dataset)
        {
            // Setup is one-shot, because running it again would attach every dataset, queue and
            // connection handler a second time.
            if (m_HasBeenCalled)
            {
                throw new System.InvalidOperationException();
            }
            m_HasBeenCalled = true;

            PELMEDEX.Guard.ArgumentNotNull(description, "description");
            PELMEDEX.Guard.ArgumentNotNull(dataset, "dataset");

            m_pageDesc = description;
            m_dataSet = dataset;

            // The session is given to the dataset before the directory is initialized and before
            // status is requested.
            m_dataSet.SetSession(PELMEDEX.ThinClient.Desktop.ConnManager.IceLibSession);

             // Hook up to the dataset events
            m_dataSet.Directory.DirectoryRowChanged += new PELMEDEX.Client.Common.UI.DirectoryDataSet.DirectoryRowChangeEventHandler(OnDirectoryRowChanged);
            // Row changes, deletes and clears all lead to StartUpdateTimer, either directly or as
            // a fallback, so the tile list is rebuilt from the dataset's default view.
            m_dataSet.Directory.DirectoryRowDeleted += new PELMEDEX.Client.Common.UI.DirectoryDataSet.DirectoryRowChangeEventHandler(OnDirectoryRowDeleted);
            m_dataSet.Directory.TableCleared += new System.Data.DataTableClearEventHandler(OnDirectoryCleared);

            // Request status in the directory
            m_dataSet.IncludeStatus = true;

            // Called after the dataset handlers are attached, so any row events it raises reach
            // this control.
            m_dataSet.InitializeDirectory(m_pageDesc.PageID);

             // Hook up to the monitored queues changed events
            MonitoredQueuesEvents.Instance.OnSelectedInteractionChanged += 
                new MonitoredQueuesEvents.MonitoredQueueAlertingEventHandler(MonitoredQueues_OnSelectedInteractionChanged);

            // Reads the stored width, or falls back to the default, before anything depends on
            // m_contactWidth; until then it is 0.
            ConfigureFromSettings();
            // Sets the initial drag-drop and tile enabled state from the current connection,
            // because the event hooked next only reports later changes.
            ProcessConnectionStateChange();

            // Later connection changes repeat the same processing; Dispose detaches this handler.
            ConnManager.IceLibSession.ConnectionStateChanged += new EventHandler<ConnectionStateChangedEventArgs>(OnIceLibSessionConnectionStateChanged);
        }

        /// <summary>
        /// Interface member with an empty body, because Setup already initializes the directory.
        /// </summary>
        public void InitializeDirectory()
        {
            // Directory initialization is done in the Setup method... this method is not used here
        }

        /// <summary>
        /// Walks up the Parent chain and returns the first ancestor that is a DirectoryPage, or
        /// null if there is none.
        /// </summary>
        public DirectoryPage ParentDirectoryPage
        {
            get
            {
                Control c = Parent;
                while (c != null)
                {
                    if (c is DirectoryPage)
                    {
                        break;
                    }

                    c = c.Parent;
                }

                return c as DirectoryPage;
            }
        }

        /// <summary>
        /// Restores the tile width from m_pageDesc.Configuration. Parsing and applying are tried
        /// separately; if either fails, or no configuration exists, it applies
        /// DEF_SPEED_DIAL_ENTRY_WIDTH and writes that back. For example, a stored width of 400 with
        /// a maximum of 325 is clamped to 325 but not saved back.
        /// </summary>
        private void ConfigureFromSettings()
        {
            using (TraceTopics.Directory.scope("ConfigureFromSettings"))
            {
                bool bgood;

                bgood = false;
                // An empty or missing configuration string goes straight to the default path.
                if ((m_pageDesc != null) && (!string.IsNullOrEmpty(m_pageDesc.Configuration)))
                {
                    TraceTopics.Directory.status("Speed dial configuration is '{}'", m_pageDesc.Configuration);

                    // Setup from string
                    try
                    {
                        // The collection is created fresh before parsing, so a parse failure
                        // leaves nothing half-read; the catch then drops it.
                        m_settings = new SerializableNameValueCollection();
                        m_settings.FromXmlString(m_pageDesc.Configuration);
                    }
                    catch (Exception e)
                    {
                        TraceTopics.Directory.exception(e, "Unable to restore settings.  Using defaults.");
                        // With m_settings null the width is not read; bgood stays false, so
                        // defaults are applied and UpdateSettings creates a new collection.
                        m_settings = null;
                    }

                    if (m_settings != null)
                    {
                        try
                        {
                            // A missing key yields DEF_SPEED_DIAL_ENTRY_WIDTH. SaveSetting is
                            // false, so loading the value does not rewrite the configuration it
                            // came from.
                            SetContactWidth(m_settings.GetValueAsInt32(SPEED_DIAL_ENTRY_WIDTH_NAME, DEF_SPEED_DIAL_ENTRY_WIDTH), false);
                            TraceTopics.Directory.verbose("Settings read in and processed successfully.");

                            bgood = true;
                        }
                        catch (Exception e)
                        {
                            TraceTopics.Directory.exception(e, "Unable configure from the stored settings.  Reverting to defaults.");
                        }
                    }
                }
                else
                {
                    TraceTopics.Directory.status("No settings stored for the speed dial page yet.");
                }

                // Reached when there was no configuration, it could not be parsed, or applying it
                // threw.
                if (!bgood)
                {
                    try
                    {
                        // Setup defaults    
                        TraceTopics.Directory.status("Setting up default settings for the speed dial page.");
                        // Because m_contactWidth starts at 0, this call always counts as a change,
                        // sets the width to 185 (clamped to the configured range), and repositions
                        // any tiles.
                        SetContactWidth(DEF_SPEED_DIAL_ENTRY_WIDTH, false);
                        // Writes the default back so the page description now holds a width entry.
                        UpdateSettings();
                    }
                    catch (Exception e)
                    {
                        TraceTopics.Directory.exception(e, "Unable to set default settings for speed dial page.");
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the settings from scratch and stores their XML in m_pageDesc.Configuration.
        /// Exceptions are logged and swallowed, so a failed save leaves the previous Configuration
        /// in place.
        /// </summary>
        private void UpdateSettings()
        {
            string xmlString;
            using (TraceTopics.Directory.scope("UpdateSettings")) 
            {
                try
                {
                    // Create the settings if there were none yet            
                    if (m_settings == null)
                    {
                        TraceTopics.Directory.status("Creating new settings storage collection.");
                        m_settings = new SerializableNameValueCollection();
                    }

                    TraceTopics.Directory.verbose("Clearing current settings.");
                    // Clearing first means the collection holds only the keys written below; any
                    // other entries parsed earlier are dropped from the saved XML.
                    m_settings.Clear();

                    // The width is stored as its decimal string, for example "185", which
                    // GetValueAsInt32 reads back on the next load.
                    m_settings[SPEED_DIAL_ENTRY_WIDTH_NAME] = m_contactWidth.ToString();

                    xmlString = m_settings.ToXmlString();
                    TraceTopics.Directory.note("Saving settings string of '{}' to page description.", xmlString);
                    // The stored configuration on the page description is replaced with the new
                    // XML.
                    m_pageDesc.Configuration = xmlString;
                }
                catch (Exception e)
                {
                    TraceTopics.Directory.exception(e, "Exception caught updating settings.");
                }
            }
        }

        /// <summary>
        /// Current clamped tile width in pixels.
        /// </summary>
        public int ContactWidth
        {
            get { return m_contactWidth; }
        }

        /// <summary>
        /// Clamps Width to [MinContactWidth, MaxContactWidth], recomputes the step, applies the
        /// width and positions to every tile, and saves if asked. Equality is checked before
        /// clamping: with the maximum at 325 and the current width 325, a request for 400 still
        /// runs but ends at 325. A request equal to the current width does nothing, including no
        /// save.
        /// </summary>
        public void SetContactWidth(int Width, bool SaveSetting)
        {
            if (Width != m_contactWidth)
            {
                if (Width > MaxContactWidth)
                {
                    m_contactWidth = MaxContactWidth;
                }
                else if (Width < MinContactWidth)
                {
                    m_contactWidth = MinContactWidth;
                }
                else
                {
                    m_contactWidth = Width;
                }

                // Example: a width of 90 with a minimum of 100 becomes 100, so the step becomes
                // 101.
                m_contactWidthPlusSeparator = m_contactWidth + CONTACT_SEPARATOR_WIDTH;

                TraceTopics.Directory.note("Speed dial contact width set to {} pixels", m_contactWidth);

                // Update contact control positions
                UpdateSpeedDialContactControlPositions();

                // Update the configuration
                if (SaveSetting)
                {
                    UpdateSettings();
                }
            }
        }

        /// <summary>
        /// Read from local config on every access, with DEF_MAX_SPEED_DIAL_ENTRY_WIDTH as the
        /// fallback.
        /// </summary>
        public int MaxContactWidth
        {
            get { return PELMEDEX.ThinClient.Desktop.LocalSettings.GetConfigValue("MaxSpeedDialEntryWidth", DEF_MAX_SPEED_DIAL_ENTRY_WIDTH); }
        }

        /// <summary>
        /// Read from local config on every access, with DEF_MIN_SPEED_DIAL_ENTRY_WIDTH as the
        /// fallback.
        /// </summary>
        public int MinContactWidth
        {
            get { return PELMEDEX.ThinClient.Desktop.LocalSettings.GetConfigValue("MinSpeedDialEntryWidth", DEF_MIN_SPEED_DIAL_ENTRY_WIDTH); }
        }

        /// <summary>
        /// The dataset passed to Setup, or null before Setup and after Dispose.
        /// </summary>
        public PELMEDEX.Client.Common.UI.WatchedDirectoryDataSet WatchedDirectoryDataSet
        {
            get { return m_dataSet; }
        }

        /// <summary>
        /// Overriden dispose that clears up any remaining resources.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Managed cleanup runs only when disposing. It detaches everything the constructor and
            // Setup attached; removing a newly created delegate works because delegates compare by
            // target and method. Exceptions are logged so base.Dispose still runs.
            if (disposing)
            {
                using (TraceTopics.Directory.scope("SpeedDialControl.Dispose"))
                {
                    try
                    {
                        // Clean up timers
                        TraceTopics.Directory.verbose("Unhooking timer events.");
                        // Only the Tick handlers are detached from the three timers here.
                        if (m_splitTimer != null)
                        {
                            m_splitTimer.Tick -= new System.EventHandler(m_splitTimer_Tick);
                        }
                        if (m_userAddedContactResetTimer != null)
                        {
                            m_userAddedContactResetTimer.Tick -= new System.EventHandler(m_userAddedContactResetTimer_Tick);
                        }
                        if (m_updateTimer != null)
                        {
                            m_updateTimer.Tick -= new System.EventHandler(m_updateTimer_Tick);
                        }

                        if (components != null)
                        {
                            // Disposes designer-owned components, including contactTooltip.
                            components.Dispose();
                        }

                        // Unsubscribe from connection events
                        ConnManager.IceLibSession.ConnectionStateChanged -= new EventHandler<ConnectionStateChangedEventArgs>(OnIceLibSessionConnectionStateChanged);

                        // Unsubscribe from drag drop
                        if (m_bDragDropEventsHooked)
                        {
                            TraceTopics.Directory.verbose("Unhooking from DragDrop events");
                            UnhookDragDropEvents();
                        }

                        // Clean up the dataset
                        if (m_dataSet != null)
                        {
                            TraceTopics.Directory.verbose("Cleaning up WatchedDirectoryDataSet.");
                            m_dataSet.Directory.DirectoryRowChanged -= new PELMEDEX.Client.Common.UI.DirectoryDataSet.DirectoryRowChangeEventHandler(OnDirectoryRowChanged);
                            m_dataSet.Directory.DirectoryRowDeleted -= new PELMEDEX.Client.Common.UI.DirectoryDataSet.DirectoryRowChangeEventHandler(OnDirectoryRowDeleted);
                            m_dataSet.Directory.TableCleared -= new System.Data.DataTableClearEventHandler(OnDirectoryCleared);
                            // Status is switched off and the reference dropped after its handlers
                            // are removed; members that read m_dataSet need it non-null
                            // afterwards.
                            m_dataSet.IncludeStatus = false;

                            m_dataSet = null;
                        }

                        // Unhook mouse event handlers
                        TraceTopics.Directory.verbose("Unhooking mouse event handlers.");
                        // Mirrors the mouse handlers attached in the constructor, including the
                        // second MouseDown handler on the panel.
                        _panelBorder.MouseMove -= new System.Windows.Forms.MouseEventHandler(_panelBorder_MouseMove);
                        _panelBorder.MouseDown -= new System.Windows.Forms.MouseEventHandler(_panelBorder_MouseDown);
                        _panelBorder.MouseUp -= new System.Windows.Forms.MouseEventHandler(_panelBorder_MouseUp);
                        MouseDown -= new System.Windows.Forms.MouseEventHandler(SpeedDial_MouseDown);
                        _panelBorder.MouseDown -= new System.Windows.Forms.MouseEventHandler(SpeedDial_MouseDown);

                        // Unhook monitored queues events
                        TraceTopics.Directory.verbose("Unhooking selected interaction changed handler.");
                        // Detaches from the shared MonitoredQueuesEvents instance so it stops
                        // calling this control.
                        MonitoredQueuesEvents.Instance.OnSelectedInteractionChanged -=
                            new MonitoredQueuesEvents.MonitoredQueueAlertingEventHandler(MonitoredQueues_OnSelectedInteractionChanged);
                    }
                    catch (Exception ex)
                    {
                        TraceTopics.Directory.exception(ex, "Exception caught disposing speed dial control.");
                    }
                }
            }

            // Runs whether or not the cleanup above succeeded.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Hide the designer generated initialization method.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.listView1 = new System.Windows.Forms.ListView();
            this.contactTooltip = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // listView1
            // 
            this.listView1.Location = new System.Drawing.Point(17, 17);
            this.listView1.Name = "listView1";
            this.listView1.Size = new System.Drawing.Size(121, 97);
            this.listView1.TabIndex = 0;
            this.listView1.UseCompatibleStateImageBehavior = false;
            // 
            // SpeedDialControl
            // 
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ForeColor = System.Drawing.SystemColors.WindowText;
            this.Name = "SpeedDialControl";
            this.Padding = new System.Windows.Forms.Padding(2);
            this.Size = new System.Drawing.Size(144, 80);
            this.Load += new System.EventHandler(this.SpeedDialControl_Load);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Custom accessors store subscribers in h. MethodImplOptions.Synchronized locks on the
        /// instance, so concurrent adds and removes are serialized.
        /// </summary>
        public event SelectedContactChangedDelegate SelectedContactChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { h += value; }

            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { h -= value; }

        }

        /// <summary>
        /// Context menu used by SpeedDial_MouseDown and updated by SelectedContact's setter. The
        /// setter uses it without a null check, so it must be assigned before any selection change.
        /// </summary>
        public PELMEDEX.ThinClient.Directory.FullDirectoryMenu Menu
        {
            get { return _directorymenu; }
            set { _directorymenu = value; }
        }

        /// <summary>
        /// Interface member whose setter ignores the value.
        /// </summary>
        public MainDirectoryMenu MainContextMenu
        {
            set { }
        }

        /// <summary>
        /// The control itself is both the hosted control and the action target.
        /// </summary>
        public Control Control
        {
            get { return this; }
        }

        public Control ActionControl
        {
            get { return this; }
        }

        /// <summary>
        /// Interface member with an empty body.
        /// </summary>
        public void Initialize()
        {
        }

        /// <summary>
        /// Gives this control keyboard focus when the docking layout activates it.
        /// </summary>
        public void ActivateForDockingArchitecture()
        {
            Focus();
        }

        /// <summary>
        /// Interface member with an empty body; actions are ignored.
        /// </summary>
        public void OnActionPerformed(PELMEDEX.ThinClient.Common.Action ActionPerformed)
        {
        }

        /// <summary>
        /// Reads through m_dataSet, so it is usable only between Setup and Dispose. VerifyDrag
        /// checks the result for null.
        /// </summary>
        public ContactDirectory ContactDirectory
        {
            get { return m_dataSet.ContactDirectory; }
        }

        /// <summary>
        /// Returns null when the dataset has no directory metadata yet.
        /// </summary>
        public string DirectoryName
        {
            get
            {
                if (m_dataSet.DirectoryMetadata != null)
                {
                    return m_dataSet.DirectoryMetadata.DisplayName;
                }

                return null;
            }
        }

        /// <summary>
        /// Asks each tile to refresh its UI, for example after a connection change. Calls from
        /// other threads are re-queued onto this control's thread with BeginInvoke. The loop holds
        /// the list lock.
        /// </summary>
        private void UpdateSpeedDialEnabledState()
        {
            if (this.InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(UpdateSpeedDialEnabledState), null);
            }
            else
            {
                lock (m_contactControls)
                {
                    foreach (SpeedDialContact sdc in m_contactControls)
                    {
                        sdc.UpdateUI();
                    }
                }
            }
        }

        /// <summary>
        /// After a resync, focuses the tile for the contact the user just dropped, if one is
        /// pending. The id and the flag are both cleared even if no tile matches; clearing the flag
        /// also stops the reset timer.
        /// </summary>
        private void AutoSelectAddedContact()
        {
            if ((UserAddedContactKey == true) &&
                 (!string.IsNullOrEmpty(m_autoSelectContactEntryId)))
            {
                SpeedDialContact sdc = null;
                lock (m_contactControls)
                {
                    sdc = m_contactControls.SpeedDialContactForEntryId(m_autoSelectContactEntryId);
                }

                if (sdc != null)
                {
                    sdc.Focus();
                }

                m_autoSelectContactEntryId = string.Empty;
                UserAddedContactKey = false;
            }
        }

        /// <summary>
        /// Adds a speed dial contact to the container using the supplied DataRow (typically from watched directory).
        /// </summary>
        /// <param name="speedDialDataRow"></param>
        private void AddSpeedDialContact(PELMEDEX.Client.Common.UI.DirectoryDataSet.DirectoryRow speedDialDataRow)
        {
            // A null row is ignored and no tile is created.
            if (speedDialDataRow != null)
            {
                // Create our new control
                SpeedDialContact sdc = new SpeedDialContact(this, m_contactWidth);

                // Determine where to put it
                sdc.Location = GetNextContactControlPosition(m_contactControls.Count - 1);

                // Add the control so we can manage it
                lock (m_contactControls)
                {
                    // The position was computed from the previous last tile, Count - 1, before
                    // this add; with an empty list that is -1, so the first tile lands at the
                    // start point.
                    m_contactControls.Add(sdc);
                }

                // Hook up to selection events
                sdc.ContactSelected += new SpeedDialContact.ContactDelegate(sdc_ContactSelected);
                // Tile selection and unselection both flow into SelectedContact, which updates the
                // menu and raises SelectedContactChanged.
                sdc.ContactUnselected += new SpeedDialContact.ContactDelegate(sdc_ContactUnselected);

                // Add the control itself to the container
                _panelBorder.Controls.Add(sdc);

                // Update the dataset
                sdc.UpdateForDirectoryRow(speedDialDataRow);

                // Let it know if there's a selected interaction yet
                Interaction intc = MonitoredQueuesEvents.Instance.SelectedInteraction;
                // The currently selected interaction is read from MonitoredQueuesEvents, so tiles
                // created later see it too, not only tiles that existed when it changed.
                string scopedQueueName = MonitoredQueuesEvents.Instance.ScopedQueueName;

                // With no selected interaction, the tile is left without one.
                if (intc != null)
                {
                    sdc.SetInteractionAndQueue(intc, scopedQueueName);
                }
            }
        }

        /// <summary>
        /// DragEventArgs carries screen coordinates, so they go straight to the screen-point
        /// lookup. A null argument returns null.
        /// </summary>
        public SpeedDialContact GetSpeedDialContact(System.Windows.Forms.DragEventArgs e)
        {
            if (e != null)
            {
                return GetSpeedDialContact(new System.Drawing.Point(e.X, e.Y));
            }

            return null;
        }

        /// <summary>
        /// Returns the first tile whose on-screen client rectangle contains the point, or null. It
        /// enumerates without taking the list lock.
        /// </summary>
        public SpeedDialContact GetSpeedDialContact(System.Drawing.Point ptInScreenCoordinates)
        {
            foreach (SpeedDialContact sdc in m_contactControls)
            {
                if (sdc.RectangleToScreen(sdc.ClientRectangle).Contains(ptInScreenCoordinates))
                {
                    return sdc;
                }
            }

            return null;
        }

        /// <summary>
        /// Computes a tile's location from the tile before it. A negative index or an empty list
        /// gives (2,2), and an index past the end uses the last tile. Example with width 185 (step
        /// 186) and a 400 px panel: after X=2 the next is X=188, since 2+372 &lt; 400; after X=188,
        /// 188+372 &gt;= 400, so it wraps to X=2 at the previous Y plus its height plus 1.
        /// </summary>
        internal System.Drawing.Point GetNextContactControlPosition(int PreviousControlIndex)
        {
            if ((PreviousControlIndex < 0) || (m_contactControls.Count == 0))
            {
                // Use the start location
                return new System.Drawing.Point(START_CONTACT_X, START_CONTACT_Y);
            }

            SpeedDialContact sdcOld;

            // Make sure we are within the array bounds
            if (PreviousControlIndex >= m_contactControls.Count)
            {
                // Use the last control
                sdcOld = m_contactControls[m_contactControls.Count - 1];
            }
            else
            {
                // Use the most recent control
                sdcOld = m_contactControls[PreviousControlIndex];
            }

            Point ptCurrLocation = sdcOld.Location;

            // Give 'em what they want... new control positions depend on the size of _panelBorder!
            if (ptCurrLocation.X + (m_contactWidthPlusSeparator * 2) >= _panelBorder.Width)
            {
                // Then start a new row
                return new System.Drawing.Point(START_CONTACT_X, sdcOld.Location.Y + sdcOld.Height + CONTACT_SEPARATOR_WIDTH);
            }
            else
            {
                // Then simply append column and current row
                System.Drawing.Point loc = sdcOld.Location;
                // Same row, one step to the right.
                return new System.Drawing.Point(loc.X + m_contactWidthPlusSeparator, sdcOld.Location.Y);
            }
        }

        /// <summary>
        /// Samples ContactsPerRow before base.OnSizeChanged and again after, and relays out only
        /// when the column count changed; plain height changes cost nothing.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            int numContactsPerRow = ContactsPerRow;
            base.OnSizeChanged(e);

            // Need to recalculate the positions for speed dial control if the number of contacts per row has changed.
            if (ContactsPerRow != numContactsPerRow)
            {
                // turn scrolling off to update positions
                _panelBorder.AutoScroll = false;
                // Scrolling is off while tiles move and back on afterwards.
                UpdateSpeedDialContactControlPositions();
                _panelBorder.AutoScroll = true;
            }
        }

        /// <summary>
        /// Repositions and resizes every tile in list order, each one placed from the tile just
        /// before it, which this loop has already moved. This is also how SetContactWidth applies a
        /// new width to all tiles. A zero-size control, for example when minimized, is skipped so
        /// tiles are not wrapped into one column.
        /// </summary>
        private void UpdateSpeedDialContactControlPositions()
        {
            // Ignore minimize
            if ((Height <= 0) || (Width <= 0))
            {
                return;
            }

            lock (m_contactControls)
            {
                if (m_contactControls.Count > 0)
                {
                    // Update all the contact control positions
                    try
                    {
                        // Tile moves and width changes happen inside a LayoutSuspender scope on
                        // this control.
                        using (new LayoutSuspender(this))
                        {
                            SpeedDialContact sdc = null;
                            for (int i = 0; i < m_contactControls.Count; i++)
                            {
                                sdc = m_contactControls[i];
                                sdc.Location = GetNextContactControlPosition(i - 1);
                                // Width is set after the location; the next iteration bases its
                                // position on this tile's location and height.
                                sdc.Width = m_contactWidth;
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        TraceTopics.Directory.exception(e, "Exception caught in OnSizeChanged");
                    }
                }
            }
        }

        /// <summary>
        /// Number of tiles that fit side by side, never less than 1. Example: panel 400, step 186:
        /// (400 - 2 - 1) / 186 = 2.13, floored to 2. A usable width narrower than one step returns
        /// 1.
        /// </summary>
        public int ContactsPerRow
        {
            get
            {
                if (_panelBorder.Width - START_CONTACT_X - CONTACT_SEPARATOR_WIDTH < m_contactWidthPlusSeparator)
                {
                    return 1;
                }
                return (int)(Math.Floor(((_panelBorder.Width - START_CONTACT_X - CONTACT_SEPARATOR_WIDTH) / (double)m_contactWidthPlusSeparator)));
            }
        }

        /// <summary>
        /// Setting true starts m_userAddedContactResetTimer, so an added contact is auto-selected
        /// only within that window; setting false stops it. Exceptions are logged and swallowed.
        /// </summary>
        public bool UserAddedContactKey
        {
            get { return (m_userAddedContactKey); }
            set {
                using (TraceTopics.Directory.scope("UserAddedContactKey (set)")) 
                {
                    try
                    {
                        TraceTopics.Directory.verbose("Setting value to {}", value);
                        m_userAddedContactKey = value;

                        if (!value)
                        {
                            if (m_userAddedContactResetTimer != null)
                            {
                                TraceTopics.Directory.note("Stopping timer that auto clears user added contact state.");
                                m_userAddedContactResetTimer.Stop();
                            }
                        }
                        else
                        {
                            if (m_userAddedContactResetTimer != null)
                            {
                                TraceTopics.Directory.note("Starting timer that will auto clear the user added contact state in {} milliseconds.", m_userAddedContactResetTimer.Interval);
                                m_userAddedContactResetTimer.Start();
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        TraceTopics.Directory.exception(e, "Exception caught setting user added contact key.");
                    }
                }
            }
        }

        /// <summary>
        /// Delegate that's used when we need to invoke SelectedContactChanged
        /// </summary>
        /// <param name="dc"></param>
        private delegate void FireSelectedContactChangedDelegate(PELMEDEX.IceLib.Directories.ContactEntry dc);

        /// <summary>
        /// Raises SelectedContactChanged with dc. With no subscribers it returns at once. Off the
        /// main form's thread it re-queues itself with BeginInvoke on PrimeForm.Form, so handlers
        /// always run on the UI thread. Exceptions thrown by handlers are logged and swallowed.
        /// </summary>
        public void FireSelectedContactChanged(PELMEDEX.IceLib.Directories.ContactEntry dc)
        {
            if (h != null)
            {
                if (PELMEDEX.ThinClient.Desktop.PrimeForm.Form.InvokeRequired)
                {
                    PELMEDEX.ThinClient.Desktop.PrimeForm.Form.BeginInvoke(
                        new FireSelectedContactChangedDelegate(FireSelectedContactChanged), new object[] { dc });
                }
                else
                {
                    try
                    {
                        h(dc);
                    }
                    catch (Exception e)
                    {
                        TraceTopics.Directory.exception(e, "Exception caught in FireSelectedContactChanged");
                    }
                }
            }
        }

        /// <summary>
        /// The setter acts only when the value differs. It updates Menu.SelectedContact and then
        /// raises the event, so setting the same contact again, as the tile and menu round-trip
        /// does, fires nothing.
        /// </summary>
        public PELMEDEX.IceLib.Directories.ContactEntry SelectedContact
        {
            get { return m_selectedContact; }
            set
            {
                //Don't want to trigger this *again* if it was just the speeddial changin this
                if (value != m_selectedContact)
                {
                    m_selectedContact = value;
                    Menu.SelectedContact = value;
                    FireSelectedContactChanged(m_selectedContact);
                }
            }
        }

        /// <summary>
        /// Exposes the tooltip created in InitializeComponent.
        /// </summary>
        public ToolTip ToolTip
        {
            get
            {
                return contactTooltip;
            }
        }

        /// <summary>
        /// Returns false when there are no tiles.
        /// </summary>
        public bool SelectFirstContact()
        {
            return SelectContactAtIndex(0);
        }

        /// <summary>
        /// With no tiles the index is -1, and SelectContactAtIndex returns false.
        /// </summary>
        public bool SelectLastContact()
        {
            return SelectContactAtIndex(m_contactControls.Count - 1);
        }

        /// <summary>
        /// At the last tile it returns true without moving. With nothing selected the index is -1,
        /// so the first tile is selected. With no tiles, -1 &gt;= -1, so it returns true.
        /// </summary>
        public bool SelectNextContact()
        {
            int index = SelectedContactControlIndex;

            return (index >= m_contactControls.Count - 1) ? true : SelectContactAtIndex(index + 1);
        }

        /// <summary>
        /// Jumps to the last column of the current row, or to the last tile if the row is short.
        /// Example with 3 per row: index 4 gives 4 % 3 = 1 and 4 + (3 - 1 - 1) = 5; if only 5 tiles
        /// exist, 5 &gt;= 5 selects index 4. With nothing selected, -1 % 3 = -1 in C#, so -1 + 3 =
        /// 2, the end of the first row.
        /// </summary>
        public bool SelectLastContactOnRow()
        {
            int index = SelectedContactControlIndex;
            int position = index;
            position %= ContactsPerRow;
            index += ContactsPerRow - 1 - position;

            return (index >= m_contactControls.Count) ? SelectLastContact() : SelectContactAtIndex(index);
        }

        /// <summary>
        /// At the first tile, or with nothing selected, it returns true without moving.
        /// </summary>
        public bool SelectPreviousContact()
        {
            int index = SelectedContactControlIndex;

            return (index <= 0) ? true : SelectContactAtIndex(index - 1);
        }

        /// <summary>
        /// Cycles through tiles whose display name starts with the key's character, for example
        /// Keys.B giving "b". The search starts after the current tile only if the current name
        /// already starts with that character, scans to the end, then wraps from 0 up to the start.
        /// Example: [Al, Bo, Ben, Cy] with Bo selected: B selects Ben; B again wraps to Bo. Returns
        /// false on no match, no tiles or a non-letter/digit key.
        /// </summary>
        public bool SelectNextContactForFirstChar(System.Windows.Forms.Keys firstCharInDisplayName)
        {
            if (m_contactControls.Count > 0 && Char.IsLetterOrDigit(firstCharInDisplayName.ToString().ToLower(), 0))
            {
                string char1 = firstCharInDisplayName.ToString().ToLower();
                int iStartIndex = 0;

                int iCurIndex = SelectedContactControlIndex;
                if (iCurIndex >= 0)
                {
                    ContactEntry curEntry = SelectedContact;
                    if (curEntry != null)
                    {
                        string curName = curEntry.DisplayName;
                        if (!string.IsNullOrEmpty(curName) && string.Compare(curName.Substring(0, 1), char1, true) == 0)
                        {
                            // Starting past the current tile lets repeated presses step to the
                            // next match instead of reselecting the same one.
                            iStartIndex = iCurIndex + 1;
                        }
                    }
                }

                ContactEntry entry = null;
                string displayName = null;

                // Pass 0 scans from iStartIndex to the end; pass 1 wraps and scans from 0 up to
                // the old start.
                for (int i = 0; i < 2; i++)
                {
                    int iEndIndex = 0;
                    switch (i)
                    {
                        case 0:
                            iEndIndex = m_contactControls.Count;
                            break;
                        case 1:
                            iEndIndex = iStartIndex;
                            iStartIndex = 0;
                            break;
                    }

                    for (int j = iStartIndex; j < iEndIndex; j++)
                    {
                        entry = m_contactControls[j].ContactEntry;

                        if (entry != null)
                        {
                            displayName = entry.DisplayName;

                            if (displayName != null && displayName.Length > 0 && string.Compare(displayName.Substring(0, 1), char1, true) == 0)
                            {
                                // When the wrap scan reaches the current tile, no other name
                                // matched, so the selection stays where it is.
                                if (j == iCurIndex) // Only one contact with this char
                                {
                                    return true;
                                }
                                return SelectContactAtIndex(j);
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Moves down one row by adding ContactsPerRow, clamped to the last tile. Example: 3 per
        /// row, 7 tiles, index 5 gives 8, clamped to 6. With nothing selected it selects the first
        /// tile.
        /// </summary>
        public bool SelectContactInNextRow()
        {
            int index = SelectedContactControlIndex;

            if (index == -1)
            {
                return SelectFirstContact();
            }

            index += ContactsPerRow;

            if (index >= m_contactControls.Count)
            {
                index = m_contactControls.Count - 1;
            }

            return SelectContactAtIndex(index);
        }

        /// <summary>
        /// Moves up one row, clamped to index 0. Example: 3 per row, index 1 gives -2, which
        /// becomes 0. With nothing selected it selects the first tile.
        /// </summary>
        public bool SelectContactInPreviousRow()
        {
            int index = SelectedContactControlIndex;

            if (index == -1)
            {
                return SelectFirstContact();
            }

            index -= ContactsPerRow;

            if (index < 0)
            {
                index = 0;
            }

            return SelectContactAtIndex(index);
        }

        /// <summary>
        /// Selecting means focusing the tile; the tile then reports selection through its
        /// ContactSelected event. Out-of-range indexes return false.
        /// </summary>
        public bool SelectContactAtIndex(int Index)
        {
            if ((0 <= Index) && (Index < m_contactControls.Count))
            {
                m_contactControls[Index].Focus();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Linear scan for the first tile whose IsSelected is true, or -1. Navigation methods use
        /// it as their current position.
        /// </summary>
        public int SelectedContactControlIndex
        {
            get
            {
                for (int i = 0; i < m_contactControls.Count; i++)
                {
                    if (m_contactControls[i].IsSelected)
                    {
                        return i;
                    }
                }

                return -1;
            }
        }

        /// <summary>
        /// The selected tile object, or null when no tile reports itself selected.
        /// </summary>
        public SpeedDialContact SelectedContactControl
        {
            get
            {
                int index = SelectedContactControlIndex;

                if (index != -1)
                {
                    return m_contactControls[index];
                }

                return null;
            }
        }

        //****************
        // Private methods
        //****************

        /// <summary>
        /// Logic to determine when/if to support drag drop.  Then hooks or unhooks from the events based on whether we need to or not.
        /// </summary>
        private void UpdateDragDropSupport()
        {
            // Dropping is allowed only while the connection is up. Handlers are hooked or unhooked
            // only when AllowDrop actually changes, so repeated calls in the same state do
            // nothing.
            bool bAllowDrop = ConnManager.Up;
            if (bAllowDrop != this.AllowDrop)
            {
                this.AllowDrop = bAllowDrop;
                if (bAllowDrop)
                {
                    HookDragDropEvents();
                }
                else
                {
                    UnhookDragDropEvents();
                }
            }
        }

        /// <summary>
        /// Subscribes the three drag handlers at most once. The flag is set in finally, so it reads
        /// hooked even if subscribing threw.
        /// </summary>
        private void HookDragDropEvents()
        {
            using (TraceTopics.Directory.scope("HookDragDropEvents"))
            {
                try
                {
                    if (!m_bDragDropEventsHooked)
                    {
                        this.DragDrop += new DragEventHandler(SpeedDialControl_DragDrop);
                        this.DragEnter += new DragEventHandler(SpeedDialControl_DragEnter);
                        this.DragOver += new DragEventHandler(SpeedDialControl_DragOver);
                    }
                }
                catch (Exception e)
                {
                    TraceTopics.Directory.exception(e, "Exception caught in HookDragDropEvents");
                }
                finally
                {
                    m_bDragDropEventsHooked = true;
                }
            }
        }

        /// <summary>
        /// Detaches the drag handlers if the flag says they are hooked; the flag is cleared in
        /// finally either way.
        /// </summary>
        private void UnhookDragDropEvents()
        {
            using (TraceTopics.Directory.scope("UnhookDragDropEvents"))
            {
                try
                {
                    if (m_bDragDropEventsHooked)
                    {
                        this.DragDrop -= new DragEventHandler(SpeedDialControl_DragDrop);
                        this.DragEnter -= new DragEventHandler(SpeedDialControl_DragEnter);
                        this.DragOver -= new DragEventHandler(SpeedDialControl_DragOver);
                    }
                }
                catch (Exception e)
                {
                    TraceTopics.Directory.exception(e, "Exception caught in UnhookDragDropEvents");
                }
                finally
                {
                    m_bDragDropEventsHooked = false;
                }
            }
        }

        /// <summary>
        /// Updates drag drop support and contact state when the connection state changes
        /// </summary>
        private void ProcessConnectionStateChange()
        {
            // Called from Setup and from every connection-state event. UpdateSpeedDialEnabledState
            // marshals itself onto the UI thread.
            UpdateDragDropSupport();
            UpdateSpeedDialEnabledState();
        }

        /// <summary>
        /// Forwards each session connection change to the same drag-drop and tile-state update that
        /// Setup runs.
        /// </summary>
        private void OnIceLibSessionConnectionStateChanged(object sender, ConnectionStateChangedEventArgs e)
        {
            ProcessConnectionStateChange();
        }

        #region Drag Drop + DragDropSupport

        /// <summary>
        /// Event handler that processes items dropped on the speed dial control.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SpeedDialControl_DragDrop(object sender, DragEventArgs e)
        {
            // Passes ProcessItemDrag as true, so dragged interactions are examined as well as
            // contacts.
            ProcessDragDrop(sender, e, true);
        }

        /// <summary>
        /// Acts on a drop once VerifyDrag accepts it. A contact with a source directory and entry
        /// becomes an asynchronous speed-dial link into this page's directory, or a message if the
        /// connection is down. An interaction dropped on empty space gets an error message.
        /// Exceptions are logged.
        /// </summary>
        private void ProcessDragDrop(object sender, DragEventArgs e, bool ProcessItemDrag)
        {
            using (TraceTopics.Directory.scope("ProcessDragDrop"))
            {
                try
                {
                    ContactEntryDragInfo cedi = null;
                    Interaction intcDragged = null;

                    if (VerifyDrag(e, out cedi, out intcDragged, ProcessItemDrag))
                    {
                        // The contact must be legit
                        if (cedi != null)
                        {
                            ContactDirectory srcDir = cedi.ContactDirectory;

                            if (srcDir != null)
                            {
                                TraceTopics.Directory.status("Processing contact add to speed dial directory '{}' ({})", srcDir.Metadata.DisplayName, srcDir.Metadata.Id);

                                ContactEntry srcEntry = cedi.ContactEntry;

                                if (srcEntry != null)
                                {
                                    TraceTopics.Directory.status("User dropped contact '{}'", srcEntry.DisplayName);

                                    // The connection is checked again at drop time, because it may
                                    // have dropped since AllowDrop was last updated.
                                    if (ConnManager.Up)
                                    {
                                        TraceTopics.Directory.status("Connection is up.  Calling BeginDirectoryUpdateLinkedContacts");

                                        // Set before the asynchronous call starts, so the flag is
                                        // already true when the new row arrives and
                                        // AutoSelectAddedContact can focus it.
                                        UserAddedContactKey = true;

                                        // Begin the asynchronous call to create the contact entry
                                        srcDir.CreateSpeedDialLinkAsync(ContactDirectory.Metadata, srcEntry,
                                            srcEntry.PrimaryNumberDesignation, new System.ComponentModel.AsyncCompletedEventHandler(CreateSpeedDialLinkAsyncCompleted), srcEntry);
                                    }
                                    else
                                    {
                                        // Shown when the connection is down at drop time; no link
                                        // is requested.
                                        LocalizedMessageBox.Show(Localization.LoadString("CONN_NOT_PRESENT_FOR_SPEEDDIAL_ADD"),
                                            Localization.LoadString("SPEED_DIAL_ADD_FAILED"));
                                    }
                                }
                            }
                        }

                        // The dragged object is an interaction
                        if (intcDragged != null)
                        {
                            // Did not drop on a SD contact - show error
                            if (GetSpeedDialContact(e) == null)
                            {
                                // Shown when an interaction is released over empty panel space
                                // rather than on a tile.
                                LocalizedMessageBox.Show(Localization.LoadString("INTERACTION_DROP_SUPPORTED_ON_CONTACT_ONLY"),
                                    Localization.LoadString("DRAG_DROP_TITLE"));
                            }

                            // Returns after handling an interaction, whether or not the drop
                            // landed on a tile.
                            return;
                        }

                        TraceTopics.Directory.warning("The item being dragged was neither a directory contact nor an interaction.  Nothing to do.");
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.Directory.exception(ex, "Exception caught processing drag drop on speed dial page.");
                }
            }
        }

        /// <summary>
        /// Completion of CreateSpeedDialLinkAsync. UserState is the ContactEntry passed when the
        /// call started. On error it clears UserAddedContactKey and shows the failure; on success
        /// it only logs. Tiles are created only by m_updateTimer_Tick from dataset rows, never
        /// here.
        /// </summary>
        private void CreateSpeedDialLinkAsyncCompleted(object sender, AsyncCompletedEventArgs e)
        {
            using (TraceTopics.Directory.scope("CreateSpeedDialLinkAsyncCompleted"))
            {
                ContactEntry dcEntry = e.UserState as ContactEntry;

                // Falls back to a fixed text when the user state is not a ContactEntry.
                string strContactBeingAdded = dcEntry != null ? string.Format("{0}-{1}", dcEntry.DisplayName, dcEntry.EntryId) : "No contact information available.";

                //If we got an Error when attempting to create speed dial Link...Display unable to add to speeddial.
                if (e.Error != null)
                {
                    try
                    {
                        // Clearing the flag also stops the reset timer, so a failed add does not
                        // leave auto-select armed.
                        UserAddedContactKey = false;
                        TraceTopics.Directory.error("Contact '{}' could not be added.  Error was: {}", strContactBeingAdded, e.Error.Message);
                        LocalizedMessageBox.Show(PrimeForm.Form, string.Format(Localization.LoadString("UNABLE_TO_ADD_CONTACT"),
                            dcEntry != null ? dcEntry.DisplayName : "?", e.Error.Message), Localization.LoadString("ADD_FAILED"));
                    }
                    catch (Exception ex)
                    {
                        TraceTopics.Directory.exception(ex, "Error encountered while dealing with contact update failure.");
                    }
                }
                else
                {
                    TraceTopics.Directory.note("Successfully Added:{}", strContactBeingAdded);
                }
            }
        }

        /// <summary>
        /// ProcessItemDrag is false here, so an interaction dragged over this control gets no Move
        /// effect, while a contact from a personal or group directory gets Link.
        /// </summary>
        private void SpeedDialControl_DragEnter(object sender, DragEventArgs e)
        {
            VerifyDrag(e);
        }

        private void SpeedDialControl_DragOver(object sender, DragEventArgs e)
        {
            VerifyDrag(e);
        }

        /// <summary>
        /// Interface member with an empty body.
        /// </summary>
        public void ItemDragEnter(object sender, DragEventArgs e)
        {
        }

        /// <summary>
        /// Unlike the control's own DragOver, this passes true, so a dragged interaction can get
        /// the Move effect.
        /// </summary>
        public void ItemDragOver(object sender, DragEventArgs e)
        {
            VerifyDrag(e, true);
        }

        /// <summary>
        /// Routes a forwarded drop through the same handling as a drop on this control.
        /// </summary>
        public void ItemDragDrop(object sender, DragEventArgs e)
        {
            SpeedDialControl_DragDrop(sender, e);
        }

        /// <summary>
        /// Same check as ItemDragOver, with interactions allowed.
        /// </summary>
        public void ItemDragHover(object sender, DragEventArgs e)
        {
            VerifyDrag(e, true);
        }

        /// <summary>
        /// Runs the check with interactions not allowed.
        /// </summary>
        private void VerifyDrag(DragEventArgs e)
        {
            VerifyDrag(e, false);
        }

        /// <summary>
        /// Discards the out values; the only effect is on e.Effect.
        /// </summary>
        private void VerifyDrag(DragEventArgs e, bool ProcessItemDrag)
        {
            ContactEntryDragInfo cedi = null;
            Interaction intcDragged = null;

            VerifyDrag(e, out cedi, out intcDragged, ProcessItemDrag);
        }

        /// <summary>
        /// Decides the drag effect. Contact data is read only if a directory exists and the user
        /// can create entries or is a directory admin. With e.Effect None: a contact from a
        /// UserPersonal or Group directory gets Link, and an interaction gets Move when
        /// ProcessItemDrag is true. With an effect already set: a contact returns true, and an
        /// interaction away from any tile is reset to None.
        /// </summary>
        private bool VerifyDrag(DragEventArgs e, out ContactEntryDragInfo cedi, out Interaction intcDragged, bool ProcessItemDrag)
        {
            if (ContactDirectory != null) //If they haven't connected yet, don't allow dragdrop
            {
                if (ContactDirectory.CanCreateEntry() || IsDirectoryAdmin())
                {
                    cedi = e.Data.GetData(ContactEntryDragDropHandler.DataObjectIdentifier) as ContactEntryDragInfo;
                }
                else
                {
                    cedi = null;
                }
            }
            else
            {
                cedi = null;
            }

            // Interactions are looked up by this data format name regardless of permissions.
            intcDragged = e.Data.GetData("PELMEDEX.ThinClient.Interaction") as Interaction;

            if (e.Effect == DragDropEffects.None)
            {
                if (cedi != null)
                {
                    ContactDirectory contDir = cedi.ContactDirectory;

                    if (contDir != null)
                    {
                        if ((contDir.Metadata.Category == DirectoryMetadataCategory.UserPersonal) ||
                            (contDir.Metadata.Category == DirectoryMetadataCategory.Group))
                        {
                            // Only personal or group directories may supply speed-dial links; a
                            // contact from any other category leaves the effect None.
                            e.Effect = DragDropEffects.Link;
                            return true;
                        }
                    }
                }

                if (intcDragged != null)
                {
                    if (ProcessItemDrag)
                    {
                        e.Effect = DragDropEffects.Move;
                        return true;
                    }
                }
            }
            else
            {
                if (cedi != null)
                {
                    // A contact is accepted here without checking the category again.
                    return true;
                }
                else if ((intcDragged != null) && (GetSpeedDialContact(e) == null))
                {
                    // An interaction held over empty space has its effect cleared and its out
                    // value set to null, so ProcessDragDrop sees no interaction.
                    e.Effect = DragDropEffects.None;
                    intcDragged = null;
                    return false;
                }
            }

            return false;
        }

        /// <summary>
        /// Reads the DIRECTORY_ADMIN user setting; a missing or unrecognized value counts as false.
        /// </summary>
        private bool IsDirectoryAdmin()
        {
            string strReply = null;
            ConnManager.UserSettings.UserSettingsGetValue(UserSettings.DIRECTORY_ADMIN, out strReply);
            return (UserSettings.IsValueTrue(strReply, false));
        }

        /// <summary>
        /// Fires after the auto-select window expires. Setting UserAddedContactKey false stops this
        /// timer, so it fires at most once per arming.
        /// </summary>
        private void m_userAddedContactResetTimer_Tick(object sender, EventArgs e)
        {
            using (TraceTopics.Directory.scope("m_userAddedContactResetTimer_Tick"))
            {
                try
                {
                    TraceTopics.Directory.note("Clearing user added contact state.");
                    UserAddedContactKey = false;
                }
                catch (Exception ex)
                {
                    TraceTopics.Directory.exception(ex, "Exception caught trying to reset UserAddedContactKey property.");
                }
            }
        }
        #endregion Drag Drop + DragDropSupport

        /// <summary>
        /// A tile reporting selection makes its contact the selected contact; a null tile is
        /// ignored.
        /// </summary>
        private void sdc_ContactSelected(SpeedDialContact ContactControl)
        {
            if (ContactControl != null)
            {
                SelectedContact = ContactControl.ContactEntry;
            }
        }

        /// <summary>
        /// Any tile's unselection clears the selected contact, whichever tile raised it.
        /// </summary>
        private void sdc_ContactUnselected(SpeedDialContact ContactControl)
        {
            SelectedContact = null;
        }

        /// <summary>
        /// Passes the selected interaction and its queue on to every speed dial contact
        /// </summary>
        /// <param name="intc"></param>
        /// <param name="scopedQueueName"></param>
        private void SetInteractionAndQueue(Interaction intc, string scopedQueueName)
        {
            // Calls from other threads are re-queued onto this control's thread; each existing
            // tile then receives the interaction and its scoped queue name. The list is enumerated
            // without the lock.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new SetInteractionAndQueueDelegate(SetInteractionAndQueue), new object[] {intc, scopedQueueName});
            }
            else
            {
                foreach (SpeedDialContact sdc in m_contactControls)
                {
                    sdc.SetInteractionAndQueue(intc, scopedQueueName);
                }
            }
        }

        /// <summary>
        /// Relays the shared queue event's interaction and the queue's scoped name to every tile.
        /// </summary>
        private void MonitoredQueues_OnSelectedInteractionChanged(object sender, MonitoredQueuesEvents.MonitoredQueueAlertingEventArgs e)
        {
            SetInteractionAndQueue(e.Interaction, e.MonitoredQueue.ScopedQueueName);
        }

        /// <summary>
        /// Signature used to marshal SetInteractionAndQueue through BeginInvoke.
        /// </summary>
        private delegate void SetInteractionAndQueueDelegate(Interaction intc, string scopedQueueName);

        /// <summary>
        /// Load handler with an empty body.
        /// </summary>
        private void SpeedDialControl_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Focusing the panel takes focus away from the tiles, and the selection is cleared. A
        /// right click then opens the directory menu at the cursor, converted to this control's
        /// client coordinates.
        /// </summary>
        private void SpeedDial_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Lose focus from any of the speed dial controls
            _panelBorder.Focus();
            SelectedContact = null;

            if ((e.Button == System.Windows.Forms.MouseButtons.Right) && (Menu != null))
            {
                Menu.Show(this, PointToClient(new Point(Cursor.Position.X, Cursor.Position.Y)));
            }
        }

        /// <summary>
        /// Event handler that kicks off the timer for handling the mouse pointer when over the control splitters
        /// for SpeedDialContact controls in a row.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _panelBorder_MouseMove(object sender, MouseEventArgs e)
        {
            // Without tiles there is nothing to resize or detect.
            if (m_contactControls.Count == 0)
            {
                return;
            }

            // Resizing contact?
            if (m_contactBeingResized != null)
            {
                // Change cursor
                _panelBorder.Cursor = Cursors.VSplit;

                // Despite its name, ptScreen holds the cursor in panel client coordinates. The new
                // width is its X minus the tile's left edge, clamped. Example: a tile at X=188
                // with the cursor at X=400 gives 212. Only the dragged tile changes until mouse up
                // applies the width to all tiles.
                System.Drawing.Point ptScreen = _panelBorder.PointToClient(new Point(Cursor.Position.X, Cursor.Position.Y));

                // What's the width now?
                int NewWidth = ptScreen.X - m_contactBeingResized.Location.X;
                if (NewWidth < MinContactWidth)
                {
                    NewWidth = MinContactWidth;
                }
                else if (NewWidth > MaxContactWidth)
                {
                    NewWidth = MaxContactWidth;
                }

                if (m_contactBeingResized.Width != NewWidth)
                {
                    m_contactBeingResized.Width = NewWidth;
                }
            }
            else
            {
                // Manage when a splitter should be shown
                ProcessClientMousePosSplitterChange(new System.Drawing.Point(e.X, e.Y));
            }
        }

        /// <summary>
        /// A method for showing/hiding the control splitter cursor
        /// </summary>
        /// <param name="ClientCoordinates"></param>
        private void ProcessClientMousePosSplitterChange(System.Drawing.Point ClientCoordinates)
        {
            // Check to see where we are on _panelBorder
            if (ShouldShowSplitter(ClientCoordinates))
            {
                // Over a splitter zone the resize cursor is shown, and m_splitTimer later restores
                // the default cursor once the pointer leaves the zone.
                _panelBorder.Cursor = Cursors.VSplit;
                StartSplitTimer();
            }
            else
            {
                _panelBorder.Cursor = Cursors.Default;
                StopSplitTimer();
            }
        }

        /// <summary>
        /// Method to see if we should show the control resize splitter
        /// </summary>
        /// <param name="ClientCoordinates">A Point in _panelBorder Client coordinates</param>
        /// <returns>bool indicating whether we SHOULD show the splitter</returns>
        private bool ShouldShowSplitter(System.Drawing.Point ClientCoordinates)
        {
            // Overload that discards which tile was found.
            SpeedDialContact sdcOn = null;

            return ShouldShowSplitter(ClientCoordinates, out sdcOn);
        }

        /// <summary>
        /// Method to see if we should show the control resize splitter
        /// </summary>
        /// <param name="ClientCoordinates">A Point in _panelBorder Client coordinates</param>
        /// <param name="sdcOn">A SpeedDialContact that was found to be underneath the specified coordinate</param>
        /// <returns>bool indicating whether we SHOULD show the splitter</returns>
        private bool ShouldShowSplitter(System.Drawing.Point ClientCoordinates, out SpeedDialContact sdcOn)
        {
            // A splitter zone is empty panel space whose point 3 px to the left (separator plus
            // start offset) is inside a tile. Example: a tile spanning X 188–372 makes X 373–375 a
            // zone, since 376 probes 373, which is outside. Between tiles, only the 1 px gap
            // qualifies, because the next tile's own pixels hit a child.
            sdcOn = null;

            // Check to see if it's over a child control 
            if (_panelBorder.GetChildAtPoint(new System.Drawing.Point(ClientCoordinates.X, ClientCoordinates.Y)) == null)
            {
                // Check to see if it's over a contact cloned... (really a right splitter)
                Control ctl = _panelBorder.GetChildAtPoint(new System.Drawing.Point(ClientCoordinates.X - CONTACT_SEPARATOR_WIDTH - START_CONTACT_X, ClientCoordinates.Y));

                // Climbs from whatever child was hit to the enclosing SpeedDialContact, ending at
                // null if there is none.
                while ((ctl != null) && (!(ctl is SpeedDialContact)))
                {
                    ctl = ctl.Parent;
                }

                sdcOn = (ctl as SpeedDialContact);
            }

            return (sdcOn != null);
        }

        /// <summary>
        /// Starts the poll only if it is not already running, so repeated mouse moves do not
        /// restart it.
        /// </summary>
        private void StartSplitTimer()
        {
            lock (m_splitTimer)
            {
                if (!m_splitTimer.Enabled)
                {
                    m_splitTimer.Start();
                }
            }
        }

        /// <summary>
        /// Marshals onto the main form's thread, then sets Enabled false and then true, which
        /// restarts the 300 ms countdown. Example: events at 0, 100 and 250 ms give a single tick
        /// at about 550 ms.
        /// </summary>
        private void StartUpdateTimer()
        {
            if (PrimeForm.Form.InvokeRequired)
            {
                PrimeForm.Form.BeginInvoke(new System.Windows.Forms.MethodInvoker(StartUpdateTimer), null);
            }
            else
            {
                lock (m_updateTimer)
                {
                    m_updateTimer.Enabled = false;
                    m_updateTimer.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Stops the poll if it is running.
        /// </summary>
        private void StopSplitTimer()
        {
            lock (m_splitTimer)
            {
                if (m_splitTimer.Enabled)
                {
                    m_splitTimer.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Stops the update timer if it is running.
        /// </summary>
        private void StopUpdateTimer()
        {
            lock (m_updateTimer)
            {
                if (m_updateTimer.Enabled)
                {
                    m_updateTimer.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Event handler that's fired whenever m_splitTimer is triggered.  Its purpose to detect when the mouse is 
        /// no longer over a control splitter and disables itself while setting the cursor back to 'Default'
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_splitTimer_Tick(object sender, EventArgs e)
        {
            // Each tick keeps the splitter cursor while the pointer is inside the panel's display
            // area and still over a splitter zone; otherwise it restores the default cursor and
            // stops polling. Exceptions are logged.
            try
            {
                // Get the cursor position and convert to _panelBorder Client Coordinates
                System.Drawing.Point ptClient = _panelBorder.PointToClient(new Point(Cursor.Position.X, Cursor.Position.Y));

                // See if we should process splitter detection (ie. the cursor is over _panelBorder
                if (_panelBorder.DisplayRectangle.Contains(ptClient) && ShouldShowSplitter(ptClient))
                {
                    // Do nothing... it calls the event everytime... this is just a skip
                }
                else
                {
                    // Restore cursor and stop timer
                    _panelBorder.Cursor = Cursors.Default;
                    StopSplitTimer();
                }
            }
            catch (Exception ex)
            {
                TraceTopics.Directory.exception(ex, "Exception caught in m_splitTimer_Tick.");
            }
        }

        /// <summary>
        /// Entry point for a mouse-down given in screen coordinates; it converts to panel client
        /// coordinates and takes the same path as a click on the panel.
        /// </summary>
        public void ProcessScreenPtMouseDown(System.Drawing.Point ScreenPt)
        {
            using (TraceTopics.Directory.scope("ProcessScreenPtMouseDown"))
            {
                TraceTopics.Directory.verbose("Converting point ({}, {}) to panel border client coordinates.",ScreenPt.X, ScreenPt.Y);
                ProcessClientPtMouseDown(_panelBorder.PointToClient(ScreenPt));
            }
        }

        /// <summary>
        /// Starts a width drag when the press lands on a splitter zone. The out parameter writes
        /// m_contactBeingResized directly, so a press elsewhere sets it to null. Capture keeps
        /// mouse moves arriving during the drag, and the poll is stopped so it cannot reset the
        /// cursor mid-drag.
        /// </summary>
        private void ProcessClientPtMouseDown(System.Drawing.Point ClientPt)
        {
            using (TraceTopics.Directory.scope("ProcessClientPtMouseDown"))
            {
                try
                {
                    if (m_contactControls.Count == 0)
                    {
                        TraceTopics.Directory.verbose("No contacts in speed dial.  Nothing to do.");
                        return;
                    }

                    if (ShouldShowSplitter(ClientPt, out m_contactBeingResized))
                    {
                        _panelBorder.Capture = true;
                        StopSplitTimer();
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.Directory.exception(ex, "Exception caught processing mouse down");
                }
            }
        }

        /// <summary>
        /// Event handler that manages the beginning stages of the splitter resize functionality.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _panelBorder_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Forwards the panel's own press, already in client coordinates.
            using (TraceTopics.Directory.scope("_panelBorder_MouseDown"))
            {
                ProcessClientPtMouseDown(new System.Drawing.Point(e.X, e.Y));
            }
        }

        /// <summary>
        /// Event handler that ends the usage of the control splitter.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _panelBorder_MouseUp(object sender, MouseEventArgs e)
        {
            // Ends any drag: releases capture and resets the cursor. A dragged tile's width is
            // committed through SetContactWidth with saving on, so all tiles take it, positions
            // reflow and the configuration is rewritten. Example: a tile dragged to 212 gives
            // every tile width 212, a step of 213 and a stored "212".
            using (TraceTopics.Directory.scope("_panelBorder_MouseUp"))
            {
                try
                {
                    TraceTopics.Directory.verbose("Releasing the mouse capture.");
                    _panelBorder.Capture = false;

                    TraceTopics.Directory.verbose("Resetting cursor to default.");
                    _panelBorder.Cursor = Cursors.Default;

                    // Resizing contact?
                    if (m_contactBeingResized != null)
                    {
                        TraceTopics.Directory.verbose("There was a contact being resized.  Setting new width to be {}.", m_contactBeingResized.Width);
                        SetContactWidth(m_contactBeingResized.Width, true);

                        TraceTopics.Directory.verbose("Resetting contact being resized to null.");
                        m_contactBeingResized = null;
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.Directory.exception(ex, "Exception caught in speed dial control mouse up processing.");
                }
            }
        }

        /// <summary>
        /// Event handler that synchronizes the speed dial with the watched directory
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_updateTimer_Tick(object sender, EventArgs e)
        {
            // Stopped first so one burst of events gives one pass. Tiles are matched to view rows
            // by position: tile i is refreshed from row i, missing tiles are appended, and extra
            // tiles are removed from the end and disposed. Example: 5 rows and 3 tiles refresh 3
            // and add 2. The lock is re-entrant, so AddSpeedDialContact can lock it again here.
            try
            {
                // Make sure the timer only fires once at a time
                StopUpdateTimer();

                // Based on the watched directory add, remove or update as necessary
                lock (m_contactControls)
                {
                    // Update/add
                    for (int i = 0; i < m_dataSet.Directory.DefaultView.Count; i++)
                    {
                        PELMEDEX.Client.Common.UI.DirectoryDataSet.DirectoryRow dr = m_dataSet.Directory.DefaultView[i].Row as PELMEDEX.Client.Common.UI.DirectoryDataSet.DirectoryRow;
                        if (dr != null)
                        {
                            if (m_contactControls.Count <= i)
                            {
                                AddSpeedDialContact(dr);
                            }
                            else
                            {
                                m_contactControls[i].UpdateForDirectoryRow(dr);
                            }
                        }
                    }

                    // Remove
                    if (m_contactControls.Count > m_dataSet.Directory.DefaultView.Count)
                    {
                        for (int i = m_contactControls.Count - 1; i >= m_dataSet.Directory.DefaultView.Count; i--)
                        {
                            SpeedDialContact sdc = m_contactControls[i];
                            _panelBorder.Controls.Remove(sdc);
                            m_contactControls.RemoveAt(i);

                            sdc.Dispose();
                        }
                    }
                }

                // Runs after the list lock is released, once the new tile exists, so the pending
                // contact can be focused.
                AutoSelectAddedContact();
            }
            catch (Exception ex)
            {
                TraceTopics.Directory.exception(ex, "Exception caught in m_updateTimer_Tick");
            }
        }

        /// <summary>
        /// Event handler that causes the synchronizing timer to get started up
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnDirectoryRowChanged(object sender, PELMEDEX.Client.Common.UI.DirectoryDataSet.DirectoryRowChangeEvent e)
        {
            // Don't care about deletes here
            if (e.Action == System.Data.DataRowAction.Delete)
            {
                // Deletions are handled by OnDirectoryRowDeleted, which queues a full resync.
                return;
            }

            // Synchronize with UI thread
            if (PrimeForm.Form.InvokeRequired)
            {
                // Re-queues the same sender and arguments onto the main form's thread, so the tile
                // lookup and any update run on the UI thread.
                PrimeForm.Form.BeginInvoke(new System.EventHandler<PELMEDEX.Client.Common.UI.DirectoryDataSet.DirectoryRowChangeEvent>(OnDirectoryRowChanged), new object[] { sender, e });
                return;
            }

            // Attempt a direct update first
            try
            {
                using (new LayoutSuspender(this))
                {
                    // Rows whose contact object is not a ContactEntry are ignored.
                    ContactEntry ce = e.Row.ContactEntryObject as ContactEntry;
                    if (ce != null)
                    {
                        // Fire SelectedContactChanged
                        if ((SelectedContact != null) && (ce == SelectedContact))
                        {
                            // Re-raises SelectedContactChanged when the changed row is the
                            // selected contact, so listeners see its new data even though the
                            // selection itself did not change.
                            FireSelectedContactChanged(ce);
                        }
                        // Attempt direct update
                        bool bUpdateTimer = false;
                        lock (m_contactControls)
                        {
                            foreach (SpeedDialContact sdc in m_contactControls)
                            {
                                if (sdc.ContactEntry == ce)
                                {
                                    // If the tile's shown name differs from the entry's
                                    // displayable identifier, a full resync is queued; otherwise
                                    // only that tile is refreshed from the row.
                                    if (!(string.Compare(sdc.DisplayName, ce.GetDisplayableIdentifier()) == 0))
                                    {
                                        // Brute force update
                                        StartUpdateTimer();
                                    }
                                    else {
                                        // Do a lightweight update
                                        sdc.UpdateForDirectoryRow(e.Row);
                                    }
                                    // Despite its name, bUpdateTimer records that a tile for this
                                    // entry was found, whichever branch ran.
                                    bUpdateTimer = true;
                                    break;
                                }
                            }
                        }

                        if (bUpdateTimer == false)
                        {
                            // New added contact... fallback to brute force update
                            m_autoSelectContactEntryId = ce.EntryId;
                            // No tile shows this entry yet. Its id is kept for
                            // AutoSelectAddedContact, and a full resync will create the tile.
                            StartUpdateTimer();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                TraceTopics.Directory.exception(ex, "Exception caught updating contacts");
            }
        }

        /// <summary>
        /// Event handler that re-syncs the speed dial when a directory is cleared
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnDirectoryCleared(object sender, DataTableClearEventArgs e)
        {
            // A cleared table leaves the view empty, so the resync removes every tile.
            TraceTopics.Directory.note("DirectoryDataSet.Directory Cleared");
            StartUpdateTimer();
        }

        /// <summary>
        /// Event handler that also re-syncs the speed dial when a directory row is deleted from the directory
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnDirectoryRowDeleted(object sender, PELMEDEX.Client.Common.UI.DirectoryDataSet.DirectoryRowChangeEvent e)
        {
            // The resync drops the trailing tiles the view no longer covers and refreshes the rest
            // by position.
            TraceTopics.Directory.note("DirectoryDataSet.DirectoryRow Deleted");
            StartUpdateTimer();
        }
    }
}
