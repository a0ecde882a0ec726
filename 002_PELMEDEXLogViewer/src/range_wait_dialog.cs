using System.Collections.Generic;
using System.Windows.Forms;

namespace PELMEDEX.LogViewer
{
    /// <summary>
    /// Waits while the reading thread loads the rows a jump needs; closes with OK once every
    /// forced item is in the cache, Cancel when the user gives up.
    /// </summary>
    public class range_wait_dialog : Form
    {
        private MessageCache m_cache;
        private IList<LogWindow.SpecialLogMessage> m_range;
        private Timer m_timer = new Timer { Interval = 100 };

        public range_wait_dialog()
        {
            DialogLayout.Setup(this, "Loading", new Label { Text = "Loading the requested rows...", TextAlign = System.Drawing.ContentAlignment.MiddleCenter },
                new System.Drawing.Size(280, 90));
            Controls[1].Controls[0].Visible = false; // only Cancel
            m_timer.Tick += (s, e) =>
            {
                foreach (LogWindow.SpecialLogMessage m in m_range)
                    if (!m.is_loaded(m_cache))
                        return;
                m_timer.Stop();
                DialogResult = DialogResult.OK;
            };
            Shown += (s, e) => m_timer.Start();
            FormClosed += (s, e) => m_timer.Dispose();
        }

        internal void set_cache(MessageCache cache) { m_cache = cache; }
        internal void set_range(IList<LogWindow.SpecialLogMessage> range) { m_range = range; }
    }
}
