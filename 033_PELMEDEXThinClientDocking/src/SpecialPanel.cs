using System;
using System.Windows.Forms;
using System.Drawing;

namespace PELMEDEX.ThinClient.Docking
{
	// The SpecialPanel class is used for the bar for the small docking areas (the areas on the sides)
	internal class SpecialPanel : Panel
	{
		private System.Drawing.Bitmap m_backBitmap;
		private System.Drawing.Point m_transparentPoint;
        
		// The background bitmap may have a transparent spot.  What I do is draw every panel with this background bitmap.
		// I tried to draw a bitmap with a transparent color on a panel that has that background, but it didn't work, so I
		// draw every panel with this function and it works great.  This function will make the spot transparent before it
		// draws it.
		protected override void OnPaint(PaintEventArgs e)
		{
			// Without a background bitmap the panel paints the normal way.
			if(m_backBitmap != null)
			{
				// MakeTransparent changes the bitmap itself, so after the first paint the chosen
				// pixel already reads as transparent and later calls pick that color again.
				m_backBitmap.MakeTransparent(m_backBitmap.GetPixel(m_transparentPoint.X, m_transparentPoint.Y));
				e.Graphics.DrawImage(m_backBitmap, 0, 0); // We need to do it for each one because it won't work if I draw it directly.
			}
			else
			{
				base.OnPaint(e);
			}
		}

		// BackgroundBitmap is the bitmap on which is drawn the arrows.  The
		// TransparentPixelPoint is the point in that bitmap which is transparent
		public void SetTransparentBackgroundImage(Bitmap BackgroundBitmap, Point TransparentPixelPoint)
		{
			// Null is refused here so OnPaint never has to guess which bitmap to use; the point is
			// not checked, and GetPixel throws at paint time if it lies outside the bitmap.
			if(BackgroundBitmap == null)
			{
				throw new ArgumentNullException("BackgroundBitmap", "The bitmap cannot be null");
			}
			else
			{
				m_backBitmap = BackgroundBitmap;
				m_transparentPoint = TransparentPixelPoint;
			}
		}
	}
}
