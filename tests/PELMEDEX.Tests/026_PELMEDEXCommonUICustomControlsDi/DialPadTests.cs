/*
 * Tests the dial pad control and its helpers through a subclass that exposes the protected mouse,
 * key and paint handlers and records every ButtonPushed event. A recording renderer captures which
 * buttons are drawn and with what labels, and pixels sampled from rendered bitmaps show whether
 * the system renderer, the telephone display and the gel renderer drew anything.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using PELMEDEX.Common.UI.CustomControls.DialPad;
using Xunit;

namespace PELMEDEX.Tests.DialPadControls
{
    public class DialPadTests
    {
        class Pad : DialPad
        {
            public readonly List<ButtonPushedEventArgs> Pushed = new List<ButtonPushedEventArgs>();
            /// <summary>
            /// Creating the handle in the constructor lets the control handle input and painting
            /// without being placed on a form.
            /// </summary>
            public Pad() { ButtonPushed += (s, e) => Pushed.Add(e); CreateHandle(); }
            public void Click(int x, int y) { OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0)); }
            /// <summary>
            /// Sends key down and then key up, as a real keystroke would.
            /// </summary>
            public void Type(Keys k) { OnKeyDown(new KeyEventArgs(k)); OnKeyUp(new KeyEventArgs(k)); }
            public Bitmap Paint()
            {
                var bmp = new Bitmap(120, 160);
                // Paints the whole 120 by 160 area into a fresh bitmap, so any pixel no renderer
                // touches stays fully transparent.
                using (var g = Graphics.FromImage(bmp)) OnPaint(new PaintEventArgs(g, new Rectangle(0, 0, 120, 160)));
                return bmp;
            }
        }

        class Recorder : IButtonRenderer
        {
            public readonly List<string> Seen = new List<string>();
            public void Render(Graphics g, IDialButton b) { Seen.Add(b.Label + b.Letters); }
        }

        /// <summary>
        /// A pixel counts as dark when it is mostly opaque and its red, green and blue add up to
        /// less than 300; black (0) counts, white (765) does not.
        /// </summary>
        static bool Dark(Color c) { return c.A > 128 && c.R + c.G + c.B < 300; }

        [Fact]
        public void MouseDownRaisesButtonPushedForButtonUnderPointer()
        {
            var pad = new Pad();
            pad.Click(50, 90);   // middle column, third row
            Assert.Equal(DialPadButton.EightButton, pad.Pushed.Single().Button);
            Assert.Equal("8", pad.Pushed.Single().ButtonText);
        }

        [Fact]
        public void KeysDialByPhoneLettersAndShiftGivesPound()
        {
            var pad = new Pad();
            // W belongs to key 9 in the phone letter layout, Shift+3 gives pound, and Space pushes
            // nothing, so exactly two events are expected.
            pad.Type(Keys.W);
            pad.Type(Keys.D3 | Keys.Shift);
            pad.Type(Keys.Space);
            Assert.Equal(new[] { DialPadButton.NineButton, DialPadButton.PoundButton }, pad.Pushed.Select(e => e.Button).ToArray());
        }

        [Fact]
        public void ButtonStyleSwapsRenderer()
        {
            var r = new Recorder();
            var pad = new Pad { ButtonRenderer = r, ButtonStyle = ButtonRenderStyle.Custom };
            // With the custom renderer the recorder draws nothing, so the corner pixel stays
            // transparent while all twelve buttons pass through it; after switching to System the
            // corner is opaque and the recorder gets no further calls.
            Assert.Equal(0, pad.Paint().GetPixel(8, 8).A);
            Assert.Equal(12, r.Seen.Count);
            pad.ButtonStyle = ButtonRenderStyle.System;   // classic renderer through PELMEDEX.Interop.Windows.Win32
            Assert.Equal(255, pad.Paint().GetPixel(8, 8).A);
            Assert.Equal(12, r.Seen.Count);
        }

        [Fact]
        public void ButtonLabelsComeFromStringTable()
        {
            var r = new Recorder();
            new Pad { ButtonRenderer = r, ButtonStyle = ButtonRenderStyle.Custom }.Paint();
            // Each entry is a button's label followed by its letters, in order from 1 to #.
            Assert.Equal("1 2ABC 3DEF 4GHI 5JKL 6MNO 7PQRS 8TUV 9WXYZ * 0 #", string.Join(" ", r.Seen));
        }

        [Fact]
        public void TelephoneDisplayDrawsDialedNumber()
        {
            var display = new TelephoneDisplay { Size = new Size(160, 60) };
            int DarkInLowerHalf()
            {
                var bmp = new Bitmap(160, 60);
                using (var g = Graphics.FromImage(bmp)) display.DisplayRenderer.Render(g, display);
                int n = 0;
                for (int x = 0; x < 160; x++) for (int y = 30; y < 60; y++) if (Dark(bmp.GetPixel(x, y))) n++;
                return n;
            }
            // An empty number must leave the lower half without dark pixels, while a dialled
            // number must darken more than fifty of them.
            display.DialText = "";
            Assert.Equal(0, DarkInLowerHalf());
            display.DialText = "5551234";
            Assert.True(DarkInLowerHalf() > 50);
        }

        [Fact]
        public void GelButtonsHaveRoundedCorners()
        {
            var bmp = new Bitmap(40, 40);
            using (var g = Graphics.FromImage(bmp))
                new GelButtonRenderer().Render(g, new DialButton(new Rectangle(0, 0, 40, 40), "", DialPadButton.None));
            Assert.True(bmp.GetPixel(0, 0).A < 20);    // outside the radius-5 corner arc
            Assert.True(bmp.GetPixel(0, 20).A > 50);   // straight left edge is filled
        }
    }
}
