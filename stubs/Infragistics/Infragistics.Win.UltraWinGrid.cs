// Stand-in for the Infragistics controls (Infragistics.Win.UltraWinGrid): a grid over a Windows Forms DataGridView that
// shows, sorts (header click) and filters (filter row) its rows, computes summaries and honours its key mappings.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win;

namespace Infragistics.Win.UltraWinGrid
{
    public enum AutoFitStyle { None, ResizeAllColumns, ExtendLastColumn }
    public enum CellClickAction { Default, Edit, RowSelect, CellSelect }
    public enum FilterClearButtonLocation { Default, Row, Cell, RowAndCell }
    public enum FilterOperandStyle { Default, None, Edit, Combo }
    public enum FilterUIType { Default, HeaderIcons, FilterRow }
    public enum HeaderClickAction { Default, Select, SortSingle, SortMulti }
    public enum SelectType { Default, None, Single, Extended }
    public enum RowConnectorStyle { Default, None, Solid, Dotted }
    public enum ScrollBounds { Default, ScrollToLastItem, ScrollToFill }
    public enum ScrollStyle { Default, Immediate, Deferred }
    public enum ViewStyleBand { Vertical, Horizontal, OutlookGroupBy }
    public enum Activation { AllowEdit, ActivateOnly, NoEdit, Disabled }
    public enum SummaryType { Sum, Average, Count, Maximum, Minimum }
    [Flags] public enum SummaryDisplayAreas { None = 0, Top = 1, Bottom = 2, InGroupByRows = 4, GroupByRowsFooter = 8 }
    public enum UltraGridAction { BelowCell, AboveCell, ToggleRowSelection, EnterEditMode }
    [Flags] public enum UltraGridState { None = 0, Cell = 1, Row = 2, HasEdit = 4 }
    [Flags] public enum SpecialKeys { None = 0, Shift = 1, Ctrl = 2, Alt = 4, ShiftCtrl = 3 }

    public delegate void InitializeLayoutEventHandler(object sender, InitializeLayoutEventArgs e);
    public delegate void AfterSummaryDialogEventHandler(object sender, AfterSummaryDialogEventArgs e);
    public delegate void CancelableCellEventHandler(object sender, CancelableCellEventArgs e);

    public class InitializeLayoutEventArgs : EventArgs
    {
        public InitializeLayoutEventArgs(UltraGridLayout layout) { Layout = layout; }
        public UltraGridLayout Layout { get; private set; }
    }

    public class AfterSummaryDialogEventArgs : EventArgs
    {
        public AfterSummaryDialogEventArgs(UltraGridColumn column) { Column = column; }
        public UltraGridColumn Column { get; private set; }
    }

    public class CancelableCellEventArgs : CancelEventArgs
    {
        public CancelableCellEventArgs(UltraGridCell cell) { Cell = cell; }
        public UltraGridCell Cell { get; private set; }
    }

    public class HeaderUIElement : UIElement { public HeaderUIElement(UIElement parent) : base(parent) { } }

    public class GroupByBox
    {
        internal Action Changed;
        private bool _hidden;
        public bool Hidden { get { return _hidden; } set { _hidden = value; Changed?.Invoke(); } }
    }

    public class UltraGridOverride
    {
        public Appearance CardAreaAppearance { get; set; }
        public Appearance HeaderAppearance { get; set; }
        public Appearance RowAppearance { get; set; }
        public Appearance RowSelectorAppearance { get; set; }
        public Appearance SelectedRowAppearance { get; set; }
        public Appearance SummaryFooterAppearance { get; set; }
        public CellClickAction CellClickAction { get; set; }
        public FilterClearButtonLocation FilterClearButtonLocation { get; set; }
        public FilterOperandStyle FilterOperandStyle { get; set; }
        public FilterUIType FilterUIType { get; set; }
        public HeaderClickAction HeaderClickAction { get; set; }
        public int RowSelectorWidth { get; set; }
        public int RowSpacingBefore { get; set; }
        public SelectType SelectTypeCell { get; set; }
        public SelectType SelectTypeRow { get; set; }
    }

