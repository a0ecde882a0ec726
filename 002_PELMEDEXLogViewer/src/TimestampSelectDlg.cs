using System.Windows.Forms;

namespace PELMEDEX.LogViewer
{
    /// <summary>
    /// Asks for a time to jump to, typed as "yyyy-MM-dd HH:mm:ss.fff[_seq]" in the zone the log
    /// window shows; the span of the log is given as a guide.
    /// </summary>
    public class TimestampSelectDlg : Form
    {
        private int m_offset;
        private TextBox m_text = new TextBox();

        public TimestampSelectDlg(TimeZoneViewOption zone, int effectiveZoneOffset, ulong logBegin, ulong logEnd)
        {
            m_offset = zone == TimeZoneViewOption.eTimeZoneUTC ? 0 : effectiveZoneOffset;
            Label span = new Label { AutoSize = true, Text = Helpers.timestamp_as_string(logBegin, m_offset, true) + "  to  " + Helpers.timestamp_as_string(logEnd, m_offset, true) };
            DialogLayout.Setup(this, "Jump to Time", DialogLayout.Grid("Log spans:", span, "Time:", m_text), new System.Drawing.Size(460, 120));
        }

        public MessageTimestamp TimestampCurrent
        {
            get
            {
                MessageTimestamp ts = new MessageTimestamp();
                Helpers.string_as_timestamp(m_text.Text.Trim(), m_offset, ref ts);
                return ts;
            }
            set { m_text.Text = Helpers.timestamp_as_string(value, m_offset, true); }
        }
    }
}
