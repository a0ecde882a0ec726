/*
 * Draws a Button as a circle: each paint builds an off-screen bitmap with a stepped gradient fill,
 * an optional ring (the halo) around a smaller inner ellipse, the text, the image and a focus
 * ring, copies it to the screen, then clips the control's Region to an ellipse. _pen and
 * _brushInside hold the current fill colour; the mouse and BackColorChanged handlers switch it
 * between HoverColor and BackColor, and RenderButton darkens it step by step and restores it
 * afterwards. Enter and Leave only set the focus flag that the next paint reads. The
 * Reset/ShouldSerialize pairs let the designer restore and omit the three colour defaults.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.ComponentModel;

namespace PELMEDEX.ThinClient.Common
{
    /// <summary>
    /// Simple implementation of a circle button, based on Button.
    /// </summary>
    [ToolboxBitmap(typeof(RoundButton))]
    [ToolboxItem(true)]
    public class RoundButton : Button
    {
        #region Members

        /// <summary>
        /// Disposed in Dispose when not null; nothing in this class assigns it.
        /// </summary>
        private Container components = null;

        /// <summary>
        /// Only its Color is used by RenderButton, as the running colour of the gradient; it is
        /// kept equal to _brushInside.Color by every handler that changes one of them.
        /// </summary>
        Pen _pen;
        SolidBrush _brushText, _brushInside;
        /// <summary>
        /// _colorgradient is subtracted from each RGB channel per gradient step; _colorStepGradient
        /// is how many pixels each successive ellipse is shifted right and down.
        /// </summary>
        byte _colorgradient = 2, _colorStepGradient = 2;
        /// <summary>
        /// _bDrawFocus is set by the Enter and Leave handlers and read in RenderButton to add the
        /// focus ring.
        /// </summary>
        bool _bUseGradient = true, _bDrawHalo = true, _bDrawFocus = false;
        /// <summary>
        /// The same ARGB value appears in ResetHaloColor and ShouldSerializeHaloColor, so all three
        /// must change together.
        /// </summary>
        Color _haloColor = Color.FromArgb(140, 170, 230);

        Color _hoverColor = Color.FromKnownColor(KnownColor.ControlDark);
        Color _focusColor = Color.FromKnownColor(KnownColor.DarkBlue);

        #endregion

        #region Properties

        /// <summary>
        /// Draws hollow border around circle button. Default true.
        /// Useful to simulate a background to differenciate the button from its background
        /// when the background matches the backcolor of the button.
        /// </summary>
        [Category("RoundButton"), Description("Draws a hollow circle border around the button."),
        Bindable(true), DefaultValue(true)]
        public bool BorderHalo
        {
            get { return _bDrawHalo; }
            set { _bDrawHalo = value; }
        }

        [Category("RoundButton"), Description("Color to use when drawing the button border."), Bindable(true)]
        public Color HaloColor
        {
            get { return _haloColor; }
            set { _haloColor = value; }
        }

        [Category("RoundButton"), Description("The background color used to display text and graphics when hovering the mouse over the control."), Bindable(true)]
        public Color HoverColor
        {
            get { return _hoverColor; }
            set { _hoverColor = value; }
        }

        [Category("RoundButton"), Description("The color used to show that the control currently has the keyboard focus."), Bindable(true)]
        public Color FocusColor
        {
            get { return _focusColor; }
            set { _focusColor = value; }
        }

        /// <summary>
        /// The Windows Forms designer finds ResetX and ShouldSerializeX by name and uses them for a
        /// property that has no DefaultValue attribute.
        /// </summary>
        public void ResetHaloColor()
        {
            HaloColor = Color.FromArgb(140, 170, 230);
        }
        /// <summary>
        /// Returns false only when the colour equals the initial value, so the designer writes
        /// HaloColor into the form code only after it has been changed.
        /// </summary>
        public bool ShouldSerializeHaloColor()
        {
            Color visibilityColor = Color.FromArgb(140, 170, 230);
            if (HaloColor == visibilityColor)
                return false;

            return true;
        }

        public void ResetHoverColor()
        {
            HoverColor = Color.FromKnownColor(KnownColor.ControlDark);
        }
        public bool ShouldSerializeHoverColor()
        {
            if (HoverColor == Color.FromKnownColor(KnownColor.ControlDark))
                return false;

            return true;
        }

        public void ResetFocusColor()
        {
            FocusColor = Color.FromKnownColor(KnownColor.DarkBlue);
        }
        public bool ShouldSerializeFocusColor()
        {
            if (FocusColor == Color.FromKnownColor(KnownColor.DarkBlue))
                return false;

            return true;
        }

        /// <summary>
        /// Display a gradient fill to draw the background image. Default true.
        /// </summary>
        [Category("RoundButton"), Description("Draws control background using a gradient fill. Color becomes darker toward the bottom-right corner."),
        Bindable(true), DefaultValue(true)]
        public bool GradientFill
        {
            get { return _bUseGradient; }
            set { _bUseGradient = value; }
        }

        /// <summary>
        /// Gradient fill color step size. Default 2.
        /// </summary>
        [Category("RoundButton"), Description("The thickness of the color band for each step in the gradient."), Bindable(true), DefaultValue(2)]
        public byte ColorStepGradient
        {
            // A step of 0 would leave X and Y unchanged and the gradient loop in RenderButton
            // would never end, so the step is at least 1.
            get { return _colorStepGradient; }
            set { _colorStepGradient = Math.Max((byte)1, value); }
        }

        /// <summary>
        /// Sharpness of color gradient transition. Default 2.
        /// </summary>
        [Category("RoundButton"), Description("The sharpness of the color transition between color bands of the gradient."), Bindable(true), DefaultValue(2)]
        public byte ColorGradient
        {
            get { return _colorgradient; }
            set { _colorgradient = value; }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Round Button Contructor
        /// </summary>
        public RoundButton()
        {
            // Runs first so the colour and mouse handlers are attached before any colour property
            // can change.
            InitializeComponent();

            /// Set needed ressources
            _pen = new Pen(this.BackColor);
            // The brushes start from the colours in effect at construction; ForeColorChanged and
            // BackColorChanged keep them current later.
            _brushText = new SolidBrush(this.ForeColor);
            _brushInside = new SolidBrush(this.BackColor);
        }

        #endregion

        #region Destructor

        /// <summary>
        /// Clean up 
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only a managed dispose releases the pen and brushes; they are created in the
            // constructor and owned by this control.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                if (_pen != null)
                {
                    _pen.Dispose();
                }
                if (_brushInside != null)
                {
                    _brushInside.Dispose();
                }
                if (_brushText != null)
                {
                    _brushText.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion

        #region InitializeComponent

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // RoundButton
            // 
            this.BackColorChanged += new System.EventHandler(this.RoundButton_BackColorChanged);
            this.MouseLeave += new System.EventHandler(this.RoundButton_MouseLeave);
            this.Leave += new System.EventHandler(this.RoundButton_Leave);
            this.ForeColorChanged += new System.EventHandler(this.RoundButton_ForeColorChanged);
            this.Enter += new System.EventHandler(this.RoundButton_Enter);
            this.MouseEnter += new System.EventHandler(this.RoundButton_MouseEnter);
            this.ResumeLayout(false);

        }
        #endregion

        #region Painting

        /// <summary>
        /// The button is drawn before Region is replaced, so the current paint uses the previous
        /// region and the new ellipse clip applies to later painting and hit testing.
        /// </summary>
        protected override void OnPaint(PaintEventArgs pe)
        {
            Graphics g = pe.Graphics;
            RenderButton(g);

            /// Round the region
            GraphicsPath gp = new GraphicsPath();
            // The ellipse fills the whole client area, so clicks in the corners outside the circle
            // no longer reach the button.
            gp.AddEllipse(0, 0, ClientSize.Width, ClientSize.Height);
            Region = new Region(gp);
        }

        /// <summary>
        /// Draw the button based on various options such as hover color and gradient fill.
        /// </summary>
        /// <param name="g">Graphic object to draw to.</param>
        private void RenderButton(Graphics g)
        {
            /// Store graphic properties since hover can change them.
            Color pc = _pen.Color, bic = _brushInside.Color;

            /// Control Center
            PointF center = new PointF(ClientRectangle.Width / 2f, ClientRectangle.Height / 2f);

            /// Button Size
            SizeF btnSize = new SizeF(ClientRectangle.Width - ClientRectangle.Width / 4f,
                ClientRectangle.Height - ClientRectangle.Height / 4f);

            /// bmp is the final bitmap we'll draw the ellipse in,
            /// bmpMask is a bitmap we use to draw the halo mask that
            /// is laid over bmp, leaving only the halo around the hole.
            Bitmap bmp = new Bitmap(this.ClientSize.Width, this.ClientSize.Height, g);
            // All drawing goes to this bitmap, which is copied to the screen in one call at the
            // end.
            Graphics gfx = Graphics.FromImage(bmp);
            gfx.SmoothingMode = SmoothingMode.AntiAlias;

            // Without a halo the background is the parent's colour, so the corners outside the
            // circle blend with the container.
            if (_bDrawHalo)
                gfx.Clear(_haloColor);
            else
                gfx.Clear(Parent.BackColor);

            if (_bUseGradient == true)
            {
                // Without a halo the ellipses start at the top-left corner and span the whole
                // client area.
                float X = 0, Y = 0;

                if (_bDrawHalo)
                {
                    // With a halo the inner ellipse is 3/4 of the client size and centred. For a
                    // 100x100 client this gives btnSize 75 and a start of 50 - 37.5 = 12.5.
                    X = center.X - btnSize.Width / 2f;
                    Y = center.Y - btnSize.Height / 2f;
                }

                /// Draw gradient
                while (X <= center.X && Y <= center.Y)
                {
                    // Every pass draws an ellipse of the same size shifted further right and down,
                    // so later darker ellipses cover more of the bottom-right. With the 100x100
                    // example and step 2, X runs 12.5, 14.5 … 48.5: 19 ellipses.
                    if (_bDrawHalo)
                        gfx.FillEllipse(_brushInside, X, Y, btnSize.Width, btnSize.Height);
                    else
                        gfx.FillEllipse(_brushInside, X, Y, ClientSize.Width, ClientSize.Height);

                    // A channel is lowered only while it stays above zero; otherwise it keeps its
                    // value. With a gradient of 2, a channel of 240 becomes 238, 236 …, while a
                    // channel of 1 stays 1. A gradient of 0 leaves the colour unchanged.
                    byte r = (byte)((_pen.Color.R - _colorgradient <= 0) ? _pen.Color.R : (_pen.Color.R - _colorgradient)),
                        gvt = (byte)((_pen.Color.G - _colorgradient <= 0) ? _pen.Color.G : (_pen.Color.G - _colorgradient)),
                        b = (byte)((_pen.Color.B - _colorgradient <= 0) ? _pen.Color.B : (_pen.Color.B - _colorgradient));
                    
                    Color neoColor = Color.FromArgb(r, gvt, b);

                    // Writing back to the shared pen and brush is what carries the darkened colour
                    // into the next pass.
                    _pen.Color = neoColor;
                    _brushInside.Color = neoColor;

                    // X and Y grow together, so the loop stops when either reaches the centre; the
                    // property setter keeps the step at 1 or more so the loop ends.
                    X += _colorStepGradient; Y += _colorStepGradient;
                }
            }
            else
                gfx.FillEllipse(_brushInside, 0, 0, ClientSize.Width, ClientSize.Height);

            // Restores the colours saved at the start; without this each paint would start from
            // the darkest colour of the previous one and the button would get darker with every
            // repaint.
            _pen.Color = pc; _brushInside.Color = bic;

            // The mask is drawn in the parent's colour outside the circle, the halo colour in the
            // ring, and Fuchsia over the inner ellipse. Fuchsia is made transparent, so overlaying
            // the mask keeps the gradient only inside the inner ellipse.
            if (_bDrawHalo)
            {
                /// Use Drawing2D and Imaging's ImageAttributes
                /// to create a transparency mask
                /// that removes the part drawn using the _brushInside.Color
                Bitmap bmpMask = new Bitmap(this.ClientSize.Width, this.ClientSize.Height, g);
                Graphics gmask = Graphics.FromImage(bmpMask);
                gmask.Clear(Parent.BackColor);

                gmask.SmoothingMode = SmoothingMode.AntiAlias;
                _brushInside.Color = _haloColor;
                // _brushInside is borrowed for the halo colour and set back on the next line, so
                // the fill colour for later paints is unchanged.
                gmask.FillEllipse(_brushInside, 0, 0, ClientRectangle.Width, ClientRectangle.Height);
                _brushInside.Color = bic;

                // Anti-aliasing is turned off for the Fuchsia ellipse so its edge pixels stay
                // exactly Fuchsia; blended edge pixels would not match the colour key and would
                // show as a fringe.
                gmask.SmoothingMode = SmoothingMode.Default;
                gmask.FillEllipse(Brushes.Fuchsia, center.X - btnSize.Width / 2f, center.Y - btnSize.Height / 2f, btnSize.Width, btnSize.Height);
                ImageAttributes iA = new ImageAttributes();
                // Low and high keys are equal, so only pixels exactly equal to Fuchsia become
                // transparent.
                iA.SetColorKey(Color.Fuchsia, Color.Fuchsia);

                gfx.DrawImage(bmpMask, new Rectangle(0, 0, bmp.Size.Width, bmp.Size.Height), 0, 0, bmpMask.Size.Width, bmpMask.Size.Height, GraphicsUnit.Pixel, iA);

                gmask.Dispose();
                bmpMask.Dispose();
            }

            // Text and image are drawn after the mask so the halo never covers them.
            DrawText(gfx);
            DrawImage(gfx);

            // The 4-pixel pen is centred on the client-sized ellipse, so only about half its width
            // lies inside the circle clipped by Region.
            if (_bDrawFocus)
            {
                Pen p = new Pen(_focusColor, 4f);
                gfx.DrawEllipse(p, 0, 0, ClientSize.Width, ClientSize.Height);
                p.Dispose();
            }

            // A single copy from the finished bitmap means the screen never shows a partly drawn
            // button.
            g.DrawImage(bmp, new Rectangle(0, 0, ClientRectangle.Width, ClientRectangle.Height),
                0, 0, bmp.Size.Width, bmp.Size.Height, GraphicsUnit.Pixel);

            gfx.Dispose();
            bmp.Dispose();           
        }

        ///<summary>
        /// Draw the button directly on the graphic using
        /// _pen and _brushInside colors, without any mask;
        /// the halo is drawn as a thick ellipse border.
        /// </summary>
        private void RenderButton2(Graphics g)
        {
            /// Store graphic properties since Hover can change them.
            Color pc = _pen.Color, bic = _brushInside.Color;

            // RenderButton2 works with integer sizes, so the start offset and halo width are
            // truncated, for example 100 / 8 - 1 = 11.
            int clientCX = ClientSize.Width, clientCY = ClientSize.Height;
            float lw = _pen.Width;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;

            /// Draw gradient
            if (_bUseGradient == true)
            {
                int X = 0, Y = 0;

                if (_bDrawHalo)
                {
                    X = ClientSize.Width / 8 - 1;
                    Y = ClientSize.Height / 8 - 1;
                }

                // Each ellipse is both outlined with _pen and filled, and the loop ends when X or
                // Y passes the integer half of the client size.
                while (X <= clientCX / 2 && Y <= clientCY / 2)
                {
                    g.DrawEllipse(_pen, X, Y, clientCX, clientCY);
                    g.FillEllipse(_brushInside, X, Y, clientCX, clientCY);

                    byte r = (byte)((_pen.Color.R - _colorgradient <= 0) ? _pen.Color.R : (_pen.Color.R - _colorgradient)),
                        gvt = (byte)((_pen.Color.G - _colorgradient <= 0) ? _pen.Color.G : (_pen.Color.G - _colorgradient)),
                        b = (byte)((_pen.Color.B - _colorgradient <= 0) ? _pen.Color.B : (_pen.Color.B - _colorgradient));

                    Color neoColor = Color.FromArgb(r, gvt, b);

                    _pen.Color = neoColor;
                    _brushInside.Color = neoColor;

                    X += _colorStepGradient; Y += _colorStepGradient;
                }
            }
            else
                g.FillEllipse(_brushInside, 0, 0, clientCX, clientCY);

            /// Draw halo
            if (_bDrawHalo)
            {
                _pen.Color = _haloColor;
                // The halo here is a thick outline covering the outer edge of the ellipse instead
                // of a mask; its width is a quarter of the client width.
                _pen.Width = ClientSize.Width / 4;
                g.DrawEllipse(_pen, 0, 0, clientCX, clientCY);
            }


            // Restores the pen width and both colours saved at the start, for the same reason as
            // in RenderButton.
            _pen.Width = lw; _pen.Color = pc; _brushInside.Color = bic;
            DrawText(g);
            DrawImage(g);
        }
        /// <summary>
        /// Draw the button text centered on the graphic.
        /// </summary>
        /// <param name="g">Graphic to write the string.</param>
        private void DrawText(Graphics g)
        {
            // An empty Text draws nothing and skips measuring.
            if (this.Text != String.Empty)
            {
                StringFormat strFormat = new StringFormat();
                strFormat.FormatFlags = StringFormatFlags.DirectionRightToLeft | StringFormatFlags.NoWrap;

                int charFitted, lineFitted;
                SizeF maxSize = new SizeF(this.ClientSize.Width, this.ClientSize.Height), sizing = new SizeF();

                // The measured size is used only to centre the text: for an 80x40 client and text
                // 30x12 the origin is (25, 14).
                sizing = g.MeasureString(this.Text, this.Font, maxSize, strFormat, out charFitted, out lineFitted);
                g.DrawString(this.Text, this.Font, _brushText, new PointF((this.ClientSize.Width - sizing.Width) / 2, (this.ClientSize.Height - sizing.Height) / 2));
            }
        }

        /// <summary>
        /// Draw the image on the center of the button.
        /// </summary>
        /// <param name="g">Graphic of the button on which the image will be drawn.</param>
        private void DrawImage(Graphics g)
        {
            if (Image != null)
            {
                // The image keeps its own size and is centred on the control's Width and Height.
                Rectangle rect = new Rectangle(new Point((Width - Image.Width) / 2, (Height - Image.Height) / 2), new Size(Image.Width, Image.Height));
                g.DrawImage(Image, rect);
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Both the pen and the brush take the hover colour so the gradient in the next paint
        /// starts from it; Invalidate forces that paint.
        /// </summary>
        private void RoundButton_MouseEnter(object sender, EventArgs e)
        {
            _pen.Color = _hoverColor;
            _brushInside.Color = _hoverColor;
            this.Invalidate();
        }

        /// <summary>
        /// Returns to BackColor, the same colour the constructor and BackColorChanged use.
        /// </summary>
        private void RoundButton_MouseLeave(object sender, EventArgs e)
        {
            _pen.Color = this.BackColor;
            _brushInside.Color = this.BackColor;
            this.Invalidate();
        }

        /// <summary>
        /// This handler does not call Invalidate; the new colour is used in the next paint.
        /// </summary>
        private void RoundButton_BackColorChanged(object sender, EventArgs e)
        {
            _pen.Color = this.BackColor;
            _brushInside.Color = this.BackColor;
        }

        private void RoundButton_ForeColorChanged(object sender, EventArgs e)
        {
            _brushText.Color = this.ForeColor;
        }

        /// <summary>
        /// Show focus ellipse
        /// </summary>
        private void RoundButton_Enter(object sender, System.EventArgs e)
        {
            // Only sets the flag; the focus ring appears in the next paint.
            _bDrawFocus = true;
        }
        /// <summary>
        /// Remove focus ellipse
        /// </summary>
        private void RoundButton_Leave(object sender, System.EventArgs e)
        {
            _bDrawFocus = false;
        }
        #endregion
    }
}