    public class UltraGridLayout
    {
        internal UltraGridLayout(UIElement root) { UIElement = root; }
        public Appearance Appearance { get; set; }
        public AutoFitStyle AutoFitStyle { get; set; }
        public int InterBandSpacing { get; set; }
        public int MaxColScrollRegions { get; set; }
        public int MaxRowScrollRegions { get; set; }
        public UltraGridOverride Override { get; } = new UltraGridOverride();
        public Color RowConnectorColor { get; set; }
        public RowConnectorStyle RowConnectorStyle { get; set; }
        public ScrollBounds ScrollBounds { get; set; }
        public ScrollStyle ScrollStyle { get; set; }
        public ViewStyleBand ViewStyleBand { get; set; }
        public UIElement UIElement { get; private set; }
        public List<UltraGridBand> Bands { get; } = new List<UltraGridBand>();
        public GroupByBox GroupByBox { get; } = new GroupByBox();
    }

    public class UltraGridBand
    {
        internal Action SummariesChanged;
        public UltraGridBand() { Summaries = new SummarySettingsCollection(this); }
        public List<UltraGridColumn> Columns { get; } = new List<UltraGridColumn>();
        public SummarySettingsCollection Summaries { get; private set; }
    }

    public class UltraGridColumn
    {
        internal DataGridViewColumn View;
        public UltraGridColumn(UltraGridBand band, string key) { Band = band; Key = key; }
        public UltraGridBand Band { get; private set; }
        public string Key { get; private set; }
        public string Format { get; set; }
        public bool IsReadOnly { get; set; }
        public bool Hidden { get { return View != null && !View.Visible; } set { if (View != null) View.Visible = !value; } }
    }

    public class UltraGridRow
    {
        public UltraGridRow(bool isDataRow) { IsDataRow = isDataRow; }
        public bool IsDataRow { get; private set; }
    }

    public class UltraGridCell
    {
        public UltraGridCell(UltraGridRow row, UltraGridColumn column) { Row = row; Column = column; }
        public UltraGridRow Row { get; private set; }
        public UltraGridColumn Column { get; private set; }
        public Activation Activation { get; set; }
        public bool Selected { get; set; }
    }

    public class SummarySettings
    {
        public SummarySettings(SummaryType type, UltraGridColumn source) { SummaryType = type; SourceColumn = source; }
        public Appearance Appearance { get; } = new Appearance();
        public SummaryDisplayAreas SummaryDisplayArea { get; set; } = SummaryDisplayAreas.Bottom;
        public UltraGridColumn SourceColumn { get; private set; }
        public SummaryType SummaryType { get; private set; }
        public string DisplayFormat { get; set; }
        public object Value { get; internal set; }
        /// <summary>The summary as the footer shows it: DisplayFormat with {0} = value.</summary>
        public string DisplayText { get { return string.Format(DisplayFormat ?? SummaryType + " = {0}", Value); } }
    }

