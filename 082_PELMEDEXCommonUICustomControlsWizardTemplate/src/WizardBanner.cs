/*
 * Paints a top-docked band, 60 pixels high and in the window color, with a bold title, a
 * word-wrapped subtitle and a dark line along its bottom edge. Setting either text turns null into
 * empty and invalidates the control so it is painted again.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PELMEDEX.Common.UI.CustomControls.WizardTemplate
{
    /// <summary>The white band at the top of an inner wizard page: a bold title and a subtitle below it.</summary>
    public class WizardBanner : UserControl
    {
        private string m_Title = string.Empty;
        private string m_Subtitle = string.Empty;

        public WizardBanner()
        {
            BackColor = SystemColors.Window;
            Dock = DockStyle.Top;
            Height = 60;
            // ResizeRedraw repaints the whole band on resize so the subtitle wraps again and the
            // bottom line moves; double buffering avoids flicker.
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
        }

        [Localizable(true)]
        public string Title
        {
            get { return m_Title; }
            set { m_Title = value ?? string.Empty; Invalidate(); }
        }

        [Localizable(true)]
        public string Subtitle
        {
            get { return m_Subtitle; }
            set { m_Subtitle = value ?? string.Empty; Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // A bold copy of the control font, disposed after drawing; the subtitle uses Font
            // itself.
            using (Font bold = new Font(Font, FontStyle.Bold))
            {
                TextRenderer.DrawText(e.Graphics, m_Title, bold, new Point(12, 10), ForeColor);
                // The subtitle box starts at x 24 and is Width-36 wide, leaving 12 pixels on the
                // right; at the default 60-pixel height it runs from y 30 to y 58.
                TextRenderer.DrawText(e.Graphics, m_Subtitle, Font, new Rectangle(24, 30, Width - 36, Height - 32), ForeColor, TextFormatFlags.WordBreak);
            }
            // Drawn at Height-1, the last pixel row, so the line stays inside the control.
            e.Graphics.DrawLine(SystemPens.ControlDark, 0, Height - 1, Width, Height - 1);
        }
    }
}
