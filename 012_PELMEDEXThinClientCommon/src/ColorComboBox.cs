namespace PELMEDEX.ThinClient.Common
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using System.ComponentModel;
    using System.ComponentModel.Design;

    /// <summary>
    /// Provides a <see cref="ComboBox"/> that will auto-populate with possible colors.
    /// </summary>
    public class ColorComboBox : ComboBox
    {
        /// <summary>
        /// Describes the type of colors to populate the control with.
        /// </summary>
        public enum DisplayColors
        {
            /// <summary>
            /// Don't populate the control with any colors.
            /// </summary>
            None = 0,
            /// <summary>
            /// Populate the control with all known colors.
            /// </summary>
            AllKnown = 1,
            /// <summary>
            /// Populate the control with any non-system colors (such as 'red' or '#ffffff').
            /// </summary>
            WebOnly = 2,
            /// <summary>
            /// Populate the control with any system only colors (such as 'ActiveBorder' or 'ControlText').
            /// </summary>
            SystemOnly = 3,
        }
        
        /// <summary>
        /// When true, the swatch fills the whole row. When false, a swatch twice as wide as it is
        /// tall is drawn, followed by the color text.
        /// </summary>
        private bool _HideText = true;
        /// <summary>
        /// Should color's that is longer then a swatch be drawn to the right of the swatch or be cut off.
        /// </summary>
        [Category("ColorCombobox"),
        Bindable(true),
        Description("Should text be shown next to the color swatch.")]
        public bool HideText
        {
            get { return _HideText; }
            set { _HideText = value; }
        }

        /// <summary>
        /// Read only in OnHandleCreated, so changing it after the handle exists does not repopulate
        /// the items.
        /// </summary>
        private DisplayColors _Colors = DisplayColors.AllKnown;
        /// <summary>
        /// Gets or sets the colors to populate the control with. 
        /// </summary>
        [Category("ColorCombobox"),
        Bindable(true),
        Description("The colors to auto-populate the control with.")]
        public DisplayColors Colors
        {
            get { return _Colors; }
            set { _Colors = value; }
        }

        /// <summary>
        /// Gets or sets the <see cref="Color"/> of the selected item.
        /// </summary>
        [Browsable(false)]
        public Color SelectedColor
        {
            get
            {
                Color ret = this.BackColor;
                // With no selection, Items[-1] throws ArgumentOutOfRangeException and BackColor is
                // returned. Other exceptions from GetColorFromString are not caught here.
                try
                {
                    string value = (string)base.Items[this.SelectedIndex];
                    ret = GetColorFromString(value);
                }
                catch (ArgumentOutOfRangeException)
                {
                }

                return ret;
            }
            set
            {
                // Items exist only once the handle is created, so an earlier value is stored and
                // applied in OnHandleCreated. A color with no matching item is appended. For an
                // unnamed color, Name is its ARGB hex, for example Color.FromArgb(255, 16, 32, 48)
                // gives "ff102030".
                if (this.IsHandleCreated)
                {
                    int index = base.Items.IndexOf(value.Name);
                    if (index == -1)
                    {
                        // No item is currently selected, use this one
                        index = base.Items.Add(value.Name);
                    }
                    this.SelectedIndex = index;
                }
                else
                {
                    _bDefaultColorSelected = true;
                    _DefaultColor = value;
                }
            }
        }
        private bool _bDefaultColorSelected;
        private Color _DefaultColor;
        private bool _bItemsAdded;


        /// <summary>
        /// Dispatches the HandleCreated event and auto-populates the control's items.
        /// </summary>
        /// <param name="e">The <see cref="EventArgs"/> passed to the event.</param>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            bool bFirstCreate = !_bItemsAdded;
            _bItemsAdded = true;
            // Skipped in the designer. The system/non-system split relies on Color.IsSystemColor.
            if (bFirstCreate && _Colors != DisplayColors.None && !this.DesignMode)
            {
                //attempt to simply populate the Items property
                KnownColor colors = new KnownColor();
                Array values = Enum.GetValues(colors.GetType());
                foreach (KnownColor kColor in values)
                {
                    Color clr = System.Drawing.Color.FromKnownColor(kColor);
                    if (_Colors == DisplayColors.AllKnown ||
                        (_Colors == DisplayColors.SystemOnly && clr.IsSystemColor) ||
                        (_Colors == DisplayColors.WebOnly && !clr.IsSystemColor))
                    {
                        base.Items.Add(GetStringFromColor(clr));
                    }
                }
            }

            if (!this.DesignMode)
            {
                // A color set before the handle existed is applied once, then the flag is cleared.
                // Otherwise, on first creation, the first item is selected when the list is not empty.
                if (_bDefaultColorSelected)
                {
                    int index = base.Items.IndexOf(_DefaultColor.Name);
                    if (index == -1)
                    {
                        // No item is currently selected, use this one
                        index = base.Items.Add(_DefaultColor.Name);
                    }
                    this.SelectedIndex = index;
                    _bDefaultColorSelected = false;
                }
                else if (bFirstCreate && base.Items.Count > 0)
                {
                    this.SelectedIndex = 0;
                }
            }
        }


        /// <summary>
        /// Creates a new <see cref="ColorComboBox"/>.
        /// </summary>
        public ColorComboBox()
        {
            // OwnerDrawFixed makes OnDrawItem paint every row.
            this.DrawMode = DrawMode.OwnerDrawFixed;
            this.DrawItem += new DrawItemEventHandler(this.OnDrawItem);
        }


        /// <summary>
        /// OnDrawItem handler, draws the items in the combobox.
        /// </summary>
        /// <param name="sender">The object that raised the event.</param>
        /// <param name="e">The <see cref="DrawItemEventArgs"/> passed to the event.</param>
        private void OnDrawItem(object sender, DrawItemEventArgs e)
        {
            Graphics g = e.Graphics;
            Rectangle r = e.Bounds;

            e.DrawBackground();
            try
            {
                // e.Index is -1 when nothing is selected. Items[-1] then throws, and only the
                // background and focus rectangle are drawn.
                string value = (string)base.Items[e.Index];

                Color clr = GetColorFromString(value);
                SolidBrush sb = new SolidBrush(clr);
                // Odd row heights lose one pixel, then the swatch is inset by one on each side.
                // For example, bounds 120x15 give a 24x12 swatch at (1,1) and text starting at X =
                // 26, 94 wide.
                int delta = r.Height % 2;
                if (delta != 0)
                {
                    r.Height -= delta;
                }
                r = Rectangle.Inflate(r, -1, -1);

                if (_HideText)
                {
                    g.FillRectangle(sb, r);
                    g.DrawRectangle(Pens.Black, r);
                }
                else
                {
                    r.Width = r.Height * 2;
                    g.FillRectangle(sb, r);
                    g.DrawRectangle(Pens.Black, r);
                    sb.Dispose();

                    int D = r.Width+2;
                    r = e.Bounds;
                    r.X += D;
                    r.Width -= D;
                    sb = new SolidBrush(e.ForeColor);
                    // Colors outside KnownColor are shown as "R, G, B" instead of their hex name.
                    if (!clr.IsKnownColor)
                    {
                        value = string.Format("{0}, {1}, {2}", clr.R, clr.G, clr.B);
                    }
                    g.DrawString(value, e.Font, sb, r);                  
                }
                sb.Dispose();
            }
            catch (ArgumentOutOfRangeException)
            {
            }
            finally
            {
                // Runs even when the item lookup failed, so the focus cue is always drawn.
                e.DrawFocusRectangle();
            }
        }

        /// <summary>
        /// Dispatches the SelectedIndexChanged event and removes any selection.
        /// </summary>
        /// <param name="sender">The object that raised the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> passed to the event.</param>
        private void OnSelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (_HideText)
            {
                base.SelectionStart = 0;
                base.SelectionLength = 0;
            }
        }

        /// <summary>
        /// Dispatches the DropDown event and removes any selection.
        /// </summary>
        /// <param name="sender">The object that raised the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> passed to the event.</param>
        private void OnDropDown(object sender, System.EventArgs e)
        {
            OnSelectedIndexChanged(sender, e);
        }

        /// <summary>
        /// Converts a <see cref="Color"/> to the string shown in the list.
        /// </summary>
        /// <param name="color">The <see cref="Color"/> to convert.</param>
        /// <returns>The name of the <see cref="Color"/>.</returns>
        private string GetStringFromColor(Color color)
        {
            return color.Name;
        }

        /// <summary>
        /// Converts a string containing a color name or hexidecimal value to a <see cref="Color"/>.
        /// </summary>
        /// <param name="strColorName">The string to convert to a <see cref="Color"/>.</param>
        /// <returns>The <see cref="Color"/> generated from the named or hexidecimal color.</returns>
        private Color GetColorFromString(string strColorName)
        {
            // A name that is not a known color is parsed as hex ARGB. For example, "ff102030" is
            // read as -15720400, which is A=255, R=16, G=32, B=48, while a six-digit string gives
            // alpha 0. Text that is not hex throws FormatException.
            Color clr = Color.FromName(strColorName);
            if (!clr.IsKnownColor)
            {
                int iColorArgb = Convert.ToInt32(strColorName, 16);
                clr = Color.FromArgb(iColorArgb);
            }
            return clr;
        }

        /// <summary>
        /// Resets the <see cref="Colors"/> to it's default value.
        /// </summary>
        public void ResetColors()
        {
            // Reset and ShouldSerialize follow the designer naming pattern for Colors, and both
            // must agree with the AllKnown initializer.
            _Colors = DisplayColors.AllKnown;
        }

        /// <summary>
        /// Gets whether or not the <see cref="Colors"/> should be serialized and restored.
        /// </summary>
        /// <returns><b>True</b> if the <see cref="Colors"/> does not have the default value, which means it should be serialized.</returns>
        public bool ShouldSerializeColors()
        {
            return (_Colors != DisplayColors.AllKnown);
        }
    }
}
