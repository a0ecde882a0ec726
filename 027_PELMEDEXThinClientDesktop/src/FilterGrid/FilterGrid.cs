/*
 * An abstract control that shows a DataTable supplied by a subclass in a read-only grid, with a
 * collapsible filter bar above it, a column menu on the header and a sort order kept in local
 * settings. The constructor attaches a table style, loads the table through LoadDataTable, then
 * builds one column style per data column through the GetColumnStyle and Create hooks and binds
 * the grid again. Mouse, keyboard, current-cell and list-change events all pass through
 * SetSelectedRow, which keeps _iSelectedRow as the one selected view index and raises
 * SelectedRowChanged. Subclasses act on that index through ShowContextMenuForRow,
 * PerformDefaultActionForRow and CopyEntryToClipboard.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace PELMEDEX.ThinClient.Desktop.FilterGrid
{
    public abstract class FilterGrid : UserControl
    {
        /// <summary>
        /// Kinds a subclass returns from GetColumnStyle; Create builds a style only for Duration,
        /// IconBool, Icon, Label and PhoneNumber, so Link, Custom and DontCreate give no column
        /// here.
        /// </summary>
        public enum ColumnType
        {
            Duration,
            IconBool,
            Icon,
            Label,
            Link,
            PhoneNumber,
            Custom,
            DontCreate
        }

        /// <summary>
        ///   Event handler that fires whenever a new row in the grid gets selected
        /// </summary>
        public event EventHandler SelectedRowChanged;

        /// <summary>
        /// Table returned by LoadDataTable; stays null when loading fails, and UpdateColumnStyles
        /// then does nothing.
        /// </summary>
        private DataTable _datatable;
        private FilterDataGrid _filterdatagrid;
        private DataGridTableStyle _tablestyle;

        private LinkColumnsMouseWatcher _linkcolumnmousewatcher;
        private FilterBar _filterbar;
        private Button _btFilterBarCollapser;

        private ColumnReorder _columnreorder;

        /// <summary>
        /// Settings key prefix, e.g. source "Contacts" gives "Directory\Contacts\"; it is handed to
        /// every column style and to ColumnReorder, and GetSortValue appends "\SortColumn" to it.
        /// </summary>
        private string _strStorageRoot;

        private ColumnsMenu _columnmenu;

        protected string _strDirectorySource;
        /// <summary>
        /// Lighter shade of the default selection color, shown while the grid lacks focus;
        /// Datagrid_GotFocus restores the default.
        /// </summary>
        private Color _colorUnfocused;

        /// <summary>
        /// Queried through the grid's CancelColumnMouseUp event with the column under the mouse;
        /// the base returns false for every column.
        /// </summary>
        protected virtual bool CancelColumnMouseUp(DataGridColumnStyle cs)
        {
            return false;
        }

        protected virtual bool CancelColumnMouseDown(DataGridColumnStyle cs)
        {
            return false;
        }

        /// <summary>
        /// Called from CreateDataTable; a null result only logs an error and leaves the control
        /// without a table.
        /// </summary>
        protected abstract DataTable LoadDataTable();

        /// <summary>
        ///   Whether the given column is visible by default
        /// </summary>
        /// <param name = "columnName"></param>
        /// <returns></returns>
        protected abstract bool DefaultVisibleColumn(string columnName);

        protected abstract void ShowContextMenuForRow(int row, Point loc);
        protected abstract void PerformDefaultActionForRow(int row);

        /// <summary>
        /// The order of steps matters: the style is attached before the table is loaded, and the
        /// menu, filter bar and ColumnReorder all exist before UpdateColumnStyles, which calls
        /// _columnreorder.AddColumns and _filterbar.ColumnsUpdated.
        /// </summary>
        public FilterGrid(string p_strDirectorySource)
        {
            _strDirectorySource = p_strDirectorySource;

            using (ScopeTrace scope = TraceTopics.Desktop.scope("DirectoryControl ctor"))
            {
                SuspendLayout();

                Text = p_strDirectorySource;
                _strStorageRoot = @"Directory\" + p_strDirectorySource + @"\";

                // Create the data grid
                _filterdatagrid = new FilterDataGrid();
                Controls.Add(_filterdatagrid);
                _filterdatagrid.Dock = DockStyle.Fill;
                _filterdatagrid.MouseDown += Datagrid_MouseDown;
                _filterdatagrid.MouseUp += Datagrid_MouseUp;
                _filterdatagrid.CopyToClipboard += Datagrid_CopyToClipboard;
                _filterdatagrid.KeyUp += Datagrid_KeyUp;
                _filterdatagrid.CurrentCellChanged += CurrentCellChanged;
                _filterdatagrid.DoubleClick += Datagrid_DoubleClick;
                _filterdatagrid.LostFocus += Datagrid_LostFocus;
                _filterdatagrid.GotFocus += Datagrid_GotFocus;
                _filterdatagrid.CancelColumnMouseUp += Datagrid_CancelColumnMouseUp;
                _filterdatagrid.CancelColumnMouseDown += Datagrid_CancelColumnMouseDown;

                _filterdatagrid.CaptionVisible = false;
                _filterdatagrid.TabStop = true;
                _filterdatagrid.ReadOnly = true;

                //Create a style collection
                _tablestyle = new DataGridTableStyle {AlternatingBackColor = SystemColors.Info};

                _tablestyle.DataGrid = _filterdatagrid;
                _tablestyle.RowHeadersVisible = false;
                _tablestyle.ReadOnly = true;

                //Add style to the data grid
                _filterdatagrid.TableStyles.Add(_tablestyle);

                // Taken from the style's default selection color before it is overwritten, so the
                // grid starts in the unfocused look until it first gets focus.
                _colorUnfocused = ControlPaint.LightLight(_tablestyle.SelectionBackColor);
                _tablestyle.SelectionBackColor = _colorUnfocused;

                CreateDataTable();

                // A DataGridTableStyle applies only to a bound table whose TableName equals its
                // MappingName, so LoadDataTable's table must be named after the directory source.
                // Clearing the column styles leaves the count at zero, which is the condition
                // UpdateColumnStyles checks before it builds its own styles.
                _tablestyle.MappingName = _strDirectorySource;
                _tablestyle.GridColumnStyles.Clear();
                //create this last since it needs data grid column styles

                _columnmenu = new ColumnsMenu(_tablestyle);

                // Create a search bar
                _filterbar = new FilterBar();
                Controls.Add(_filterbar);
                _filterbar.Dock = DockStyle.Top;
                _filterbar.Visible = false;
                _filterbar.SetDataComps(this);

                _btFilterBarCollapser = new Button();
                Controls.Add(_btFilterBarCollapser);
                // A 10-pixel strip that is docked on top and cannot take tab focus; clicking it
                // shows or hides the filter bar, and it is painted by FilterBarCollapser_Paint.
                _btFilterBarCollapser.Height = 10;
                _btFilterBarCollapser.TabStop = false;
                _btFilterBarCollapser.Dock = DockStyle.Top;
                _btFilterBarCollapser.Click += FilterBarCollapser_Click;
                _btFilterBarCollapser.Paint += FilterBarCollapser_Paint;
                _btFilterBarCollapser.MouseEnter += FilterBarCollapser_MouseEnter;
                _btFilterBarCollapser.MouseLeave += FilterBarCollapser_MouseLeave;

                // Must exist before UpdateColumnStyles, which passes the created styles to it for
                // ordering.
                _columnreorder = new ColumnReorder(this, _strStorageRoot);

                UpdateColumnStyles();
                // Mono applies a table style only when the data source is set, so the grid is bound again now that the style maps the table.
                _filterdatagrid.DataSource = null;
                _filterdatagrid.DataSource = _datatable;

                _linkcolumnmousewatcher = new LinkColumnsMouseWatcher(this);

                _filterbar.TabIndex = 0;
                _filterdatagrid.TabIndex = 1;

                _btFilterBarCollapser.TabIndex = 3;

                _filterdatagrid.PrevControl = _filterbar;
                _filterdatagrid.NextControl = _btFilterBarCollapser;

                ResumeLayout();
            } // end using
        }

        protected virtual string DefaultColumnOrder
        {
            get { return string.Empty; }
        }

        public string DirectoryName
        {
            get { return _strDirectorySource; }
        }

        /// <summary>
        /// Focuses the data grid, not the filter bar, and does nothing when the grid is missing.
        /// </summary>
        public void ActivateFilterBar()
        {
            if (_filterdatagrid!=null)
                _filterdatagrid.Focus();
        }

        /// <summary>
        /// Protected so subclasses can reload; each call subscribes ListChanged on the new table's
        /// default view and binds the grid to that table.
        /// </summary>
        protected void CreateDataTable()
        {
            _datatable = LoadDataTable();

            if (_datatable == null)
            {
                TraceTopics.Desktop.error("DirectoryControl CreateDataTable failed {}", _strDirectorySource);
                return;
            }

            // The datatable interface enables "AddNew" but we don't want to allow that
            _datatable.DefaultView.AllowNew = false;
            // ListChanged drives both clearing the selection and saving the sort order.
            _datatable.DefaultView.ListChanged += DefaultView_ListChanged;

            _filterdatagrid.DataSource = _datatable;
        }

        /// <summary>
        /// Releases the menu, table, style and mouse watcher; the grid, filter bar and collapser
        /// button sit in Controls and are disposed by the base UserControl.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                using (ScopeTrace e = TraceTopics.Desktop.scope("DirectoryControl.Dispose dirname:{}",
                                                                _strDirectorySource))
                {
                    if (_columnmenu != null)
                        _columnmenu.Dispose();

                    if (_datatable != null)
                        _datatable.Dispose();

                    if (_tablestyle != null)
                        _tablestyle.Dispose();

                    if (_linkcolumnmousewatcher != null)
                        _linkcolumnmousewatcher.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        public DataTable DataTable
        {
            get { return _datatable; }
        }

        public FilterDataGrid DataGrid
        {
            get { return _filterdatagrid; }
        }

        public DataGridTableStyle TableStyle
        {
            get { return _tablestyle; }
        }

        private bool Datagrid_CancelColumnMouseUp(DataGridColumnStyle cs)
        {
            return CancelColumnMouseUp(cs);
        }

        private bool Datagrid_CancelColumnMouseDown(DataGridColumnStyle cs)
        {
            return CancelColumnMouseDown(cs);
        }

        private void Datagrid_LostFocus(Object sender, EventArgs e)
        {
            _tablestyle.SelectionBackColor = _colorUnfocused;
        }

        private void Datagrid_GotFocus(Object sender, EventArgs e)
        {
            _tablestyle.ResetSelectionBackColor();
        }

        /// <summary>
        /// Any change other than an in-place item edit (add, delete, move, reset) clears the
        /// selection to -1, because the view index may no longer point at the same row. A sort
        /// change arrives as Reset, so it clears the selection first and then persists the new
        /// sort.
        /// </summary>
        private void DefaultView_ListChanged(Object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType != ListChangedType.ItemChanged)
            {
                SetSelectedRow(-1, false);
            }

            //List reset (e.g. after sorting)
            if (e.ListChangedType == ListChangedType.Reset)
            {
                SaveSortValue();
            }
        }


        /// <summary>
        /// A right click on a cell or on empty grid area opens the context menu for the row that
        /// MouseDown already selected; header right clicks are handled in MouseDown. Any other
        /// button released on a cell moves the current cell to column 0 of that row, which fires
        /// CurrentCellChanged.
        /// </summary>
        private void Datagrid_MouseUp(Object sender, MouseEventArgs e)
        {
            try
            {
                bool bRight = (e.Button == MouseButtons.Right);
                DataGrid.HitTestInfo hitTest = _filterdatagrid.HitTest(e.X, e.Y);
                if (bRight)
                {
                    if (hitTest.Type == System.Windows.Forms.DataGrid.HitTestType.Cell)
                    {
                        ShowContextMenuForRow(SelectedRow, new Point(e.X, e.Y));
                    }
                    else if (hitTest.Type == System.Windows.Forms.DataGrid.HitTestType.None)
                    {
                        ShowContextMenuForRow(SelectedRow, new Point(e.X, e.Y));
                    }
                }
                else
                {
                    if (hitTest.Type == System.Windows.Forms.DataGrid.HitTestType.Cell)
                        _filterdatagrid.CurrentCell = new DataGridCell(hitTest.Row, 0);
                }
            }
            catch (Exception ex)
            {
                TraceTopics.Desktop.exception(ex, "DirectoryControl.Datagrid_MouseUp");
            }
        }

        /// <summary>
        /// On a cell, non-left buttons move the current cell at once, while a left click moves it
        /// on MouseUp; the selection is set here either way, and right clicks repaint the grid so
        /// the row shows as selected before the menu opens. A right click on a column header opens
        /// the column menu 18 pixels below the grid's top edge.
        /// </summary>
        private void Datagrid_MouseDown(Object sender, MouseEventArgs e)
        {
            try
            {
                using (ScopeTrace scope = TraceTopics.Desktop.scope("FilterGrid.Datagrid_MouseDown"))
                {
                    bool bRight = (e.Button == MouseButtons.Right);
                    DataGrid.HitTestInfo hitTest = _filterdatagrid.HitTest(e.X, e.Y);
                    if (hitTest.Type == System.Windows.Forms.DataGrid.HitTestType.Cell)
                    {
                        if(e.Button!=MouseButtons.Left)
                            _filterdatagrid.CurrentCell = new DataGridCell(hitTest.Row, 0);

                        SetSelectedRow(hitTest.Row, bRight);
                    }
                    else if (bRight && hitTest.Type == System.Windows.Forms.DataGrid.HitTestType.ColumnHeader && _columnmenu != null)
                    {
                        _columnmenu.Show(this, new Point(e.X, _filterdatagrid.Top + 18));
                    }
                }
            }
            catch (Exception ex)
            {
                TraceTopics.Desktop.exception(ex, "DirectoryControl.Datagrid_MouseDown");
            }
        }

        /// <summary>
        /// Index into the table's DefaultView, so it follows the current sort and filter; -1 means
        /// no row is selected.
        /// </summary>
        public int SelectedRow
        {
            get { return _iSelectedRow; }
        }

        /// <summary>
        /// Raises SelectedRowChanged on every call, even when the row is unchanged.
        /// </summary>
        private void SetSelectedRow(int row, bool refresh)
        {
            _iSelectedRow = row;
            if (refresh)
                _filterdatagrid.Refresh();

            if (SelectedRowChanged != null)
                SelectedRowChanged(this, EventArgs.Empty);
        }


        /// <summary>
        /// Moves the highlight along with the current cell: if row 3 was selected and the cell
        /// moves to row 5, row 3 is unselected, row 5 selected and _iSelectedRow becomes 5. When
        /// the same row is current again, only Select runs.
        /// </summary>
        private void CurrentCellChanged(Object sender, EventArgs e)
        {
            if (_iSelectedRow >= 0)
            {
                if (_iSelectedRow != _filterdatagrid.CurrentCell.RowNumber)
                    _filterdatagrid.UnSelect(_iSelectedRow);
            }

            _filterdatagrid.Select(_filterdatagrid.CurrentCell.RowNumber);

            SetSelectedRow(_filterdatagrid.CurrentCell.RowNumber, false);
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            _filterdatagrid.PerformLayout();
            base.OnLayout(levent);
        }

        /// <summary>
        /// DoubleClick carries no coordinates, so the cursor's screen position is converted to grid
        /// client coordinates for the hit test; only a double click on a cell runs the default
        /// action, and it uses the row already chosen by MouseDown.
        /// </summary>
        private void Datagrid_DoubleClick(Object sender, EventArgs e)
        {
            try
            {
                Point point = Control.MousePosition;
                point = _filterdatagrid.PointToClient(point);

                DataGrid.HitTestInfo hitTest = _filterdatagrid.HitTest(point.X, point.Y);
                if (hitTest.Type == System.Windows.Forms.DataGrid.HitTestType.Cell)
                {
                    TraceTopics.Desktop.note("FilterGrid.Datagrid_DoubleClick {} row:{}", _strDirectorySource, SelectedRow);
                    PerformDefaultActionForRow(SelectedRow);
                }
                else
                {
                    TraceTopics.Desktop.note("FilterGrid.Datagrid_DoubleClick not on cell, cancelling {}", _strDirectorySource);
                    TraceTopics.Desktop.verbose("FilterGrid.Datagrid_DoubleClick point:{}, hittest:{}", point, hitTest);
                }
            }
            catch (Exception ex)
            {
                TraceTopics.Desktop.exception(ex, "DirectoryControl.Datagrid_DoubleClick");
            }
        }

        private void Datagrid_CopyToClipboard(Object sender, EventArgs e)
        {
            CopyEntryToClipboard(SelectedRow);
        }

        /// <summary>
        /// The Apps key opens the context menu with (-1, -1) instead of a mouse location. After
        /// every key release the selected row is highlighted again, so the selection stays visible
        /// after keyboard navigation.
        /// </summary>
        private void Datagrid_KeyUp(Object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Apps)
            {
                ShowContextMenuForRow(SelectedRow, new Point(-1, -1));
                e.Handled = true;
            }

            if (_iSelectedRow >= 0)
                _filterdatagrid.Select(_iSelectedRow);
        }

        /// <summary>
        /// Builds one "Header: value" line per optional column in column-style order, so columns
        /// "Name" and "Phone" give "Name: X" and "Phone: Y" lines, each ending in
        /// Environment.NewLine. Columns that do not implement IDataGridOptionalColumn, such as
        /// DummySelectionColumn, are left out. A failing column is logged and skipped, and a
        /// negative row copies nothing.
        /// </summary>
        public virtual void CopyEntryToClipboard(int iRow)
        {
            TraceTopics.Desktop.note("FilterGrid.CopyEntryToClipboard row:{}", iRow);
            if (iRow >= 0)
            {
                try
                {
                    // Reads through DefaultView so that iRow is taken as a view index matching
                    // SelectedRow.
                    DataRowView rowView = DataTable.DefaultView[iRow];

                    if (rowView != null)
                    {
                        var sb = new System.Text.StringBuilder();
                        foreach (DataGridColumnStyle tstyle in TableStyle.GridColumnStyles)
                        {
                            try
                            {
                                var optional = tstyle as IDataGridOptionalColumn;
                                if (optional != null)
                                {
                                    object value = rowView.Row[optional.RealMappingName];
                                    sb.Append(tstyle.HeaderText);
                                    sb.Append(": ");
                                    sb.Append(value.ToString());
                                    sb.Append(Environment.NewLine);
                                }
                            }
                            catch (Exception ex)
                            {
                                TraceTopics.Desktop.exception(ex, "FilterGrid.CopyEntryToClipboard building string {}", tstyle.HeaderText);
                            }
                        }

                        Clipboard.SetDataObject(sb.ToString());
                        TraceTopics.Desktop.verbose("FilterGrid.CopyEntryToClipboard {}", sb.ToString());
                    }
                    else
                    {
                        TraceTopics.Desktop.error("FilterGrid.CopyEntryToClipboard row:{} failed to get DataRowView", iRow);
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.Desktop.exception(ex, "FilterGrid.CopyEntryToClipboard");
                }
            }
        }

        /// <summary>
        /// Null by default; when set, the data column of that name gets no style from Create and a
        /// FillerColumn is appended after all other columns instead.
        /// </summary>
        protected virtual string FillerColumnName
        {
            get { return null; }
        }

        private DataGridColumnStyle Create(ColumnType type,
                                           string storageRoot,
                                          DataColumn dc)
        {
            // Some data grids (ie extensions) create local columns on their own so
            // they are not needed by the filter grid.

            if (dc.ColumnName == FillerColumnName)
                return null;

            string name = dc.ColumnName;
            string caption = dc.Caption;
            // Initial visibility is left to the subclass; the style receives it together with the
            // storage root.
            bool visible = DefaultVisibleColumn(name);

            switch (type)
            {
                case ColumnType.PhoneNumber:
                    return new DataGridPhoneNumberColumn(storageRoot, name, caption, visible);
                case ColumnType.Icon:
                    return new DataGridIconColumn(storageRoot, name, caption, visible);
                case ColumnType.Label:
                    return new DataGridLabelColumn(storageRoot, name, caption, visible);
                case ColumnType.Duration:
                    return new DataGridDurationColumn(storageRoot, name, caption, visible);
                case ColumnType.IconBool:
                    // IconBool styles take their true and false images from GetDataColumnBoolIcon,
                    // which supplies null for both in the base.
                    var ib = new DataGridIconBoolColumn(storageRoot, name, caption, visible);
                    System.Drawing.Image iconTrue, iconFalse;
                    GetDataColumnBoolIcon(dc, out iconTrue, out iconFalse);
                    ib.SetImages(iconTrue, iconFalse);
                    return ib;
                // Reached for Link, Custom and DontCreate, whose columns are then skipped by
                // UpdateColumnStyles.
                default:
                    return null;
            }
        }

        protected virtual void GetDataColumnBoolIcon(DataColumn dc, out System.Drawing.Image iconTrue,
                                                                      out System.Drawing.Image iconFalse)
        {
            iconFalse = iconTrue = null;
        }

        /// <summary>
        /// The base makes every data column a Label column.
        /// </summary>
        protected virtual ColumnType GetColumnStyle(DataColumn p_datacolumn)
        {
            return ColumnType.Label;
        }

        /// <summary>
        /// Builds styles only once, when the style list is empty and the table has columns: dummy
        /// column first, the created styles through ColumnReorder, then the filler column last.
        /// Later calls only copy changed data-column captions into header texts, e.g. caption "Tel"
        /// renamed to "Phone" updates the header. A null table makes every call do nothing.
        /// </summary>
        public virtual void UpdateColumnStyles()
        {
            if (_datatable == null)
                return;

            if ((_tablestyle.GridColumnStyles.Count == 0) && (_datatable.Columns.Count > 0))
            {
                // Occupies column 0, the column that the mouse handlers make current when they
                // select a row.
                _tablestyle.GridColumnStyles.Add(new DummySelectionColumn());

                var cols = new ArrayList();
                foreach (DataColumn dc in _datatable.Columns)
                {
                    DataGridColumnStyle style = Create(GetColumnStyle(dc), _strStorageRoot, dc);
                    if (style != null)
                        cols.Add(style);
                }
                _columnreorder.AddColumns(cols, DefaultColumnOrder);

                try
                {
                    string fillerColumn = FillerColumnName;
                    if (fillerColumn != null)
                    {
                        var stylefiller = new FillerColumn(fillerColumn, _filterdatagrid);
                        _tablestyle.GridColumnStyles.Add(stylefiller);
                        stylefiller.Initialize();
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.Desktop.exception(ex, "UpdateColumnStyles add filler column");   
                }

                // Menu items and greying run after every style exists, so they see the full column
                // set.
                CreateColumnMenuItems();

                GreyOutLabelColumns();

                try
                {
                    // GetSortValue sets _bSortValueRetrieved first, so the Reset this assignment
                    // raises reaches SaveSortValue, finds the same string and writes nothing. A
                    // sort naming a column the table lacks throws, and the error is logged.
                    _datatable.DefaultView.Sort = GetSortValue();
                }
                catch (Exception ex)
                {
                    TraceTopics.Desktop.exception(ex, "FilterGrid Set Sort");
                }

                _filterbar.ColumnsUpdated();
            }

            // Only optional columns are matched, by RealMappingName against the data column names;
            // the first match ends the inner loop.
            foreach (DataGridColumnStyle style in _tablestyle.GridColumnStyles)
            {
                var optional = style as IDataGridOptionalColumn;
                if (optional != null)
                {
                    foreach (DataColumn dc in _datatable.Columns)
                    {
                        if (dc.ColumnName == optional.RealMappingName)
                        {
                            if (style.HeaderText != dc.Caption)
                            {
                                TraceTopics.Desktop.note("DirectoryControl updateing column name from {} to {}", style.HeaderText, dc.Caption);
                                style.HeaderText = dc.Caption;
                            }
                            break;
                        }
                    }
                }
            }

            _filterdatagrid.Invalidate();
        }

        /// <summary>
        /// Passes DefaultSort() to LocalSettings.GetValue together with the key and stores the
        /// result in _strSortValue for later comparison.
        /// </summary>
        private string GetSortValue()
        {
            _bSortValueRetrieved = true;
            //default
            _strSortValue = DefaultSort();
            _strSortValue = LocalSettings.GetValue(_strStorageRoot + @"\SortColumn", _strSortValue);
            return _strSortValue;
        }

        /// <summary>
        /// Writes only after the stored sort has been read, so resets raised during construction
        /// cannot overwrite the saved value, and only when the view's sort string differs from the
        /// last one stored or read.
        /// </summary>
        private void SaveSortValue()
        {
            try
            {
                if (_bSortValueRetrieved)
                {
                    if (_strSortValue != _datatable.DefaultView.Sort)
                    {
                        _strSortValue = _datatable.DefaultView.Sort;
                        LocalSettings.SetValue(_strStorageRoot + @"\SortColumn", _strSortValue);
                    }
                }
            }
            catch (Exception ex)
            {
                TraceTopics.Desktop.exception(ex, "FilterGrid SaveSortValue");
            }
        }

        protected virtual string DefaultSort()
        {
            return string.Empty;
        }

        /// <summary>
        /// Matches either MappingName or an optional column's RealMappingName; the first match in
        /// style order wins, and null means no style maps the name.
        /// </summary>
        public DataGridColumnStyle GetDataGridColumnStyle(string strColumnName)
        {
            foreach (DataGridColumnStyle style in _tablestyle.GridColumnStyles)
            {
                if (style.MappingName == strColumnName)
                {
                    return style;
                }
                var optional = style as IDataGridOptionalColumn;
                if (optional != null)
                {
                    if (optional.RealMappingName == strColumnName)
                        return style;
                }
            }
            return null;
        }

        /// <summary>
        /// Public so callers can run it again when greying rules change; only label columns are
        /// affected, and the grid is repainted afterwards.
        /// </summary>
        public void GreyOutLabelColumns()
        {
            foreach (DataGridColumnStyle style in _tablestyle.GridColumnStyles)
            {
                var cs = style as DataGridLabelColumn;
                if (cs != null)
                    cs.ShowGreyText = ShowGreyedOut(cs.RealMappingName);
            }
            _filterdatagrid.Invalidate();
        }

        protected virtual bool ShowGreyedOut(string strColName)
        {
            return false;
        }

        /// <summary>
        /// Clears the menu before rebuilding it, so calling this more than once does not duplicate
        /// items.
        /// </summary>
        protected virtual void CreateColumnMenuItems()
        {
            _columnmenu.MenuItems.Clear();
            _columnmenu.CreateMenuItems();
        }

        protected ColumnsMenu ColumnsMenu
        {
            get { return _columnmenu; }
        }

        private void FilterBarCollapser_Click(Object sender, EventArgs e)
        {
            ToggleFilterbar();
        }

        /// <summary>
        /// Hiding the bar calls ClearSearch; showing it moves focus into the bar.
        /// </summary>
        private void ToggleFilterbar()
        {
            _filterbar.Visible = !_filterbar.Visible;

            if (_filterbar.Visible == false)
                _filterbar.ClearSearch();
            else
                _filterbar.Focus();
        }

        public void ClearFilter()
        {
            _filterbar.ClearSearch();
        }

        /// <summary>
        /// Fills the rectangle with the control color, insets it by 2 pixels horizontally and 1
        /// vertically, highlights it while the mouse is over the button, and draws a dark border
        /// around it.
        /// </summary>
        private void FilterBarCollapser_Paint(Object sender, PaintEventArgs e)
        {
            var r = new Rectangle(_btFilterBarCollapser.Location, _btFilterBarCollapser.Size);
            e.Graphics.FillRectangle(SystemBrushes.Control, r);
            r.Inflate(-2, -1);

            if (_btFilterHot)
                e.Graphics.FillRectangle(SystemBrushes.Highlight, r);

            ControlPaint.DrawBorder(e.Graphics,
                                    r,
                                    SystemColors.ControlDark,
                                    ButtonBorderStyle.Solid);
        }

        /// <summary>
        /// Hover state drives the highlight; each change invalidates the button so it is repainted.
        /// </summary>
        private void FilterBarCollapser_MouseEnter(Object sender, EventArgs e)
        {
            _btFilterHot = true;
            _btFilterBarCollapser.Invalidate();
        }

        private void FilterBarCollapser_MouseLeave(Object sender, EventArgs e)
        {
            _btFilterHot = false;
            _btFilterBarCollapser.Invalidate();
        }

        private int _iSelectedRow = -1;

        /// <summary>
        /// Stays false until GetSortValue runs and gates all writes in SaveSortValue.
        /// </summary>
        private bool _bSortValueRetrieved = false;

        private string
            _strSortValue = string.Empty;

        private bool _btFilterHot;
    }

    /// <summary>
    /// Text box column with no mapping name, placed first in every built style list so column 0 is
    /// not a data column.
    /// </summary>
    internal class DummySelectionColumn : DataGridTextBoxColumn
    {
        public DummySelectionColumn()
        {
        }
    }
}
