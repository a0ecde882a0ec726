/*
 * Edits a histogram_window.HistogramSettings object in a dialog: loadSettings copies the object's
 * values into the controls, and saveSettings writes the controls back. loadSettings must run
 * first, since it stores the graph height that saveSettings divides by to turn the top-of-axis
 * count back into messages per pixel.
 */
using System.Windows.Forms;

namespace PELMEDEX.LogViewer
{
    /// <summary>
    /// Settings of a message-rate histogram: bar width in time, which message kinds are counted,
    /// and the Y scale (messages per pixel, or automatic).
    /// </summary>
    public class histogram_settings : Form
    {
        private NumericUpDown m_barTime = new NumericUpDown { Minimum = 1, Maximum = 1000000 };
        private ComboBox m_unit = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        private CheckBox m_errors = new CheckBox { Text = "Errors" }, m_warnings = new CheckBox { Text = "Warnings" }, m_notes = new CheckBox { Text = "Notes" };
        private CheckBox m_autoScale = new CheckBox { Text = "Scale to fit" };
        private NumericUpDown m_maxPerBar = new NumericUpDown { Minimum = 1, Maximum = 100000000 };
        private int m_graphHeight;
        /// <summary>
        /// Milliseconds in one unit, indexed in the same order as the unit list items.
        /// </summary>
        private static readonly long[] s_unitMs = { 1, 1000, 60000, 3600000 };

        public histogram_settings()
        {
            m_unit.Items.AddRange(new object[] { "Milliseconds", "Seconds", "Minutes", "Hours" });
            DialogLayout.Setup(this, "Histogram Settings", DialogLayout.Grid("Bar width:", m_barTime, "Unit:", m_unit, "Count:", m_errors, "", m_warnings, "", m_notes,
                "Y axis:", m_autoScale, "Messages at top:", m_maxPerBar), new System.Drawing.Size(320, 280));
        }

        public void loadSettings(histogram_window.HistogramSettings s, int graphHeight)
        {
            m_graphHeight = System.Math.Max(1, graphHeight);
            int unit = (int)s.bucketDisplayUnit;
            m_unit.SelectedIndex = unit;
            // Integer division, then a floor of 1, so 90000 ms shown in minutes (unit 2) gives 1,
            // and a bar shorter than one unit shows as 1.
            m_barTime.Value = System.Math.Max(1, s.millisecondsPerBar / s_unitMs[unit]);
            m_errors.Checked = s.showErrors;
            m_warnings.Checked = s.showWarnings;
            m_notes.Checked = s.showNotes;
            m_autoScale.Checked = s.YAxisAutoScale;
            // The per-pixel rate times the graph height gives the count at the top, e.g. 0.5 × 200
            // px = 100.
            m_maxPerBar.Value = System.Math.Max(1, (decimal)(s.YAxisMessagesPerPixel * m_graphHeight));
        }

        public void saveSettings(histogram_window.HistogramSettings s)
        {
            s.bucketDisplayUnit = (histogram_window.HistogramSettings.BucketDisplayUnit)m_unit.SelectedIndex;
            // Reverses the load step, so 3 in minutes becomes 180000 ms.
            s.millisecondsPerBar = (long)m_barTime.Value * s_unitMs[m_unit.SelectedIndex];
            s.showErrors = m_errors.Checked;
            s.showWarnings = m_warnings.Checked;
            s.showNotes = m_notes.Checked;
            s.YAxisAutoScale = m_autoScale.Checked;
            // A count of 100 at the top of a 200 px graph stores 0.5.
            s.YAxisMessagesPerPixel = (double)m_maxPerBar.Value / m_graphHeight;
            // When no bar range is set yet (stop is zero), the raw start and stop are copied into
            // it.
            if (s.stopTimeBar == 0) { s.startTimeBar = s.startTimeRaw; s.stopTimeBar = s.stopTimeRaw; }
        }
    }
}
