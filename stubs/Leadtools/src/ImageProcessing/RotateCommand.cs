// Stand-in for the Leadtools imaging toolkit: RotateCommand (angle in hundredths of a degree, clockwise).
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace Leadtools.ImageProcessing
{
    public class RotateCommand
    {
        public RotateCommand(int angle, RotateCommandFlags flags, RasterColor fillColor) { Angle = angle; Flags = flags; FillColor = fillColor; }
        public int Angle { get; set; }
        public RotateCommandFlags Flags { get; set; }
        public RasterColor FillColor { get; set; }

        /// <summary>Rotates the current page; with Resize the page grows to hold the whole rotated image.</summary>
        public void Run(RasterImage image)
        {
            float a = Angle / 100f;
            Bitmap src = image.Bitmap;
            int w = src.Width, h = src.Height;
            if ((Flags & RotateCommandFlags.Resize) != 0)
            {
                double r = a * Math.PI / 180, c = Math.Abs(Math.Cos(r)), s = Math.Abs(Math.Sin(r));
                w = (int)Math.Round(src.Width * c + src.Height * s); h = (int)Math.Round(src.Width * s + src.Height * c);
            }
            Bitmap dst = new Bitmap(w, h, PixelFormat.Format32bppArgb);
            dst.SetResolution(src.HorizontalResolution, src.VerticalResolution);
            using (Graphics g = Graphics.FromImage(dst))
            {
                g.Clear(FillColor.ToGdiPlusColor());
                // Interpolation is always nearest neighbour in this stub, so the Bicubic and
                // Resample flags, which the toolkit uses to smooth the rotated image, have no
                // effect.
                g.InterpolationMode = InterpolationMode.NearestNeighbor;
                g.TranslateTransform(w / 2f, h / 2f);
                g.RotateTransform(a);
                g.TranslateTransform(-src.Width / 2f, -src.Height / 2f);
                g.DrawImage(src, 0, 0, src.Width, src.Height);
            }
            if (Math.Abs(a % 90) < 0.001f && Math.Abs(a % 180) > 0.001f)
            {
                int xr = image.XResolution; image.XResolution = image.YResolution; image.YResolution = xr;
            }
            image.Bitmap = dst;
            image.RaiseChanged();
        }
    }
}
