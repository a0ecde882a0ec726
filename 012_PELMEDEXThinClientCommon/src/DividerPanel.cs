/*
 * A Panel that paints a three-dimensional border over its client area after the normal panel
 * painting. The border's sides and style are designer-visible properties, and changing either one
 * repaints the panel.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PELMEDEX.ThinClient.Common
{
	/// <summary>
	/// Summary description for DividerPanel.
	/// </summary>
	public class DividerPanel : Panel
	{
		public DividerPanel()
		{
			// These defaults match the DefaultValue attributes on the properties, so the designer
			// treats them as unchanged.
			borderSide = Border3DSide.All;
			border3DStyle = Border3DStyle.Etched;
			// The native border is turned off so only the 3D border drawn in OnPaint shows.
			this.BorderStyle = BorderStyle.None;
		}

		[Category("Border Options")]
		[DefaultValue(Border3DSide.All)]
		[Description("Specifies the sides of the panel to apply a three-dimensional border to.")]
		[Bindable(true)]
		public Border3DSide BorderSide
		{
			get
			{
				return borderSide;
			}
			set
			{
				if (borderSide != value)
				{
					borderSide = value;
					Invalidate();
				}
			}
		}

		[Category("Border Options")]
		[DefaultValue(Border3DStyle.Etched)]
		[Description("Specifies the style of the three-dimensional border.")]
		[Bindable(true)]
		public Border3DStyle Border3DStyle
		{
			get
			{
				return border3DStyle;
			}
			set
			{
				if (border3DStyle != value)
				{
					border3DStyle = value;
					Invalidate();
				}
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint (e);
			ControlPaint.DrawBorder3D(e.Graphics, ClientRectangle, border3DStyle, borderSide);
		}

		private Border3DSide borderSide;
		private Border3DStyle border3DStyle;

	}
}
