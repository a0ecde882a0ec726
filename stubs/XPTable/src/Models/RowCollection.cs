// Stand-in for the XPTable grid control (third-party, not served by any registry): RowCollection, the rows of a table model in display order.
using System;
using System.Collections;
using System.Collections.Generic;

namespace XPTable.Models
{
    public class RowCollection : IEnumerable
    {
        private readonly List<Row> m_Rows = new List<Row>();
        private readonly TableModel m_Owner;

        internal RowCollection(TableModel owner) { m_Owner = owner; }

        public int Count { get { return m_Rows.Count; } }
        public Row this[int index] { get { return m_Rows[index]; } }
        public int IndexOf(Row row) { return m_Rows.IndexOf(row); }

        public int Add(Row row)
        {
            row.TableModel = m_Owner;
            m_Rows.Add(row);
            m_Owner.Changed();
            return m_Rows.Count - 1;
        }

        public void Remove(Row row)
        {
            if (!m_Rows.Remove(row)) return;
            row.TableModel = null;
            m_Owner.Selections.RemoveRow(row);
            m_Owner.Changed();
        }

        internal void Sort(Comparison<Row> comparison)
        {
            // stable: equal rows keep their order
            List<Row> sorted = new List<Row>(m_Rows);
            sorted.Sort((a, b) => { int c = comparison(a, b); return c != 0 ? c : m_Rows.IndexOf(a).CompareTo(m_Rows.IndexOf(b)); });
            m_Rows.Clear(); m_Rows.AddRange(sorted);
            m_Owner.Changed();
        }

        public IEnumerator GetEnumerator() { return m_Rows.ToArray().GetEnumerator(); }
    }
}
