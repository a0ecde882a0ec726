/*
 * Scans a log on a background thread for one context attribute and tallies, for each distinct
 * value, how many messages carry it and when it was first and last seen, showing the result in a
 * sortable list. The worker reads through the shared ILogReader, gathers matches into batches of
 * AttribData and hands each batch to the UI thread with BeginInvoke, where rows are created or
 * merged. The bookmark of the last message read is kept, so a refresh resumes after it instead of
 * rescanning. Rows can move the owning log window to a first or last time, add values to its
 * filter, be searched and be copied. The attribute and reader must be set before the handle is
 * created, because OnHandleCreated reads them and starts the first scan.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Threading;


namespace PELMEDEX.LogViewer
{
    /// <summary>
    /// Report window for one context attribute. It is driven by events: handle creation starts the
    /// scan, worker callbacks fill the list, and menu, toolbar and column clicks act on the rows.
    /// </summary>
    public class context_attrib_report_window : System.Windows.Forms.Form
    {
        #region private fields

        /// <summary>
        /// The reader stays open across scans so a refresh can continue from m_lastBookmarkSeen. It
        /// is closed by the worker or by Dispose only once a cancel has been requested.
        /// </summary>
        private ILogReader                  m_logReader         = null;
        /// <summary>
        /// Must be set before the handle is created: OnHandleCreated formats the titles from its
        /// description, and the worker matches messages against its id.
        /// </summary>
        private BinLogContextAttribute      m_contextAttribute  = null;
        private String                      m_logTitle          = String.Empty;
        private String                      m_filterSpec        = String.Empty;

        /// <summary>
        /// Shared by the UI thread and the worker. The UI thread resets it before each scan and
        /// cancels it in Dispose, and the worker checks it after every message and before closing
        /// the reader.
        /// </summary>
        private ReaderControl               m_readerControl     = new ReaderControl();
        private Thread                      m_workThread        = null;
        private MDIMainForm                 m_mainForm          = null;

        /// <summary>
        /// Offset currently used to format the First Seen and Last Seen columns. NewTimeZoneSetting
        /// picks it from the two offsets below, or zero for UTC.
        /// </summary>
        int                                 m_iEffectiveZoneOffset;

        /// <summary>
        /// Copied from the owner window when OwnerLogWindow is assigned. Until then both offsets
        /// keep the int default of zero.
        /// </summary>
        int                                 m_iMyZoneOffset;
        int                                 m_iLogZoneOffset;

        /// <summary>
        /// The log window that opened this report. Jumping to a time and adding to its filter are
        /// disabled while it is null.
        /// </summary>
        private LogWindow                   m_OwnerLogWindow = null;

        // Context menu
        private System.Windows.Forms.ToolStripMenuItem m_contextMenuJumpFirst = null;
        private System.Windows.Forms.ToolStripMenuItem m_contextMenuJumpLast = null;
        private System.Windows.Forms.ToolStripMenuItem m_contextMenuAddToFilter = null;
        private System.Windows.Forms.ToolStripMenuItem m_contextMenuRefresh = null;

        // Column sort state
        private int                         m_iCurrentSortColumn = -1;

        // Search state
        private Regex                       m_SearchDlgLastRegex    = null;
        /// <summary>
        /// Last accepted search text. An empty value makes find-again open the Find dialog instead
        /// of searching.
        /// </summary>
        private string                      m_SearchDlgLastText     = String.Empty;
        /// <summary>
        /// Mode flags (regex, case-insensitive) and format flags from the last accepted search. The
        /// format flag eMatchFormatFlag_IgnoreInvalidSeq is relabeled in this window and means
        /// whole-value matching.
        /// </summary>
        private LogFilterOnString.EMatchModeFlag    m_SearchDlgLastFlags;
        private LogFilterOnString.EMatchFormatFlag  m_SearchDlgLastFlags2;

        #region private threading

        /////////////////////////////////////////////////////////////////////////
        // background worker thread related
        private enum EWorkState { eWorkState_Idle, eWorkState_Busy }

        /// <summary>
        /// Raised only through BeginInvoke from the worker, so their handlers run on the UI thread.
        /// They are hooked in OnHandleCreated before the first worker starts.
        /// </summary>
        private event NewDataPointHandler           m_NewDataPoint;
        private event LogThreadExitedHandler        m_LogThreadExited;
        private event InterfaceMessageHandler       m_InterfaceMessage;

        // we keep track of where we were last.  In this way, when the user asks to
        // refresh (maybe we are looking at an active log), we start where we stopped
        // last, instead of reprocessing all sections of the log we have already seen
        private BinLogBookmark              m_lastBookmarkSeen = null;
        /// <summary>
        /// Set to Busy on the UI thread when a worker starts and back to Idle in OnLogThreadExited.
        /// Refresh requests are ignored while it is Busy.
        /// </summary>
        private EWorkState                  m_workState = EWorkState.eWorkState_Idle;

        #endregion

        #region designer fields

        private System.ComponentModel.IContainer components = null;
        private System.ComponentModel.ComponentResourceManager resources;
        private System.Windows.Forms.Label labelMain;
        private System.Windows.Forms.ListView listView1;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem viewToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem refreshReportToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem searchToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem searchJumpEarliestToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem searchJumpLatestToolStripMenuItem;
        private System.Windows.Forms.ToolStripButton refreshLogToolStripButton;
        private System.Windows.Forms.ToolStripButton jumpFirstToolStripButton;
        private System.Windows.Forms.ToolStripButton jumpLastToolStripButton;

        #endregion

        #region private classes

        /// <summary>
        /// One list row per distinct attribute value. Name and Text hold the value, so Items.Find
        /// can locate the row by key. SubItems 1, 2 and 3 show the first time, the last time and
        /// the total count.
        /// </summary>
        private class DataListViewItem : System.Windows.Forms.ListViewItem
        {
            /// <summary>
            /// The earliest time starts at a fixed high value and the latest at zero. Each starts
            /// to follow real data as soon as an incoming timestamp compares below or above it.
            /// </summary>
            private MessageTimestamp    m_earliestTime      = new MessageTimestamp(2539555200000000000UL);
            private MessageTimestamp    m_latestTime        = new MessageTimestamp(0UL);

            private BinLogBookmark      m_earliestBookmark;
            private BinLogBookmark      m_latestBookmark;

            private UInt64              m_count = 0;
            /// <summary>
            /// The offset the time columns are currently formatted with, so new_time_zone can skip
            /// redrawing when the offset has not changed.
            /// </summary>
            private int                 m_iEffectiveOffset;

            /// <summary>
            /// Adds the three empty subitems before increment runs, because increment writes to
            /// SubItems[1] through SubItems[3] by index.
            /// </summary>
            public DataListViewItem(AttribData data, int iEffectiveOffset)
            {
                m_iEffectiveOffset = iEffectiveOffset;
                Name = data.value;
                Text = data.value;
                SubItems.Add(String.Empty);
                SubItems.Add(String.Empty);
                SubItems.Add(String.Empty);
                increment(data);
            }
            /// <summary>
            /// Merges one batch entry into the row. Counts are added, and times only widen. For
            /// example, a row spanning 10:00 to 10:05 that receives a batch spanning 09:58 to 10:03
            /// ends up spanning 09:58 to 10:05. Each time is stored together with the bookmark of
            /// the message that produced it.
            /// </summary>
            public void    increment(AttribData data)
            {
                m_count += data.count;
                SubItems[3].Text = m_count.ToString();
                if (data.timestampLo.is_less_than(m_earliestTime))
                {
                    // Copies the timestamp instead of keeping the batch's object. Only the
                    // bookmark reference is shared.
                    m_earliestTime = new MessageTimestamp(data.timestampLo);
                    m_earliestBookmark = data.bookmarkLo;
                    SubItems[1].Text = Helpers.timestamp_as_string(m_earliestTime, m_iEffectiveOffset, false);
                }

                if (data.timestampHi.is_greater_than(m_latestTime))
                {
                    m_latestTime = new MessageTimestamp(data.timestampHi);
                    m_latestBookmark = data.bookmarkHi;
                    SubItems[2].Text = Helpers.timestamp_as_string(m_latestTime, m_iEffectiveOffset, false);
                }
            }
            public MessageTimestamp     earliest_time { get { return m_earliestTime; } }
            public MessageTimestamp     latest_time { get { return m_latestTime; } }
            public BinLogBookmark       earliest_bookmark { get { return m_earliestBookmark; } }
            public BinLogBookmark       latest_bookmark { get { return m_latestBookmark; } }
            public UInt64               count { get { return m_count; } }
            /// <summary>
            /// Redraws only the two time columns, and only when the offset actually changed. Counts
            /// are not affected.
            /// </summary>
            public void                 new_time_zone(int iEffectiveOffset)
            {
                if (iEffectiveOffset != m_iEffectiveOffset)
                {
                    m_iEffectiveOffset = iEffectiveOffset;
                    SubItems[1].Text = Helpers.timestamp_as_string(m_earliestTime, m_iEffectiveOffset, false);
                    SubItems[2].Text = Helpers.timestamp_as_string(m_latestTime, m_iEffectiveOffset, false);
                }
            }
        }

        /// <summary>
        /// Orders rows by value text with a case-sensitive culture comparison. A descending sorter
        /// negates the result.
        /// </summary>
        private class MyValueSorter : System.Collections.IComparer
        {
            private bool m_ascending;

            public MyValueSorter(bool Ascending)
            {
                m_ascending = Ascending;
            }

            public bool Ascending { get { return m_ascending; } }

            /// <summary>
            /// Both items are cast with as, so the list must contain only DataListViewItem rows,
            /// which is the only kind this window adds.
            /// </summary>
            int System.Collections.IComparer.Compare(object x, object y)
            {
                DataListViewItem xcast = x as DataListViewItem;
                DataListViewItem ycast = y as DataListViewItem;
                int c = string.Compare(xcast.Name, ycast.Name, false);
                if (!m_ascending) { c *= -1; }
                return c;
            }
        }

        /// <summary>
        /// Orders rows by total count. It compares explicitly instead of subtracting, because the
        /// difference of two UInt64 counts cannot be returned as a signed int.
        /// </summary>
        private class MyCountSorter : System.Collections.IComparer
        {
            private bool m_ascending;

            public MyCountSorter(bool Ascending)
            {
                m_ascending = Ascending;
            }

            public bool Ascending { get { return m_ascending; } }

            int System.Collections.IComparer.Compare(object x, object y)
            {
                DataListViewItem xcast = x as DataListViewItem;
                DataListViewItem ycast = y as DataListViewItem;
                int c;
                if (xcast.count == ycast.count)
                {
                    c = 0;
                }
                else
                {
                    if (xcast.count < ycast.count)
                    {
                        c = -1;
                    }
                    else
                    {
                        c = 1;
                    }
                }

                if (!m_ascending) { c *= -1; }
                return c;
            }
        }

        /// <summary>
        /// Orders rows by first-seen timestamp through the MessageTimestamp comparison methods.
        /// Equal times give 0, so their order is left to the list.
        /// </summary>
        private class MyFirstTimeSorter : System.Collections.IComparer
        {
            private bool m_ascending;

            public MyFirstTimeSorter(bool Ascending)
            {
                m_ascending = Ascending;
            }

            public bool Ascending { get { return m_ascending; } }

            int System.Collections.IComparer.Compare(object x, object y)
            {
                DataListViewItem xcast = x as DataListViewItem;
                DataListViewItem ycast = y as DataListViewItem;
                int c;
                if (xcast.earliest_time.is_equal_to(ycast.earliest_time))
                {
                    c = 0;
                }
                else
                {
                    if (xcast.earliest_time.is_less_than(ycast.earliest_time))
                    {
                        c = -1;
                    }
                    else
                    {
                        c = 1;
                    }
                }

                if (!m_ascending) { c *= -1; }
                return c;
            }
        }

        /// <summary>
        /// Orders rows by last-seen timestamp, like the first-time sorter but on latest_time.
        /// </summary>
        private class MyLastTimeSorter : System.Collections.IComparer
        {
            private bool m_ascending;

            public MyLastTimeSorter(bool Ascending)
            {
                m_ascending = Ascending;
            }

            public bool Ascending { get { return m_ascending; } }

            int System.Collections.IComparer.Compare(object x, object y)
            {
                DataListViewItem xcast = x as DataListViewItem;
                DataListViewItem ycast = y as DataListViewItem;
                int c;
                if (xcast.latest_time.is_equal_to(ycast.latest_time))
                {
                    c = 0;
                }
                else
                {
                    if (xcast.latest_time.is_less_than(ycast.latest_time))
                    {
                        c = -1;
                    }
                    else
                    {
                        c = 1;
                    }
                }

                if (!m_ascending) { c *= -1; }
                return c;
            }
        }

        /// <summary>
        /// Worker-side aggregate for one value within the current batch. A value reported in
        /// several batches arrives as several AttribData objects, which the UI thread merges into
        /// one row.
        /// </summary>
        private class AttribData
        {
            public MessageTimestamp     timestampLo = null;
            public MessageTimestamp     timestampHi = null;
            public BinLogBookmark       bookmarkLo = null;
            public BinLogBookmark       bookmarkHi = null;
            public UInt64               count = 0;
            public String               value = String.Empty;
        }

        #endregion

        #region private delegates

        ///////////////////////////////////////////////////////////////////////
        // private delegates

        private delegate void   NewDataPointHandler(object sender, List<AttribData> dataPoints);
        /// <summary>
        /// Signatures of the worker-to-UI events. Arguments are passed as object arrays to
        /// BeginInvoke, so their order must match these parameter lists.
        /// </summary>
        private delegate void   LogThreadExitedHandler(object sender, EventArgs e);
        private delegate void   InterfaceMessageHandler(object sender, String Message);

        #endregion

        #endregion

        #region constructors

        /// <summary>
        /// Only wires events here. Columns, the context menu and the first scan are set up in
        /// OnHandleCreated, after the MDI parent and the caller-supplied settings are available.
        /// </summary>
        public context_attrib_report_window()
        {
            InitializeComponent();

            // Setup the event handlers for the dialog
            this.HandleCreated += new EventHandler(OnHandleCreated);

            // wire up event handlers
            this.FormClosed += new FormClosedEventHandler(OnFormClosed);
            // Activation and deactivation move the three toolbar buttons onto the main window's
            // toolstrip and off it again, so each report shows its own buttons only while it is
            // active.
            this.Deactivate += new EventHandler(OnDeactivate);
            this.Activated += new EventHandler(OnActivated);
            // end

            this.refreshReportToolStripMenuItem.Click += new EventHandler(refreshReportToolStripMenuItem_Click);
            this.searchToolStripMenuItem.DropDownOpening += new EventHandler(searchToolStripMenuItem_DropDownOpening);
            this.searchJumpEarliestToolStripMenuItem.Click += new EventHandler(searchJumpEarliestToolStripMenuItem_Click);
            this.searchJumpLatestToolStripMenuItem.Click += new EventHandler(searchJumpLatestToolStripMenuItem_Click);

            // The toolbar buttons and the context menu share the same handlers as the menu items,
            // so every path goes through the same selection checks.
            this.jumpFirstToolStripButton.Click += new EventHandler(searchJumpEarliestToolStripMenuItem_Click);
            this.jumpLastToolStripButton.Click += new EventHandler(searchJumpLatestToolStripMenuItem_Click);
            this.refreshLogToolStripButton.Click += new EventHandler(refreshReportToolStripMenuItem_Click);
            this.listView1.ColumnClick += new ColumnClickEventHandler(listView1_ColumnClick);
        }

        #endregion

        #region private methods

        /// <summary>
        /// Runs once the window handle exists. Setup happens in a fixed order: find the main form,
        /// format titles, add columns, apply the time zone, hook the worker events, build the
        /// context menu, then start the worker. The time zone needs m_mainForm and the columns, and
        /// the events must be hooked before the worker can raise them.
        /// </summary>
        private void OnHandleCreated(object sender, EventArgs e)
        {
            m_mainForm = this.MdiParent as MDIMainForm;

            // The designer text holds a {0} placeholder, so the attribute description is
            // substituted into the window title here.
            this.Text = string.Format(this.Text, m_contextAttribute.description());
            labelMain.Text = string.Format("Usages of context attribute {0} in {1}:", m_contextAttribute.description(), m_logTitle);

            listView1.Columns.Clear();
            listView1.Columns.Add("Value", 150);
            listView1.Columns.Add("First Seen", 80);
            listView1.Columns.Add("Last Seen", 80);
            listView1.Columns.Add("Count", 60);
            // Column indices 0 to 3 match the subitem indices used by DataListViewItem and the
            // switch in listView1_ColumnClick.
            listView1.Columns[3].TextAlign = HorizontalAlignment.Right;
            listView1.FullRowSelect = true;

            // configure for the current log window state
            NewTimeZoneSetting();

            // hook the new data point handler
            m_NewDataPoint += new NewDataPointHandler(OnNewDataPoint);

            // hook the log worker exited handler
            m_LogThreadExited += new LogThreadExitedHandler(OnLogThreadExited);

            // for showing general exceptions
            m_InterfaceMessage += new InterfaceMessageHandler(OnInterfaceMessage);

            // fire off the work thread
            CreateContextMenu();
            // Clears any earlier cancel so the new worker does not stop at its first message.
            m_readerControl.reset_cancel_operation();
            m_workThread = new Thread(new ThreadStart(LogWorkerThread));
            m_workThread.Start();
            // Yields the rest of the time slice so the worker can start running. The busy state is
            // set on the UI thread right after.
            Thread.Sleep(0);
            toolStripStatusLabel.Text = "Working...";
            m_workState = EWorkState.eWorkState_Busy;
        }

        /// <summary>
        /// Inserts this window's three buttons into the main toolstrip each time it is activated.
        /// OnDeactivate removes them by name.
        /// </summary>
        private void OnActivated(object sender, EventArgs e)
        {
            MDIMainForm mainWindow = this.MdiParent as MDIMainForm;
            if (mainWindow != null)
            {
                // we go onto the main window tool strip right before the second to last separator
                int indx = mainWindow.toolStrip.Items.Count - 1;
                // Walks back from the last item to the nearest separator. For items [A, Sep, B, C]
                // the walk stops at index 1, indx becomes 2, and the buttons go in at 2, 3 and 4,
                // between Sep and B. With no separator after index 0, they go in before the last
                // item.
                while
                (
                    indx > 0
                    && !(mainWindow.toolStrip.Items[indx] is ToolStripSeparator)
                )
                {
                    indx--;
                }
                if (indx <= 0)
                {
                    indx = mainWindow.toolStrip.Items.Count - 1;
                }
                else
                {
                    indx++;
                }

                // Clears any checked state left from earlier use before the buttons are shown
                // again.
                this.jumpFirstToolStripButton.Checked = false;
                this.jumpLastToolStripButton.Checked = false;

                mainWindow.toolStrip.Items.Insert(indx, this.jumpFirstToolStripButton);
                mainWindow.toolStrip.Items.Insert(indx + 1, this.jumpLastToolStripButton);
                mainWindow.toolStrip.Items.Insert(indx + 2, this.refreshLogToolStripButton);
            }
        }

        /// <summary>
        /// RemoveByKey matches the Name values given to the buttons in InitializeComponent, so
        /// renaming a button would stop its removal.
        /// </summary>
        private void OnDeactivate(object sender, EventArgs e)
        {
            // remove ourselves from the main toolstrip
            MDIMainForm mainWindow = this.MdiParent as MDIMainForm;
            if (mainWindow != null)
            {
                mainWindow.toolStrip.Items.RemoveByKey("refreshLogToolStripButton");
                mainWindow.toolStrip.Items.RemoveByKey("jumpFirstToolStripButton");
                mainWindow.toolStrip.Items.RemoveByKey("jumpLastToolStripButton");
            }

        }

        /// <summary>
        /// Needs the resources manager created in InitializeComponent for the item images. All
        /// enabled states and texts are set each time the menu opens, in ContextMenuStrip_Opening.
        /// </summary>
        private void CreateContextMenu()
        {
            this.listView1.ContextMenuStrip = new ContextMenuStrip();
            this.listView1.ContextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.ContextMenuStrip_Opening);

            m_contextMenuJumpFirst = new ToolStripMenuItem("Jump to &First Seen Time", (Image)resources.GetObject("jumpFirstAttribute.Image"), new EventHandler(searchJumpEarliestToolStripMenuItem_Click));
            m_contextMenuJumpLast = new ToolStripMenuItem("Jump to &Last Seen Time", (Image)resources.GetObject("jumpLastAttribute.Image"), new EventHandler(searchJumpLatestToolStripMenuItem_Click));
            m_contextMenuAddToFilter = new ToolStripMenuItem("&Add Context Value To Filter", null, new EventHandler(searchAddValueToFilter_Click));
            m_contextMenuRefresh = new ToolStripMenuItem("&Refresh Display", (Image)resources.GetObject("refreshNowToolStripButton.Image"), new EventHandler(refreshReportToolStripMenuItem_Click));

            m_contextMenuJumpFirst.ImageTransparentColor = Color.Cyan;
            m_contextMenuJumpLast.ImageTransparentColor = Color.Cyan;
            m_contextMenuRefresh.ImageTransparentColor = Color.Cyan;

            this.listView1.ContextMenuStrip.Items.Add(m_contextMenuJumpFirst);
            this.listView1.ContextMenuStrip.Items.Add(m_contextMenuJumpLast);
            this.listView1.ContextMenuStrip.Items.Add(m_contextMenuAddToFilter);
            this.listView1.ContextMenuStrip.Items.Add(m_contextMenuRefresh);
        }

        /// <summary>
        /// Tells the owner window to drop its link to this report. Any exception from that call is
        /// ignored so closing always completes.
        /// </summary>
        private void OnFormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                if (m_OwnerLogWindow != null)
                {
                    m_OwnerLogWindow.UnlinkContextAttribReportWindow(this);
                }
            }
            catch (Exception excp)
            {
            }
        }

        // by setting the log title, we are able to output a report with the name of
        // the log we are reporting on
        public void set_log_title(string title) { m_logTitle = title; }

        // this allows us to read the log messages from the log currently displayed
        // in the log view window
        public void set_log_reader(ILogReader reader) { m_logReader = reader; }

        // this allows you to specify which context attribute to report on
        public BinLogContextAttribute context_attribute_def
        {
            get { return m_contextAttribute; }
            set { m_contextAttribute = value; }
        }

        // this allows you to specify a string which describes a currently applied
        // filter
        public void set_filter_spec(string spec) { m_filterSpec = spec; }

        /// <summary>
        /// Chooses the offset from the main form's time zone option and marks the column headers
        /// with L, C or U. It then reformats every existing row. It needs m_mainForm and the
        /// columns, so it cannot run before OnHandleCreated.
        /// </summary>
        public void NewTimeZoneSetting()
        {
            var timeZone = m_mainForm.Config.mainConfig.TimeZoneOption;

            switch (timeZone)
            {
                case TimeZoneViewOption.eTimeZoneMyLocal:
                    {
                        m_iEffectiveZoneOffset = m_iMyZoneOffset;
                        this.listView1.Columns[1].Text = "First Seen (L)";
                        this.listView1.Columns[2].Text = "Last Seen (L)";
                    }
                    break;
                case TimeZoneViewOption.eTimeZoneLogLocal:
                    {
                        m_iEffectiveZoneOffset = m_iLogZoneOffset;
                        this.listView1.Columns[1].Text = "First Seen (C)";
                        this.listView1.Columns[2].Text = "Last Seen (C)";
                    }
                    break;
                case TimeZoneViewOption.eTimeZoneUTC:
                    {
                        m_iEffectiveZoneOffset = 0;
                        this.listView1.Columns[1].Text = "First Seen (U)";
                        this.listView1.Columns[2].Text = "Last Seen (U)";
                    }
                    break;
            }

            // Each row skips the redraw when its offset already matches.
            foreach (DataListViewItem item in listView1.Items)
            {
                item.new_time_zone(m_iEffectiveZoneOffset);
            }
        }

        /// <summary>
        /// Assigning an owner also copies its two time zone offsets. Assigning null keeps the old
        /// offsets.
        /// </summary>
        public LogWindow OwnerLogWindow
        {
            get { return m_OwnerLogWindow; }
            set
            {
                m_OwnerLogWindow = value;
                if (m_OwnerLogWindow != null)
                {
                    m_iMyZoneOffset = m_OwnerLogWindow.MyTimeZoneOffset;
                    m_iLogZoneOffset = m_OwnerLogWindow.LogTimeZoneOffset;
                }
            }
        }

        /////////////////////////////////////////////////////////////////////////
        /// background thread worker function

        private void LogWorkerThread()
        {
            // Runs on the worker thread. The ArgumentOutOfRangeException throws are used as an
            // early exit for an empty log, a failed seek, no new messages or a cancel. The
            // dedicated catch below absorbs them, and the thread still reaches the reader cleanup
            // and the exit notification.
            ILogReader reader = null;
            LogMessage msg;
            try
            {
                reader = m_logReader;
                msg = new LogMessage();

                // seek to our starting point
                if (m_lastBookmarkSeen == null)
                {
                    // First scan: start at the first message. A false result means the log is
                    // empty.
                    if (reader.seek_first(msg, m_readerControl) == false)
                    {
                        throw new ArgumentOutOfRangeException();     // empty log.  Exit
                    }
                }
                else
                {
                    // seek_bookmark puts us on our last message processed.  then
                    // we will explicitly increment so we start on the next one
                    if(reader.seek_bookmark(m_lastBookmarkSeen, msg, m_readerControl) == false)
                    {
                        // The failed seek is reported to the user through the UI thread and then
                        // ends the scan without changing any rows.
                        String strMessage = "An internal error occurred while seeking to the more recently seen log position. Some data may not be accurate.";
                        if (!IsDisposed)
                        {
                            BeginInvoke(m_InterfaceMessage, new object[] { this, strMessage });
                        }
                        throw new ArgumentOutOfRangeException();
                    }
                    // The bookmark points at a message already counted, so the scan steps past it.
                    // With nothing newer, the refresh ends with no changes.
                    if (reader.next(msg, m_readerControl) == false)
                    {
                        throw new ArgumentOutOfRangeException();     // no more messages.  Exit
                    }
                }

                List<AttribData>       dataPoints = new List<AttribData>();
                // Starts the clock twenty seconds back. The elapsed TimeSpan then has a Seconds
                // value of 20, which is over 2, so the first match is reported at once.
                DateTime               lastTime = DateTime.Now - TimeSpan.FromSeconds(20);

                do
                {
                    // remember the last bookmark we saw, so it is available for
                    // a refresh operation later
                    m_lastBookmarkSeen = msg.bookmark();

                    // The two vectors are read as parallel lists: index i of the attribute vector
                    // pairs with index i of the value vector. Only the shorter length is walked.
                    ActiveAttributesVect_t              attribVect = msg.active_context_attributes;
                    ActiveAttributeValuesVect_t         valVect = msg.active_context_attribute_values;
                    if (attribVect.Count > 0 && valVect.Count > 0)
                    {
                        int iMin = Math.Min(attribVect.Count, valVect.Count);
                        for (int i = 0; i < iMin; i++)
                        {
                            ContextAttribValRef attribItem = attribVect[i];
                            BinLogContextValue valueItem = valVect[i];
                            // Only the first occurrence of the wanted attribute in a message is
                            // counted. The break below leaves the loop after it.
                            if (attribItem.attrib_id() == m_contextAttribute.id())
                            {
                                AttribData attribData = null;
                                // Values are grouped by their string form, so two values that
                                // print alike share one row.
                                String valString = valueItem.ToString();

                                // see if we already added this attribute to our list
                                foreach (AttribData item in dataPoints)
                                {
                                    // Linear search of the current batch only. The batch is
                                    // emptied after every report, so it holds at most a little
                                    // over 100 entries.
                                    if (item.value == valString)
                                    {
                                        attribData = item;
                                        break;
                                    }
                                }

                                if (attribData != null)
                                {
                                    attribData.count++;
                                    MessageTimestamp tempTime = msg.timestamp();
                                    // Messages may arrive out of time order, so the low and high
                                    // times are compared, not assumed from reading order.
                                    if (tempTime.is_less_than(attribData.timestampLo))
                                    {
                                        attribData.timestampLo = new MessageTimestamp(tempTime);
                                        attribData.bookmarkLo = msg.bookmark();
                                    }
                                    if (tempTime.is_greater_than(attribData.timestampHi))
                                    {
                                        attribData.timestampHi = new MessageTimestamp(tempTime);
                                        attribData.bookmarkHi = msg.bookmark();
                                    }
                                }   // end if we have seen this filter value before
                                else
                                {
                                    // this is a new match for this filter
                                    attribData = new AttribData();
                                    attribData.timestampLo = new MessageTimestamp(msg.timestamp());
                                    attribData.timestampHi = new MessageTimestamp(msg.timestamp());
                                    attribData.value = valString;
                                    attribData.bookmarkLo = msg.bookmark();
                                    attribData.bookmarkHi = msg.bookmark();
                                    attribData.count = 1;
                                    // A new value starts with count 1, and both time bounds and
                                    // both bookmarks point at this message.
                                    dataPoints.Add(attribData);
                                }   // end else save new filter value match

                                    
                                // if we have more than a hundred new data points or it has been a couple
                                // seconds since we told the UI, update the UI
                                if
                                (
                                    dataPoints.Count > 100
                                    || (DateTime.Now - lastTime).Seconds > 2
                                )
                                {
                                    // BeginInvoke passes the list itself. A fresh list is created
                                    // right after, so the UI thread never reads a list the worker
                                    // is still filling.
                                    if (!IsDisposed)
                                    {
                                        BeginInvoke(m_NewDataPoint, new object[] { this, dataPoints });
                                    }
                                    dataPoints = new List<AttribData>();
                                    lastTime = DateTime.Now;
                                }   // end may report to the UI

                                break;  // exit for - we found a value
                            }   // end if matching context attribute
                        }   // end foreach attribute value
                    }   // end if there is a context attribute active on the message

                    // Checked after every message, whether or not it matched, so a cancel from
                    // Dispose stops the scan within one message.
                    if (m_readerControl.is_cancel_operation_set())
                    {
                        throw new ArgumentOutOfRangeException();
                    }
                } while (reader.next(msg, m_readerControl));

                // report the last data points
                if (dataPoints.Count > 0 && !IsDisposed)
                {
                    // Sends the final partial batch. An empty batch is not sent.
                    BeginInvoke(m_NewDataPoint, new object[] { this, dataPoints });
                }
            }
            catch (ArgumentOutOfRangeException e)
            {
                // these are standard exceptions from various calls
            }
            catch (Exception e)
            {
                // Any other failure is shown to the user. The rows received so far stay in the
                // list.
                String strErrorMsg = String.Format
                (
                    "{0}\n{1}",
                    "An internal error occurred while processing the log.  Some data may not be accurate.",
                    e.Message
                );
                if (!IsDisposed)
                {
                    BeginInvoke(m_InterfaceMessage, new object[] { this, strErrorMsg });
                }
            }

            // The reader the form holds (m_logReader) is left open so a refresh can reuse it. It
            // is closed and disposed here only when the window is closing (Dispose cancels).
            try
            {
                // The worker closes the reader only when a cancel is set, which happens in
                // Dispose. A normal end leaves it open for the next refresh.
                if (reader != null && m_readerControl.is_cancel_operation_set())
                {
                    close_reader(reader);
                    reader = null;
                }
            }
            catch (Exception e)
            {
            }

            // Tells the UI thread the scan has finished so the state returns to Idle and refresh
            // is allowed again.
            if (!IsDisposed)
            {
                try
                {
                    BeginInvoke(m_LogThreadExited, new object[] { this, EventArgs.Empty });
                }
                catch (InvalidOperationException)
                {
                    // the window closed between the check and the call
                }
            }
        }
        // end background thread worker function
        /////////////////////////////////////////////////////////////////////////

        // called by background thread
        private void OnNewDataPoint(object sender, List<AttribData> dataPoints)
        {
            // Runs on the UI thread. It merges a batch into the list: a value with no row gets a
            // new row, and a value with exactly one row is added into it. The list is re-sorted
            // after each change when a sorter is set.
            try
            {
                foreach (AttribData point in dataPoints)
                {
                    // Finds rows by key, which is the Name set from the value. The false argument
                    // keeps the search out of child items.
                    ListViewItem[] items = listView1.Items.Find(point.value, false);
                    if (items == null || items.Length == 0)
                    {
                        listView1.Items.Add(new DataListViewItem(point, m_iEffectiveZoneOffset));
                        if (listView1.ListViewItemSorter != null)
                        {
                            listView1.Sort();
                        }
                    }   // end if not found
                    else if(items.Length == 1)
                    {
                        (items[0] as DataListViewItem).increment(point);
                        if (listView1.ListViewItemSorter != null)
                        {
                            listView1.Sort();
                        }
                    }   // end if found one
                }   // end foreach data point
            }
            catch (Exception e)
            {
                // A failure part way through leaves the earlier entries of the batch applied. The
                // message is shown once.
                LogWindow.ShowStandardException("An internal error occurred while processing the log.  Some data may not be accurate.");
            }
        }

        /// <summary>
        /// Starts another scan from the saved bookmark, so only messages added since the last scan
        /// are counted into the existing rows. Ignored while a scan is running.
        /// </summary>
        private void refreshReportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (m_workState != EWorkState.eWorkState_Idle)
                {
                    // don't do a thing
                    return;
                }
                // Uses the same start sequence as OnHandleCreated: reset the cancel, start the
                // thread, then mark the window busy.
                m_readerControl.reset_cancel_operation();
                m_workThread = new Thread(new ThreadStart(LogWorkerThread));
                m_workThread.Start();
                Thread.Sleep(0);
                toolStripStatusLabel.Text = "Working...";
                m_workState = EWorkState.eWorkState_Busy;
            }
            catch (Exception excp)
            {
                LogWindow.ShowStandardException(excp, "An error occurred while refreshing the report");
            }
        }

        /// <summary>
        /// Jumping needs exactly one selected row and an owner window to jump in.
        /// </summary>
        private void searchToolStripMenuItem_DropDownOpening(object sender, System.EventArgs e)
        {
            bool bEnabled =
                listView1.SelectedItems.Count == 1
                && m_OwnerLogWindow != null;

            searchJumpEarliestToolStripMenuItem.Enabled = bEnabled;
            searchJumpLatestToolStripMenuItem.Enabled = bEnabled;
        }

        /// <summary>
        /// Sets each item's enabled state from the current selection every time the menu opens.
        /// Jump items need one selected row, add-to-filter needs at least one, and refresh is
        /// enabled only while idle.
        /// </summary>
        private void ContextMenuStrip_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                // Enables the context menu items and adjusts their text to the selection
                if (sender is ContextMenuStrip)
                {
                    m_contextMenuJumpFirst.Enabled = false;
                    m_contextMenuJumpLast.Enabled = false;
                    m_contextMenuAddToFilter.Enabled = false;
                    m_contextMenuRefresh.Enabled = false;

                    bool bIsSingleItemEnabled =
                        listView1.SelectedItems.Count == 1
                        && m_OwnerLogWindow != null;
                    m_contextMenuJumpFirst.Enabled = bIsSingleItemEnabled;
                    m_contextMenuJumpLast.Enabled = bIsSingleItemEnabled;


                    m_contextMenuAddToFilter.Enabled = 
                              listView1.SelectedItems.Count > 0
                              && m_OwnerLogWindow != null;

                    if (m_contextMenuAddToFilter.Enabled)
                    {
                        // build up a string of all the selected attribute values
                        StringBuilder str = new StringBuilder();
                        // Joins the selected values with commas. For values a and b the item reads
                        // "&Add Context Values 'a,b' To Filter". The joined text is passed through
                        // Helpers.Ellipsesify with the arguments true and 80.
                        foreach (DataListViewItem item in listView1.SelectedItems)
                        {
                            if (str.Length > 0)
                            {
                                str.Append(",");
                            }
                            str.Append(item.Name);
                        }
                        m_contextMenuAddToFilter.Text = String.Format("&Add Context Value{0} '{1}' To Filter"
                            , listView1.SelectedItems.Count > 1 ? "s" : ""
                            , Helpers.Ellipsesify(str.ToString(), true, 80));
                    }
                    else
                    {
                        m_contextMenuAddToFilter.Text = "&Add Context Value To Filter";
                    }
                    m_contextMenuRefresh.Enabled = EWorkState.eWorkState_Idle == m_workState;
                }
            }
            catch (Exception excp)
            {
                // we suppress any exception and just don't call Cancel, causing it to open.
            }
        }

        /// <summary>
        /// Moves the owner log window to the selected value's earliest timestamp and brings that
        /// window to the front.
        /// </summary>
        private void searchJumpEarliestToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            if
            (
                listView1.SelectedItems.Count == 1
                && m_OwnerLogWindow != null
            )
            {
                DataListViewItem item = listView1.SelectedItems[0] as DataListViewItem;
                if (item != null)
                {
                    MessageTimestamp time = item.earliest_time;
                    m_OwnerLogWindow.JumpToTimestamp(time, true);
                    m_OwnerLogWindow.Activate();
                }
            }
        }

        /// <summary>
        /// Same as the earliest jump, but uses the row's latest timestamp.
        /// </summary>
        private void searchJumpLatestToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            if
            (
                listView1.SelectedItems.Count == 1
                && m_OwnerLogWindow != null
            )
            {
                DataListViewItem item = listView1.SelectedItems[0] as DataListViewItem;
                if (item != null)
                {
                    MessageTimestamp time = item.latest_time;
                    m_OwnerLogWindow.JumpToTimestamp(time, true);
                    m_OwnerLogWindow.Activate();
                }
            }
        }

        /// <summary>
        /// Entry points for backward and forward Find. Both open the dialog with the given
        /// direction preselected.
        /// </summary>
        internal void searchFindValueBackToolStripMenuItem_Click(object sender, EventArgs e)
        {
            searchFindValueCommonToolStripMenuItem_Click(FilteredReader.EScanDirection.eScanDirection_Backward);
        }

        internal void searchFindValueToolStripMenuItem_Click(object sender, EventArgs e)
        {
            searchFindValueCommonToolStripMenuItem_Click(FilteredReader.EScanDirection.eScanDirection_Forward);
        }

        /// <summary>
        /// Shows the Find dialog prefilled with the last search. When the user accepts non-empty
        /// text, the text and flags are stored, a regex is built if regex mode is on, and the first
        /// match is sought at once in the dialog's direction.
        /// </summary>
        private void searchFindValueCommonToolStripMenuItem_Click(FilteredReader.EScanDirection direction)
        {
            try
            {
                // present a Find dialog
                FindStringDialog dlg = new FindStringDialog();

                dlg.Icon = this.Icon;
                dlg.Text = "Find Context Attribute Value";
                dlg.SearchText = m_SearchDlgLastText;
                dlg.SearchDirection = direction;
                dlg.filterModeFlags = m_SearchDlgLastFlags;
                dlg.filterFormatFlags = m_SearchDlgLastFlags2;

                // disable certain search controls not germane to context attributes
                dlg.DisableControls(LogFilterOnString.EMatchFormatFlag.eMatchFormatFlag_IncludeFuncName);
                dlg.DisableControls(LogFilterOnString.EMatchModeFlag.eMatchModeFlag_SameThread);
                dlg.UpdateControlText(LogFilterOnString.EMatchFormatFlag.eMatchFormatFlag_IgnoreInvalidSeq, "match &whole word");

                if
                (
                    dlg.ShowDialog(this) == DialogResult.OK
                    && dlg.SearchText != null
                    && dlg.SearchText != String.Empty
                )
                {
                    // save last used search string
                    m_SearchDlgLastText = dlg.SearchText;
                    m_SearchDlgLastFlags = dlg.filterModeFlags;
                    m_SearchDlgLastFlags2 = dlg.filterFormatFlags;

                    // just compile the regex each time - the search speed is effectively the same for a single
                    // regex as a regular search string
                    if((m_SearchDlgLastFlags & LogFilterOnString.EMatchModeFlag.eMatchModeFlag_UseRegexp) > 0)
                    {
                        // The regex is rebuilt on every accepted search. In non-regex modes the
                        // old regex is kept but is_search_match does not use it.
                        RegexOptions    regexFlags  =   RegexOptions.Compiled|RegexOptions.Singleline; 

                        if((m_SearchDlgLastFlags & LogFilterOnString.EMatchModeFlag.eMatchModeFlag_CaseInsensitive) > 0)
                        {
                            regexFlags |= RegexOptions.IgnoreCase;
                        }

                        String      strFinder   = m_SearchDlgLastText;

                        // insert wotd (LogFilterOnString.EMatchFormatFlag.eMatchFormatFlag_IgnoreInvalidSeq): 'wotd' == 'whole object'
                        if((m_SearchDlgLastFlags2 & LogFilterOnString.EMatchFormatFlag.eMatchFormatFlag_IgnoreInvalidSeq) > 0)
                        {
                            // The text is known to be non-empty here, so indexing its first and
                            // last characters is within range. Anchors are added only where
                            // missing: "abc" becomes "^abc$" and "^abc" becomes "^abc$".
                            if(strFinder[0] != '^')
                            {
                                // insert '^' at the beginning
                                strFinder = "^" + strFinder;
                            }
                            if(strFinder[strFinder.Length-1] != '$')
                            {
                                // insert '$' at the end
                                strFinder = strFinder + "$";
                            }
                        }

                        m_SearchDlgLastRegex = new Regex(strFinder, regexFlags);
                    }
                    searchFindAgainCommonToolStripMenuItem_Click(dlg.SearchDirection);
                }
            }
            catch (Exception excp)
            {
                // it is too much of a hassle to Undo the above, in case it fails
                LogWindow.ShowStandardException(excp, "An error occurred.");
            }

            return;
        }

        internal void searchFindAgainToolStripMenuItem_Click(object sender, EventArgs e)
        {
            searchFindAgainCommonToolStripMenuItem_Click(FilteredReader.EScanDirection.eScanDirection_Forward);
        }

        internal void searchFindAgainBackToolStripMenuItem_Click(object sender, EventArgs e)
        {
            searchFindAgainCommonToolStripMenuItem_Click(FilteredReader.EScanDirection.eScanDirection_Backward);
        }

        /// <summary>
        /// Moves the selection to the next matching row, wrapping around the list. It beeps for an
        /// empty list or no match, opens the Find dialog if nothing has been searched yet, and does
        /// nothing when only one row exists.
        /// </summary>
        private void searchFindAgainCommonToolStripMenuItem_Click(FilteredReader.EScanDirection eDirection)
        {
            try
            {
                if(listView1.Items.Count == 0)
                {
                    System.Media.SystemSounds.Beep.Play();
                    return;
                }

                // skip if we don't already have a previous find
                if (m_SearchDlgLastText == String.Empty)
                {
                    searchFindValueToolStripMenuItem_Click(this, new System.EventArgs());
                    return;
                }

                // skip if there is only one item
                if (listView1.Items.Count == 1) { return; }

                // Without a focused row the search starts from index 0, so a forward search begins
                // at row 1.
                int indx = (listView1.FocusedItem != null) ? listView1.FocusedItem.Index : -1;
                if (indx == -1) { indx = 0; }

                int iDelta = (eDirection == FilteredReader.EScanDirection.eScanDirection_Forward)?1:-1;

                // we start one after where we currently are resting
                int iMatchCount = listView1.Items.Count;
                // Tests every row except the starting one. With indx 2 and 5 rows, forward visits
                // 3, 4, 0 and 1. Backward from indx 0 visits 4, 3, 2 and 1. Adding iMatchCount
                // keeps the backward sum non-negative before the modulo.
                for (int i = 0; i < iMatchCount - 1; i++)
                {
                    int     ii = ((indx + (i*iDelta) + iDelta + iMatchCount) % iMatchCount);

                    // get haystack
                    if (is_search_match(ii))
                    {
                        // Leaves exactly the matching row selected and focuses it, so the next
                        // find-again continues from there.
                        foreach (ListViewItem item in listView1.Items)
                        {
                            item.Selected = item.Index == ii;
                        }
        
                        listView1.FocusedItem = listView1.Items[ii];
                        return;
                    }
                }

                System.Media.SystemSounds.Beep.Play();
            }
            catch (Exception excp)
            {
                // it is too much of a hassle to Undo the above, in case it fails
                LogWindow.ShowStandardException(excp, "An error occurred.");
            }

            return;
        }

        /// <summary>
        /// Tests the value text of one row against the stored search in one of three modes: the
        /// prepared regex, whole-value equality, or substring search. The case flag applies to the
        /// last two through ignore-case comparisons.
        /// </summary>
        private bool is_search_match(int indx)
        {
            // get haystack
            String str = listView1.Items[indx].Text;

            bool bFound = false;

            if ((m_SearchDlgLastFlags & LogFilterOnString.EMatchModeFlag.eMatchModeFlag_UseRegexp) > 0)
            {
                // we have already decorated with wotd if necessary.
                bFound = m_SearchDlgLastRegex.IsMatch(str);
            }
            else if ((m_SearchDlgLastFlags2 & LogFilterOnString.EMatchFormatFlag.eMatchFormatFlag_IgnoreInvalidSeq) > 0)
            {
                // Whole-value mode: the text must equal the entire value. String.Compare is given
                // the case flag as its ignoreCase argument.
                bool bCI = ((m_SearchDlgLastFlags & LogFilterOnString.EMatchModeFlag.eMatchModeFlag_CaseInsensitive) > 0);
                bFound =
                    0 == String.Compare(m_SearchDlgLastText, str, bCI);
            }
            else
            {
                StringComparison    eComp = StringComparison.CurrentCulture;
                if ((m_SearchDlgLastFlags & LogFilterOnString.EMatchModeFlag.eMatchModeFlag_CaseInsensitive) > 0)
                {
                    eComp = StringComparison.CurrentCultureIgnoreCase;
                }
                bFound =
                    str.IndexOf(m_SearchDlgLastText, eComp) > -1;
            }
            return bFound;
        }

        /// <summary>
        /// Copies the selected rows, or the focused row when none is selected, as tab-separated
        /// text with one line per row. Each cell, including the last one, is followed by a tab.
        /// </summary>
        internal void copyToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (listView1.Items.Count == 0)
                {
                    return;
                }

                if (listView1.SelectedIndices.Count == 0 && (listView1.FocusedItem == null || listView1.FocusedItem.Index == -1))
                {
                    return;
                }

                StringBuilder str = new StringBuilder();
                System.Windows.Forms.DataObject obj = new DataObject();

                if (listView1.SelectedIndices.Count > 0)
                {
                    foreach (ListViewItem item in listView1.SelectedItems)
                    {
                        foreach (ListViewItem.ListViewSubItem column in item.SubItems)
                        {
                            str.Append(column.Text);
                            str.Append("\t");
                        }
                        str.Append(Environment.NewLine);
                    }
                }
                else
                {
                    ListViewItem item = listView1.FocusedItem;
                    foreach (ListViewItem.ListViewSubItem column in item.SubItems)
                    {
                        str.Append(column.Text);
                        str.Append("\t");
                    }
                    str.Append(Environment.NewLine);
                }

                // SetData with autoConvert true lets the text be read in other text formats. The
                // true argument to SetDataObject keeps the data on the clipboard after the
                // application exits.
                obj.SetData(DataFormats.UnicodeText, true, str.ToString());
                Clipboard.SetDataObject(obj, true);
            }
            catch (Exception excp)
            {
                LogWindow.ShowStandardException(excp, "An error occurred while accessing the clipboard.");
            }

            return;
        }

        /// <summary>
        /// Builds a filter from the selected values and passes it to the owner window. String and
        /// UUID attributes use their value text as is. Other types are parsed as UInt64, and values
        /// that fail to parse are skipped.
        /// </summary>
        private void searchAddValueToFilter_Click(object sender, EventArgs e)
        {
            try
            {
                if
                (
                    listView1.SelectedItems.Count > 0
                    && m_OwnerLogWindow != null
                )
                {
                    ILogFilter filter = null;
                    switch (m_contextAttribute.type())
                    {
                        case EContextAttributeType.eCAT_UUID:
                        case EContextAttributeType.eCAT_String:
                            {
                                StringVector_t  vect = new StringVector_t();
                                foreach (DataListViewItem item in listView1.SelectedItems)
                                {
                                    vect.Add(item.Name);
                                }
                                filter = new LogFilterOnStringContextAttribute(m_contextAttribute.name(), vect);
                            }
                            break;
                        default:
                            {
                                UInt64Vector_t vect = new UInt64Vector_t();
                                foreach (DataListViewItem item in listView1.SelectedItems)
                                {
                                    try
                                    {
                                        vect.Add(Convert.ToUInt64(item.Name));
                                    }
                                    catch (Exception excp)
                                    {
                                        // just skip ones we cannot convert ...
                                    }
                                }
                                // When no selected value parses, filter stays null and the owner's
                                // filter is left unchanged.
                                if (vect.Count > 0)
                                {
                                    filter = new LogFilterOnValueContextAttribute(m_contextAttribute.name(), vect);
                                }
                            }
                            break;
                    }

                    if (filter != null)
                    {
                        m_OwnerLogWindow.add_current_message_to_filter_common(filter);
                    }
                }
            }
            catch (Exception excp)
            {
                LogWindow.ShowStandardException(excp, "An error occurred while adjusting the filter");
            }
        }

        /// <summary>
        /// Clicking a column sorts by it ascending. Clicking the same column again flips the order,
        /// so three clicks on Count give ascending, then descending, then ascending. Assigning
        /// ListViewItemSorter sorts the list at once, and later batches are sorted by it as they
        /// arrive.
        /// </summary>
        private void listView1_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
        {
            try
            { 
                bool bIsAscending = false;
                // The as casts below are reached only when the current sort column matches, so the
                // stored sorter is of the matching type.
                switch (e.Column)
                {
                    case 0:
                        bIsAscending =
                            m_iCurrentSortColumn == 0
                            && listView1.ListViewItemSorter != null
                            && (listView1.ListViewItemSorter as MyValueSorter).Ascending;
                        listView1.ListViewItemSorter = new MyValueSorter(!bIsAscending);
                        m_iCurrentSortColumn = 0;
                        break;
                    case 1:
                        bIsAscending =
                            m_iCurrentSortColumn == 1
                            && listView1.ListViewItemSorter != null
                            && (listView1.ListViewItemSorter as MyFirstTimeSorter).Ascending;
                        listView1.ListViewItemSorter = new MyFirstTimeSorter(!bIsAscending);
                        m_iCurrentSortColumn = 1;
                        break;
                    case 2:
                        bIsAscending =
                            m_iCurrentSortColumn == 2
                            && listView1.ListViewItemSorter != null
                            && (listView1.ListViewItemSorter as MyLastTimeSorter).Ascending;
                        listView1.ListViewItemSorter = new MyLastTimeSorter(!bIsAscending);
                        m_iCurrentSortColumn = 2;
                        break;
                    case 3:
                        bIsAscending =
                            m_iCurrentSortColumn == 3
                            && listView1.ListViewItemSorter != null
                            && (listView1.ListViewItemSorter as MyCountSorter).Ascending;
                        listView1.ListViewItemSorter = new MyCountSorter(!bIsAscending);
                        m_iCurrentSortColumn = 3;
                        break;
                }
            }
            catch (Exception excp)
            {
            }
        }

        /// <summary>
        /// Runs on the UI thread after any worker finishes, normally or not. It marks the window
        /// idle so refresh and the context-menu refresh are enabled again.
        /// </summary>
        private void OnLogThreadExited(object sender, EventArgs e)
        {
            try
            {
                toolStripStatusLabel.Text = "Done.";
                m_workState = EWorkState.eWorkState_Idle;
                m_workThread = null;
            }
            catch (Exception excp)
            {
            }
        }

        /// <summary>
        /// Shows error text from the worker on the UI thread.
        /// </summary>
        private void OnInterfaceMessage(object sender, string strMessage)
        {
            LogWindow.ShowStandardException(strMessage);
        }

        // Closes a reader of either known kind (a LogReader only when open) and disposes it.
        private static void close_reader(ILogReader reader)
        {
            // A LogReader is closed only while open, a MergingLogReader is always closed, and any
            // reader is disposed.
            if (reader is LogReader)
            {
                if ((reader as LogReader).is_open())
                {
                    (reader as LogReader).close();
                }
            }
            else if (reader is MergingLogReader)
            {
                (reader as MergingLogReader).close();
            }
            reader.Dispose();
        }

        /// <summary>
        /// Sets the cancel flag first, so a running worker stops and closes the reader itself. When
        /// no worker is alive, the reader is closed here instead. Together these paths keep the
        /// reader from being left open when the window goes away.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            // additional cleanup before the base Form Dispose finishes, so we can be independent
            if (disposing)
            {
                m_readerControl.cancel_operation();

                // With no worker running, nothing else closes the reader the form holds.
                try
                {
                    // A worker that is still alive owns the close, because its cleanup step runs
                    // once it sees the cancel.
                    if (m_logReader != null && (m_workThread == null || !m_workThread.IsAlive))
                    {
                        close_reader(m_logReader);
                        m_logReader = null;
                    }
                }
                catch (Exception)
                {
                }
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Designer layout. menuStrip1 is hidden and set as MainMenuStrip, and its items carry
        /// MergeAction and MergeIndex values, so in an MDI parent the View and Search items and
        /// their F5, F4 and Shift+F4 shortcuts are merged into the parent's menu. This also creates
        /// the resources manager that CreateContextMenu reads later.
        /// </summary>
        private void InitializeComponent()
        {
            this.resources = new System.ComponentModel.ComponentResourceManager(typeof(context_attrib_report_window));
            this.labelMain = new System.Windows.Forms.Label();
            this.listView1 = new System.Windows.Forms.ListView();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.viewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.refreshReportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.searchToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.searchJumpEarliestToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.searchJumpLatestToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.refreshLogToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.jumpFirstToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.jumpLastToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.statusStrip1.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelMain
            // 
            this.labelMain.AutoSize = true;
            this.labelMain.Location = new System.Drawing.Point(12, 9);
            this.labelMain.Name = "labelMain";
            this.labelMain.Size = new System.Drawing.Size(182, 13);
            this.labelMain.TabIndex = 0;
            this.labelMain.Text = "Usages of context attribute {0} in {1}:";
            // 
            // listView1
            // 
            this.listView1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.listView1.Location = new System.Drawing.Point(12, 25);
            this.listView1.Name = "listView1";
            this.listView1.Size = new System.Drawing.Size(463, 285);
            this.listView1.TabIndex = 1;
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = System.Windows.Forms.View.Details;
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel});
            this.statusStrip1.Location = new System.Drawing.Point(0, 322);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(487, 22);
            this.statusStrip1.TabIndex = 2;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // toolStripStatusLabel
            // 
            this.toolStripStatusLabel.Name = "toolStripStatusLabel";
            this.toolStripStatusLabel.Size = new System.Drawing.Size(38, 17);
            this.toolStripStatusLabel.Text = "Ready";
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.viewToolStripMenuItem,
            this.searchToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(487, 24);
            this.menuStrip1.TabIndex = 3;
            this.menuStrip1.Text = "menuStrip1";
            this.menuStrip1.Visible = false;
            // 
            // viewToolStripMenuItem
            // 
            this.viewToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.refreshReportToolStripMenuItem});
            this.viewToolStripMenuItem.Name = "viewToolStripMenuItem";
            this.viewToolStripMenuItem.Size = new System.Drawing.Size(41, 20);
            this.viewToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.MatchOnly;
            this.viewToolStripMenuItem.Text = "&View";
            // 
            // refreshReportToolStripMenuItem
            // 
            this.refreshReportToolStripMenuItem.Name = "refreshReportToolStripMenuItem";
            this.refreshReportToolStripMenuItem.Size = new System.Drawing.Size(159, 22);
            this.refreshReportToolStripMenuItem.Text = "&Refresh Report";
            this.refreshReportToolStripMenuItem.ShortcutKeyDisplayString = "F5";
            this.refreshReportToolStripMenuItem.ShowShortcutKeys = true;
            this.refreshReportToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F5;
            this.refreshReportToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("refreshNowToolStripButton.Image")));
            this.refreshReportToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Cyan;
            this.refreshReportToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.refreshReportToolStripMenuItem.MergeIndex = 8;
            // 
            // searchToolStripMenuItem
            // 
            this.searchToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.searchJumpEarliestToolStripMenuItem,
            this.searchJumpLatestToolStripMenuItem});
            this.searchToolStripMenuItem.Name = "searchToolStripMenuItem";
            this.searchToolStripMenuItem.Size = new System.Drawing.Size(41, 20);
            this.searchToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.searchToolStripMenuItem.MergeIndex = 4;
            this.searchToolStripMenuItem.Text = "&Search";
            // 
            // searchJumpEarliestToolStripMenuItem
            // 
            this.searchJumpEarliestToolStripMenuItem.Name = "searchJumpEarliestToolStripMenuItem";
            this.searchJumpEarliestToolStripMenuItem.Size = new System.Drawing.Size(159, 22);
            this.searchJumpEarliestToolStripMenuItem.Text = "Jump to &First Seen Time";
            this.searchJumpEarliestToolStripMenuItem.ShortcutKeyDisplayString = "F4";
            this.searchJumpEarliestToolStripMenuItem.ShowShortcutKeys = true;
            this.searchJumpEarliestToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F4;
            this.searchJumpEarliestToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("jumpFirstAttribute.Image")));
            this.searchJumpEarliestToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Cyan;
            this.searchJumpEarliestToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.searchJumpEarliestToolStripMenuItem.MergeIndex = 0;
            // 
            // searchJumpLatestToolStripMenuItem
            // 
            this.searchJumpLatestToolStripMenuItem.Name = "searchJumpLatestToolStripMenuItem";
            this.searchJumpLatestToolStripMenuItem.Size = new System.Drawing.Size(159, 22);
            this.searchJumpLatestToolStripMenuItem.Text = "Jump to &Last Seen Time";
            this.searchJumpLatestToolStripMenuItem.ShortcutKeyDisplayString = "Shift+F4";
            this.searchJumpLatestToolStripMenuItem.ShowShortcutKeys = true;
            this.searchJumpLatestToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.F4)));
            this.searchJumpLatestToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("jumpLastAttribute.Image")));
            this.searchJumpLatestToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Cyan;
            this.searchJumpLatestToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.searchJumpLatestToolStripMenuItem.MergeIndex = 1;
            // 
            // refreshLogToolStripButton
            // 
            this.refreshLogToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.refreshLogToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("refreshNowToolStripButton.Image")));
            this.refreshLogToolStripButton.ImageTransparentColor = System.Drawing.Color.Cyan;
            this.refreshLogToolStripButton.Name = "refreshLogToolStripButton";
            this.refreshLogToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.refreshLogToolStripButton.Text = "Refresh Display (F5)";
            // 
            // jumpFirstToolStripButton
            // 
            this.jumpFirstToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.jumpFirstToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("jumpFirstAttribute.Image")));
            this.jumpFirstToolStripButton.ImageTransparentColor = System.Drawing.Color.Cyan;
            this.jumpFirstToolStripButton.Name = "jumpFirstToolStripButton";
            this.jumpFirstToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.jumpFirstToolStripButton.Text = "Jump to First Seen Time (F4)";
            // 
            // jumpLastToolStripButton
            // 
            this.jumpLastToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.jumpLastToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("jumpLastAttribute.Image")));
            this.jumpLastToolStripButton.ImageTransparentColor = System.Drawing.Color.Cyan;
            this.jumpLastToolStripButton.Name = "jumpLastToolStripButton";
            this.jumpLastToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.jumpLastToolStripButton.Text = "Jump to Last Seen Time (Shift+F4)";
            // 
            // context_attrib_report_window
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(487, 344);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.menuStrip1);
            this.Controls.Add(this.listView1);
            this.Controls.Add(this.labelMain);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "context_attrib_report_window";
            this.Text = "Context Attribute {0} Report";
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
