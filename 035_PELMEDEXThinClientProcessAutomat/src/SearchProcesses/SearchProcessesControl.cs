/*
 * Searches process instances and shows the results in a grid. The user enters search terms, and
 * can open a drop-down of advanced criteria. Clicking the search button builds a criteria object
 * and runs the repository query on a background worker. When the worker completes, the result list
 * is bound to a read-only, single-select grid, the grid's previous sort is reapplied, and an info
 * bar reports an empty or truncated result set. Column widths, order and sort are read from the
 * profile store during load and written back when the user resizes, reorders or clicks a header.
 * The grid links interactions dragged from the user's own queue to a process row, starts a drag of
 * a row's data itself, and relays selection, double-click, Enter and search events to the host.
 */
namespace PELMEDEX.ThinClient.ProcessAutomation.SearchProcesses
{
    #region Using Directives

    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Drawing;
    using System.Globalization;
    using System.Windows.Forms;
    using PELMEDEX.IceLib.Connection;
    using PELMEDEX.IceLib.Interactions;
    using Interaction = PELMEDEX.ThinClient.Interaction; // the drag data is the client's interaction, not IceLib's
    using PELMEDEX.ProcessAutomation.ProcessMonitor.Module;
    using PELMEDEX.ThinClient.ClientHelpers;
    using PELMEDEX.ThinClient.Common;
    using PELMEDEX.ThinClient.Desktop;
    using PELMEDEX.ThinClient.ProcessAutomation.Properties;
    using PELMEDEX.Windows.Forms;

    #endregion

    /// <summary>
    /// Represents the search processes control.
    /// </summary>
    public class SearchProcessesControl: UserControl
    {
        /// <summary>
        /// The advanced criteria panel. OnLoad makes it the popup content of the search drop-down.
        /// Its process id, date range type and dates feed every search built in the button's Click
        /// handler.
        /// </summary>
        private AdvancedSearchControl m_AdvancedSearchControl = new AdvancedSearchControl();
        /// <summary>
        /// Prefix under which the "Columns" and "Sort" profile entries are kept. InitColumns reads
        /// it only during OnLoad, so any change through SettingsNamespace must be made before the
        /// control loads.
        /// </summary>
        private string m_SettingsNamespace = @"ProcessAutomation\SearchProcessesControl";
        /// <summary>
        /// Starts true so that width and display-index changes raised while the designer layout and
        /// the saved settings are applied are not written straight back to the profile.
        /// </summary>
        private bool m_IsLoading = true;
        /// <summary>
        /// Result of the last search. PerformSearch writes it on the worker thread, and UpdateGrid
        /// binds it on the UI thread. PerformSearch nulls it first, so a search that throws before
        /// the query returns leaves null, and UpdateGrid then clears the grid.
        /// </summary>
        private SortableBindingList<ProcessInstanceData> m_ProcessData;
        /// <summary>
        /// Read from the saved "Sort" entry by InitColumns. SaveColumns overwrites it from the
        /// grid's current sort order, but only when that order is not None.
        /// </summary>
        private ListSortDirection m_SortDirection = ListSortDirection.Ascending;
        /// <summary>
        /// The column named by the saved "Sort" entry, matched by header text. SaveColumns replaces
        /// it with the grid's sorted column.
        /// </summary>
        private DataGridViewColumn m_SortColumn = null;

        /// <summary>
        /// Matches ShowInfoBar so that it can be reposted to the UI thread through BeginInvoke.
        /// </summary>
        private delegate void ShowInfoBarDelegate(string message, bool show);

        #region Designer Fields

        private System.ComponentModel.IContainer components;
        private Infragistics.Win.Misc.UltraDropDownButton m_SearchUltraDropDownButton;
        private System.Windows.Forms.TextBox m_SearchTermsTextBox;
        private System.Windows.Forms.Panel m_SearchControlsPanel;
        private Infragistics.Win.Misc.UltraPopupControlContainer m_UltraPopupControlContainer;
        private System.Windows.Forms.DataGridView m_ResultsDataGridView;
        private System.Windows.Forms.BindingSource m_ProcessInstanceDataBindingSource;
        private System.ComponentModel.BackgroundWorker m_SearchBackgroundWorker;
        private System.Windows.Forms.PictureBox m_ProgressBarPictureBox;
        private System.Windows.Forms.Panel m_ResultsPanel;
        private Infragistics.Win.Misc.UltraLabel m_InfoBarUltraLabel;
        private Infragistics.Win.UltraWinToolTip.UltraToolTipManager m_UltraToolTipManager;
        private System.Windows.Forms.DataGridViewTextBoxColumn m_NameDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn m_InitiatorDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn m_ProcessIdDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn m_DetailsDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn m_StatusDataGridViewTextBoxColumn;
        private PELMEDEX.Common.UI.CustomControls.Table.DataGridViewFillerColumn m_FillerColumn;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SearchProcessesControl"/> class.
        /// </summary>
        public SearchProcessesControl()
        {
            InitializeComponent();
            
        }

        #endregion

        #region Public Properties

        public string SettingsNamespace
        {
            get { return m_SettingsNamespace; }
            set { m_SettingsNamespace = value;}
        }

