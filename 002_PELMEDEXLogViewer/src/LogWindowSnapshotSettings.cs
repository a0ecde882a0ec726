/*
 * Collects the state of a log window into a LogWindowSnapshot and shows the snapshot's text in a
 * read-only box, with a button that copies that text to the clipboard. capture must be called
 * before the dialog is shown, or the box stays empty.
 */
using System.Windows.Forms;

namespace PELMEDEX.LogViewer
{
    /// <summary>Captures a snapshot of a log window and shows its text, with a button that copies it to the clipboard.</summary>
    public class LogWindowSnapshotSettings : Form
    {
        private TextBox m_text = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill };

        public LogWindowSnapshotSettings()
        {
            Button copy = new Button { Text = "&Copy to Clipboard", Dock = DockStyle.Bottom };
            copy.Click += (s, e) => Clipboard.SetText(m_text.Text);
            Panel p = new Panel();
            p.Controls.Add(m_text);
            p.Controls.Add(copy);
            DialogLayout.Setup(this, "Log Snapshot", p, new System.Drawing.Size(520, 320), false);
        }

        public void capture(LogWindow window)
        {
            LogWindowSnapshot s = new LogWindowSnapshot();
            s.uuids.AddRange(window.m_LogInternalUuids);
            // The first visible time is recorded only when the window has a visible message;
            // otherwise the snapshot's field stays at its default.
            if (window.m_firstVisibleMsg != null)
                s.first_visible_timestamp = Helpers.timestamp_as_string(window.m_firstVisibleMsg.timestamp(), 0, true);
            s.filter_named = window.m_filterStringStack1.CurrentNamedXml;
            s.filter_adhoc = window.m_filterStringStack1.CurrentAdHocXml;
            foreach (PersistedBookmark b in window.m_userBookmarks)
                s.bookmark_times.Add(Helpers.timestamp_as_string(b.timestamp(), 0, true));
            m_text.Text = s.ToString();
        }
    }
}
