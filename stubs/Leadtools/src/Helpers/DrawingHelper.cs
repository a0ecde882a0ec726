// Stand-in for the Leadtools imaging toolkit: DrawingHelper.
using System;
using System.Drawing;

namespace Leadtools.Helpers
{
    public static class DrawingHelper
    {
        public static Rectangle GetBoundingRectangle(RectangleF r)
        {
            return Rectangle.FromLTRB((int)Math.Floor(r.Left), (int)Math.Floor(r.Top), (int)Math.Ceiling(r.Right), (int)Math.Ceiling(r.Bottom));
        }
    }
}