        /// <summary>
        /// The grid uses full-row selection with MultiSelect off, so this holds at most one row.
        /// </summary>
        public DataGridViewSelectedRowCollection SelectedRows
        {
            get { return m_ResultsDataGridView.SelectedRows; }
        }

        /// <summary>
        /// Return the search button so it can be used as the forms "default" button.
        /// </summary>
        public IButtonControl SearchButton
        {
            // The drop-down button implements IButtonControl, so a host form can use it as its
            // accept button and Enter then starts a search.
            get { return m_SearchUltraDropDownButton; }
        }

        #endregion

        #region Events

        private event EventHandler<ProcessInstanceDataEventArgs> m_OnProcessDoubleClicked;
        /// <summary>
        /// Raised with the row's bound data when a data row is double-clicked with the left button.
        /// </summary>
        internal event EventHandler<ProcessInstanceDataEventArgs> OnProcessDoubleClicked
        {
            add { m_OnProcessDoubleClicked += value; }
            remove { m_OnProcessDoubleClicked -= value; }
        }

        private event EventHandler m_OnSelectionChanged;
        /// <summary>
        /// Backed by m_OnSelectionChanged and raised from the grid's SelectionChanged with the
        /// grid's own event args.
        /// </summary>
        public event EventHandler OnSelectedChanged
        {
            add { m_OnSelectionChanged += value; }
            remove { m_OnSelectionChanged -= value; }
        }

        private event EventHandler m_OnSearchButtonClicked;
        public event EventHandler OnSearchButtonClicked
        {
            add { m_OnSearchButtonClicked += value; }
            remove { m_OnSearchButtonClicked -= value; }
        }

        private event EventHandler m_OnSearchTextBoxEnter;
        public event EventHandler OnSearchTextBoxEnter
        {
            add { m_OnSearchTextBoxEnter += value; }
            remove { m_OnSearchTextBoxEnter -= value; }
        }

        /// <summary>
        /// Raised when a bare Enter key is pressed in the grid; the key is then marked handled.
        /// </summary>
        private event EventHandler m_OnGridEnterKeyPressed;
        public event EventHandler OnGridEnterKeyPressed
        {
            add { m_OnGridEnterKeyPressed += value; }
            remove { m_OnGridEnterKeyPressed -= value; }
        }
        #endregion

        #region Public Overrides

