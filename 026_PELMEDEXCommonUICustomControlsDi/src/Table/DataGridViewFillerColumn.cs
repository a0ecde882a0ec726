using System.Windows.Forms;

namespace PELMEDEX.Common.UI.CustomControls.Table
{
    /// <summary>An empty, read-only last column that takes up the grid's spare width.</summary>
    public class DataGridViewFillerColumn : DataGridViewColumn
    {
        public DataGridViewFillerColumn() : base(new DataGridViewTextBoxCell())
        {
            AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            ReadOnly = true;
            SortMode = DataGridViewColumnSortMode.NotSortable;
            HeaderText = string.Empty;
        }
    }
}
