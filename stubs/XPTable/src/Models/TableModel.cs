// Stand-in for the XPTable grid control (third-party, not served by any registry): TableModel, the rows a table shows and which of them are selected.
namespace XPTable.Models
{
    public class TableModel
    {
        public TableModel()
        {
            RowHeight = 15;
            Rows = new RowCollection(this);
            Selections = new Selection(this);
        }

        public int RowHeight { get; set; }
        public RowCollection Rows { get; private set; }
        public Selection Selections { get; private set; }
        /// <summary>The table that shows this model.</summary>
        public Table Table { get; internal set; }

        internal void Changed() { if (Table != null) Table.RowsChanged(); }
        internal void SelectionChanged(int[] old) { if (Table != null) Table.RaiseSelectionChanged(old); }
    }
}
