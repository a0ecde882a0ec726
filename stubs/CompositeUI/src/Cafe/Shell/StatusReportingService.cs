// Stand-in for the vendor's "Cafe" designer shell (PELMEDEX.Cafe.*), the host of the process-automation modules 013 and 047:
// the status bar of the main window: a message and progress bars by id.
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using PELMEDEX.Cafe.Interface.Services;

namespace PELMEDEX.Cafe.Shell
{
    public class StatusReportingService : IStatusReportingService
    {
        private readonly StatusStrip _strip;
        private readonly ToolStripStatusLabel _message = new ToolStripStatusLabel { Spring = true, TextAlign = ContentAlignment.MiddleLeft, Text = "Ready" };
        private readonly Dictionary<string, ToolStripProgressBar> _progress = new Dictionary<string, ToolStripProgressBar>();

        public StatusReportingService(StatusStrip strip)
        {
            _strip = strip;
            _strip.Items.Add(_message);
        }

        /// <summary>The last message shown.</summary>
        public string Message
        {
            get { return _message.Text; }
        }

        public void ShowMessage(string text, Image image, string toolTip)
        {
            Invoke(() =>
            {
                _message.Text = text;
                _message.Image = image;
                _message.ToolTipText = toolTip;
            });
        }

        public void ShowProgress(string id, string text, int value, int maximum)
        {
            Invoke(() =>
            {
                ToolStripProgressBar bar;
                if (!_progress.TryGetValue(id, out bar))
                {
                    bar = new ToolStripProgressBar { Name = id };
                    _progress.Add(id, bar);
                    _strip.Items.Add(bar);
                }
                bar.Maximum = maximum > 0 ? maximum : 100;
                bar.Value = maximum > 0 ? System.Math.Min(System.Math.Max(value, 0), maximum) : 0;
                bar.ToolTipText = text;
                _message.Text = text;
            });
        }

        public void StopProgress(string id)
        {
            Invoke(() =>
            {
                ToolStripProgressBar bar;
                if (_progress.TryGetValue(id, out bar))
                {
                    _progress.Remove(id);
                    _strip.Items.Remove(bar);
                    bar.Dispose();
                }
            });
        }

        private void Invoke(MethodInvoker action)
        {
            if (_strip.IsHandleCreated && _strip.InvokeRequired)
            {
                _strip.BeginInvoke(action);
            }
            else
            {
                action();
            }
        }
    }
}
