using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace PELMEDEX.Client.Common.UI
{
    /// <summary>
    /// A filter bar over a grid of a directory's rows: the grid shows a view of the table, sorts on a header click, and keeps
    /// the rows whose shown text columns contain what is typed in the filter bar.
    /// </summary>
    public class DirectoryTable : UserControl
    {
        private DataView m_View;

        public DirectoryTable()
        {
            Grid = new DirectoryDataGridView { Dock = DockStyle.Fill };
            FilterBar = new DirectoryFilterBar { Dock = DockStyle.Top };
            FilterBar.TextChanged += delegate { ApplyFilter(); };
            Controls.Add(Grid);
            Controls.Add(FilterBar);
        }

        public DirectoryFilterBar FilterBar { get; private set; }
        public DirectoryDataGridView Grid { get; private set; }

        /// <summary>Shows the rows of a table, one column per shown table column (those not named in hidden).</summary>
        public void SetSource(DataTable table, ICollection<string> hidden, ICollection<string> links)
        {
            m_View = new DataView(table);
            Grid.Columns.Clear();
            foreach (DataColumn c in table.Columns)
            {
                if (hidden.Contains(c.ColumnName)) continue;
                DataGridViewColumn col = links.Contains(c.ColumnName) ? new DataGridViewLinkColumn()
                    : c.DataType == typeof(bool) ? (DataGridViewColumn)new DataGridViewCheckBoxColumn() : new DataGridViewTextBoxColumn();
                col.Name = c.ColumnName;
                col.HeaderText = c.Caption;
                col.DataPropertyName = c.ColumnName;
                col.SortMode = c.DataType == typeof(object) ? DataGridViewColumnSortMode.NotSortable : DataGridViewColumnSortMode.Automatic;
                Grid.Columns.Add(col);
                if (col is DataGridViewLinkColumn) ((DataGridViewLinkColumn)col).TrackVisitedState = false; // Mono's setter needs the column in a grid
            }
            Grid.DataSource = m_View;
            ApplyFilter();
        }

        /// <summary>Empties the filter bar, so that all rows show.</summary>
        public void ClearFilter()
        {
            FilterBar.Text = string.Empty;
        }

        private void ApplyFilter()
        {
            if (m_View == null) return;
            string text = FilterBar.Text.Trim();
            List<string> terms = new List<string>();
            if (text.Length > 0)
            {
                string like = text.Replace("'", "''").Replace("[", "[[]").Replace("*", "[*]").Replace("%", "[%]");
                foreach (DataGridViewColumn col in Grid.Columns)
                    if (col.Visible && m_View.Table.Columns[col.DataPropertyName].DataType == typeof(string))
                        terms.Add(string.Format("[{0}] LIKE '%{1}%'", col.DataPropertyName, like));
            }
            m_View.RowFilter = terms.Count == 0 ? string.Empty : string.Join(" OR ", terms.ToArray());
        }
    }
}
