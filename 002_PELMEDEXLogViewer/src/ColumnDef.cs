using System.Windows.Forms;

namespace PELMEDEX.LogViewer
{
    /// <summary>
    /// One column of a log window: its type (a ColumnManagement.EColType, or 50 plus a context
    /// attribute id), saved name, header text, display format, width and alignment.
    /// </summary>
    public class ColumnDef
    {
        public uint m_type;
        public string m_name;
        public string m_description;
        public string m_format;
        public uint m_width;
        public HorizontalAlignment m_align;
        public bool m_usedInCurrentLog;

        public ColumnDef(uint type, string name, string description, string format, uint width, HorizontalAlignment align, bool usedInCurrentLog)
        {
            m_type = type;
            m_name = name;
            m_description = description;
            m_format = format;
            m_width = width;
            m_align = align;
            m_usedInCurrentLog = usedInCurrentLog;
        }
    }
}