    public class SummarySettingsCollection : IEnumerable<SummarySettings>
    {
        private readonly List<SummarySettings> _items = new List<SummarySettings>();
        private readonly UltraGridBand _band;
        internal SummarySettingsCollection(UltraGridBand band) { _band = band; }
        public int Count { get { return _items.Count; } }
        public SummarySettings Add(SummaryType type, UltraGridColumn column)
        {
            var s = new SummarySettings(type, column);
            _items.Add(s);
            _band.SummariesChanged?.Invoke();
            return s;
        }
        public void Clear() { _items.Clear(); _band.SummariesChanged?.Invoke(); }
        public IEnumerator<SummarySettings> GetEnumerator() { return _items.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class GridKeyActionMapping
    {
        public GridKeyActionMapping(Keys keyCode, UltraGridAction actionCode, UltraGridState stateDisallowed, UltraGridState stateRequired, SpecialKeys specialKeysDisallowed, SpecialKeys specialKeysRequired)
        {
            KeyCode = keyCode; ActionCode = actionCode; StateDisallowed = stateDisallowed; StateRequired = stateRequired;
            SpecialKeysDisallowed = specialKeysDisallowed; SpecialKeysRequired = specialKeysRequired;
        }
        public Keys KeyCode { get; private set; }
        public UltraGridAction ActionCode { get; private set; }
        public UltraGridState StateDisallowed { get; private set; }
        public UltraGridState StateRequired { get; private set; }
        public SpecialKeys SpecialKeysDisallowed { get; private set; }
        public SpecialKeys SpecialKeysRequired { get; private set; }
    }

    /// <summary>Key mappings; enumerates a snapshot, so a mapping may be removed while looping.</summary>
    public class GridKeyActionMappings : IEnumerable<GridKeyActionMapping>
    {
        private readonly List<GridKeyActionMapping> _items = new List<GridKeyActionMapping>
        {
            new GridKeyActionMapping(Keys.Return, UltraGridAction.BelowCell, UltraGridState.None, UltraGridState.Cell, SpecialKeys.None, SpecialKeys.None),
        };
        public int Count { get { return _items.Count; } }
        public GridKeyActionMapping this[int index] { get { return _items[index]; } }
        public void Add(GridKeyActionMapping m) { _items.Add(m); }
        public void Remove(GridKeyActionMapping m) { _items.Remove(m); }
        public IEnumerator<GridKeyActionMapping> GetEnumerator() { return _items.ToList().GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class UltraGrid : Control, ISupportInitialize
    {
        private readonly DataGridView _view = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false, AllowUserToDeleteRows = false, ReadOnly = false };
        private readonly TextBox _filter = new TextBox { Dock = DockStyle.Top };
        private readonly Label _groupBy = new Label { Dock = DockStyle.Top, Height = 24, Visible = false };
        private readonly Label _footer = new Label { Dock = DockStyle.Bottom, Height = 20 };
        private object _dataSource;
        private DataView _dataView;
        private string _baseFilter;

        public UltraGrid()
        {
            DisplayLayout = new UltraGridLayout(new UIElement(HitTest));
            DisplayLayout.GroupByBox.Hidden = true;
            DisplayLayout.GroupByBox.Changed = () => _groupBy.Visible = !DisplayLayout.GroupByBox.Hidden;
            _groupBy.Text = Resources.Customizer.GetCustomizedString("GroupByBoxDefaultPrompt") ?? "Drag a column header here to group by that column.";
            Controls.Add(_view); Controls.Add(_filter); Controls.Add(_groupBy); Controls.Add(_footer);
            _filter.TextChanged += (s, e) => ApplyFilter();
            _view.MouseClick += (s, e) => OnMouseClick(new MouseEventArgs(e.Button, e.Clicks, e.X + _view.Left, e.Y + _view.Top, e.Delta));
            _view.KeyDown += (s, e) => e.Handled = PerformKeyAction(e.KeyCode, e.Modifiers);
            _view.CellBeginEdit += (s, e) => e.Cancel = !CanEdit(e.ColumnIndex, e.RowIndex);
            _view.CellMouseClick += OnCellMouseClick;
        }

        public event InitializeLayoutEventHandler InitializeLayout;
        public event AfterSummaryDialogEventHandler AfterSummaryDialog;
        public event CancelableCellEventHandler BeforeCellActivate;

        public UltraGridLayout DisplayLayout { get; private set; }
        public GridKeyActionMappings KeyActionMappings { get; } = new GridKeyActionMappings();
        /// <summary>The rows shown now (after filtering and sorting).</summary>
        public DataView Rows { get { return _dataView; } }
        /// <summary>The text of the filter row; rows where any column contains it are shown.</summary>
        public string FilterText { get { return _filter.Text; } set { _filter.Text = value; } }

        public object DataSource
        {
            get { return _dataSource; }
            set
            {
                _dataSource = value;
                _dataView = value as DataView ?? (value as DataTable)?.DefaultView;
                _baseFilter = _dataView?.RowFilter;
                _view.DataSource = _dataView;
                var band = new UltraGridBand();
                band.SummariesChanged = UpdateFooter;
                if (_dataView != null)
                    foreach (DataGridViewColumn c in _view.Columns)
                    {
                        var dc = _dataView.Table.Columns[c.DataPropertyName];
                        band.Columns.Add(new UltraGridColumn(band, c.DataPropertyName) { View = c, IsReadOnly = dc != null && dc.ReadOnly });
                        c.SortMode = DisplayLayout.Override.HeaderClickAction == HeaderClickAction.Select ? DataGridViewColumnSortMode.NotSortable : DataGridViewColumnSortMode.Automatic;
                    }
                DisplayLayout.Bands.Clear();
                DisplayLayout.Bands.Add(band);
                _filter.Visible = DisplayLayout.Override.FilterUIType == FilterUIType.FilterRow;
                _view.MultiSelect = DisplayLayout.Override.SelectTypeRow == SelectType.Extended;
                _view.SelectionMode = DisplayLayout.Override.CellClickAction == CellClickAction.RowSelect ? DataGridViewSelectionMode.FullRowSelect : DataGridViewSelectionMode.CellSelect;
                _view.AutoSizeColumnsMode = DisplayLayout.AutoFitStyle == AutoFitStyle.None ? DataGridViewAutoSizeColumnsMode.None : DataGridViewAutoSizeColumnsMode.Fill;
                InitializeLayout?.Invoke(this, new InitializeLayoutEventArgs(DisplayLayout));
                UpdateFooter();
            }
        }

        /// <summary>Adds a summary of a column as the grid's summary dialog does, then raises AfterSummaryDialog.</summary>
        public SummarySettings AddSummary(UltraGridColumn column, SummaryType type)
        {
            var s = column.Band.Summaries.Add(type, column);
            AfterSummaryDialog?.Invoke(this, new AfterSummaryDialogEventArgs(column));
            UpdateFooter();
            return s;
        }

        public void ShowColumnChooser(UltraGridBand band, bool unused, string caption, bool unused2, Rectangle rect)
        {
            var menu = new ContextMenuStrip();
            menu.Items.Add(new ToolStripLabel(caption));
            foreach (var c in band.Columns)
            {
                var col = c;
                var item = new ToolStripMenuItem(c.Key) { Checked = !c.Hidden, CheckOnClick = true };
                item.CheckedChanged += (s, e) => col.Hidden = !item.Checked;
                menu.Items.Add(item);
            }
            menu.Show(rect.Location);
        }

        public void BeginInit() { }
        public void EndInit() { }

        private UIElement HitTest(Point p)
        {
            var root = DisplayLayout.UIElement;
            var hit = _view.HitTest(p.X - _view.Left, p.Y - _view.Top);
            return hit.Type == DataGridViewHitTestType.ColumnHeader ? new HeaderUIElement(root) : root;
        }

        private UltraGridColumn Column(int index)
        {
            return DisplayLayout.Bands.Count == 0 ? null : DisplayLayout.Bands[0].Columns.FirstOrDefault(c => c.View != null && c.View.Index == index);
        }

        private bool CanEdit(int col, int row)
        {
            var cell = new UltraGridCell(new UltraGridRow(row >= 0), Column(col));
            var e = new CancelableCellEventArgs(cell);
            BeforeCellActivate?.Invoke(this, e);
            return !e.Cancel && cell.Activation == Activation.AllowEdit && !cell.Column.IsReadOnly;
        }

        private void OnCellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.Button != MouseButtons.Right || e.RowIndex < 0 || e.ColumnIndex < 0) return;
            var col = Column(e.ColumnIndex);
            var menu = new ContextMenuStrip();
            foreach (SummaryType t in Enum.GetValues(typeof(SummaryType)))
            {
                var type = t;
                menu.Items.Add(t + " (" + col.Key + ")", null, (s, a) => AddSummary(col, type));
            }
            menu.Show(Cursor.Position);
        }

        internal bool PerformKeyAction(Keys key, Keys modifiers)
        {
            SpecialKeys special = ((modifiers & Keys.Shift) != 0 ? SpecialKeys.Shift : 0) | ((modifiers & Keys.Control) != 0 ? SpecialKeys.Ctrl : 0) | ((modifiers & Keys.Alt) != 0 ? SpecialKeys.Alt : 0);
            UltraGridState state = (_view.CurrentCell != null ? UltraGridState.Cell | UltraGridState.Row : 0) | (_view.IsCurrentCellInEditMode ? UltraGridState.HasEdit : 0);
            foreach (var m in KeyActionMappings)
            {
                if (m.KeyCode != key || (special & m.SpecialKeysRequired) != m.SpecialKeysRequired || (special & m.SpecialKeysDisallowed) != 0
                    || (state & m.StateRequired) != m.StateRequired || (state & m.StateDisallowed) != 0) continue;
                var cell = _view.CurrentCell;
                int row = cell?.RowIndex ?? -1;
                switch (m.ActionCode)
                {
                    case UltraGridAction.BelowCell: if (cell != null && row + 1 < _view.RowCount) _view.CurrentCell = _view[cell.ColumnIndex, row + 1]; break;
                    case UltraGridAction.AboveCell: if (cell != null && row > 0) _view.CurrentCell = _view[cell.ColumnIndex, row - 1]; break;
                    case UltraGridAction.ToggleRowSelection: if (cell != null) _view.Rows[row].Selected = !_view.Rows[row].Selected; break;
                    case UltraGridAction.EnterEditMode: _view.BeginEdit(true); break;
                }
                return true;
            }
            return false;
        }

        private void ApplyFilter()
        {
            if (_dataView == null) return;
            string text = _filter.Text.Replace("'", "''").Replace("[", "[[]").Replace("*", "[*]").Replace("%", "[%]");
            string any = text.Length == 0 ? null : "(" + string.Join(" OR ", _dataView.Table.Columns.Cast<DataColumn>()
                .Select(c => "CONVERT([" + c.ColumnName + "], 'System.String') LIKE '%" + text + "%'")) + ")";
            _dataView.RowFilter = string.IsNullOrEmpty(_baseFilter) ? any ?? "" : any == null ? _baseFilter : "(" + _baseFilter + ") AND " + any;
            UpdateFooter();
        }

        /// <summary>Computes every summary over the shown rows and writes them in the footer.</summary>
        private void UpdateFooter()
        {
            var texts = new List<string>();
            foreach (var band in DisplayLayout.Bands)
                foreach (var s in band.Summaries)
                {
                    var values = _dataView == null ? new List<double>() : _dataView.Cast<DataRowView>().Select(r => r[s.SourceColumn.Key])
                        .Where(v => v != null && v != DBNull.Value).Select(v => Convert.ToDouble(v)).ToList();
                    switch (s.SummaryType)
                    {
                        case SummaryType.Count: s.Value = values.Count; break;
                        case SummaryType.Sum: s.Value = values.Sum(); break;
                        case SummaryType.Average: s.Value = values.Count == 0 ? 0 : values.Average(); break;
                        case SummaryType.Maximum: s.Value = values.Count == 0 ? 0 : values.Max(); break;
                        case SummaryType.Minimum: s.Value = values.Count == 0 ? 0 : values.Min(); break;
                    }
                    texts.Add(s.SourceColumn.Key + ": " + s.DisplayText);
                }
            _footer.Text = string.Join("   ", texts);
            _footer.Visible = texts.Count > 0;
        }
    }
}

namespace Infragistics.Win.UltraWinGrid.Resources
{
    /// <summary>Customized UI strings of the grid (set by the application, read by the grid).</summary>
    public static class Customizer
    {
        private static readonly Dictionary<string, string> _strings = new Dictionary<string, string>();
        public static void SetCustomizedString(string id, string text) { lock (_strings) _strings[id] = text; }
        public static string GetCustomizedString(string id) { lock (_strings) return _strings.TryGetValue(id, out var s) ? s : null; }
    }
}
