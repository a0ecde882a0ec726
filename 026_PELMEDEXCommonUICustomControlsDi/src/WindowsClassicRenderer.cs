/*
 * Paints one dial button in the classic Windows look. It uses Win32 GDI on the device context for
 * the face and frame, then returns to GDI+ for the text. The named constants are the system colour
 * indexes and DrawFrameControl flags passed to those calls. The label and letters are laid out
 * with the same centring and strip math as the gel renderer.
 */
using System;
using System.Drawing;
using PELMEDEX.Interop.Windows;

namespace PELMEDEX.Common.UI.CustomControls.DialPad
{
    public sealed class WindowsClassicRenderer : IButtonRenderer
    {
        private const int COLOR_BTNFACE = 15;
        private const int COLOR_BTNSHADOW = 16;
        private const int TRANSPARENT = 1;
        private const uint DFC_BUTTON = 4;
        private const int DFCS_BUTTONPUSH = 0x0010;
        private const int DFCS_INACTIVE = 0x0100;
        private const int DFCS_PUSHED = 0x0200;
        private const int DFCS_HOT = 0x1000;

        public void Render(Graphics g, IDialButton button)
        {
            // While the HDC is held, GDI+ drawing on g is not allowed, so all the text drawing
            // waits until after ReleaseHdc.
            IntPtr hdc = g.GetHdc();

            RECT r = new RECT();

            r.x = button.Bounds.Left;
            r.y = button.Bounds.Top;
            // cx and cy receive the Bottom and Right coordinates, not the height and width, so the
            // GDI calls see them as the far edges.
            r.cy = button.Bounds.Bottom;
            r.cx = button.Bounds.Right;

            IntPtr sysColorBrush = Win32.GetSysColorBrush(COLOR_BTNFACE);

            Win32.SetBkMode(hdc, TRANSPARENT);

            Win32.FillRect(hdc, ref r, sysColorBrush);

            // A pushed button also gets a frame in the shadow colour before the frame control is
            // drawn.
            if (button.IsPushed)
            {
                IntPtr shadowBrush = Win32.GetSysColorBrush(COLOR_BTNSHADOW);
                Win32.FrameRect(hdc, ref r, shadowBrush);
            }

            // The state flags are combined bit by bit. For example, a button that is both pushed
            // and hot gives 0x0010 | 0x0200 | 0x1000 = 0x1210.
            uint state = (uint)(DFCS_BUTTONPUSH | (button.IsPushed ? DFCS_PUSHED : 0) |
                         (button.IsHotTracked ? DFCS_HOT : 0) |
                         (button.IsDisabled ? DFCS_INACTIVE : 0));

            Win32.DrawFrameControl(hdc, ref r, DFC_BUTTON, state);

            g.ReleaseHdc(hdc);

            StringFormat sf = new StringFormat();
            sf.Alignment = StringAlignment.Center;
            sf.LineAlignment = StringAlignment.Center;
            sf.FormatFlags = StringFormatFlags.MeasureTrailingSpaces | StringFormatFlags.NoWrap | StringFormatFlags.NoClip;

            // The quality hints are set only after the HDC is released, because they apply only to
            // the GDI+ text that follows.
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;

            using (SolidBrush blackBrush = new SolidBrush(Color.Black))
            {
                using (Font f = new Font(FontFamily.GenericSansSerif, 12, FontStyle.Bold))
                {
                    // The label is centred by hand with integer halves, measured no wider than the
                    // button.
                    Size textSize = g.MeasureString(button.Label, f, button.Bounds.Width, sf).ToSize();
                    
                    Rectangle labelBounds =
                        new Rectangle(button.Bounds.Left + (button.Bounds.Width/2 - textSize.Width/2),
                            button.Bounds.Top + (button.Bounds.Height/2 - textSize.Height/2),
                            textSize.Width, textSize.Height);

                    g.DrawString(button.Label, f, blackBrush, labelBounds, sf);

                    using (Font litFont = new Font(FontFamily.GenericSansSerif, 6.5f, FontStyle.Bold))
                    {
                        Size lettersSize = g.MeasureString(button.Letters, litFont, button.Bounds.Width, sf).ToSize();

                        // As in the gel renderer, the letters strip starts half its own height
                        // above the label's bottom and runs to the button's bottom edge.
                        Rectangle lettersBounds =
                            new Rectangle(button.Bounds.Left, labelBounds.Bottom - lettersSize.Height/2,
                                button.Bounds.Width,
                                button.Bounds.Bottom - (labelBounds.Bottom - lettersSize.Height/2));
                        g.DrawString(button.Letters, litFont, blackBrush, lettersBounds, sf);
                    }
                }
            }

        }
    }
}
