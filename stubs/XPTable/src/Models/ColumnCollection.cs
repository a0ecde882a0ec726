// Stand-in for the XPTable grid control (third-party, not served by any registry): ColumnCollection, the columns of a column model, left to right.
using System.Collections;
using System.Collections.Generic;

namespace XPTable.Models
{
    public class ColumnCollection : IEnumerable
    {
        private readonly List<Column> m_Columns = new List<Column>();

        public int Count { get { return m_Columns.Count; } }
        public Column this[int index] { get { return m_Columns[index]; } }
        public void AddRange(Column[] columns) { m_Columns.AddRange(columns); }
        public IEnumerator GetEnumerator() { return m_Columns.GetEnumerator(); }
    }
}
