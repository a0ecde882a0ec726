/*
 * Shows the name/value header entries of one log source in a two-column list, with the first and
 * last message times in a read-only box below. The caller builds the dialog from the main
 * configuration, then calls set_header and set_header_zero_times before showing it. Column widths
 * and window bounds are read from that configuration at construction and written back when the
 * form closes, so the next dialog opens where this one was left.
 */
using System.Windows.Forms;

namespace PELMEDEX.LogViewer
{
    /// <summary>
    /// Shows the header entries of a log (or of the nested log a message came from) and the
    /// time span of the data; its position, size and column widths are kept in the configuration.
    /// </summary>
    public class HeaderViewDialog : Form
    {
        private ConfigurationMain m_cfg;
        private ListView m_list = new ListView { View = View.Details, FullRowSelect = true };
        private TextBox m_times = new TextBox { Multiline = true, ReadOnly = true, Dock = DockStyle.Bottom, Height = 44 };

        public HeaderViewDialog(ConfigurationMain cfg)
        {
            m_cfg = cfg;
            // A stored width of zero or less means nothing was saved yet, so the defaults 150 and
            // 300 are used.
            m_list.Columns.Add("Name", cfg.HeaderDlgColumn1 > 0 ? cfg.HeaderDlgColumn1 : 150);
            m_list.Columns.Add("Value", cfg.HeaderDlgColumn2 > 0 ? cfg.HeaderDlgColumn2 : 300);
            Panel p = new Panel();
            m_list.Dock = DockStyle.Fill;
            p.Controls.Add(m_list);
            p.Controls.Add(m_times);
            DialogLayout.Setup(this, "Log Header", p, new System.Drawing.Size(480, 360), false);
            // Saved bounds are applied only when both width and height are positive; otherwise the
            // dialog keeps the default size and placement that DialogLayout.Setup gave it.
            if (cfg.HeaderDlgWidth > 0 && cfg.HeaderDlgHeight > 0)
            {
                StartPosition = FormStartPosition.Manual;
                SetBounds(cfg.HeaderDlgLeft, cfg.HeaderDlgTop, cfg.HeaderDlgWidth, cfg.HeaderDlgHeight);
            }
            FormClosed += (s, e) =>
            {
                m_cfg.HeaderDlgLeft = Left; m_cfg.HeaderDlgTop = Top; m_cfg.HeaderDlgWidth = Width; m_cfg.HeaderDlgHeight = Height;
                m_cfg.HeaderDlgColumn1 = m_list.Columns[0].Width; m_cfg.HeaderDlgColumn2 = m_list.Columns[1].Width;
            };
        }

        public void set_header(ILogReader reader, byte logSourceId)
        {
            // When the reader has no header for this id, h is null, the loop never runs and the
            // list is left empty.
            BinLogHeader h = reader.nested_log_header_for_id(logSourceId);
            m_list.Items.Clear();
            for (uint i = 0; h != null && i < h.num_header_entries(); ++i)
            {
                HeaderEntry he = h.header_entry_at(i);
                m_list.Items.Add(new ListViewItem(new string[] { he.name(), he.value() }));
            }
        }

        public void set_header_zero_times(AbsoluteTime start, AbsoluteTime end)
        {
            // Both times are formatted the same way and labelled UTC.
            m_times.Text = "First message: " + Helpers.timestamp_as_string(start, 0, true) + " UTC\r\nLast message: " + Helpers.timestamp_as_string(end, 0, true) + " UTC";
        }
    }
}
