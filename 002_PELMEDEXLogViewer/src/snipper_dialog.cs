/*
 * Gathers the snipper's input log, an optional From/To time and an output path. On an OK close it
 * runs SnipperBinary through external_app_monitor with those values as command-line arguments. The
 * caller sets SnipperBinary and may prefill the input list with add_prepopulated_filename. The
 * dialog closes only if the tool exits with code 0.
 */
using System.IO;
using System.Windows.Forms;

namespace PELMEDEX.LogViewer
{
    /// <summary>
    /// Cuts a piece out of a log with the log snipper tool: the input log (the open logs are
    /// offered), an optional time range and the output file. SnipperOutput is the file written.
    /// </summary>
    public class snipper_dialog : Form
    {
        public string SnipperBinary;
        private ComboBox m_in = new ComboBox();
        private TextBox m_from = new TextBox(), m_to = new TextBox(), m_out = new TextBox();

        public string SnipperOutput { get { return m_out.Text; } }

        public snipper_dialog()
        {
            DialogLayout.Setup(this, "Log Snipper", DialogLayout.Grid("Log:", m_in, "From (yyyy-MM-dd HH:mm:ss):", m_from, "To:", m_to, "Output file:", m_out),
                new System.Drawing.Size(520, 170));
            // Proposes an output path beside the input, e.g. C:\logs\app.log gives
            // C:\logs\app_snip.log. Editing the input path overwrites any output path typed
            // earlier.
            m_in.TextChanged += (s, e) => { if (m_in.Text.Length > 0) m_out.Text = Path.ChangeExtension(m_in.Text, null) + "_snip" + Path.GetExtension(m_in.Text); };
            // A failed run cancels the close so the user can change the values and retry.
            FormClosing += (s, e) => { if (DialogResult == DialogResult.OK) e.Cancel = !Run(); };
        }

        public void add_prepopulated_filename(FileWithData f)
        {
            if (!m_in.Items.Contains(f.filename))
                m_in.Items.Add(f.filename);
            // Selecting the first entry raises TextChanged, which fills in the output path.
            if (m_in.SelectedIndex < 0)
                m_in.SelectedIndex = 0;
        }

        private bool Run()
        {
            // Paths are wrapped in quotes. From and To are added only when they are not blank
            // after trimming.
            string args = string.Format("--out \"{0}\" --log \"{1}\"", m_out.Text, m_in.Text);
            if (m_from.Text.Trim().Length > 0) args += string.Format(" --from \"{0}\"", m_from.Text.Trim());
            if (m_to.Text.Trim().Length > 0) args += string.Format(" --to \"{0}\"", m_to.Text.Trim());
            using (external_app_monitor m = new external_app_monitor { AppTitle = "Snipping...", AppFileName = SnipperBinary, AppArguments = args, AppCloseOnSuccessExit = true })
            {
                m.ShowDialog(this);
                // An exit code of 0 counts as success.
                return m.ExitCode == 0;
            }
        }
    }
}
