using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace PELMEDEX.Common.UI.CustomControls
{
    /// <summary>
    /// Geometry helpers for rounded shapes. The returned GraphicsPath belongs to the caller, who
    /// must dispose it.
    /// </summary>
    class Utility
    {
        /// <summary>
        /// Draws a rounded rectangle with the specified radius.
        /// </summary>
        /// <param name="rect">Rectangle that specifies the size and location of the returned 
        /// path</param>
        /// <param name="radius">Radius, in pixels, of the corners of the path.</param>
        public static GraphicsPath GetRoundedRectangle(RectangleF rect, float radius)
        {
            // If corner radius is less than or equal to zero, return the original rectangle.
            if (radius <= 0.0F)
            {
                // A zero or negative radius gives a plain closed rectangle.
                GraphicsPath tmpGraphicsPath = new GraphicsPath();
                tmpGraphicsPath.AddRectangle(rect);
                tmpGraphicsPath.CloseFigure();
                return tmpGraphicsPath;
            }

            // If the corner radius is greater than or equal to half the width or height (whichever is 
            // shorter) then return a capsule instead of a lozenge.
            if (radius >= (Math.Min(rect.Width, rect.Height)) / 2.0)
                return GetCapsule(rect);

            // Create the arc for the rectangle sides and declare
            // a graphics path object for the shape.
            float diameter = radius * 2.0F;
            // Example: rect 0,0,100,40 and radius 10 give a 20x20 arc box moved to each corner: x
            // 0 or 80, y 0 or 20. A radius of 20 or more yields the capsule instead.
            SizeF sizeF = new SizeF(diameter, diameter);
            RectangleF arc = new RectangleF(rect.Location, sizeF);
            // GDI+ angles run clockwise from the positive x-axis, so sweeps of 90 degrees starting
            // at 180, 270, 0 and 90 trace the outline clockwise from the top-left. AddArc joins
            // consecutive arcs with straight edges.
            GraphicsPath path = new GraphicsPath();

            // Top left arc
            path.AddArc(arc, 180, 90);

            // Top right arc
            arc.X = rect.Right - diameter;
            path.AddArc(arc, 270, 90);

            // Bottom right arc
            arc.Y = rect.Bottom - diameter;
            path.AddArc(arc, 0, 90);

            // Bottom left arc 
            arc.X = rect.Left;
            path.AddArc(arc, 90, 90);

            // CloseFigure adds the left edge from the bottom-left arc back to the start.
            path.CloseFigure();
            return path;
        }

        /// <summary>
        /// Returns a graphics path in the shape of a capsule.
        /// </summary>
        /// <param name="rect">Rectangle that specifies the size and location of the returned capsule.</param>
        private static GraphicsPath GetCapsule(RectangleF rect)
        {
            float diameter;
            RectangleF arc;
            GraphicsPath path = new GraphicsPath();
            try
            {
                // Horizontal shapes get half-circles of diameter Height at each end; for example,
                // 100x40 places arcs at x 0 and 60. Equal sides fall through to a circle.
                if (rect.Width > rect.Height)
                {
                    // Horizontal capsule
                    diameter = rect.Height;
                    SizeF sizeF = new SizeF(diameter, diameter);
                    arc = new RectangleF(rect.Location, sizeF);
                    path.AddArc(arc, 90, 180);
                    arc.X = rect.Right - diameter;
                    path.AddArc(arc, 270, 180);
                }
                else if (rect.Width < rect.Height)
                {
                    // Vertical capsule
                    diameter = rect.Width;
                    SizeF sizeF = new SizeF(diameter, diameter);
                    arc = new RectangleF(rect.Location, sizeF);
                    path.AddArc(arc, 180, 180);
                    arc.Y = rect.Bottom - diameter;
                    path.AddArc(arc, 0, 180);
                }
                else
                {
                    // Circle
                    path.AddEllipse(rect);
                }
            }
            catch (Exception)
            {
                // If adding the arcs throws, the path falls back to an ellipse filling rect. The
                // finally block closes the figure either way.
                path.AddEllipse(rect);
            }
            finally
            {
                path.CloseFigure();
            }
            return path;
        }
    }
}
