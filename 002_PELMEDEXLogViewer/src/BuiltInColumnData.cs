using System.Windows.Forms;

namespace PELMEDEX.LogViewer
{
    /// <summary>A built-in column: its type, the name stored in the column XML, and its alignment.</summary>
    public class BuiltInColumnData
    {
        public ColumnManagement.EColType m_type;
        public string m_description;
        public HorizontalAlignment m_align;

        public BuiltInColumnData(ColumnManagement.EColType type, string description, HorizontalAlignment align)
        {
            m_type = type;
            m_description = description;
            m_align = align;
        }
    }
}
