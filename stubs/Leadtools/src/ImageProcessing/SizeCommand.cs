// Stand-in for the Leadtools imaging toolkit: SizeCommand.
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace Leadtools.ImageProcessing
{
    public class SizeCommand
    {
        public SizeCommand(int width, int height, RasterSizeFlags flags) { Width = width; Height = height; Flags = flags; }
        public int Width { get; set; }
        public int Height { get; set; }
        public RasterSizeFlags Flags { get; set; }

        public void Run(RasterImage image)
        {
            Bitmap src = image.Bitmap, dst = new Bitmap(Width, Height, PixelFormat.Format32bppArgb);
            dst.SetResolution(src.HorizontalResolution, src.VerticalResolution);
            using (Graphics g = Graphics.FromImage(dst))
            {
                // Only Bicubic smooths in this stub; the toolkit's Resample flag falls back to
                // nearest neighbour here.
                g.InterpolationMode = (Flags & RasterSizeFlags.Bicubic) != 0 ? InterpolationMode.HighQualityBicubic : InterpolationMode.NearestNeighbor;
                g.DrawImage(src, 0, 0, Width, Height);
            }
            image.Bitmap = dst;
            image.RaiseChanged();
        }
    }
}
