/*
 * Paints one dial-pad button with the themed push-button background that matches its state, then
 * draws its Label centred in the button and its smaller Letters text in the band below the label.
 * It keeps no state between calls, so every Render call builds its own format, renderer and fonts.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace PELMEDEX.Common.UI.CustomControls.DialPad
{
    /// <summary>
    /// Uses Visual Styles to render a DialPad button.
    /// </summary>
    public sealed class VisualStylesRenderer : IButtonRenderer
    {
        #region IButtonRenderer implementation

        /// <summary>
        /// Renders the dial-pad button according to the rules
        /// required by this renderer.
        /// </summary>
        /// <param name="g">Graphics object used to draw on the specified control.</param>
        /// <param name="button">Button to be drawn.</param>
        public void Render(System.Drawing.Graphics g, IDialButton button)
        {
            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Center;
            format.LineAlignment = StringAlignment.Center;
            // NoWrap keeps each text on one line; NoClip lets glyphs spill past the truncated
            // measured rectangle instead of being cut off.
            format.FormatFlags = (StringFormatFlags.MeasureTrailingSpaces
                | StringFormatFlags.NoWrap
                | StringFormatFlags.NoClip);

            // States are checked in order of precedence: disabled beats pushed, and pushed beats
            // hot, so a disabled button that is pressed is still drawn as disabled.
            VisualStyleRenderer vsr = null;

            // Paint the button.
            if (button.IsDisabled)
            {
                vsr = new VisualStyleRenderer(VisualStyleElement.Button.PushButton.Disabled);
            }
            else if (button.IsPushed)
            {
                vsr = new VisualStyleRenderer(VisualStyleElement.Button.PushButton.Pressed);
            }
            else if (button.IsHotTracked)
            {
                vsr = new VisualStyleRenderer(VisualStyleElement.Button.PushButton.Hot);
            }
            else
            {
                vsr = new VisualStyleRenderer(VisualStyleElement.Button.PushButton.Normal);
            }

            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;

            // The background goes first so both texts are painted on top of it.
            vsr.DrawBackground(g, button.Bounds);

            using (SolidBrush foreColor = new SolidBrush(Color.Black))
            using (Font font = new Font(FontFamily.GenericSansSerif, 12, FontStyle.Bold))
            {
                // ToSize truncates the fractional measured size, which is why NoClip is set.
                Size textSize = g.MeasureString(
                        button.Label,
                        font,
                        button.Bounds.Width,
                        format).ToSize();

                // Centres the label, e.g. Bounds.Left 10, width 60 and text width 20 give a left
                // edge of 10 + 30 - 10 = 30.
                Rectangle textRect = new Rectangle(
                        button.Bounds.Left + ((button.Bounds.Width / 2) - (textSize.Width / 2)),
                        button.Bounds.Top + ((button.Bounds.Height / 2) - (textSize.Height / 2)),
                        textSize.Width,
                        textSize.Height);

                g.DrawString(
                    button.Label,
                    font,
                    foreColor,
                    textRect,
                    format);

                using (Font fontLetters = new Font(FontFamily.GenericSansSerif, 6.5f, FontStyle.Bold))
                {
                    Size textLettersSize = g.MeasureString(
                        button.Letters,
                        fontLetters,
                        button.Bounds.Width,
                        format).ToSize();

                    // The band starts half the letters' height above the label's bottom and runs
                    // to the button's bottom. For example, a label bottom of 40, a letters height
                    // of 10 and a bounds bottom of 60 give a top of 35 and a height of 25. The
                    // letters are then centred vertically in that band.
                    Rectangle textLettersRect = new Rectangle(
                            button.Bounds.Left,
                            textRect.Bottom - (textLettersSize.Height / 2),
                            button.Bounds.Width,
                            button.Bounds.Bottom - (textRect.Bottom - (textLettersSize.Height / 2)));

                    g.DrawString(
                        button.Letters,
                        fontLetters,
                        foreColor,
                        textLettersRect,
                        format);
                }
            }
        }
        #endregion
    }
}