        /// <summary>
        /// Called when the user controll loads.
        /// </summary>
        /// <param name="e">Contains the event args.</param>
        protected override void OnLoad(EventArgs e)
        {
            // Set again because the code below restores column widths and display indexes, and
            // those changes must not trigger SaveColumns.
            m_IsLoading = true;
            // The designer sets the popup container's PopupControl to this control; here it is
            // repointed to the advanced search panel, so the drop-down shows the criteria.
            m_SearchUltraDropDownButton.PopupItem = m_UltraPopupControlContainer;
            m_SearchUltraDropDownButton.DrawFilter = new DropdownButtonDrawFilter();
            m_UltraPopupControlContainer.PopupControl = m_AdvancedSearchControl;
            m_InfoBarUltraLabel.Appearance.Image = PELMEDEX.ThinClient.ProcessAutomation.Properties.Resources.InfoBubble;

            // Register listeners.
            m_AdvancedSearchControl.SearchButtonClicked += m_AdvancedSearchControl_AdvancedSearch;

            // Profile reads and the session subscription are skipped in the designer.
            if (!this.DesignMode)
            {
                // Keeps Enabled in step with the connection. The handler is removed again in
                // Dispose.
                ConnManager.IceLibSession.ConnectionStateChanged += IceLibSession_ConnectionStateChanged;

                // Initialize the columns.
                InitColumns();
            }
            
            // Sets the starting state, because the state-changed event only reports later
            // transitions.
            this.Enabled = ConnManager.Up;
            base.OnLoad(e);

            // From here on, user changes to column width or order are persisted.
            m_IsLoading = false;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">If true, it is from Dispose, if false from a finalizer</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Drops the reference to the result list. The grid's DataSource is left as it is.
                m_ProcessData = null;

                // Release resources.
                if (m_AdvancedSearchControl != null)
                {
                    // Unregister listeners.
                    m_AdvancedSearchControl.SearchButtonClicked -= m_AdvancedSearchControl_AdvancedSearch;
                    
                    // Release resources.
                    m_AdvancedSearchControl.Dispose();
                }

                // Unregister listeners.
                if (ConnManager.IceLibSession != null)
                {
                    // Removing the handler lets the session stop holding a reference to this
                    // control.
                    ConnManager.IceLibSession.ConnectionStateChanged -= IceLibSession_ConnectionStateChanged;
                }

                // Un-Register from event hooks
                m_OnProcessDoubleClicked = null;
                // Clears every relayed event, so a host that forgets to unsubscribe is not kept
                // reachable from this control.
                m_OnSelectionChanged = null;
                m_OnSearchButtonClicked = null;
                m_OnSearchTextBoxEnter = null;
                m_OnGridEnterKeyPressed = null;

                // components owns the popup container, binding source and tooltip manager created
                // in InitializeComponent.
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        #endregion

        /// <summary>
        /// Initializes the columns.
        /// </summary>
        protected void InitColumns()
        {
            // Load the columns.
            string[] columns;
            // Each entry is "HeaderText;Width;DisplayIndex", the form SaveColumns writes. Entries
            // with any other number of fields are skipped. For example, with six columns,
            // "Status;120;2" sets the Status column's width to 120 and its position to 2, while
            // "Status;120;6" sets only the width because 6 is outside 0..5.
            ProfileManager.GetValues(m_SettingsNamespace, "Columns", out columns);
            if (columns != null)
            {
                foreach (string column in columns)
                {
                    string[] values = column.Split(';');
                    if (values.Length == 3)
                    {
                        foreach (DataGridViewColumn currentColumn in m_ResultsDataGridView.Columns)
                        {
                            // Matching is by exact, case-sensitive header text, so a saved header
                            // that differs from the current header text restores nothing for that
                            // column.
                            if (currentColumn.HeaderText.Equals(values[0], StringComparison.Ordinal))
                            {
                                // Set the width.
                                int width = -1;
                                // A failed TryParse yields 0. A width of 0 is ignored by the check
                                // below, but a display index of 0 is in range and is applied.
                                int.TryParse(values[1], out width);
                                int displayIndex = -1;
                                int.TryParse(values[2], out displayIndex);

                                if (width > 0)
                                {
                                    currentColumn.Width = width;    
                                }

                                // Only reset the display index if it is in bounds.
                                if (displayIndex < 0 || displayIndex >= m_ResultsDataGridView.Columns.Count)
                                {
                                    // An out-of-range index leaves the designer order for this
                                    // column and stops the search, since the header has been
                                    // found.
                                    break;
                                }

                                // Set the display index after the column is enabled.
                                currentColumn.DisplayIndex = displayIndex;

                                break;
                            }
                        }                        
                    }
                }
            }

            // Load the sort.
            string stringSort;
            // Stored as "HeaderText;SortOrder", for example "Name;Descending".
            ProfileManager.GetValue(m_SettingsNamespace, "Sort", out stringSort);
            if (!string.IsNullOrEmpty(stringSort))
            {
                var values = stringSort.Split(';');
                // A saved order of None means no sort column or direction is restored.
                if (values[1] != SortOrder.None.ToString())
                {
                    foreach (DataGridViewColumn currentColumn in m_ResultsDataGridView.Columns)
                    {
                        if (currentColumn.HeaderText == values[0])
                        {
                            m_SortColumn = currentColumn;
                            break;
                        }
                    }

                    if (m_SortColumn != null)
                    {
                        // Any value other than "Descending" restores as Ascending.
                        m_SortDirection = values[1] == SortOrder.Descending.ToString() ? ListSortDirection.Descending : ListSortDirection.Ascending;            
                    }
                }
            }
        }

        private void SaveColumns()
        {
            try
            {
                // One entry per grid column, the filler column included, in collection order
                // rather than display order.
                var cols = new ArrayList();

                foreach (DataGridViewColumn col in m_ResultsDataGridView.Columns)
                {
                    // For example, "Initiator;120;1" for a 120-pixel Initiator column shown
                    // second.
                    cols.Add(col.HeaderText + ";" + col.Width + ";" + col.DisplayIndex);
                }

                ProfileManager.SetValues(m_SettingsNamespace, "Columns", cols);

                // The "Sort" entry is written only while the grid has a sorted column; otherwise
                // the previously saved entry is kept.
                if (m_ResultsDataGridView.SortedColumn != null)
                {
                    m_SortColumn = m_ResultsDataGridView.SortedColumn;
                    if (m_ResultsDataGridView.SortOrder != SortOrder.None)
                    {
                        m_SortDirection = m_ResultsDataGridView.SortOrder == SortOrder.Ascending ? ListSortDirection.Ascending : ListSortDirection.Descending;
                    }
                    
                    // The enum name is written, so InitColumns can compare it against
                    // SortOrder.None and SortOrder.Descending as strings.
                    ProfileManager.SetValue(m_SettingsNamespace, "Sort", m_ResultsDataGridView.SortedColumn.HeaderText + ";" + m_ResultsDataGridView.SortOrder);
                }
            }
            catch (Exception ex)
            {
                // Any failure is traced and swallowed, so a column resize or header click never
                // throws out of the grid's event.
                TraceTopics.Interactions.exception(ex, "QueueListView.SaveColumns");
            }
        }

        /// <summary>
        /// Runs on the background worker's thread. A thrown UserNotLicensedException reaches
        /// RunWorkerCompleted through e.Error, where it is shown to the user.
        /// </summary>
        private void PerformSearch(SearchProcessesCriteria criteria)
        {
            m_ProcessData = null;

            if (!ConnManager.IsLicensedForIPA)
            {
                throw new UserNotLicensedException();
            }
            
            // The repository is resolved from the service locator on each search.
            IProcessRepository processRepository = ServiceLocator.Current.GetInstance<IProcessRepository>();

            bool moreDataAvailable = false;

            // moreDataAvailable comes back true when the repository holds more matches than it
            // returned.
            m_ProcessData = processRepository.SearchProcesses(
                criteria.ProcessDefinitionId,
                criteria.DateRangeType,
                criteria.FromDate,
                criteria.ToDate,
                criteria.SearchText,
                out moreDataAvailable);

            // Update the info bar with the number of results
            if (m_ProcessData.Count == 0)
            {
                // ShowInfoBar reposts itself to the UI thread, so it can be called from this
                // worker thread.
                ShowInfoBar(Resources.SEARCH_NO_RESULTS, true);
            }
            else if (moreDataAvailable)
            {
                // Reports how many rows were returned, so the user knows the criteria should be
                // narrowed.
                ShowInfoBar(String.Format(Resources.SEARCH_MAX_RESULTS, m_ProcessData.Count), true);
            }
            else
            {
                // A complete, non-empty result hides the info bar.
                ShowInfoBar(string.Empty, false);
            }

            // Update the status strip with the number of results
            if (this.Parent is ISearchProcessesControlContainer)
            {
                ((ISearchProcessesControlContainer)this.Parent).StatusText = String.Format(Resources.SEARCH_NUMBER_OF_RESULTS, m_ProcessData.Count);
            }
        }

        /// <summary>
        /// Posts itself to the UI thread when called from another thread. From RunWorkerCompleted
        /// it normally runs directly.
        /// </summary>
        private void UpdateGrid()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(UpdateGrid));
                return;
            }

