/*
 * Clips a Panel to a rounded rectangle: setting EdgeRadius or resizing rebuilds the Region from
 * four corner arcs joined into one closed figure, or clears it so the panel is a plain rectangle.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace PELMEDEX.ThinClient.Common
{
	/// <summary>
	/// A panel whose corners are rounded by EdgeRadius pixels.
	/// </summary>
	public class EdgePanel : Panel
	{
		private int _EdgeRadius;

		public int EdgeRadius
		{
			get { return _EdgeRadius; }
			set { _EdgeRadius = value; UpdateRegion(); }
		}

		protected override void OnSizeChanged(System.EventArgs e)
		{
			base.OnSizeChanged(e);
			UpdateRegion();
		}

		private void UpdateRegion()
		{
			if (_EdgeRadius <= 0 || Width <= 0 || Height <= 0) { Region = null; return; }
			// The arc boxes are diameter-sized; radius 5 on a 100x50 panel puts them at (0,0),
			// (90,0), (90,40) and (0,40).
			int d = _EdgeRadius * 2;
			using (GraphicsPath path = new GraphicsPath())
			{
				path.AddArc(0, 0, d, d, 180, 90);
				path.AddArc(Width - d, 0, d, d, 270, 90);
				path.AddArc(Width - d, Height - d, d, d, 0, 90);
				path.AddArc(0, Height - d, d, d, 90, 90);
				path.CloseFigure();
				Region = new Region(path);
			}
		}
	}
}
