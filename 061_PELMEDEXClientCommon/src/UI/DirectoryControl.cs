/*
 * Shows one directory's contacts in a DirectoryTable grid fed by a WatchedDirectoryDataSet, and
 * turns grid events into virtual hooks carrying the row's ContactEntry. A layout given through
 * DirectoryState is held until the columns exist. It is then applied with m_Applying set, so the
 * column and sort events report only changes the user makes. Session connection changes are moved
 * onto the control's thread, and a directory requested while the session is down is read once it
 * comes up. SetSession should come before InitializeDirectory, because the data set receives the
 * session only when it is created.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using PELMEDEX.IceLib.Connection;
using PELMEDEX.IceLib.Directories;

namespace PELMEDEX.Client.Common.UI
{
    /// <summary>
    /// Shows one server directory's contacts (with their users' status) in a filterable, sortable grid. Subclasses hook the
    /// selection, double-click, link-click and context-menu of a contact, and save the grid's layout (DirectoryState).
    /// </summary>
    public class DirectoryControl : UserControl
    {
        /// <summary>
        /// Column names handed to SetSource along with Links; ContactEntryObject is also what
        /// EntryOfRow reads each row's contact from.
        /// </summary>
        private static readonly string[] Hidden = { "EntryId", "ContactEntryObject", "UserStatusObject" };
        /// <summary>
        /// A clicked link column's name is looked up as a ContactEntry property, so every link
        /// column must share its name with such a property.
        /// </summary>
        private static readonly string[] Links =
        {
            "Extension", "BusinessPhone", "BusinessPhone2", "HomePhone", "HomePhone2", "MobilePhone", "Fax", "Pager",
            "AssistantPhone", "BusinessEmail", "HomeEmail", "Webpage"
        };

        private Session m_Session;
        private WatchedDirectoryDataSet m_DataSet;
        /// <summary>
        /// Last layout set through DirectoryState; it is kept after use and applied again by every
        /// InitializeDirectory.
        /// </summary>
        private DirectoryState m_PendingState;
        /// <summary>
        /// Contact last reported through OnSelectedContactEntryChanged, compared by reference to
        /// detect real changes.
        /// </summary>
        private ContactEntry m_Selected;
        /// <summary>
        /// Remembered so that the directory can be read when the session comes up later.
        /// </summary>
        private string m_DirectoryName;
        /// <summary>
        /// True only while ApplyState runs; the sort and column event relays check it, so layout
        /// set by code is not reported.
        /// </summary>
        private bool m_Applying;

        public DirectoryControl()
        {
            Table = new DirectoryTable { Dock = DockStyle.Fill };
            Controls.Add(Table);
            Grid.CellDoubleClick += OnGridCellDoubleClick;
            Grid.CellContentClick += OnGridCellContentClick;
            Grid.CellMouseDown += OnGridCellMouseDown;
            Grid.CellFormatting += OnGridCellFormatting;
            Grid.SelectionChanged += OnGridSelectionChanged;
            Grid.Sorted += delegate { if (!m_Applying) OnSortChanged(EventArgs.Empty); };
            Grid.ColumnDisplayIndexChanged += delegate(object s, DataGridViewColumnEventArgs e) { Raise(ColumnDisplayIndexChanged, e); };
            Grid.ColumnWidthChanged += delegate(object s, DataGridViewColumnEventArgs e) { Raise(ColumnWidthChanged, e); };
            // ColumnStateChanged fires for every element state, but only visibility changes are
            // passed on.
            Grid.ColumnStateChanged += delegate(object s, DataGridViewColumnStateChangedEventArgs e)
            {
                if (e.StateChanged == DataGridViewElementStates.Visible) Raise(ColumnVisibilityChanged, new DataGridViewColumnEventArgs(e.Column));
            };
        }

        public event DataGridViewColumnEventHandler ColumnDisplayIndexChanged;
        public event DataGridViewColumnEventHandler ColumnVisibilityChanged;
        public event DataGridViewColumnEventHandler ColumnWidthChanged;
        public event EventHandler SortChanged;

        /// <summary>The filter bar and grid.</summary>
        public DirectoryTable Table { get; private set; }
        public DirectoryDataGridView DirectoryDataGridView { get { return Table.Grid; } }
        public ContactDirectory ContactDirectory { get { return m_DataSet != null ? m_DataSet.ContactDirectory : null; } }
        public DirectoryMetadata DirectoryMetadata { get { return m_DataSet != null ? m_DataSet.DirectoryMetadata : null; } }
        public ContactEntry SelectedContactEntry { get { return m_Selected; } }

        private DirectoryDataGridView Grid { get { return Table.Grid; } }

        /// <summary>
        /// The grid's layout: each column's visibility, width and place, and the sort. Set before the columns exist, it is
        /// applied when they are made.
        /// </summary>
        public DirectoryState DirectoryState
        {
            get
            {
                // Before the columns exist, the pending layout is returned as it was set, which
                // may be null.
                if (Grid.Columns.Count == 0) return m_PendingState;
                List<ColumnState> cols = Grid.Columns.Cast<DataGridViewColumn>()
                    .Select(c => new ColumnState(c.Name, c.Visible, c.Width, c.DisplayIndex)).ToList();
                DataGridViewColumn sorted = Grid.SortedColumn;
                // An unsorted grid reports an empty sort column and SortOrder.None.
                return new DirectoryState(cols, sorted != null ? sorted.Name : string.Empty, sorted != null ? Grid.SortOrder : SortOrder.None);
            }
            set
            {
                m_PendingState = value;
                // Applied at once only when columns exist; otherwise InitializeDirectory applies
                // it after binding the table.
                if (Grid.Columns.Count > 0) ApplyState();
            }
        }

        /// <summary>The session the directory is read through; its connection changes reach OnSessionConnectionStateChanged.</summary>
        public void SetSession(Session session)
        {
            // Detaching from the old session means a replaced session, or the null Dispose passes,
            // sends no more events here. The current data set keeps its session until the next
            // InitializeDirectory.
            if (m_Session != null) m_Session.ConnectionStateChanged -= OnSessionStateChanged;
            m_Session = session;
            if (m_Session != null) m_Session.ConnectionStateChanged += OnSessionStateChanged;
        }

        /// <summary>Watches the directory of this id or display name and shows its contacts.</summary>
        public void InitializeDirectory(string directoryName)
        {
            if (m_DataSet != null) m_DataSet.Dispose();
            m_DirectoryName = directoryName;
            m_DataSet = new WatchedDirectoryDataSet { IncludeStatus = true };
            m_DataSet.SetSession(m_Session);
            // Binding comes before ApplyState so that the columns the layout names exist;
            // OnColumnsInitialized then runs with the layout already in place.
            Table.SetSource(m_DataSet.Directory, Hidden, Links);
            ApplyState();
            OnColumnsInitialized(EventArgs.Empty);
            // When the session is not up yet, OnSessionConnectionStateChanged reads the directory
            // once the Up state arrives.
            if (m_Session != null && m_Session.ConnectionState == ConnectionState.Up) m_DataSet.InitializeDirectory(directoryName);
        }

        /// <summary>The contact whose row is at a point of the grid (grid coordinates); null where no row is.</summary>
        public ContactEntry GetContactEntryAtPoint(Point location)
        {
            DataGridView.HitTestInfo hit = Grid.HitTest(location.X, location.Y);
            // HitTest gives row index -1 over headers and empty space, which yields null.
            return hit.RowIndex >= 0 ? EntryOfRow(hit.RowIndex) : null;
        }

        /// <summary>The contact whose row is at a point of the screen (as drag events give it).</summary>
        public ContactEntry GetContactEntryAtPoint(int screenX, int screenY)
        {
            return GetContactEntryAtPoint(Grid.PointToClient(new Point(screenX, screenY)));
        }

        /// <summary>Called once the grid's columns are made (and the layout applied).</summary>
        protected virtual void OnColumnsInitialized(EventArgs e) { }

        /// <summary>Called on the control's thread when the session's connection changes; when it comes up the directory is read.</summary>
        protected virtual void OnSessionConnectionStateChanged(object sender, ConnectionStateChangedEventArgs e)
        {
            // Only a directory not yet loaded is read, so a reconnect after loading does not start
            // it again. Overrides should call this base method to keep that behaviour.
            if (e.State == ConnectionState.Up && m_DataSet != null && m_DataSet.ContactDirectory == null && m_DirectoryName != null)
                m_DataSet.InitializeDirectory(m_DirectoryName);
        }

        /// <summary>Asks for the menu of a right-clicked contact; the menu set in the args shows.</summary>
        protected virtual void OnDirectoryContextMenuStripNeeded(DirectoryContextMenuStripNeededEventArgs e) { }
        protected virtual void OnContactEntryDoubleClick(ContactEntryEventArgs e) { }
        protected virtual void OnSelectedContactEntryChanged(EventArgs e) { }
        protected virtual void OnDirectoryLinkClicked(DirectoryLinkClickedEventArgs e) { }

        protected virtual void OnSortChanged(EventArgs e)
        {
            EventHandler h = SortChanged;
            // Raised from the grid's Sorted event only when the sort did not come from ApplyState.
            if (h != null) h(this, e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                SetSession(null);
                if (m_DataSet != null) { m_DataSet.Dispose(); m_DataSet = null; }
            }
            base.Dispose(disposing);
        }

        private void Raise(DataGridViewColumnEventHandler h, DataGridViewColumnEventArgs e)
        {
            if (h != null && !m_Applying) h(this, e);
        }

        private void ApplyState()
        {
            DirectoryState state = m_PendingState;
            if (state == null || Grid.Columns.Count == 0) return;
            m_Applying = true;
            try
            {
                // Columns are placed in ascending saved position. Moving a column to index k
                // shifts only columns at k or beyond, so positions set earlier stay put. Saved
                // columns the grid lacks are skipped. Visibility is applied where VisibleSet is
                // true, widths only when positive, and positions only when in range.
                foreach (ColumnState cs in state.Columns.OrderBy(c => c.DisplayIndex))
                {
                    DataGridViewColumn col = Grid.Columns[cs.ColumnName];
                    if (col == null) continue;
                    if (cs.VisibleSet) col.Visible = cs.Visible;
                    if (cs.Width > 0) col.Width = cs.Width;
                    if (cs.DisplayIndex >= 0 && cs.DisplayIndex < Grid.Columns.Count) col.DisplayIndex = cs.DisplayIndex;
                }
                DataGridViewColumn sort = string.IsNullOrEmpty(state.SortColumn) ? null : Grid.Columns[state.SortColumn];
                // The sort is replayed only for a sortable column with a real order. The finally
                // block clears m_Applying even if a setter throws.
                if (sort != null && sort.SortMode != DataGridViewColumnSortMode.NotSortable && state.SortOrder != SortOrder.None)
                    Grid.Sort(sort, state.SortOrder == SortOrder.Descending ? System.ComponentModel.ListSortDirection.Descending : System.ComponentModel.ListSortDirection.Ascending);
            }
            finally { m_Applying = false; }
        }

        private ContactEntry EntryOfRow(int rowIndex)
        {
            // Bound rows carry a DataRowView of a DirectoryRow whose ContactEntryObject holds the
            // contact; an unbound row gives null.
            System.Data.DataRowView view = Grid.Rows[rowIndex].DataBoundItem as System.Data.DataRowView;
            return view == null ? null : ((DirectoryDataSet.DirectoryRow)view.Row).ContactEntryObject as ContactEntry;
        }

        private void OnSessionStateChanged(object sender, ConnectionStateChangedEventArgs e)
        {
            if (IsDisposed) return;
            // Events may come from another thread, so the call is re-queued onto the control's
            // thread with BeginInvoke, and dropped when no handle exists yet. The IsDisposed check
            // stops a queued call that runs after disposal.
            if (InvokeRequired) { if (IsHandleCreated) BeginInvoke(new EventHandler<ConnectionStateChangedEventArgs>(OnSessionStateChanged), sender, e); return; }
            OnSessionConnectionStateChanged(sender, e);
        }

        private void OnGridCellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // A double-click on the header row has index -1 and is ignored.
            ContactEntry entry = e.RowIndex >= 0 ? EntryOfRow(e.RowIndex) : null;
            if (entry != null) OnContactEntryDoubleClick(new ContactEntryEventArgs(entry));
        }

        private void OnGridCellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // Only link cells in real rows count; header clicks have negative indexes.
            if (e.RowIndex < 0 || e.ColumnIndex < 0 || !(Grid.Columns[e.ColumnIndex] is DataGridViewLinkColumn)) return;
            ContactEntry entry = EntryOfRow(e.RowIndex);
            string name = Grid.Columns[e.ColumnIndex].Name;
            // A phone column gives the contact's DirectoryPhoneNumber (its dial string keeps the extension); others their text.
            object value = entry == null ? null : typeof(ContactEntry).GetProperty(name).GetValue(entry, null);
            // With no contact, or a property that is not a DirectoryPhoneNumber, the cell's text
            // is passed instead; that is null when the cell value is not a string.
            if (!(value is DirectoryPhoneNumber)) value = Grid[e.ColumnIndex, e.RowIndex].Value as string;
            OnDirectoryLinkClicked(new DirectoryLinkClickedEventArgs(entry, name, value));
        }

        private void OnGridCellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.Button != MouseButtons.Right || e.RowIndex < 0) return;
            // Making the row current first moves the selection, so a change of contact is reported
            // before the menu is requested. Math.Max maps a row-header click (column -1) to the
            // first column.
            Grid.CurrentCell = Grid[Math.Max(e.ColumnIndex, 0), e.RowIndex];
            DirectoryContextMenuStripNeededEventArgs args = new DirectoryContextMenuStripNeededEventArgs(EntryOfRow(e.RowIndex));
            OnDirectoryContextMenuStripNeeded(args);
            // The menu opens at the cursor, converted to grid coordinates.
            if (args.ContextMenuStrip != null) args.ContextMenuStrip.Show(Grid, Grid.PointToClient(Cursor.Position));
        }

        private void OnGridCellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            StatusMessageTextWithImageCellData status = e.Value as StatusMessageTextWithImageCellData;
            // Status cells show only their text, and FormattingApplied stops the grid from
            // formatting the value further.
            if (status != null) { e.Value = status.Text; e.FormattingApplied = true; }
        }

        private void OnGridSelectionChanged(object sender, EventArgs e)
        {
            ContactEntry entry = Grid.CurrentRow != null ? EntryOfRow(Grid.CurrentRow.Index) : null;
            // The hook fires only when the row's contact object changes, so moving between cells
            // of the same row stays silent.
            if (ReferenceEquals(entry, m_Selected)) return;
            m_Selected = entry;
            OnSelectedContactEntryChanged(EventArgs.Empty);
        }
    }
}
