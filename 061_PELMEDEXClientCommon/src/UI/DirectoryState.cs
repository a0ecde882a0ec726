/*
 * Holds a directory grid's saved column layouts with its sort column and sort order.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace PELMEDEX.Client.Common.UI
{
    /// <summary>
    /// Saved layout of a directory grid: its columns and sort.
    /// </summary>
    [Serializable]
    public class DirectoryState
    {
        /// <summary>
        /// The parameterless constructor starts with an empty column list, no sort column and
        /// SortOrder.None.
        /// </summary>
        public DirectoryState() : this(new List<ColumnState>(), string.Empty, SortOrder.None) { }

        public DirectoryState(List<ColumnState> columns, string sortColumn, SortOrder sortOrder)
        {
            Columns = columns;
            SortColumn = sortColumn;
            SortOrder = sortOrder;
        }

        /// <summary>
        /// Columns has a private setter, so callers change the list in place rather than replace
        /// it.
        /// </summary>
        public List<ColumnState> Columns { get; private set; }
        public string SortColumn { get; set; }
        public SortOrder SortOrder { get; set; }
    }
}
