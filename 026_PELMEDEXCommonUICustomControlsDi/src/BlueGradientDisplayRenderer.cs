using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace PELMEDEX.Common.UI.CustomControls.DialPad
{
    /// <summary>
    /// Custom telephone display renderer with a gradient painted background; paints the
    /// telephone display control as a large, single gradient background.
    /// </summary>
    public class BlueGradientDisplayRenderer : IDisplayRenderer
    {
        #region I D i s p l a y R e n d e r e r   I M P L E M E N T A T I O N

        /// <summary>
        /// Responds to the Paint event; lets the IDisplayRenderer
        /// do its magic.
        /// </summary>
        /// <param name="g">Graphics object to use to perform the painting.</param>
        /// <param name="display">TelephoneDisplay control being renderered.</param>
        public void Render(System.Drawing.Graphics g, TelephoneDisplay display)
        {
            // Keep clean.
            Rectangle displayRect = display.ClientRectangle;

            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;

            // The path covers the whole client area, so the fill replaces everything drawn
            // earlier.
            GraphicsPath path = new GraphicsPath();
            // The vertical gradient runs from half-transparent white at the top to DodgerBlue at
            // the bottom.
            path.AddRectangle(displayRect);

            // Create the gradient brush;
            using (LinearGradientBrush backBrush = new LinearGradientBrush(displayRect, Color.FromArgb(128, Color.White), Color.DodgerBlue, LinearGradientMode.Vertical))
            {
                // Draw the background.
                g.FillPath(backBrush, path);
            }

            // Create the string formatting.
            StringFormat format = new StringFormat();
            // Near is the left edge, or the right edge once DirectionRightToLeft is added below.
            // LineLimit draws only lines that fit completely.
            format.Alignment = StringAlignment.Near;
            format.LineAlignment = StringAlignment.Center;
            format.FormatFlags = (StringFormatFlags.MeasureTrailingSpaces
                | StringFormatFlags.LineLimit);
            if (display.RightToLeft == RightToLeft.Yes)
            {
                format.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
            }

            using (SolidBrush foreColor = new SolidBrush(Color.Black))
            using (Font font = new Font(FontFamily.GenericSansSerif, 14, FontStyle.Bold))
            {
                // Calculate bounds for dial text:
                // Default bounds: Lower-left, large text.
                int fitChars;
                int linesFilled;
                // The dial number fills the lower half, inset one pixel. Example: a 200x80 client
                // area gives x 1, y 40, width 199, height 39.
                Rectangle dialRect = new Rectangle(
                        displayRect.Left + 1,
                        displayRect.Top + (displayRect.Height / 2),
                        displayRect.Width - 1,
                        (displayRect.Height / 2) - 1);

                // fitChars reports how many characters of DialText fit in dialRect with this font
                // and format.
                g.MeasureString(
                    display.DialText,
                    font,
                    new SizeF(dialRect.Width, dialRect.Height),
                    format,
                    out fitChars,
                    out linesFilled);

                // Draw the dial text: only the rightmost characters that
                // fit the bounds of the control will be rendered.
                if (!String.IsNullOrEmpty(display.DialText))
                {
                    // Keeps the rightmost fitChars characters, so the latest digits stay visible.
                    // Example: "5551234567" with fitChars 7 draws "1234567".
                    String visibleString = display.DialText.Substring(display.DialText.Length - fitChars);
                    g.DrawString(visibleString, font, foreColor, dialRect, format);
                }
                else
                {
                    // Nothing to truncate, so just render the text.
                    g.DrawString(display.DialText, font, foreColor, dialRect, format);
                }

                // Calculate bounds for the call duration text.
                using (Font larger = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Bold))
                {
                    g.MeasureString(
                        display.CallDurationText,
                        larger,
                        displayRect.Width,
                        format);

                    // Duration band: from a quarter of the height, one quarter tall; for example,
                    // y 20 to 40 for a height of 80.
                    Rectangle renderRect = new Rectangle(
                        displayRect.Left + 1,
                        displayRect.Top + (displayRect.Height / 4),
                        displayRect.Width - 1,
                        displayRect.Height / 4);

                    // Draw the call duration text.
                    g.DrawString(display.CallDurationText, larger, foreColor, renderRect, format);
                }

                using (Font larger = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Bold))
                {
                    g.MeasureString(
                        display.DestinationCallerIdText,
                        larger,
                        displayRect.Width,
                        format);

                    // Caller id band: from an eighth of the height, one quarter tall; for example,
                    // y 10 to 30 for a height of 80.
                    Rectangle renderRect = new Rectangle(
                        displayRect.Left + 1,
                        displayRect.Top + (displayRect.Height / 8),
                        displayRect.Width - 1,
                        displayRect.Height / 4);

                    // Draw the destination caller id text.
                    g.DrawString(display.DestinationCallerIdText, larger, foreColor, renderRect, format);
                }
            }
        }
        #endregion
    }
}
