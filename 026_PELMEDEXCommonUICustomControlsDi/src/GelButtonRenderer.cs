/*
 * Paints one dial button as a rounded, vertically shaded shape whose tint shows its state, then
 * the centred label and a smaller letters line below it. Unless the button is pushed, two thin
 * white gradient strips are laid over the top edge to give a glossy look. The method reads only
 * the button's bounds, flags, label and letters and changes nothing on the button.
 */
using System.Drawing;
using System.Drawing.Drawing2D;


namespace PELMEDEX.Common.UI.CustomControls.DialPad
{
    public sealed class GelButtonRenderer : IButtonRenderer
    {
        public void Render(Graphics g, IDialButton button)
        {
            // These quality settings stay on the Graphics after the call, so later buttons in the
            // same paint inherit them.
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;

            Color buttonColor = Color.Black;

            // Disabled buttons are gray. Otherwise hot tracking wins over pushed, so a pushed
            // button under the cursor shows the hover tint; a button in neither state stays black.
            if (!button.IsDisabled)
            {
                if (button.IsHotTracked)
                    buttonColor = Color.MidnightBlue;
                else if (button.IsPushed)
                    buttonColor = Color.SlateGray;
            }
            else
            {
                buttonColor = Color.Gray;
            }

            // The fill fades down the button from the tint at alpha 65 at the top to fully opaque
            // at the bottom.
            using (LinearGradientBrush brush2 = new LinearGradientBrush(button.Bounds, Color.FromArgb(65, buttonColor),
                Color.FromArgb(0xff, buttonColor), LinearGradientMode.Vertical))
            {
                using (GraphicsPath rr = Utility.GetRoundedRectangle(new RectangleF(
                    new Point(button.Bounds.Left, button.Bounds.Top),
                    new Size(button.Bounds.Width, button.Bounds.Height)), 5))
                {
                    g.FillPath(brush2, rr);
                }
            }

            StringFormat sf = new StringFormat();
            sf.Alignment = StringAlignment.Center;
            sf.LineAlignment = StringAlignment.Center;
            sf.FormatFlags = StringFormatFlags.MeasureTrailingSpaces | StringFormatFlags.NoWrap | StringFormatFlags.NoClip;

                using (SolidBrush blackBrush = new SolidBrush(Color.DodgerBlue))
                using (Font f = new Font(FontFamily.GenericSansSerif, 12, FontStyle.Bold))
                {
                    // The label is centred by hand using integer halves. For example, a
                    // 32-pixel-wide button with text 10 pixels wide places the text 16 - 5 = 11
                    // pixels from the left edge.
                    Size textSize = g.MeasureString(button.Label, f, button.Bounds.Width, sf).ToSize();
                    
                    Rectangle labelBounds =
                        new Rectangle(button.Bounds.Left + (button.Bounds.Width / 2 - textSize.Width / 2),
                            button.Bounds.Top + (button.Bounds.Height / 2 - textSize.Height / 2),
                            textSize.Width, textSize.Height);
                    g.DrawString(button.Label, f, blackBrush, labelBounds, sf);

                    using (Font litFont = new Font(FontFamily.GenericSansSerif, 6.5f, FontStyle.Bold))
                    {
                        Size lettersSize = g.MeasureString(button.Letters, litFont, button.Bounds.Width, sf).ToSize();

                        // The letters strip starts half a letters-height above the label's bottom
                        // and runs to the button's bottom. With vertical centring, this puts the
                        // letters just under the digit. For example, with bounds top 2 and height
                        // 32, a label 19 high and letters 10 high, the label spans 9..28 and the
                        // strip spans 23..34.
                        Rectangle lettersBounds =
                            new Rectangle(button.Bounds.Left, labelBounds.Bottom - lettersSize.Height/2,
                                button.Bounds.Width,
                                button.Bounds.Bottom - (labelBounds.Bottom - lettersSize.Height/2));
                        g.DrawString(button.Letters, litFont, blackBrush, lettersBounds, sf);
                    }


                    // The gloss is skipped while pushed, so a pressed button looks flat.
                    if (button.IsPushed == false)
                    {

                        #region Gel Button Rendering

                        //Slightly smaller, whiter rounded rectangle inside
                        RectangleF innerRectangle = new RectangleF(
                            new Point(button.Bounds.Left + 1, (button.Bounds.Top + 1)),
                            new Size(button.Bounds.Width - 2, (button.Bounds.Height/6)));
                        GraphicsPath wrr = Utility.GetRoundedRectangle(innerRectangle, 5);
                        // The path is built before the inflate, so the gradient rectangle reaches
                        // 1 pixel past the path on each side and fully covers it.
                        innerRectangle.Inflate(1, 1);

                        using (LinearGradientBrush b3 = new LinearGradientBrush(innerRectangle,
                            Color.FromArgb(0xff, Color.White),
                            Color.Transparent
                            , LinearGradientMode.Vertical))
                        {
                            g.FillPath(b3, wrr);
                        }

                        // The second strip is taken from the inflated rectangle. For a 32x32
                        // button at (2,2), this gives a strip 28 wide and 7/8 of a pixel high,
                        // starting at (4,4).
                        RectangleF innerRectangle2 = new RectangleF(
                            innerRectangle.Left + 2,
                            innerRectangle.Top + 2,
                            innerRectangle.Width - 4,
                            innerRectangle.Height/8);
                        GraphicsPath wrr2 = Utility.GetRoundedRectangle(innerRectangle2, 5);
                        innerRectangle2.Inflate(1, 1);

                        using (LinearGradientBrush b4 = new LinearGradientBrush(innerRectangle2,
                            Color.FromArgb(0xff, Color.White),
                            Color.Transparent
                            , LinearGradientMode.Vertical))
                        {
                            g.FillPath(b4, wrr2);
                        }

                        #endregion
                    }
                }
        }

    }
}
