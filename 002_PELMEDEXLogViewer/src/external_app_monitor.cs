/*
 * Runs an external program with hidden window and redirected output. It streams stdout and stderr
 * lines into a text box and reports the exit code when the program ends. The program starts only
 * when the form is first shown, so the caller must set AppTitle, AppFileName and AppArguments
 * beforehand. Process events arrive on worker threads and are passed to the UI thread with
 * BeginInvoke. On exit code 0 with the check box ticked, setting DialogResult closes the modal
 * form.
 */
using System.Diagnostics;
using System.Windows.Forms;

namespace PELMEDEX.LogViewer
{
    /// <summary>
    /// Runs an external tool (the log snipper) and shows its output until it exits; closes by
    /// itself on a successful exit when AppCloseOnSuccessExit is set.
    /// </summary>
    public class external_app_monitor : Form
    {
        public string AppTitle, AppFileName, AppArguments;
        private CheckBox m_close = new CheckBox { Text = "Close when finished successfully", Dock = DockStyle.Bottom };
        private TextBox m_out = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill };
        /// <summary>
        /// Stays -1 until the process has exited, including when it failed to start.
        /// </summary>
        public int ExitCode = -1;

        public bool AppCloseOnSuccessExit { get { return m_close.Checked; } set { m_close.Checked = value; } }

        public external_app_monitor()
        {
            Panel p = new Panel();
            p.Controls.Add(m_out);
            p.Controls.Add(m_close);
            DialogLayout.Setup(this, "Running", p, new System.Drawing.Size(520, 300), false);
            Shown += (s, e) => Start();
        }

        private void Append(string line)
        {
            // Output can arrive on worker threads, so each line is queued to the UI thread; lines
            // that arrive before a window handle exists, and the null that ends each stream, are
            // dropped.
            if (line != null && IsHandleCreated)
                BeginInvoke(new MethodInvoker(() => m_out.AppendText(line + "\r\n")));
        }

        private void Start()
        {
            Text = AppTitle;
            Append(AppFileName + " " + AppArguments);
            Process p = new Process();
            p.StartInfo = new ProcessStartInfo(AppFileName, AppArguments) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true, CreateNoWindow = true };
            // Without EnableRaisingEvents the Exited handler would never run.
            p.EnableRaisingEvents = true;
            p.OutputDataReceived += (s, e) => Append(e.Data);
            p.ErrorDataReceived += (s, e) => Append(e.Data);
            p.Exited += (s, e) => BeginInvoke(new MethodInvoker(() =>
            {
                ExitCode = p.ExitCode;
                m_out.AppendText("Exit code " + ExitCode + "\r\n");
                if (ExitCode == 0 && AppCloseOnSuccessExit)
                    DialogResult = DialogResult.OK;
            }));
            try
            {
                p.Start();
                // Asynchronous reading begins only after Start, and both streams are read so that
                // neither can fill up and block the program.
                p.BeginOutputReadLine();
                p.BeginErrorReadLine();
            }
            catch (System.Exception ex)
            {
                // A failed start, such as a missing file, is shown as text and no exit line
                // follows.
                Append(ex.Message);
            }
        }
    }
}
