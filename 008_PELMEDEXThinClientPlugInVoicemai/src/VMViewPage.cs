/*
 * A docked page that lists the WAV attachments of the user's voicemail messages in a table and
 * lets the user download, play, delete, remove local copies of, and save those attachments. Once
 * InitializeControl subscribes it to ConnManager, each connection callback calls RefreshList,
 * which attaches the voicemail event handlers when the session is up, starts a timeout timer and
 * asks for an asynchronous cache refresh. Voicemail and download events can arrive off the UI
 * thread, so they are passed through BeginInvoke before rows are added, updated or removed. Each
 * row carries its VoicemailAttachmentContainer in Row.Tag, and every row lookup matches on it. A
 * Save As for a file that is not yet local is kept in a pending map and finished when the download
 * completes; _AllowSaveAs is written on a thread-pool thread and read on the UI thread under a
 * lock.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

using PELMEDEX.IceLib;
using PELMEDEX.IceLib.Connection;
using PELMEDEX.IceLib.People;
using PELMEDEX.Windows.Forms;

using PELMEDEX.ThinClient.Desktop;

using XPTable.Models;

namespace PELMEDEX.ThinClient.PlugIn.Voicemail
{
	using PELMEDEX.IceLib.UnifiedMessaging;

	/// <summary>
	/// Implements IConnManagerCallback so that, after ConnManager.Subscribe in InitializeControl,
	/// connection changes reach NewConn, ConnKilled, ConnDown and ConnUp.
	/// </summary>
	public class VMViewPage : DockPage, IConnManagerCallback
	{
	    /// <summary>
	    /// Name of the server parameter read by UpdateServerParameter; its value has to parse with
	    /// bool.TryParse (for example "true" or "False") or the default is kept.
	    /// </summary>
	    private const string AllowSaveAsServerParameter = "Allow Voicemail Save As";

		/// <summary>
		/// PageCategory and PageID are copied into every PageDescription that Description returns.
		/// </summary>
		internal static string PageCategory = "VOICEMAIL";
		internal static string PageID = "Voicemail View";
		/// <summary>
		/// Compared without the leading dot and ignoring case, so "greeting.WAV" counts as a WAV
		/// attachment.
		/// </summary>
		internal static string WavExtension = "wav";

	    /// <summary>
	    /// Maps a container to the destination path chosen in Save As when the attachment was not
	    /// yet local; OnDownloadManagerDownloadCompleted reads it to copy the file, so lookups
	    /// depend on the container's equality and hash code.
	    /// </summary>
	    private Hashtable _downloadVoicemailToSave = new Hashtable();
	    /// <summary>
	    /// Guards _AllowSaveAs, which the thread-pool worker in UpdateServerParameter writes and
	    /// _contextMenu_Popup reads on the UI thread.
	    /// </summary>
	    private readonly object _AllowSaveAsLock = new object();

	    /// <summary>
	    /// Thirty seconds; RefreshList arms the timeout timer with this interval and OnNewVoicemail
	    /// restarts it, so the limit counts from the last sign of progress.
	    /// </summary>
	    private const int CONNECTION_TIMEOUT_MSEC = 30000;
        private const bool _AllowSaveAsDefault = true;

        /// <summary>
        /// Decides whether the Save As menu item is shown; it starts at the default and is replaced
        /// only by a parsable server value.
        /// </summary>
        private bool _AllowSaveAs;
	    /// <summary>
	    /// The six column indexes must match the order in which InitializeTable adds the columns:
	    /// icon 0, received 1, from 2, subject 3, progress 4, download 5.
	    /// </summary>
	    private int ICON_COLUMN_INDEX = 0;
	    private int RECEIVED_COLUMN_INDEX = 1;
	    private int FROM_COLUMN_INDEX = 2;
	    private int SUBJECT_COLUMN_INDEX = 3;
	    private int PROGRESS_COLUMN_INDEX = 4;
	    private int DOWNLOAD_COLUMN_INDEX = 5;

        /// <summary>
        /// Fires when a refresh has not finished within CONNECTION_TIMEOUT_MSEC;
        /// OnVoicemailUpdateCompleted stops it.
        /// </summary>
        private readonly System.Timers.Timer _timeoutTimer;
	    /// <summary>
	    /// Set while the timeout message box is open so a second Elapsed cannot stack another box
	    /// on top of it.
	    /// </summary>
	    private bool _timeoutErrorShown;

		/// <summary>
		/// Tracks whether the UnifiedMessagingManager handlers are attached, so that repeated
		/// RefreshList calls attach them once and each event reaches the page once.
		/// </summary>
		bool _bHandlersRegistered;

		private System.ComponentModel.IContainer components;

	    private ImageList _imagelist;

	    private ContextMenu _contextMenu;

	    private MenuItem menuItemDelete;

	    private VMPlayer vmPlayerControls;

        private Table vmTable;

        private ColumnModel vmColumnModel;

        private TableModel vmTableModel;

        private ImageColumn iconColumn;

        private DateTimeColumn receivedColumn;

        private TextColumn fromColumn;

        private TextColumn subjectColumn;

        private ProgressBarColumn downloadProgressColumn;

        private ButtonColumn downloadColumn;

	    private MenuItem menuItemRemoveLocal;

	    private MenuItem menuItemSep1;

	    private MenuItem menuItemSaveAs;

	    private MenuItem menuItemRefresh;

		#region Private Read/Unread Mail Images

		/// <summary>
		/// Both icons are filled by LoadImages and stay null if the embedded resource is missing,
		/// which leaves the icon cell without an image.
		/// </summary>
		private Image _readMail = null;
		private Image _unreadMail = null;

		#endregion

        #region Page Description

        /// <summary>
        /// Description of the page. Required for layout and used by the Page Manager.
        /// </summary>
        public static PageDescription Description
        {
            get
            {
                // A new PageDescription is built on every get, so callers do not share one
                // instance.
                var pageDescription = new PageDescription();

                // Make sure pageDescription is not null (just a consideration)
                if (pageDescription != null)
                {
                    pageDescription.Category = PageCategory;
                    pageDescription.PageID = PageID;
                }
                else
                {
                    TraceTopics.VoicemailPlugin.error("Error creating page description for VMViewPage.");
                }

                return pageDescription;
            }
        }

        #endregion

        #region Constructor, Implementation, & Destructor

		/// <summary>
		/// Constructor
		/// </summary>
		public VMViewPage()
		{
			// The scope wraps the whole constructor so its trace covers designer setup and event
			// wiring.
			using ( TraceTopics.VoicemailPlugin.scope("VMViewPage ctor") )
			{
                // Start from the default; the server value is only known after NewConn runs
                // UpdateServerParameter.
                _AllowSaveAs = _AllowSaveAsDefault;

				// Must run before the lines below, which reference vmTable and vmPlayerControls
				// that it creates.
				InitializeComponent();

                // Set the NoItemsText on the table
                vmTable.NoItemsText = Localization.LoadString("NO_VOICEMAIL_ITEMS");

                // Attach event handlers
                vmTable.SelectionChanged += new XPTable.Events.SelectionEventHandler(OnTableSelectionChanged);
                // Cell button clicks start or cancel downloads; see OnTableCellButtonClicked.
                vmTable.CellButtonClicked += new XPTable.Events.CellButtonEventHandler(OnTableCellButtonClicked);  

                // Signup for other DownloadManager events
                DownloadManager.Instance.DownloadCompleted += new DownloadEventHandler(OnDownloadManagerDownloadCompleted);
                // DownloadManager.Instance is one shared object; its events are handled through
                // Process* methods that move the work onto the UI thread before touching rows.
                DownloadManager.Instance.DownloadStarted += new DownloadEventHandler(OnDownloadManagerDownloadStarted);
                DownloadManager.Instance.LocalFileChanged += new VoicemailAttachmentContainerEventHandler(OnDownloadManagerLocalFileChanged);

                // Delete stays off until OnTableSelectionChanged sees a selected row.
                vmPlayerControls.DeleteEnabled = false;
                vmPlayerControls.RefreshList += new EventHandler(OnRefreshList);
                vmPlayerControls.DeleteItem += new EventHandler(OnDeleteItem);

                // The timer is created idle; RefreshList sets its interval and starts it.
                _timeoutTimer = new System.Timers.Timer();
                _timeoutTimer.Elapsed += OnTimeoutTimerElapsed;

                // This will allow the interface to be updated from the timer (within this thread)
                _timeoutTimer.SynchronizingObject = this;
			}
		}
		
	    /// <summary>
	    /// Images are loaded before the table is built and the table is built before subscribing,
	    /// so any connection callback that fills rows finds the columns and icons in place.
	    /// </summary>
	    public override void InitializeControl()
	    {
            LoadImages();
            InitializeTable();

            ConnManager.Subscribe(this);
	    }

	    /// <summary>
	    /// Updates the AllowSaveAs variable to the value retrieved from the server parameters.  Any errors that
	    /// occur while processing the server parameters will set the value of AllowSaveAs to the default value.
	    /// </summary>
	    private void UpdateServerParameter()
	    {
            // The lookup runs on a thread-pool thread, so NewConn returns without waiting for it
            // and RefreshList can proceed at once.
            ThreadPool.QueueUserWorkItem(delegate
            {
                try
                {
                    TraceTopics.VoicemailPlugin.status("Resetting server parameter ({}) value to default", AllowSaveAsServerParameter);
                    // Reset first so that a missing, empty or unparsable value leaves the default
                    // in effect rather than the value from an earlier connection.
                    lock (_AllowSaveAsLock)
                    {
                        _AllowSaveAs = _AllowSaveAsDefault;
                    }

                    string valString;
                    // A false return or an empty string both end the work here with the default
                    // still set.
                    if (!ConnManager.ServerParameters.GetServerParameter(AllowSaveAsServerParameter, out valString) ||
                        string.IsNullOrEmpty(valString))
                    {
                        TraceTopics.VoicemailPlugin.status("Server parameter {} does not exist on the server", AllowSaveAsServerParameter);
                        return;
                    }

                    TraceTopics.VoicemailPlugin.status("Retrieved server parameter {} with value {}", AllowSaveAsServerParameter, valString);
                    bool val;
                    // For example "False" hides Save As on the next popup, while "no" fails to
                    // parse and the default true stays.
                    if (bool.TryParse(valString, out val))
                    {
                        lock (_AllowSaveAsLock)
                        {
                            _AllowSaveAs = val;
                            TraceTopics.VoicemailPlugin.status("AllowSaveAs set to {}", _AllowSaveAs);
                        }
                    }
                    else
                    {
                        TraceTopics.VoicemailPlugin.status("Server parameter {} retrieved but could not be converted to a bool value", AllowSaveAsServerParameter);
                    }
                }
                catch (Exception e)
                {
                    // Any exception is logged and swallowed; _AllowSaveAs then keeps whatever was
                    // last written, which is the default if the failure came after the reset.
                    TraceTopics.VoicemailPlugin.exception(e, "Error updating AllowSaveAs server parameter");
                }
            });
	    }

        /// <summary>
        /// Pressing Delete in the table goes through the same path as the Delete menu item and the
        /// player's delete request.
        /// </summary>
        private void vmTable_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == System.Windows.Forms.Keys.Delete)
            {
                DeleteSelectedItems();
            }
        }

		/// <summary>
		/// Builds the five-item context menu (remove local, delete, save as, separator, refresh),
		/// the image list, the player control and the table, applying resources for text and
		/// layout; columns are added separately in InitializeTable.
		/// </summary>
		private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
		    var resources = new System.ComponentModel.ComponentResourceManager(typeof (VMViewPage));
		    this._contextMenu = new ContextMenu();
		    this.menuItemRemoveLocal = new MenuItem();
		    this.menuItemDelete = new MenuItem();
		    this.menuItemSaveAs = new MenuItem();
		    this.menuItemSep1 = new MenuItem();
		    this.menuItemRefresh = new MenuItem();
		    this._imagelist = new ImageList(this.components);
		    this.vmPlayerControls = new PELMEDEX.ThinClient.PlugIn.Voicemail.VMPlayer();
		    this.vmTable = new Table();
		    ((System.ComponentModel.ISupportInitialize)(this.vmTable)).BeginInit();
		    this.SuspendLayout();
		    // 
		    // _contextMenu
		    // 
		    this._contextMenu.MenuItems.AddRange(new MenuItem[] {
            this.menuItemRemoveLocal,
            this.menuItemDelete,
            this.menuItemSaveAs,
            this.menuItemSep1,
            this.menuItemRefresh});
		    this._contextMenu.Popup += new System.EventHandler(this._contextMenu_Popup);
		    // 
		    // menuItemRemoveLocal
		    // 
		    this.menuItemRemoveLocal.DefaultItem = true;
		    resources.ApplyResources(this.menuItemRemoveLocal, "menuItemRemoveLocal");
		    this.menuItemRemoveLocal.Index = 0;
		    this.menuItemRemoveLocal.Click += new System.EventHandler(this.menuItemRemoveLocal_Click);
		    // 
		    // menuItemDelete
		    // 
		    this.menuItemDelete.Index = 1;
		    resources.ApplyResources(this.menuItemDelete, "menuItemDelete");
		    this.menuItemDelete.Click += new System.EventHandler(this.menuItemDelete_Click);
		    // 
		    // menuItemSaveAs
		    // 
		    this.menuItemSaveAs.Index = 2;
		    resources.ApplyResources(this.menuItemSaveAs, "menuItemSaveAs");
		    this.menuItemSaveAs.Click += new System.EventHandler(this.menuItemSaveAs_Click);
		    // 
		    // menuItemSep1
		    // 
		    this.menuItemSep1.Index = 3;
		    resources.ApplyResources(this.menuItemSep1, "menuItemSep1");
		    // 
		    // menuItemRefresh
		    // 
		    this.menuItemRefresh.Index = 4;
		    resources.ApplyResources(this.menuItemRefresh, "menuItemRefresh");
		    this.menuItemRefresh.Click += new System.EventHandler(this.menuItemRefresh_Click);
		    // 
		    // _imagelist
		    // 
		    this._imagelist.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_imagelist.ImageStream")));
		    this._imagelist.TransparentColor = System.Drawing.Color.Transparent;
		    this._imagelist.Images.SetKeyName(0, "");
		    this._imagelist.Images.SetKeyName(1, "");
		    // 
		    // vmPlayerControls
		    // 
		    resources.ApplyResources(this.vmPlayerControls, "vmPlayerControls");
		    this.vmPlayerControls.Name = "vmPlayerControls";
		    this.vmPlayerControls.VoicemailAttachmentContainer = null;
		    // 
		    // vmTable
		    // 
		    this.vmTable.AlternatingRowColor = System.Drawing.Color.Gainsboro;
		    this.vmTable.ContextMenu = this._contextMenu;
		    resources.ApplyResources(this.vmTable, "vmTable");
		    this.vmTable.FullRowSelect = true;
		    this.vmTable.GridLines = XPTable.Models.GridLines.Both;
		    this.vmTable.Name = "vmTable";
		    this.vmTable.KeyDown += new System.Windows.Forms.KeyEventHandler(this.vmTable_KeyDown);
		    // 
		    // VMViewPage
		    // 
		    this.Controls.Add(this.vmTable);
		    this.Controls.Add(this.vmPlayerControls);
		    this.Name = "VMViewPage";
		    resources.ApplyResources(this, "$this");
		    ((System.ComponentModel.ISupportInitialize)(this.vmTable)).EndInit();
		    this.ResumeLayout(false);
        }

		/// <summary>
		/// Builds the column model in the order the *_COLUMN_INDEX fields assume and attaches an
		/// empty table model with 22-pixel rows; rows are added later by AddOrUpdateTableRows.
		/// </summary>
		private void InitializeTable()
        {
            var resources = new System.Resources.ResourceManager(typeof(VMViewPage));

            this.vmColumnModel = new ColumnModel();
            this.vmTableModel = new TableModel();
            this.vmTableModel.RowHeight = 22;

            this.iconColumn = new ImageColumn();
            this.receivedColumn = new DateTimeColumn();
            this.fromColumn = new TextColumn();
            this.subjectColumn = new TextColumn();
            this.downloadProgressColumn = new ProgressBarColumn();
            this.downloadColumn = new ButtonColumn();

            vmColumnModel.Columns.AddRange(new Column[]
                {
                    iconColumn,
                    receivedColumn,
                    fromColumn,
                    subjectColumn,
                    downloadProgressColumn,
                    downloadColumn
                });

            // iconColumn
            this.iconColumn.DrawText = false;
            // Narrow column that shows only the read or unread image, since DrawText is off.
            this.iconColumn.Width = 24;
            this.iconColumn.Alignment = ColumnAlignment.Center;
            this.iconColumn.Sortable = true;
            this.iconColumn.Text = Localization.LoadString("COLUMN_HEADER_ICON");

            // receivedColumn
            this.receivedColumn.DateTimeFormat = DateTimePickerFormat.Custom;
            this.receivedColumn.Editable = false;
            this.receivedColumn.ShowDropDownButton = false;
            this.receivedColumn.Text = Localization.LoadString("COLUMN_HEADER_RECEIVED");
            // Received, From and Subject are not editable, so the table is display-only apart from
            // the button column.
            this.receivedColumn.Width = 150;

            // fromColumn
            this.fromColumn.Editable = false;
            this.fromColumn.Text = Localization.LoadString("COLUMN_HEADER_FROM");
            this.fromColumn.Width = 150;

            // subjectColumn
            this.subjectColumn.Editable = false;
            this.subjectColumn.Selectable = true;
            this.subjectColumn.Text = Localization.LoadString("COLUMN_HEADER_SUBJECT");
            this.subjectColumn.Width = 400;

            // downloadProgressColumn
            this.downloadProgressColumn.Sortable = false;
            // The progress and button columns are not sortable; AddOrUpdateTableRows only resorts
            // on a column whose Sortable flag is set.
            this.downloadProgressColumn.Width = 80;
            this.downloadProgressColumn.Text = Localization.LoadString("COLUMN_HEADER_DOWNLOADPROGRESS");

            // downloadColumn
            this.downloadColumn.Width = 90;
            this.downloadColumn.Sortable = false;
            this.downloadColumn.Text = Localization.LoadString("COLUMN_HEADER_DOWNLOADBUTTON");

            // let's build our table already...
            vmTable.BeginUpdate();
            // Both models are assigned inside one BeginUpdate/EndUpdate pair so the table redraws
            // once.
            vmTable.ColumnModel = this.vmColumnModel;
            vmTable.TableModel = this.vmTableModel;
            vmTable.EndUpdate();
        }

		/// <summary>
		/// On disposal it detaches the voicemail handlers, the timer handler and the ConnManager
		/// subscription, then saves and shuts down the shared DownloadManager.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( disposing )
			{
                using ( TraceTopics.VoicemailPlugin.scope("VMViewPage.Dispose") )
                {
                    // Passing false detaches from UnifiedMessagingManager only if the handlers
                    // were attached.
                    HandleEventListenerRegistration(false);

                    _timeoutTimer.Elapsed -= OnTimeoutTimerElapsed;
                    ConnManager.Unsubscribe(this);

				    if ( components != null )
				    {
				        components.Dispose();
				    }

                    // State is saved before Shutdown so the download manager can still report what
                    // it holds.
                    DownloadManager.Instance.SaveState();
                    DownloadManager.Instance.Shutdown();
                }
			}

			// The base class is disposed whether or not disposing is true.
			base.Dispose( disposing );
		}

        #endregion

        #region IConnManagerCallback Members

        /// <summary>
        /// A new connection re-reads the Save As server parameter in the background and reloads the
        /// list.
        /// </summary>
        public void NewConn()
        {
            UpdateServerParameter();
            RefreshList();
        }

        /// <summary>
        /// Each of these callbacks calls RefreshList, which refreshes when the session is up and
        /// otherwise detaches the voicemail handlers.
        /// </summary>
        public void ConnKilled()
        {
            RefreshList();
        }

        public void ConnDown()
		{
            RefreshList();
		}

		public void ConnUp()
		{
            RefreshList();
		}

		#endregion

		#region Private Members

        /// <summary>
        /// Register/Unregister event handlers
        /// </summary>
        private void HandleEventListenerRegistration(bool bRegister)
        {
            // Attaching happens only when not already attached; subscribing twice would make every
            // voicemail event run twice.
            if (bRegister == true)
            {
                if (!_bHandlersRegistered)
                {
                    SessionManager.Instance.UnifiedMessagingManager.NewVoicemail += OnNewVoicemail;
                    SessionManager.Instance.UnifiedMessagingManager.VoicemailUpdated += OnVoicemailChanged;
                    SessionManager.Instance.UnifiedMessagingManager.VoicemailDeleted += OnVoicemailDeleted;
                    SessionManager.Instance.UnifiedMessagingManager.VoicemailUpdateCompleted += OnVoicemailUpdateCompleted;
                }
            }
            else
            {
                if (_bHandlersRegistered)
                {
                    // When the manager is already gone there is nothing to detach, yet the flag
                    // below is still cleared.
                    if (SessionManager.Instance.UnifiedMessagingManager != null)
                    {
                        SessionManager.Instance.UnifiedMessagingManager.NewVoicemail -= OnNewVoicemail;
                        SessionManager.Instance.UnifiedMessagingManager.VoicemailUpdated -= OnVoicemailChanged;
                        SessionManager.Instance.UnifiedMessagingManager.VoicemailDeleted -= OnVoicemailDeleted;
                        SessionManager.Instance.UnifiedMessagingManager.VoicemailUpdateCompleted -= OnVoicemailUpdateCompleted;
                    }
                }
            }

            // The flag follows the requested state in both branches.
            _bHandlersRegistered = bRegister;
        }

        /// <summary>
        /// Runs on the UI thread because SynchronizingObject is this page; stopping first means one
        /// report per start.
        /// </summary>
        private void OnTimeoutTimerElapsed(object sender, EventArgs e)
        {
            _timeoutTimer.Stop();
            TraceTopics.VoicemailPlugin.error("VMViewPage.OnTimeoutTimerElapsed: Connection timed out after {} milliseconds.", CONNECTION_TIMEOUT_MSEC);

            // A modal box is open from an earlier Elapsed, so this one only logs.
            if (_timeoutErrorShown)
                return;

            _timeoutErrorShown = true;

            LocalizedMessageBox.Show(Localization.LoadString("VOICEMAIL_CONNECTION_TIMEOUT"),
                Localization.LoadString("VOICEMAIL_CONNECTION_TIMEOUT_TITLE"),
                MessageBoxButtons.OK,
                MessageBoxIcon.Error);

            // Cleared after the user closes the box so a later timeout can show it again.
            _timeoutErrorShown = false;
        }

        /// <summary>
        /// Reloads the voicemail cache only while the session is up; handlers are attached before
        /// the request so the events raised by the refresh are not missed.
        /// </summary>
        private void RefreshList()
        {
			if (SessionManager.Instance.Session.ConnectionState == PELMEDEX.IceLib.Connection.ConnectionState.Up)
			{
                TraceTopics.VoicemailPlugin.note("VMViewPage.RefreshList beginning to refresh.");

				HandleEventListenerRegistration(true);

                // Armed for 30000 ms: OnVoicemailUpdateCompleted stops it, and each OnNewVoicemail
                // restarts it from zero.
                _timeoutTimer.Interval = CONNECTION_TIMEOUT_MSEC;
                _timeoutTimer.Start();

                // Rows are not built from the result here; they come from the NewVoicemail,
                // VoicemailUpdated and VoicemailDeleted events while the cache refreshes.
                SessionManager.Instance.UnifiedMessagingManager.RefreshVoicemailCacheAsync(-1, RefreshVoicemailCacheCompleted, null);
			}
			else
			{
				// With the session down the handlers are detached so no events update the table
				// until the next successful refresh.
				HandleEventListenerRegistration(false);
			}
        }

        /// <summary>
        /// Completion of the cache refresh; an error is logged and shown, but the timeout timer is
        /// left for OnVoicemailUpdateCompleted or its own expiry to handle.
        /// </summary>
        private void RefreshVoicemailCacheCompleted(object sender, AsyncCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                TraceTopics.VoicemailPlugin.exception(e.Error);
                LocalizedMessageBox.Show(Localization.LoadString("REFRESH_LIST_ERROR_MESSAGE"),
                    Localization.LoadString("ERROR_REFRESHING_DIALOG_TITLE"),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }

            TraceTopics.VoicemailPlugin.note("VMViewPage.RefreshVoicemailCacheCompleted.");
        }

        /// <summary>
        /// Adds one row per WAV attachment of the message, or updates the existing row whose Tag
        /// equals the attachment's container; callers marshal to the UI thread before calling it.
        /// </summary>
        private void AddOrUpdateTableRows(VoicemailMessage voicemail)
        {
            using (TraceTopics.VoicemailPlugin.scope("VMViewPage.AddOrUpdateTableRows"))
            {
                // Captured before any row is added so the first row is auto-selected only when the
                // table started empty.
                bool tableEmpty = vmTable.RowCount == 0;
                bool rowAdded = false;

                for (int i = 0; i < voicemail.Attachments.Count; i++)
                {
                    bool isWav = false;
                    string filename = voicemail.Attachments[i].Name;
                    // The extension is the text after the last dot: "msg.wav" gives "wav",
                    // "a.wav.txt" gives "txt", and a name with no dot is not treated as WAV.
                    int extensionIndex = filename.LastIndexOf(".");
                    if (extensionIndex != -1)
                    {
                        string ext = filename.Substring(extensionIndex + 1, filename.Length - extensionIndex - 1);
                        isWav = String.Compare(ext, WavExtension, true, System.Globalization.CultureInfo.InvariantCulture) == 0;
                    }

                    if (isWav)
                    {
                        if (vmTable != null)
                        {
                            // Each attachment gets its own BeginUpdate, and the finally block
                            // below ends it even if building the row throws.
                            vmTable.BeginUpdate();
                        }

                        try
                        {
                            VoicemailAttachmentContainer container = new VoicemailAttachmentContainer(voicemail, voicemail.Attachments[i]);
                            // A new container is built from the message and attachment, and the
                            // lookup finds an existing row by container equality.
                            Row row = GetRowForContainer(container);
                            if (row == null)
                            {
                                // One cell per column, six with the columns built in
                                // InitializeTable.
                                Cell[] cells = new Cell[vmTable.ColumnModel.Columns.Count];

                                // Switch out read/unread icon
                                if (container.Message.HasBeenRead == true)
                                {
                                    cells[ICON_COLUMN_INDEX] = new Cell("Read", _readMail);
                                }
                                else
                                {
                                    cells[ICON_COLUMN_INDEX] = new Cell("Unread", _unreadMail);
                                }

                                // The cell text is the friendly string from GetReceivedString
                                // while Data keeps the DateTime for sorting.
                                cells[RECEIVED_COLUMN_INDEX] = new Cell(GetReceivedString(voicemail), voicemail.DateReceived);

                                string fromString = voicemail.From.Name;
                                // With several attachments each row is numbered from one, for
                                // example "Alice (1)" and "Alice (2)".
                                if (voicemail.Attachments.Count > 1)
                                {
                                    fromString = String.Format("{0} ({1})", fromString, i + 1);
                                }

                                cells[FROM_COLUMN_INDEX] = new Cell(fromString);
                                cells[SUBJECT_COLUMN_INDEX] = new Cell(voicemail.Subject);

                                // While a download is queued, the progress and button cells start
                                // at 0 percent with Cancel text. The download started, progress
                                // and completed events update them.
                                if (!DownloadManager.Instance.IsEnqueued(container))
                                {
                                    // A non-empty local path means the attachment is already
                                    // downloaded, giving 100 percent and a disabled Complete
                                    // button; otherwise 0 percent and an enabled Download button.
                                    int progress = 0;
                                    string buttonText = "TABLE_DOWNLOAD_BUTTON";
                                    if (DownloadManager.Instance[container].Length > 0)
                                    {
                                        progress = 100;
                                        buttonText = "TABLE_COMPLETE_BUTTON";

                                    }

                                    cells[PROGRESS_COLUMN_INDEX] = new Cell(progress);
                                    cells[DOWNLOAD_COLUMN_INDEX] = new Cell(Localization.LoadString(buttonText));
                                    if (progress == 100)
                                    {
                                        cells[DOWNLOAD_COLUMN_INDEX].Enabled = false;
                                    }
                                }
                                else
                                {
                                    cells[PROGRESS_COLUMN_INDEX] = new Cell(0);
                                    cells[DOWNLOAD_COLUMN_INDEX] = new Cell(Localization.LoadString("TABLE_CANCEL_BUTTON"));
                                }

                                row = new Row(cells);
                                // The container in Tag is what GetRowForContainer, the menus and
                                // the player read back.
                                row.Tag = container;

                                vmTable.TableModel.Rows.Add(row);
                                rowAdded = true;

                                // Unread messages are shown in bold and read ones in regular
                                // weight; the font is only replaced when its weight is wrong.
                                if (row.Font != null)
                                {
                                    if (!container.Message.HasBeenRead && !row.Font.Bold)
                                    {
                                        // Switch to bold font
                                        row.Font = new Font(row.Font, FontStyle.Bold);
                                    }
                                    else if (container.Message.HasBeenRead && row.Font.Bold)
                                    {
                                        // Switch to regular font
                                        row.Font = new Font(row.Font, FontStyle.Regular);
                                    }
                                }
                            }
                            else
                            {
                                // This attachment is already in the table...update it based on any changes

                                // icon
                                // Switch out read/unread icon
                                if (container.Message.HasBeenRead == true)
                                {
                                    // The same read/unread rule as for new rows is reapplied, so a
                                    // message marked read elsewhere loses its bold.
                                    row.Cells[ICON_COLUMN_INDEX].Text = "Read";
                                    row.Cells[ICON_COLUMN_INDEX].Image = _readMail;

                                    if (row.Font != null && row.Font.Bold)
                                    {
                                        // Switch to regular font
                                        row.Font = new Font(row.Font, FontStyle.Regular);
                                    }
                                }
                                else
                                {
                                    row.Cells[ICON_COLUMN_INDEX].Text = "Unread";
                                    row.Cells[ICON_COLUMN_INDEX].Image = _unreadMail;

                                    if (row.Font != null && !row.Font.Bold)
                                    {
                                        // Switch to bold font
                                        row.Font = new Font(row.Font, FontStyle.Bold);
                                    }
                                }

                                // date
                                row.Cells[RECEIVED_COLUMN_INDEX].Text = GetReceivedString(voicemail);
                                // Data is refreshed with the text so sorting on this column stays
                                // in step with what is displayed.
                                row.Cells[RECEIVED_COLUMN_INDEX].Data = voicemail.DateReceived;

                                // Caller ID
                                string fromString = voicemail.From.Name;
                                if (voicemail.Attachments.Count > 1)
                                {
                                    fromString = String.Format("{0} ({1})", fromString, i + 1);
                                }
                                row.Cells[FROM_COLUMN_INDEX].Text = fromString;

                                // subject
                                row.Cells[SUBJECT_COLUMN_INDEX].Text = voicemail.Subject;

                                // Queued rows are left alone here; the download started, progress
                                // and completed handlers own their progress and button cells.
                                if (!DownloadManager.Instance.IsEnqueued(container))
                                {
                                    int progress = 0;
                                    string buttonText = "TABLE_DOWNLOAD_BUTTON";
                                    if (DownloadManager.Instance[container].Length > 0)
                                    {
                                        progress = 100;
                                        buttonText = "TABLE_COMPLETE_BUTTON";

                                    }
                                    else
                                    {
                                        // Re-enables the button when the local copy has gone, for
                                        // example after Remove Local, so it can be downloaded
                                        // again.
                                        row.Cells[DOWNLOAD_COLUMN_INDEX].Enabled = true;
                                    }

                                    // progress bar
                                    row.Cells[PROGRESS_COLUMN_INDEX].Data = progress;

                                    // download button
                                    row.Cells[DOWNLOAD_COLUMN_INDEX].Text = Localization.LoadString(buttonText);
                                    if (progress == 100)
                                    {
                                        row.Cells[DOWNLOAD_COLUMN_INDEX].Enabled = false;
                                    }
                                }
                            }
                        }
                        catch (Exception err)
                        {
                            // A failure on one attachment is logged and the loop continues with
                            // the next; EndUpdate still runs in finally.
                            TraceTopics.VoicemailPlugin.note("Error adding/updating table row: {}", err.Message);                
                        }
                        finally
                        {
                            if (vmTable != null)
                            {
                                vmTable.EndUpdate();
                            }
                        }
                    }
                    else
                    {
                        // Non-WAV attachments get no row and are only logged.
                        TraceTopics.VoicemailPlugin.note("Specified attachment is not a .wav file, ignoring:{}Filename: {}{}Attachment Id: {}",
                            Environment.NewLine, voicemail.Attachments[i].Name, Environment.NewLine, voicemail.Attachments[i].Id);
                    }
                }
                if (rowAdded)
                {
                    if (tableEmpty)
                    {
                        // Select the first item in the table if the table was initially empty
						vmTable.Focus();
						// Selecting the first cell raises SelectionChanged, which loads that row
						// into the player and enables Delete.
						vmTable.TableModel.Selections.SelectCell(0, 0);
                    }
                }

                if (vmTable != null)
                {
                    try
                    {
                        // SortingColumn is -1 when no column is sorted; otherwise the table is
                        // resorted so added rows land in order.
                        if (vmTable.SortingColumn != -1)
                        {
                            Column sortColumn = vmTable.ColumnModel.Columns[vmTable.SortingColumn];
                            if (sortColumn != null && sortColumn.Sortable)
                            {
                                vmTable.Sort(vmTable.SortingColumn, sortColumn.SortOrder);
                            }
                        }
                    }
                    catch (Exception err)
                    {
                        TraceTopics.VoicemailPlugin.warning("Resorting currently sorted column failed, ignoring: {}", err.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Formats the received time relative to now: within a day only the time, after more than
        /// six days the date and time, and between one and six days the weekday name and time, all
        /// in the current culture.
        /// </summary>
        private string GetReceivedString(VoicemailMessage voicemail)
        {
            // Check for a null voicemail
            if (voicemail == null)
            {
                // Return an empty string
                return string.Empty;
            }

            string receivedString = string.Empty;

            // Compute the TimeSpan between the current time and the
            // voicemail's received date
            TimeSpan timeSinceRecieved = DateTime.Now - voicemail.DateReceived;

            // If it was received less than a day ago, then show ONLY the time
            if (timeSinceRecieved.TotalDays < 1)
            {
                // For example, received three hours ago gives something like "7:00 AM"; a date in
                // the future also has a span under one day and lands here.
                receivedString = voicemail.DateReceived.ToShortTimeString();
            }
                // If it was received more than 6 days ago, show the date and time
            else if (timeSinceRecieved.TotalDays > 6)
            {
                receivedString = voicemail.DateReceived.ToShortDateString() + " " + voicemail.DateReceived.ToShortTimeString();
            }
                // finally, it was recieved between 1 and 6 days ago; show the full
                // weekday name of when it was recieved and the time
            else
            {
                // For example, received three days ago gives the full weekday name plus the time,
                // such as "Monday 7:00 AM".
                receivedString = voicemail.DateReceived.ToString("dddd ") + voicemail.DateReceived.ToShortTimeString();
            }

            return receivedString;
        }

        private delegate void AddOrUpdateVoicemailEntryDel(VoicemailMessage voicemail);

        /// <summary>
        /// Called from voicemail events that can arrive on any thread; off the UI thread it queues
        /// itself with BeginInvoke and returns before the row is touched.
        /// </summary>
        private void AddOrUpdateVoicemailEntry(VoicemailMessage voicemail)
        {
            using (TraceTopics.VoicemailPlugin.scope("VMViewPage.AddOrUpdateVoicemailEntry"))
            {
                if (base.InvokeRequired)
                {
                    AddOrUpdateVoicemailEntryDel del = new AddOrUpdateVoicemailEntryDel(AddOrUpdateVoicemailEntry);
                    base.BeginInvoke(del, new object[] { voicemail });
                }
                else
                {
                    AddOrUpdateTableRows(voicemail);
                }
            }
        }

        private delegate void DeleteVoicemailEntryDel(VoicemailMessage voicemail);

        /// <summary>
        /// Removes the row for every attachment of the message and its local copy, marshalling to
        /// the UI thread first when needed.
        /// </summary>
        private void DeleteVoicemailEntry(VoicemailMessage voicemail)
        {
            using (TraceTopics.VoicemailPlugin.scope("VMViewPage.DeleteVoicemailEntry"))
            {
                TraceTopics.VoicemailPlugin.verbose("Voicemail id: {}", voicemail.Id);

                if (base.InvokeRequired == true)
                {
                    DeleteVoicemailEntryDel del = new DeleteVoicemailEntryDel(DeleteVoicemailEntry);
                    base.BeginInvoke(del, new object[] { voicemail });
                }
                else
                {
                    // Attachments with no row, such as non-WAV ones, are skipped for the table but
                    // still have RemoveLocalCopy called.
                    for (int i = 0; i < voicemail.Attachments.Count; i++)
                    {
                        VoicemailAttachmentContainer container = new VoicemailAttachmentContainer(voicemail, voicemail.Attachments[i]);
                        Row row = GetRowForContainer(container);
                        if (row != null)
                        {
                            vmTable.TableModel.Rows.Remove(row);
                        }
                        DownloadManager.Instance.RemoveLocalCopy(container, false);
                    }
                }
            }
        }

        /// <summary>
        /// Removes the downloaded file of the first selected row only; the row stays, and
        /// LocalFileChanged resets its button.
        /// </summary>
        private void menuItemRemoveLocal_Click(object sender, EventArgs e)
        {
            try
            {
                Row[] selectedRows = vmTable.SelectedItems;

                if (selectedRows != null && selectedRows.Length > 0)
                {
                    VoicemailAttachmentContainer container = selectedRows[0].Tag as VoicemailAttachmentContainer;
                    DownloadManager.Instance.RemoveLocalCopy(container);
                }
            }
            catch (Exception)
            {
                // On any failure the menu items are hidden rather than reporting the error.
                this.menuItemRemoveLocal.Visible = false;
                this.menuItemDelete.Visible = false;
                this.menuItemSaveAs.Visible = false;
                this.menuItemSep1.Visible = false;
            }
        }

        private void menuItemDelete_Click(object sender, EventArgs e)
        {
            DeleteSelectedItems();
        }

        /// <summary>
        /// Deletes the first selected row's message: the local copy goes first, then the server
        /// delete runs asynchronously, and the row itself is only removed when DeleteVoicemailEntry
        /// handles a VoicemailDeleted event.
        /// </summary>
        private void DeleteSelectedItems()
        {
            try
            {
                Row[] selectedRows = vmTable.SelectedItems;

                if (selectedRows != null && selectedRows.Length > 0)
                {
                    VoicemailAttachmentContainer container = selectedRows[0].Tag as VoicemailAttachmentContainer;
                    DownloadManager.Instance.RemoveLocalCopy(container, false);
                    container.Message.DeleteAsync(MessageDeleteCompleted, container);
                }
                // Delete is turned off and focus returned to the table even when nothing was
                // selected.
                vmPlayerControls.DeleteEnabled = false;
                vmTable.Focus();
            }
            catch (Exception)
            {

                // On failure these three menu items are hidden and nothing is shown to the user.
                this.menuItemRemoveLocal.Visible = false;
                this.menuItemDelete.Visible = false;
                this.menuItemSep1.Visible = false;
            }
        }

    
		/// <summary>
		/// Completion callback of DeleteAsync; only a failure is reported, success needs no action
		/// here.
		/// </summary>
		private void MessageDeleteCompleted(object sender, AsyncCompletedEventArgs e)
		{
			if (e.Error != null)
			{
				TraceTopics.VoicemailPlugin.exception(e.Error);
				LocalizedMessageBox.Show(Localization.LoadString("DELETE_ERROR_MESSAGE"),
					Localization.LoadString("ERROR_DELETING_DIALOG_TITLE"),
					MessageBoxButtons.OK,
					MessageBoxIcon.Error);
			}
		}

        /// <summary>
        /// Scans the rows in order and returns the first whose Tag container equals the given one,
        /// so the cost grows with the row count; a missing model, missing rows, no match or any
        /// exception all give null.
        /// </summary>
        private Row GetRowForContainer(VoicemailAttachmentContainer container)
        {
            using (TraceTopics.VoicemailPlugin.scope("VMViewPage.GetRowForContainer"))
            {
                try
                {
                    if (vmTable.TableModel == null)
                    {
                        TraceTopics.VoicemailPlugin.verbose("vmTable.TableModel was null.");
                        return null;
                    }

                    if (vmTable.TableModel.Rows == null)
                    {
                        TraceTopics.VoicemailPlugin.verbose("vmTable.TableModel.Rows was null.");
                        return null;
                    }

                    foreach (Row row in vmTable.TableModel.Rows)
                    {
                        if (row == null)
                        {
                            TraceTopics.VoicemailPlugin.verbose("row was null.");
                            continue;
                        }

                        VoicemailAttachmentContainer rowContainer = row.Tag as VoicemailAttachmentContainer;
                        if (rowContainer == null)
                            continue;

                        if (rowContainer.Equals(container))
                        {
                            return row;
                        }
                    }
                    return null;
                }
                catch (Exception err)
                {
                    TraceTopics.VoicemailPlugin.exception(err, "An exception occurred");
                    return null;
                }
            }
        }

        /// <summary>
        /// Returns the container of the first selected row, or null when nothing is selected.
        /// </summary>
        private VoicemailAttachmentContainer GetSelectedContainer()
        {
            VoicemailAttachmentContainer container = null;
            if (vmTable.SelectedIndicies.Length > 0)
            {
                container = vmTable.TableModel.Rows[vmTable.SelectedIndicies[0]].Tag as VoicemailAttachmentContainer;
            }

            return container;
        }

        private void menuItemRefresh_Click(object sender, EventArgs e)
        {
            RefreshList();
        }

        /// <summary>
        /// The timeout is restarted so it measures silence since the last message arrived rather
        /// than since the refresh began.
        /// </summary>
        private void OnNewVoicemail(object sender, VoicemailEventArgs e)
        {
            AddOrUpdateVoicemailEntry(e.Message);
            _timeoutTimer.Stop();
            _timeoutTimer.Start();
        }

        private void OnVoicemailChanged(object sender, VoicemailEventArgs e)
        {
            AddOrUpdateVoicemailEntry(e.Message);
        }

        private void OnVoicemailDeleted(object sender, VoicemailEventArgs e)
        {
            DeleteVoicemailEntry(e.Message);
        }

        /// <summary>
        /// The refresh finished, so the timeout timer is stopped before it can report.
        /// </summary>
        private void OnVoicemailUpdateCompleted(object sender, System.EventArgs e)
        {
            _timeoutTimer.Stop();
            TraceTopics.VoicemailPlugin.note("VMViewPage.OnVoicemailUpdateCompleted.");
        }

        private void OnRefreshList(object sender, System.EventArgs e)
        {
            RefreshList();
        }

        private void OnDeleteItem(object sender, System.EventArgs e)
        {
            DeleteSelectedItems();
        }

        /// <summary>
        /// The player gets the selected container, or null when the selection is cleared, and
        /// Delete follows whether anything is selected.
        /// </summary>
        private void OnTableSelectionChanged(object sender, XPTable.Events.SelectionEventArgs e)
        {
            vmPlayerControls.VoicemailAttachmentContainer = GetSelectedContainer();
            vmPlayerControls.DeleteEnabled = vmTable.SelectedIndicies.Length > 0;
        }

        /// <summary>
        /// Toggles a download for the clicked row: with no local copy a queued download is
        /// cancelled and an unqueued one is queued and its button set to Cancel; with a local copy
        /// the button is just disabled.
        /// </summary>
        private void OnTableCellButtonClicked(object sender, XPTable.Events.CellButtonEventArgs e)
        {
            Row row = vmTable.TableModel.Rows[e.Cell.Row.Index];
            if (row != null)
            {
                VoicemailAttachmentContainer container = row.Tag as VoicemailAttachmentContainer;
                if (container != null)
                {
                    DownloadManager dm = DownloadManager.Instance;
                    if (dm[container].Length == 0)
                    {
                        if (dm.IsEnqueued(container))
                        {
                            dm.CancelDownload(container);
                        }
                        else
                        {
                            dm.Enqueue(container);
                            row.Cells[DOWNLOAD_COLUMN_INDEX].Text = Localization.LoadString("TABLE_CANCEL_BUTTON");
                        }
                    }
                    else
                    {
                        e.Cell.Enabled = false;
                    }
                }
            }
        }

        #endregion

		#region Helper Functions
		
		/// <summary>
		/// Fills the read and unread icons used by AddOrUpdateTableRows; either stays null if its
		/// resource is not found.
		/// </summary>
		private void LoadImages()
		{
			// load up the mail images for read/unread
			_readMail = LoadImageFromRes("PELMEDEX.ThinClient.PlugIn.Voicemail.mail_read.png");
			_unreadMail = LoadImageFromRes("PELMEDEX.ThinClient.PlugIn.Voicemail.mail_unread.png");
		}

		/// <summary>
		///  Returns an image from a resource
		/// </summary>
		/// <param name="strResource">The resource name of the image</param>
		/// <returns>The desired image, or null if the resource was not found</returns>
		private Image LoadImageFromRes(string strResource)
		{
			using (TraceTopics.VoicemailPlugin.scope("VMViewPage.LoadImageFromRes"))
			{
				Image img = null;

				// Get the image from the embedded resources
				Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(strResource);

				// A missing resource gives a null stream, which is logged and turns into a null
				// image.
				if (stream != null)
				{
					img = Image.FromStream(stream);
				}
				else
				{
					 TraceTopics.VoicemailPlugin.warning("Can't find image {}", strResource);
				}

				return img;
			}
		}

        /// <summary>
        /// Attached per message when a download starts; sender is the message and UserState the
        /// attachment, and both must be present to rebuild the container that finds the row.
        /// </summary>
        private void OnVoicemailDownloadProgressChanged(object sender, TransferProgressChangedEventArgs e)
        {
            VoicemailAttachment att = e.UserState as VoicemailAttachment;
            VoicemailMessage message = sender as VoicemailMessage;
            if (message != null && att != null)
            {
                VoicemailAttachmentContainer container = new VoicemailAttachmentContainer(message, att);
                UpdateProgress(container, e.ProgressPercentage);
            }
        }
        
        private delegate void UpdateProgressDel(VoicemailAttachmentContainer container, int progress);
        
        /// <summary>
        /// Writes the percentage into the progress cell, queuing itself onto the UI thread first
        /// when called from elsewhere; rows that are gone are skipped.
        /// </summary>
        private void UpdateProgress(VoicemailAttachmentContainer container, int progress)
		{
			if (base.InvokeRequired)
			{
                UpdateProgressDel del = new UpdateProgressDel(UpdateProgress);
                base.BeginInvoke(del, new object[] { container, progress });
            }
            else
            {
                Row row = GetRowForContainer(container);
                if (row != null && row.Cells[PROGRESS_COLUMN_INDEX] != null)
                {
                    row.Cells[PROGRESS_COLUMN_INDEX].Data = progress;
                }
            }
        }

        /// <summary>
        /// Detaches the progress handler, updates the row, then finishes any pending Save As by
        /// copying the downloaded file to the chosen path.
        /// </summary>
        private void OnDownloadManagerDownloadCompleted(object sender, DownloadEventArgs e)
        {
            using ( TraceTopics.VoicemailPlugin.scope("VMViewPage.OnDownloadManagerDownloadCompleted") )
            {
                e.VoicemailAttachmentContainer.Message.DownloadProgressChanged -= OnVoicemailDownloadProgressChanged;
                
                ProcessDownloadComplete(e);

                // See if we're supposed to save this file
                if (!e.Cancelled && _downloadVoicemailToSave.ContainsKey(e.VoicemailAttachmentContainer))
                {
                    string folder = string.Empty;
                    try
                    {
                        folder = (string)_downloadVoicemailToSave[e.VoicemailAttachmentContainer];
                        // The stored value is the full destination path from the Save As dialog,
                        // and an existing file there is overwritten.
                        File.Copy(DownloadManager.Instance[e.VoicemailAttachmentContainer], folder, true);
                        // The pending entry is removed only after a successful copy. After a
                        // failed copy it remains, so a later completion tries again.
                        _downloadVoicemailToSave.Remove(e.VoicemailAttachmentContainer);
                    }
                    catch (Exception err)
                    {
                        TraceTopics.VoicemailPlugin.exception(err, "Error copying downloaded file to the specified \"Save As\" location.{}Downloaded file: {}{}Save As: {}",
                            Environment.NewLine, DownloadManager.Instance[e.VoicemailAttachmentContainer], folder);

                        LocalizedMessageBox.Show(err.Message,
                                            Localization.LoadString("ERROR_SAVING_FILE_DIALOG_TITLE"),
                                            MessageBoxButtons.OK,
                                            MessageBoxIcon.Error);
                    }
                }
            }
        }

        private delegate void ProcessDownloadCompleteDel(DownloadEventArgs e);

        /// <summary>
        /// Sets the row's final state: cancelled gives 0 percent with an enabled Download button,
        /// finished gives 100 percent with a disabled Complete button.
        /// </summary>
        private void ProcessDownloadComplete(DownloadEventArgs e)
        {
            if (base.InvokeRequired)
            {
                ProcessDownloadCompleteDel del = new ProcessDownloadCompleteDel(ProcessDownloadComplete);
                base.BeginInvoke(del, new object[] { e });
            }
            else
            {
                Row row = GetRowForContainer(e.VoicemailAttachmentContainer);


                if (row != null)
                {
                    vmTable.BeginUpdate();

                    if (e.Cancelled)
                    {
                        row.Cells[PROGRESS_COLUMN_INDEX].Data = 0;
                        row.Cells[DOWNLOAD_COLUMN_INDEX].Text = Localization.LoadString("TABLE_DOWNLOAD_BUTTON");
                        row.Cells[DOWNLOAD_COLUMN_INDEX].Enabled = true;
                    }
                    else
                    {
                        row.Cells[PROGRESS_COLUMN_INDEX].Data = 100;
                        row.Cells[DOWNLOAD_COLUMN_INDEX].Text = Localization.LoadString("TABLE_COMPLETE_BUTTON");
                        row.Cells[DOWNLOAD_COLUMN_INDEX].Enabled = false;
                    }

                    vmTable.EndUpdate();
                }
            }
        }

        /// <summary>
        /// The progress handler attached here is detached again in
        /// OnDownloadManagerDownloadCompleted.
        /// </summary>
        private void OnDownloadManagerDownloadStarted(object sender, DownloadEventArgs e)
        {
            e.VoicemailAttachmentContainer.Message.DownloadProgressChanged += OnVoicemailDownloadProgressChanged;

            ProcessDownloadStarted(e);
        }

        private delegate void ProcessDownloadStartedDel(DownloadEventArgs e);

        /// <summary>
        /// Resets progress to 0 and labels the button Cancel for a started download, or Download if
        /// the event reports it cancelled.
        /// </summary>
        private void ProcessDownloadStarted(DownloadEventArgs e)
        {
            if (base.InvokeRequired)
            {
                ProcessDownloadStartedDel del = new ProcessDownloadStartedDel(ProcessDownloadStarted);
                base.BeginInvoke(del, new object[] { e });
            }
            else
            {
                Row row = GetRowForContainer(e.VoicemailAttachmentContainer);
                if (row != null)
                {
                    vmTable.BeginUpdate();

                    if (e.Cancelled)
                    {
                        row.Cells[PROGRESS_COLUMN_INDEX].Data = 0;
                        row.Cells[DOWNLOAD_COLUMN_INDEX].Text = Localization.LoadString("TABLE_DOWNLOAD_BUTTON");
                    }
                    else
                    {
                        row.Cells[PROGRESS_COLUMN_INDEX].Data = 0;
                        row.Cells[DOWNLOAD_COLUMN_INDEX].Text = Localization.LoadString("TABLE_CANCEL_BUTTON");
                    }

                    vmTable.EndUpdate();
                }
            }
        }

        private void OnDownloadManagerLocalFileChanged(object sender, VoicemailAttachmentContainerEventArgs e) 
        {
            ProcessLocalFileChanged(e);
        }

        private delegate void ProcessLocalFileChangedDel(VoicemailAttachmentContainerEventArgs e);

        /// <summary>
        /// Recomputes the progress and button cells after a local file appears or disappears, using
        /// the same rule as AddOrUpdateTableRows; queued rows are left to the download handlers.
        /// </summary>
        private void ProcessLocalFileChanged(VoicemailAttachmentContainerEventArgs e)
        {
            if (base.InvokeRequired)
            {
                ProcessLocalFileChangedDel del = new ProcessLocalFileChangedDel(ProcessLocalFileChanged);
                base.BeginInvoke(del, new object[] { e });
            }
            else
            {
                Row row = GetRowForContainer(e.VoicemailAttachmentContainer);


                if (row != null)
                {
                    vmTable.BeginUpdate();

                    if (!DownloadManager.Instance.IsEnqueued(e.VoicemailAttachmentContainer))
                    {
                        int progress = 0;
                        string buttonText = "TABLE_DOWNLOAD_BUTTON";
                        if (DownloadManager.Instance[e.VoicemailAttachmentContainer].Length > 0)
                        {
                            progress = 100;
                            buttonText = "TABLE_COMPLETE_BUTTON";

                        }
                        else
                        {
                            row.Cells[DOWNLOAD_COLUMN_INDEX].Enabled = true;
                        }

                        // progress bar
                        row.Cells[PROGRESS_COLUMN_INDEX].Data = progress;

                        // download button
                        row.Cells[DOWNLOAD_COLUMN_INDEX].Text = Localization.LoadString(buttonText);
                        if (progress == 100)
                        {
                            row.Cells[DOWNLOAD_COLUMN_INDEX].Enabled = false;
                        }
                    }

                    vmTable.EndUpdate();
                }
            }
        }

        /// <summary>
        /// Recomputes menu visibility on each open: the item actions need a selection, Save As also
        /// needs _AllowSaveAs, and Remove Local is enabled only when the first selected row has a
        /// local file.
        /// </summary>
        private void _contextMenu_Popup(object sender, System.EventArgs e)
        {
            try
            {
                bool hasRows = vmTable.SelectedItems.Length > 0;

                menuItemRemoveLocal.Visible = hasRows;
                menuItemDelete.Visible = hasRows;

                lock (_AllowSaveAsLock)
                {
                    // Read under the lock because UpdateServerParameter may be writing it on a
                    // thread-pool thread.
                    menuItemSaveAs.Visible = hasRows && _AllowSaveAs;
                }

			    menuItemSep1.Visible = hasRows;

                if (hasRows)
                {
                    bool enableRemove = false;
                    Row[] selectedRows = vmTable.SelectedItems;
                    VoicemailAttachmentContainer container = selectedRows[0].Tag as VoicemailAttachmentContainer;
                    if (container != null && DownloadManager.Instance[container].Length > 0)
                    {
                        enableRemove = true;
                    }

                    menuItemRemoveLocal.Enabled = enableRemove;
                }
            }
            catch (Exception)
            {
                // If any step throws, the item actions are hidden so the menu shows only Refresh.
                this.menuItemRemoveLocal.Visible = false;
                this.menuItemDelete.Visible = false;
                this.menuItemSaveAs.Visible = false;
                this.menuItemSep1.Visible = false;
            }
        }

        private void menuItemSaveAs_Click(object sender, EventArgs e)
        {
            SaveVoicemail();
        }

        /// <summary>
        /// Saves the selected attachment: a local copy is copied straight to the chosen path,
        /// otherwise the path is recorded and the download queued so the completion handler copies
        /// it.
        /// </summary>
        private void SaveVoicemail()
        {
            using (TraceTopics.VoicemailPlugin.scope("VMViewPage.SaveVoicemail"))
            {
                try
                {
                    VoicemailAttachmentContainer selectedContainer = GetSelectedContainer();
                    if (selectedContainer != null)
                    {
                        SaveFileDialog sfd = new SaveFileDialog();
                        sfd.AddExtension = true;
                        sfd.CheckFileExists = false;
                        sfd.CheckPathExists = false;
                        // For "msg.wav" the default extension is ".wav" and the filter becomes
                        // ".wav Files|*.wav".
                        sfd.DefaultExt = Path.GetExtension(selectedContainer.Attachment.Name);
                        sfd.FileName = selectedContainer.Attachment.Name;
                        sfd.Filter = String.Format("{0} Files|*{0}", Path.GetExtension(selectedContainer.Attachment.Name));
                        sfd.OverwritePrompt = true;
                        sfd.Title = Localization.LoadString("SAVE_VOICEMAIL_DIALOG_TITLE");

                        if (sfd.ShowDialog() == DialogResult.OK)
                        {
                            string attachmentLocalFile = DownloadManager.Instance[selectedContainer];
                            // A null or empty path means the attachment is not local yet.
                            if (attachmentLocalFile != null && attachmentLocalFile.Length > 0)
                            {
                                try
                                {
                                    File.Copy(attachmentLocalFile, sfd.FileName, true);
                                    // Returning here keeps a file already saved from also being
                                    // queued for download.
                                    return;
                                }
                                catch (IOException err)
                                {
                                    // Only IOException is reported with its own message; other
                                    // exceptions reach the outer catch and show the generic error.
                                    TraceTopics.VoicemailPlugin.exception(err, "Error saving file from {} to {}", attachmentLocalFile, sfd.FileName);
                                    LocalizedMessageBox.Show(err.Message,
                                        Localization.LoadString("ERROR_SAVING_FILE_DIALOG_TITLE"),
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Error);
                                    return;
                                }
                            }

                            // The file isn't available locally, may not have been downloaded or still downloading

                            if (!_downloadVoicemailToSave.ContainsKey(selectedContainer))
                            {
                                _downloadVoicemailToSave.Add(selectedContainer, sfd.FileName);
                            }
                            else
                            {
                                _downloadVoicemailToSave[selectedContainer] = sfd.FileName;
                            }

                            // Schedule/Prioritize the download
                            DownloadManager.Instance.Enqueue(selectedContainer);
                        }
                    }
                }
                catch (Exception)
                {
                    LocalizedMessageBox.Show(Localization.LoadString("UNSPECIFIED_ERROR_WHILE_SAVING"),
                        Localization.LoadString("ERROR_SAVING_FILE_DIALOG_TITLE"),
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                }
            }
        }
		#endregion
	}
}
