/*
 * Adds a fixed 24-pixel status-bar cell that draws the problem-report icon. A click resets the
 * report and shows the single dialog that this panel owns, reusing it on each click.
 */
using System.Windows.Forms;
using PELMEDEX.Windows.Forms;
using System.Drawing;

using PELMEDEX.ThinClient.Resources;

namespace PELMEDEX.ThinClient.MainForm
{
    public sealed class ProblemReporterPanel : ToolStripStatusLabel
    {
        ProblemReporterForm form;
        Image _problemReportImage;

        public ProblemReporterPanel()
        {
            this.form = new ProblemReporterForm();

            this.BorderStyle = Border3DStyle.Sunken;
            // The sunken border goes on the side toward the next cell. It is chosen from
            // RightToLeft once, at construction.
            this.BorderSides = (this.RightToLeft == RightToLeft.Yes) ? ToolStripStatusLabelBorderSides.Left : ToolStripStatusLabelBorderSides.Right;
            this.AutoSize = false;
            this.Width = 24;

            this.ToolTipText = Localization.LoadString("PROBLEM_REPORTER_TIP");

            _problemReportImage = ActionIcons.GetImage(eActnType.eProblemReport, eActnSize.e16);
        }

        protected override void OnClick(System.EventArgs e)
        {
            // Resets the report before the form is shown, so each opening starts a fresh report.
            form.InitializeReport();
            form.Show();
            base.OnClick(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle rc = this.ContentRectangle;
            // The icon is drawn one pixel right of the content area, at its own size, and is
            // skipped when no image was loaded.
            rc.X++;

            if (this._problemReportImage != null)
            {
                e.Graphics.DrawImageUnscaled(this._problemReportImage, rc);
            }
        }

    }

}
