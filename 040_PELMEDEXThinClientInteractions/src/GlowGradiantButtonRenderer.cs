/*
 * Paints a DialPadButton in layers: a base fill tinted with the button color, a gradient highlight
 * over the top half, the label and letters text, a soft elliptical glow low on the face, and two
 * rounded outlines. Render stores the button in a field that every Draw helper reads, so the
 * helpers only work during a Render call. The static RoundRect builds the rounded outline shared
 * by the fills, the strokes, the clip and DialPadButton's window Region. The alpha values follow
 * the button's IsPushed, IsDisabled and GlowAlpha state.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using PELMEDEX.Common.UI.CustomControls.DialPad;

namespace PELMEDEX.ThinClient.Interactions
{
	/// <summary>
	/// Renders a DialPadButton with a rounded, glowing gradient look.
	/// </summary>
	public sealed class GlowGradiantButtonRenderer : PELMEDEX.Common.UI.CustomControls.DialPad.IButtonRenderer
	{
		private DialPadButton dialButton;

		public void Render(System.Drawing.Graphics g, IDialButton button)
		{
			// For any IDialButton that is not a DialPadButton the cast yields null, and nothing is
			// drawn.
			this.dialButton = button as DialPadButton;
			
			if(this.dialButton != null)
			{
				g.SmoothingMode = SmoothingMode.AntiAlias;
				g.InterpolationMode = InterpolationMode.HighQualityBicubic;

				// Order matters: each layer paints over the one before, so the glow tints the text
				// and the strokes sit on top of everything.
				this.DrawBackground(g);
				this.DrawHighlight(g);
				this.DrawText(g);
				this.DrawGlow(g);
				this.DrawOuterStroke(g);
				this.DrawInnerStroke(g);
			}
		}

		/// <summary>
		/// r1 to r4 are the top-left, top-right, bottom-right and bottom-left radii. Each corner is
		/// a Bezier whose middle control points sit on the sharp corner, joined by straight edges.
		/// For (0,0,100,32) with radius 8, the path starts at (0,8), curves to (8,0), runs to
		/// (92,0), curves to (100,8), and so on back to (0,8).
		/// </summary>
		internal static GraphicsPath RoundRect(RectangleF r, float r1, float r2, float r3, float r4)
		{
			float x = r.X;
			float y = r.Y;
			float width = r.Width;
			float height = r.Height;
            
			GraphicsPath gp = new GraphicsPath();

			gp.AddBezier(x, y + r1, x, y, x + r1,y , x + r1, y);
			gp.AddLine(x + r1, y, x + width - r2, y);

			gp.AddBezier(x + width - r2, y, x + width, y, x + width, y + r2, x + width, y + r2);
			gp.AddLine(x + width, y + r2, x + width, y + height - r3);

			gp.AddBezier(x + width, y + height - r3, x + width, y + height, x + width - r3, y + height, x + width - r3, y + height);
			gp.AddLine(x + width - r3, y + height, x + r4, y + height);

			gp.AddBezier(x + r4, y + height, x, y + height, x, y + height - r4, x, y + height - r4);
			gp.AddLine(x, y + height - r4, x, y + r1);
            
			return gp;
		}

		private void DrawOuterStroke(Graphics g)
		{
			this.DrawStroke(g, this.dialButton.ButtonColor, 0, 1);
		}


		private void DrawInnerStroke(Graphics g)
		{
			this.DrawStroke(g, this.dialButton.HighlightColor, 1, 3);
		}


		/// <summary>
		/// sizeDiff shifts the origin and locationDiff shrinks the size. The outer stroke uses
		/// (0,0,W-1,H-1) and the inner one (1,1,W-3,H-3), so for 100x32 they are 99x31 and 97x29,
		/// one pixel apart all round.
		/// </summary>
		private void DrawStroke(Graphics g, Color color, int sizeDiff, int locationDiff)
		{
			Rectangle rect = this.dialButton.ClientRectangle;
			rect.X += sizeDiff;
			rect.Y += sizeDiff;
			rect.Width -= locationDiff;
			rect.Height -= locationDiff;

			using(GraphicsPath gp = RoundRect(rect, this.dialButton.CornerRadius, this.dialButton.CornerRadius, this.dialButton.CornerRadius, this.dialButton.CornerRadius))
			{
				using(Pen p = new Pen(color))
				{
					g.DrawPath(p, gp);
				}
			}
		}

		private void DrawBackground(Graphics g)
		{
			// 204 is 80% and 127 about 50% of 255, so a pressed key shows more of the button color
			// over the base fill.
			int alpha = this.dialButton.IsPushed ? 204 : 127;

			Rectangle rect = this.dialButton.ClientRectangle;
			// Trimmed by one pixel so the fill matches the right and bottom edges of the outer
			// stroke.
			rect.Width -= 1;
			rect.Height -= 1;

			using(GraphicsPath gp = RoundRect(rect, this.dialButton.CornerRadius, this.dialButton.CornerRadius, this.dialButton.CornerRadius, this.dialButton.CornerRadius))
			{
				using(SolidBrush sb = new SolidBrush(this.dialButton.BaseColor))
				{
					g.FillPath(sb, gp);
				}
				this.SetClip(g);
				g.ResetClip();
				using(SolidBrush sb = new SolidBrush(Color.FromArgb(alpha, this.TrueButtonColor())))
				{
					g.FillPath(sb, gp);
				}
			}
		}

		private Color TrueButtonColor()
		{
			return this.dialButton.IsDisabled ? Color.LightGray : this.dialButton.ButtonColor;
		}

		private Color TrueForeColor()
		{
			return this.dialButton.IsDisabled ? Color.Gray : this.dialButton.ForeColor;
		}

		private void DrawHighlight(Graphics g)
		{
			// The vertical gradient fades to a third of the starting alpha, 150 to 50 normally and
			// 60 to 20 when pressed; only the top corners are rounded because the band ends
			// mid-button.
			int alpha = this.dialButton.IsPushed ? 60 : 150;
			Rectangle rect = new Rectangle(0, 0, this.dialButton.Width, this.dialButton.Height/2);

			using(GraphicsPath gp = RoundRect(rect, this.dialButton.CornerRadius, this.dialButton.CornerRadius, 0, 0))
			{
				using(LinearGradientBrush lb = new LinearGradientBrush(gp.GetBounds(), Color.FromArgb(alpha, this.dialButton.HighlightColor), Color.FromArgb(alpha/3, this.dialButton.HighlightColor), LinearGradientMode.Vertical))
				{
					g.FillPath(lb, gp);
				}
			}
		}

		private void DrawGlow(Graphics g)
		{
			// No glow is drawn while the key is pressed, whatever GlowAlpha holds.
			if(this.dialButton.IsPushed)
			{
				return;
			}
			this.SetClip(g);
			using(GraphicsPath gp = new GraphicsPath())
			{
                // The ellipse is wider than the button and starts 10 pixels above its middle. For
                // 100x32 it sits at (-5,6) with size 111x43, so its bright center falls low on the
                // face, and the clip trims it to the inset outline.
                gp.AddEllipse(-5, this.dialButton.Height/2-10, this.dialButton.Width+11, this.dialButton.Height+11);
				using(PathGradientBrush pgb = new PathGradientBrush(gp))
				{
					pgb.CenterColor = Color.FromArgb(this.dialButton.GlowAlpha, this.dialButton.GlowColor);
					// A single fully transparent surround color fades the glow to nothing at the
					// ellipse edge.
					pgb.SurroundColors = new Color[] {Color.FromArgb(0, this.dialButton.GlowColor)};

					g.FillPath(pgb, gp);
				}
			}
			g.ResetClip();
		}

		private void DrawText(Graphics g)
		{
			Rectangle rTop, rBottom;
			// With letters, the label takes the top two thirds and the letters take a band one
			// third high, moved up by a third of its own height. With integer division, height 32
			// gives a label box 20 high and a letters box at y 17 that is 10 high.
			if(this.dialButton.Letters.Length > 0)
			{
				rTop = new Rectangle(0, 0, this.dialButton.Width, this.dialButton.Height/3 * 2);
				rBottom = new Rectangle(0, this.dialButton.Height/3 * 2, this.dialButton.Width, this.dialButton.Height/3);
				rBottom.Offset(0, rBottom.Height/3 * -1);
			}
			else
			{
				rTop = new Rectangle(0, 0, this.dialButton.Width, this.dialButton.Height);
				rBottom = rTop;
			}


			StringFormat sf = new StringFormat();
			sf.Alignment = StringAlignment.Center;
			sf.LineAlignment = StringAlignment.Center;

			Font labelFont = dialButton.Font;
			if( dialButton.UseBoldFont )
			{
				// Bold mode uses a fixed 14-point size of the button's font family, whatever the
				// button's own font size is.
				labelFont = new Font(dialButton.Font.FontFamily, 14 ,FontStyle.Bold);
			}
			
			g.DrawString(this.dialButton.Label, labelFont, new SolidBrush(this.TrueForeColor()), rTop, sf);

			if(this.dialButton.Letters.Length > 0)
			{
				g.DrawString(this.dialButton.Letters, this.dialButton.Font, new SolidBrush(this.TrueForeColor()), rBottom, sf);
			}
		}
		
		/// <summary>
		/// An inset clip that matches the inner stroke rectangle, so the glow in DrawGlow stays
		/// inside the border.
		/// </summary>
		private void SetClip(Graphics g)
		{
			Rectangle r = this.dialButton.ClientRectangle;
			r.X += 1;
			r.Y += 1;
			r.Width -= 3;
			r.Height -= 3;

			using(GraphicsPath gp = RoundRect(r, this.dialButton.CornerRadius, this.dialButton.CornerRadius, this.dialButton.CornerRadius, this.dialButton.CornerRadius))
			{
				g.SetClip(gp);
			}
		}
	}
}
