/*
 * Shows a localized downloading caption above a progress bar, and sets the bar from a percentage
 * that is clamped first.
 */
using System.Drawing;
using System.Windows.Forms;

namespace PELMEDEX.ThinClient.PlugIn.FaxViewer
{
    /// <summary>
    /// Shown over the fax list while a fax downloads: a "Downloading" caption with a progress bar.
    /// </summary>
    public class DownloadingPanel : Panel
    {
        private readonly Label _label = new Label();
        private readonly ProgressBar _progress = new ProgressBar();

        public DownloadingPanel()
        {
            _label.Text = Localization.LoadString("DOWNLOADING_FAX");
            _label.TextAlign = ContentAlignment.BottomCenter;
            _label.Dock = DockStyle.Top;
            _label.Height = 40;
            _progress.Dock = DockStyle.Top;
            _progress.Height = 18;
            // Both controls dock to the top, and the one added last is docked first, so the label
            // sits above the bar.
            Controls.Add(_progress);
            Controls.Add(_label);
        }

        public int PercentComplete
        {
            get { return _progress.Value; }
            // Clamped to the bar's default 0–100 range, outside which setting Value throws; 150
            // becomes 100 and -5 becomes 0.
            set { _progress.Value = System.Math.Max(0, System.Math.Min(100, value)); }
        }
    }
}
