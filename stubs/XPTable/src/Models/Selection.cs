// Stand-in for the XPTable grid control (third-party, not served by any registry): Selection, the selected rows of a table model (whole rows are selected).
using System.Collections.Generic;
using System.Linq;

namespace XPTable.Models
{
    public class Selection
    {
        private readonly List<Row> m_Rows = new List<Row>();
        private readonly TableModel m_Owner;

        internal Selection(TableModel owner) { m_Owner = owner; }

        /// <summary>Selected rows' indices in the model, ascending.</summary>
        public int[] SelectedIndicies { get { return m_Rows.Select(r => r.Index).Where(i => i >= 0).OrderBy(i => i).ToArray(); } }
        public Row[] SelectedItems { get { return SelectedIndicies.Select(i => m_Owner.Rows[i]).ToArray(); } }

        public bool IsRowSelected(Row row) { return m_Rows.Contains(row); }

        /// <summary>Selects only the row of the cell (row and column in display order).</summary>
        public void SelectCell(int row, int column)
        {
            if (row < 0 || row >= m_Owner.Rows.Count) return;
            Set(new[] { m_Owner.Rows[row] });
        }

        internal void Toggle(Row row) { Set(m_Rows.Contains(row) ? m_Rows.Where(r => r != row) : m_Rows.Concat(new[] { row })); }

        internal void Set(IEnumerable<Row> rows)
        {
            int[] old = SelectedIndicies;
            List<Row> next = rows.Distinct().ToList();
            if (next.Count == m_Rows.Count && next.All(m_Rows.Contains)) return;
            m_Rows.Clear(); m_Rows.AddRange(next);
            m_Owner.SelectionChanged(old);
        }

        internal void RemoveRow(Row row)
        {
            if (!m_Rows.Contains(row)) return;
            int[] old = m_Rows.Select(r => r == row ? -1 : r.Index).ToArray();
            m_Rows.Remove(row);
            m_Owner.SelectionChanged(old);
        }
    }
}
