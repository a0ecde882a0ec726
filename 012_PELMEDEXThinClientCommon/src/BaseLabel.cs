/*
 * A Label that paints itself. OnPaint draws the Image first, then the text, using a StringFormat
 * that CreateStringFormat builds from TextAlign, RightToLeft, the mnemonic settings and AutoSize.
 * Disabled text is drawn embossed, based on the colour from DisabledColor, which searches up
 * through the parents for an opaque background. Derived labels override CreateStringFormat to add
 * their own flags.
 */
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Text;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace PELMEDEX.ThinClient.Common
{
	public class BaseLabel : Label
	{
		private System.ComponentModel.Container components;

		public BaseLabel()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		#region Dispose...

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#endregion

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion

		/// <summary>
		/// Each mask joins the three ContentAlignment values of one column or row, so a single AND
		/// tells whether an alignment falls in it.
		/// </summary>
		private static readonly ContentAlignment anyRight = 
			ContentAlignment.TopRight | ContentAlignment.MiddleRight | ContentAlignment.BottomRight;
		private static readonly ContentAlignment anyCenter = 
			ContentAlignment.TopCenter | ContentAlignment.MiddleCenter | ContentAlignment.BottomCenter;
		private static readonly ContentAlignment anyBottom = 
			ContentAlignment.BottomLeft | ContentAlignment.BottomCenter | ContentAlignment.BottomRight;
		private static readonly ContentAlignment anyMiddle = 
			ContentAlignment.MiddleLeft | ContentAlignment.MiddleCenter | ContentAlignment.MiddleRight;
	
		/// <summary>
		/// Maps the vertical part: MiddleRight hits anyMiddle and gives Center, while any Top value
		/// matches neither mask and falls through to Near.
		/// </summary>
		private StringAlignment TranslateLineAlignment(ContentAlignment align)
		{
			if ((align & anyBottom) != 0)
				return StringAlignment.Far;
			if ((align & anyMiddle) != 0)
				return StringAlignment.Center;
			return StringAlignment.Near;
		}

		/// <summary>
		/// Maps the horizontal part the same way: MiddleRight gives Far, TopCenter gives Center,
		/// and the Left values give Near.
		/// </summary>
		private StringAlignment TranslateAlignment(ContentAlignment align)
		{
			if ((align & anyRight) != 0)
				return StringAlignment.Far;
			if ((align & anyCenter) != 0)
				return StringAlignment.Center;
			return StringAlignment.Near;
		}

		private StringFormat StringFormatForAlignment(ContentAlignment align) 
		{
			StringFormat format = new StringFormat();

			format.Alignment = TranslateAlignment(align);
			format.LineAlignment = TranslateLineAlignment(align);
			return format;
		}

		#region Overridden OnPaint
		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{
			Image i = Image;

			if (i != null)
			{
				DrawImage(e.Graphics, i, ClientRectangle,
					RtlTranslateAlignment (ImageAlign));
			}

			// When the label is disabled this is the background colour from DisabledColor, which
			// ControlPaint lightens and darkens to draw the embossed text.
			Color color = e.Graphics.GetNearestColor(Enabled ? ForeColor : DisabledColor);
			StringFormat format = CreateStringFormat();
			if( Enabled )
			{
				using( Brush brush = new SolidBrush( color ) )
				{
					e.Graphics.DrawString( Text, Font, brush, ClientRectangle, format );
				}
			}
			else
			{
				ControlPaint.DrawStringDisabled(
					e.Graphics, Text, Font, color,
					ClientRectangle, format);
			}

			// CreateStringFormat makes a new format for each paint and this method owns it, so it
			// is disposed once drawing ends.
			format.Dispose();
		}

		protected virtual StringFormat CreateStringFormat() 
		{
			StringFormat format = StringFormatForAlignment(TextAlign);
			if (RightToLeft == RightToLeft.Yes)
				format.FormatFlags |= StringFormatFlags.DirectionRightToLeft;

			// Without mnemonics an '&' prints as is; with them the hotkey is underlined only while
			// the window shows keyboard cues, and hidden otherwise.
			if (!UseMnemonic) 
			{
				format.HotkeyPrefix = HotkeyPrefix.None;
			} 
			else if (ShowKeyboardCues) 
			{
				format.HotkeyPrefix = HotkeyPrefix.Show;
			} 
			else 
			{
				format.HotkeyPrefix = HotkeyPrefix.Hide;
			}

			if (AutoSize)
			{
				format.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
			}

			return format;
		}
		#endregion

		/// <summary>
		/// Gets a Color for the disabled text.
		/// </summary>
		protected Color DisabledColor
		{					
			get
			{
				Color ctlColor = BackColor;
				if (ctlColor.A == 0)
				{
					Control ctlParent = Parent;

					// Walks up while the colour is fully transparent. A transparent label in a
					// transparent panel on an opaque form takes the form's colour; with no opaque
					// ancestor it falls back to SystemColors.Control.
					while (ctlColor.A == 0)
					{
						if (ctlParent == null)
						{
							ctlColor = SystemColors.Control;
							break;							
						} 						 					
						
						ctlColor = ctlParent.BackColor;
						ctlParent = ctlParent.Parent;
					}					
				}

				return ctlColor;
			}
		}
	}
}
