/*
 * A BaseLabel that draws a 3D border over its text and keeps the text on one line, cut short with
 * an ellipsis. BorderSide and Border3DStyle choose the edges and the style, and they repaint only
 * when their value changes.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace PELMEDEX.ThinClient.Common
{
	public class BorderedLabel : BaseLabel
	{
		private System.ComponentModel.Container components;

		public BorderedLabel()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Starts with none of the Border3DSide flags set and the Flat style until the
			// properties are assigned.
			this.borderSide = 0;
			this.border3DStyle = Border3DStyle.Flat;
		}

		#region Windows Form Designer generated code (YUCK)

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

		#endregion

		#region Properties
		private Border3DSide borderSide;

		[Description("The border edges to draw for the Label.")]
		[Category("Label Border")]
		public Border3DSide BorderSide
		{
			get { return this.borderSide; }
			set
			{
				if (borderSide != value)
				{
					borderSide = value;
					Invalidate();
				}
			}
		}

		private Border3DStyle border3DStyle;

		[Category("Label Border")]
		[Description("The style to use for the Label borders.")]
		public Border3DStyle Border3DStyle
		{
			get { return this.border3DStyle; }
			set
			{
				if (this.border3DStyle != value)
				{
					this.border3DStyle = value;
					Invalidate();
				}
			}
		}
		#endregion

		#region OnPaint Override
		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{
			// The text is painted first, so the border drawn next lies on top of it along the
			// edges.
			base.OnPaint(e);

			System.Windows.Forms.ControlPaint.DrawBorder3D(
				e.Graphics,
				this.ClientRectangle,
				this.border3DStyle,
				this.borderSide);
		}
		#endregion

		#region Methods
		protected override StringFormat CreateStringFormat()
		{
			StringFormat format = base.CreateStringFormat();
			// NoWrap plus EllipsisCharacter turns text too long for the width into a single line
			// ending in an ellipsis, instead of wrapping it.
			format.FormatFlags |= StringFormatFlags.NoWrap;
			format.Trimming = StringTrimming.EllipsisCharacter;
			return format;
		}

		#endregion
	}
}