            // The current sort is captured first, because binding a new data source drops the
            // grid's sort state.
            DataGridViewColumn lastSortColumn = null;
            SortOrder lastSortOrder = SortOrder.None;

            if (m_ResultsDataGridView.SortedColumn != null)
            {
                lastSortColumn = m_ResultsDataGridView.SortedColumn;
                lastSortOrder = m_ResultsDataGridView.SortOrder;
            }

            // Replaces the designer's binding source with the result list. A null list empties the
            // grid.
            m_ResultsDataGridView.DataSource = m_ProcessData;

            // Sort if the column is valid
            if (lastSortColumn != null && lastSortOrder != SortOrder.None)
            {
                // Reapplies the column and direction the user had before this search, so new
                // results keep the same ordering.
                m_ResultsDataGridView.Sort(lastSortColumn, lastSortOrder == SortOrder.Descending
                                                            ? ListSortDirection.Descending
                                                            : ListSortDirection.Ascending);
            }

            // Make sure grid sorting is enabled
            foreach (DataGridViewColumn column in m_ResultsDataGridView.Columns)
            {
                // Set after each rebind so that every column header, the filler column included,
                // stays clickable for sorting.
                column.SortMode = DataGridViewColumnSortMode.Automatic;
            }

            // Focus moves to the results so that Enter and the arrow keys act on the grid straight
            // away.
            m_ResultsDataGridView.Focus();
        }

        /// <summary>
        /// The label trims long text with an ellipsis, so the same message is also set as its
        /// tooltip to keep the full text readable.
        /// </summary>
        private void ShowInfoBar(string message, bool show)
        {
            if (InvokeRequired)
            {
                // Reposts with the same arguments through the matching delegate, then returns so
                // the UI work below runs only on the UI thread.
                BeginInvoke(new ShowInfoBarDelegate(ShowInfoBar), message, show);
                return;
            }

            // Set the tooltip text 
            m_UltraToolTipManager.SetUltraToolTip(m_InfoBarUltraLabel,
                                                    new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo(message,
                                                    Infragistics.Win.ToolTipImage.Info,
                                                    string.Empty,
                                                    Infragistics.Win.DefaultableBoolean.True));

            m_InfoBarUltraLabel.Text = message;
            m_InfoBarUltraLabel.Visible = show;
        }

        #region Control Event Handlers

        private void CloseDropDownButton(object sender, EventArgs e)
        {
            m_SearchUltraDropDownButton.CloseUp();
        }

        /// <summary>
        /// Enables the control only while the connection is up.
        /// </summary>
        private void IceLibSession_ConnectionStateChanged(object sender, ConnectionStateChangedEventArgs e)
        {
            // Any state other than Up disables the whole control, including the search button and
            // the grid.
            this.Enabled = e.State == ConnectionState.Up;
        }

        private void m_AdvancedSearchControl_AdvancedSearch(object sender, EventArgs e)
        {
            // close the dropdown and fire off the search event
            m_SearchUltraDropDownButton.CloseUp();
            // Routes through the same Click handler as the main button, so a search from the
            // advanced panel builds its criteria the same way.
            m_SearchUltraDropDownButton.PerformClick();
        }

        private void m_ResultsDataGridView_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // A RowIndex of -1 is the header row, which is ignored along with other mouse buttons.
            if (e.Button == MouseButtons.Left && e.RowIndex >= 0)
            {
                // The "as" cast yields null for a row not bound to ProcessInstanceData, and the
                // event then carries null.
                var processInstanceData = m_ResultsDataGridView.Rows[e.RowIndex].DataBoundItem as ProcessInstanceData;
                EventsHelper.Raise(m_OnProcessDoubleClicked, this, new ProcessInstanceDataEventArgs(processInstanceData));
            }
        }

        private void m_ResultsDataGridView_ColumnDisplayIndexChanged(object sender, DataGridViewColumnEventArgs e)
        {
            // Skipped during load so that restoring saved display indexes does not immediately
            // save them again.
            if (!m_IsLoading)
            {
                SaveColumns();
            }
        }

        private void m_ResultsDataGridView_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Header clicks change the sort, so layout and sort are saved without checking
            // m_IsLoading.
            SaveColumns();
        }

        private void m_ResultsDataGridView_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
        {
            if (!m_IsLoading)
            {
                SaveColumns();
            }
        }

        private void m_ResultsDataGridView_DragDrop(object sender, DragEventArgs e)
        {
            var interaction = e.Data.GetData(typeof(Interaction)) as Interaction;

            // Determine the instance being dragged over
            Point clientPoint = m_ResultsDataGridView.PointToClient(new Point(e.X, e.Y));
            DataGridView.HitTestInfo hitTest = m_ResultsDataGridView.HitTest(clientPoint.X, clientPoint.Y);
            // A drop on the header or on empty space below the rows does nothing.
            if (hitTest.RowIndex < 0)
            {
                return;
            }

            var processInstanceData = m_ResultsDataGridView.Rows[hitTest.RowIndex].DataBoundItem as ProcessInstanceData;

            // Associate the process
            IProcessInteractionAssociationManager associationManager
                = ServiceLocator.Current.GetInstance<IProcessInteractionAssociationManager>();

            // Hands the dropped interaction, the row's process instance and the main form to the
            // association manager.
            associationManager.AssociateAsync(
                PrimeForm.Form,
                interaction,
                processInstanceData,
                null);
        }

        private void m_ResultsDataGridView_DragEnter(object sender, DragEventArgs e)
        {
            var interaction = e.Data.GetData(typeof(Interaction)) as Interaction;
            var queueName = e.Data.GetData("ScopedQueueName") as string;

            // On entry, a Link effect is offered only for an interaction coming from the current
            // user's own queue.
            if (interaction != null && IsMyInteractions(queueName))
            {
                e.Effect = DragDropEffects.Link;
                return;
            }
            e.Effect = DragDropEffects.None;
        }

        private bool IsMyInteractions(string queueName)
        {
            // Compares case-insensitively using the invariant culture against "System Queue:" plus
            // the user id. For example, user "agent1" matches "system queue:AGENT1". A null queue
            // name never matches.
            return string.Compare(
                queueName,
                "System Queue:" + ConnManager.Connection.UserId,
                true,
                CultureInfo.InvariantCulture) == 0;
        }

        private void m_ResultsDataGridView_DragOver(object sender, DragEventArgs e)
        {
            var interaction = e.Data.GetData(typeof(Interaction)) as Interaction;
            var queueName = e.Data.GetData("ScopedQueueName") as string;
            // Created on every DragOver, so the work-item check uses the current interaction list.
            var helpers = new IntcHelpers(ConnManager.Interactions);

            if (interaction == null)
            {
                e.Effect = DragDropEffects.None;
                return;
            }

            // Runs on each mouse move during the drag, and also refuses work items, which
            // DragEnter does not check.
            if (helpers.IsWorkItem(interaction) || !IsMyInteractions(queueName))
            {
                e.Effect = DragDropEffects.None;
                return;
            }

            e.Effect = DragDropEffects.Link;
        }

        private void m_ResultsDataGridView_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && e.Clicks == 1)
            {
                // Only a single left click on a data row starts a drag; a double click reaches
                // CellMouseDoubleClick instead.
                DataGridView.HitTestInfo hitInfo = m_ResultsDataGridView.HitTest(e.X, e.Y);
                if (hitInfo.RowIndex >= 0)
                {
                    // The row is selected by hand before DoDragDrop, which blocks until the drag
                    // ends.
                    m_ResultsDataGridView.Rows[hitInfo.RowIndex].Selected = true;
                    var data = m_ResultsDataGridView.Rows[hitInfo.RowIndex].DataBoundItem as ProcessInstanceData;
                    if (data != null)
                    {
                        // The drag carries ProcessInstanceData rather than an interaction, so this
                        // grid's own DragEnter refuses it.
                        m_ResultsDataGridView.DoDragDrop(data, DragDropEffects.Link);
                    }
                }
            }
        }

        private void m_SearchBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Exceptions thrown here are not caught; BackgroundWorker passes them to
            // RunWorkerCompleted in e.Error.
            PerformSearch(e.Argument as SearchProcessesCriteria);
        }

        private void m_SearchBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Runs on the UI thread whether the search succeeded or failed. The grid is rebound
            // either way, so a failure shows an empty grid.
            m_ProgressBarPictureBox.Visible = false;
            UpdateGrid();
            m_SearchUltraDropDownButton.Enabled = true;

            // Only a licensing failure is reported to the user here; other errors in e.Error are
            // not shown.
            var userNotLicensedException = (e.Error as UserNotLicensedException);
            if (userNotLicensedException != null)
            {
                // Display the message box.
                UserNotLicensedException.ShowUserNotLicensedMessage(ControlReference.GetWin32Window(this), userNotLicensedException);
            }
        }

        private void m_SearchTermsTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter in the search box runs the search through the button's Click handler.
            if (e.KeyCode == Keys.Return)
            {
                m_SearchUltraDropDownButton.PerformClick();
            }
        }

        private void m_SearchUltraDropDownButton_Click(object sender, EventArgs e)
        {
            m_ProgressBarPictureBox.Visible = true;
            // The button stays disabled until RunWorkerCompleted, so RunWorkerAsync is never
            // called while the worker is busy, which would throw.
            m_SearchUltraDropDownButton.Enabled = false;

            // Start with the beginning of the dates and end with the last tick
            DateTime fromDateNoTime = m_AdvancedSearchControl.FromDate;
            // Time of day is dropped. For example, a from date of 5 March 14:30 becomes 5 March
            // 00:00:00.000.
            var fromDate = new DateTime(fromDateNoTime.Year, 
                m_AdvancedSearchControl.FromDate.Month, 
                m_AdvancedSearchControl.FromDate.Day, 0, 0, 0, 0);

            DateTime toDateNoTime = m_AdvancedSearchControl.ToDate;
            // For example, a to date of 7 March becomes 7 March 23:59:59.999, so the whole last
            // day is included.
            var toDate = new DateTime(toDateNoTime.Year, 
                m_AdvancedSearchControl.ToDate.Month, 
                m_AdvancedSearchControl.ToDate.Day, 23, 59, 59, 999);

            // Start the background searching.
            var criteria = new SearchProcessesCriteria(
                    m_AdvancedSearchControl.ProcessId,
                    m_AdvancedSearchControl.InitiatedDateRangeType,
                    fromDate,
                    toDate,
                    m_SearchTermsTextBox.Text);
            // The criteria object is the worker argument that DoWork passes to PerformSearch.
            m_SearchBackgroundWorker.RunWorkerAsync(criteria);

            // Fire the search button clicked event.
            EventsHelper.Raise(m_OnSearchButtonClicked, this, e);
        }

        private void m_SearchUltraDropDownButton_ClosedUp(object sender, EventArgs e)
        {
            // Clears the result count that PerformSearch wrote to the host's status text, then
            // returns focus to the search box.
            if (this.Parent is ISearchProcessesControlContainer)
            {
                ((ISearchProcessesControlContainer)this.Parent).StatusText = string.Empty;
            }

            m_SearchTermsTextBox.Focus();
        }

        private void OpenDropDownButton(object sender, EventArgs e)
        {
            // Wired to the info bar label's Click, so clicking a "no results" or "more results"
            // message opens the criteria for refining.
            m_SearchUltraDropDownButton.DropDown();
        }
        
        private void SearchProcessesControl_VisibleChanged(object sender, EventArgs e)
        {
            // Runs on both show and hide, putting the caret in the search box.
            m_SearchTermsTextBox.Focus();
        }

        private void m_ResultsDataGridView_SelectionChanged(object sender, EventArgs e)
        {
            // Fire the selection changed event.
            EventsHelper.Raise(m_OnSelectionChanged, this, e);
        }

        private void m_SearchTermsTextBox_Enter(object sender, EventArgs e)
        {
            // Fire the search textbox enter event.
            EventsHelper.Raise(m_OnSearchTextBoxEnter, this, e);
        }
        private void m_ResultsDataGridView_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyData must equal Return exactly, so Enter with a modifier key passes to the grid
            // unchanged.
            if (e.KeyData == Keys.Return)
            {
                // Handling the key stops the grid's default move to the next row, so the selection
                // stays on the row the host acts on.
                e.Handled = true;
                EventsHelper.Raise(m_OnGridEnterKeyPressed, this, e);
            }
        }
        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Designer layout. The grid's columns bind to the Name, Initiator, NumericId, Details and
        /// Status properties of ProcessInstanceData, and a fill column takes the remaining width;
        /// the event handlers used above are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SearchProcessesControl));
            Infragistics.Win.UltraWinToolTip.UltraToolTipInfo ultraToolTipInfo1 = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo("Please enter at least one search term.", Infragistics.Win.ToolTipImage.Default, null, Infragistics.Win.DefaultableBoolean.Default);
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            this.m_SearchUltraDropDownButton = new Infragistics.Win.Misc.UltraDropDownButton();
            this.m_SearchTermsTextBox = new System.Windows.Forms.TextBox();
            this.m_SearchControlsPanel = new System.Windows.Forms.Panel();
            this.m_ProgressBarPictureBox = new System.Windows.Forms.PictureBox();
            this.m_UltraPopupControlContainer = new Infragistics.Win.Misc.UltraPopupControlContainer(this.components);
            this.m_ResultsDataGridView = new System.Windows.Forms.DataGridView();
            this.m_NameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.m_InitiatorDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.m_ProcessIdDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.m_DetailsDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.m_StatusDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.m_FillerColumn = new PELMEDEX.Common.UI.CustomControls.Table.DataGridViewFillerColumn();
            this.m_ProcessInstanceDataBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.m_SearchBackgroundWorker = new System.ComponentModel.BackgroundWorker();
            this.m_ResultsPanel = new System.Windows.Forms.Panel();
            this.m_InfoBarUltraLabel = new Infragistics.Win.Misc.UltraLabel();
            this.m_UltraToolTipManager = new Infragistics.Win.UltraWinToolTip.UltraToolTipManager(this.components);
            this.m_SearchControlsPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_ProgressBarPictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ResultsDataGridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ProcessInstanceDataBindingSource)).BeginInit();
            this.m_ResultsPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_SearchUltraDropDownButton
            // 
            resources.ApplyResources(this.m_SearchUltraDropDownButton, "m_SearchUltraDropDownButton");
            this.m_SearchUltraDropDownButton.MinimumSize = new System.Drawing.Size(79, 20);
            this.m_SearchUltraDropDownButton.Name = "m_SearchUltraDropDownButton";
            this.m_SearchUltraDropDownButton.RightAlignPopup = Infragistics.Win.DefaultableBoolean.False;
            resources.ApplyResources(ultraToolTipInfo1, "ultraToolTipInfo1");
            this.m_UltraToolTipManager.SetUltraToolTip(this.m_SearchUltraDropDownButton, ultraToolTipInfo1);
            this.m_SearchUltraDropDownButton.Click += new System.EventHandler(this.m_SearchUltraDropDownButton_Click);
            this.m_SearchUltraDropDownButton.ClosedUp += new System.EventHandler(this.m_SearchUltraDropDownButton_ClosedUp);
            // 
            // m_SearchTermsTextBox
            // 
            resources.ApplyResources(this.m_SearchTermsTextBox, "m_SearchTermsTextBox");
            this.m_SearchTermsTextBox.Name = "m_SearchTermsTextBox";
            this.m_SearchTermsTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.m_SearchTermsTextBox_KeyDown);
            this.m_SearchTermsTextBox.Enter += new System.EventHandler(this.m_SearchTermsTextBox_Enter);
            // 
            // m_SearchControlsPanel
            // 
            this.m_SearchControlsPanel.BackColor = System.Drawing.SystemColors.Control;
            this.m_SearchControlsPanel.Controls.Add(this.m_ProgressBarPictureBox);
            this.m_SearchControlsPanel.Controls.Add(this.m_SearchUltraDropDownButton);
            this.m_SearchControlsPanel.Controls.Add(this.m_SearchTermsTextBox);
            resources.ApplyResources(this.m_SearchControlsPanel, "m_SearchControlsPanel");
            this.m_SearchControlsPanel.Name = "m_SearchControlsPanel";
            // 
            // m_ProgressBarPictureBox
            // 
            resources.ApplyResources(this.m_ProgressBarPictureBox, "m_ProgressBarPictureBox");
            this.m_ProgressBarPictureBox.Image = PELMEDEX.ThinClient.ProcessAutomation.Properties.Resources.ThinProgressIndicator;
            this.m_ProgressBarPictureBox.Name = "m_ProgressBarPictureBox";
            this.m_ProgressBarPictureBox.TabStop = false;
            // 
            // m_UltraPopupControlContainer
            // 
            this.m_UltraPopupControlContainer.PopupControl = this;
            // 
            // m_ResultsDataGridView
            // 
            this.m_ResultsDataGridView.AllowDrop = true;
            this.m_ResultsDataGridView.AllowUserToAddRows = false;
            this.m_ResultsDataGridView.AllowUserToDeleteRows = false;
            this.m_ResultsDataGridView.AllowUserToOrderColumns = true;
            this.m_ResultsDataGridView.AllowUserToResizeRows = false;
            this.m_ResultsDataGridView.AutoGenerateColumns = false;
            this.m_ResultsDataGridView.BackgroundColor = System.Drawing.SystemColors.ControlLightLight;
            this.m_ResultsDataGridView.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.m_ResultsDataGridView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            resources.ApplyResources(this.m_ResultsDataGridView, "m_ResultsDataGridView");
            this.m_ResultsDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.m_ResultsDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.m_NameDataGridViewTextBoxColumn,
            this.m_InitiatorDataGridViewTextBoxColumn,
            this.m_ProcessIdDataGridViewTextBoxColumn,
            this.m_DetailsDataGridViewTextBoxColumn,
            this.m_StatusDataGridViewTextBoxColumn,
            this.m_FillerColumn});
            this.m_ResultsDataGridView.DataSource = this.m_ProcessInstanceDataBindingSource;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.m_ResultsDataGridView.DefaultCellStyle = dataGridViewCellStyle2;
            this.m_ResultsDataGridView.MultiSelect = false;
            this.m_ResultsDataGridView.Name = "m_ResultsDataGridView";
            this.m_ResultsDataGridView.ReadOnly = true;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.m_ResultsDataGridView.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.m_ResultsDataGridView.RowHeadersVisible = false;
            this.m_ResultsDataGridView.RowTemplate.Height = 20;
            this.m_ResultsDataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.m_ResultsDataGridView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.m_ResultsDataGridView_MouseDown);
            this.m_ResultsDataGridView.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.m_ResultsDataGridView_ColumnHeaderMouseClick);
            this.m_ResultsDataGridView.ColumnDisplayIndexChanged += new System.Windows.Forms.DataGridViewColumnEventHandler(this.m_ResultsDataGridView_ColumnDisplayIndexChanged);
            this.m_ResultsDataGridView.DragOver += new System.Windows.Forms.DragEventHandler(this.m_ResultsDataGridView_DragOver);
            this.m_ResultsDataGridView.CellMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.m_ResultsDataGridView_CellMouseDoubleClick);
            this.m_ResultsDataGridView.DragEnter += new System.Windows.Forms.DragEventHandler(this.m_ResultsDataGridView_DragEnter);
            this.m_ResultsDataGridView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.m_ResultsDataGridView_KeyDown);
            this.m_ResultsDataGridView.ColumnWidthChanged += new System.Windows.Forms.DataGridViewColumnEventHandler(this.m_ResultsDataGridView_ColumnWidthChanged);
            this.m_ResultsDataGridView.SelectionChanged += new System.EventHandler(this.m_ResultsDataGridView_SelectionChanged);
            this.m_ResultsDataGridView.DragDrop += new System.Windows.Forms.DragEventHandler(this.m_ResultsDataGridView_DragDrop);
            // 
            // m_NameDataGridViewTextBoxColumn
            // 
            this.m_NameDataGridViewTextBoxColumn.DataPropertyName = "Name";
            resources.ApplyResources(this.m_NameDataGridViewTextBoxColumn, "m_NameDataGridViewTextBoxColumn");
            this.m_NameDataGridViewTextBoxColumn.Name = "m_NameDataGridViewTextBoxColumn";
            this.m_NameDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // m_InitiatorDataGridViewTextBoxColumn
            // 
            this.m_InitiatorDataGridViewTextBoxColumn.DataPropertyName = "Initiator";
            resources.ApplyResources(this.m_InitiatorDataGridViewTextBoxColumn, "m_InitiatorDataGridViewTextBoxColumn");
            this.m_InitiatorDataGridViewTextBoxColumn.Name = "m_InitiatorDataGridViewTextBoxColumn";
            this.m_InitiatorDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // m_ProcessIdDataGridViewTextBoxColumn
            // 
            this.m_ProcessIdDataGridViewTextBoxColumn.DataPropertyName = "NumericId";
            resources.ApplyResources(this.m_ProcessIdDataGridViewTextBoxColumn, "m_ProcessIdDataGridViewTextBoxColumn");
            this.m_ProcessIdDataGridViewTextBoxColumn.Name = "m_ProcessIdDataGridViewTextBoxColumn";
            this.m_ProcessIdDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // m_DetailsDataGridViewTextBoxColumn
            // 
            this.m_DetailsDataGridViewTextBoxColumn.DataPropertyName = "Details";
            resources.ApplyResources(this.m_DetailsDataGridViewTextBoxColumn, "m_DetailsDataGridViewTextBoxColumn");
            this.m_DetailsDataGridViewTextBoxColumn.Name = "m_DetailsDataGridViewTextBoxColumn";
            this.m_DetailsDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // m_StatusDataGridViewTextBoxColumn
            // 
            this.m_StatusDataGridViewTextBoxColumn.DataPropertyName = "Status";
            resources.ApplyResources(this.m_StatusDataGridViewTextBoxColumn, "m_StatusDataGridViewTextBoxColumn");
            this.m_StatusDataGridViewTextBoxColumn.Name = "m_StatusDataGridViewTextBoxColumn";
            this.m_StatusDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // m_FillerColumn
            // 
            this.m_FillerColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.m_FillerColumn.DataPropertyName = "{324D9C9C-443B-433c-BA98-122D5211ECF6}";
            resources.ApplyResources(this.m_FillerColumn, "m_FillerColumn");
            this.m_FillerColumn.Name = "m_FillerColumn";
            this.m_FillerColumn.ReadOnly = true;
            this.m_FillerColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // m_ProcessInstanceDataBindingSource
            // 
            this.m_ProcessInstanceDataBindingSource.DataSource = typeof(ProcessInstanceData);
            // 
            // m_SearchBackgroundWorker
            // 
            this.m_SearchBackgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.m_SearchBackgroundWorker_DoWork);
            this.m_SearchBackgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.m_SearchBackgroundWorker_RunWorkerCompleted);
            // 
            // m_ResultsPanel
            // 
            this.m_ResultsPanel.Controls.Add(this.m_ResultsDataGridView);
            this.m_ResultsPanel.Controls.Add(this.m_InfoBarUltraLabel);
            resources.ApplyResources(this.m_ResultsPanel, "m_ResultsPanel");
            this.m_ResultsPanel.Name = "m_ResultsPanel";
            // 
            // m_InfoBarUltraLabel
            // 
            appearance1.BackColor = System.Drawing.SystemColors.Info;
            appearance1.TextTrimming = Infragistics.Win.TextTrimming.EllipsisWord;
            resources.ApplyResources(appearance1, "appearance1");
            this.m_InfoBarUltraLabel.Appearance = appearance1;
            this.m_InfoBarUltraLabel.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.Solid;
            resources.ApplyResources(this.m_InfoBarUltraLabel, "m_InfoBarUltraLabel");
            this.m_InfoBarUltraLabel.Name = "m_InfoBarUltraLabel";
            this.m_InfoBarUltraLabel.Padding = new System.Drawing.Size(3, 3);
            this.m_InfoBarUltraLabel.Click += new System.EventHandler(this.OpenDropDownButton);
            // 
            // m_UltraToolTipManager
            // 
            this.m_UltraToolTipManager.ContainingControl = this;
            this.m_UltraToolTipManager.DisplayStyle = Infragistics.Win.ToolTipDisplayStyle.Standard;
            // 
            // SearchProcessesControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.m_ResultsPanel);
            this.Controls.Add(this.m_SearchControlsPanel);
            this.MinimumSize = new System.Drawing.Size(147, 96);
            this.Name = "SearchProcessesControl";
            this.VisibleChanged += new System.EventHandler(this.SearchProcessesControl_VisibleChanged);
            this.m_SearchControlsPanel.ResumeLayout(false);
            this.m_SearchControlsPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_ProgressBarPictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ResultsDataGridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ProcessInstanceDataBindingSource)).EndInit();
            this.m_ResultsPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
