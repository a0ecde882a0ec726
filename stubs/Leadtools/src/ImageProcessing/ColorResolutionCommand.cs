// Stand-in for the Leadtools imaging toolkit: ColorResolutionCommand (to the palette's colours, with Stucki error diffusion).
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace Leadtools.ImageProcessing
{
    public class ColorResolutionCommand
    {
        public ColorResolutionCommand(ColorResolutionCommandMode mode, int bitsPerPixel, RasterByteOrder order, RasterDitheringMethod dithering,
            ColorResolutionCommandPaletteFlags paletteFlags, RasterColor[] palette)
        {
            // The mode, order and paletteFlags arguments are dropped in this stub, unlike the
            // toolkit, where paletteFlags choose which palette is used, such as a fixed or an
            // optimized one.
            BitsPerPixel = bitsPerPixel; Dithering = dithering; Palette = palette;
        }
        public int BitsPerPixel { get; set; }
        public RasterDitheringMethod Dithering { get; set; }
        public RasterColor[] Palette { get; set; }

        /// <summary>Maps the grey level of each pixel to the nearest palette colour (black and white for 1 bit).</summary>
        public void Run(RasterImage image)
        {
            Bitmap b = image.Bitmap;
            int w = b.Width, h = b.Height;
            BitmapData d = b.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);
            int[] px = new int[w * h];
            for (int y = 0; y < h; y++) Marshal.Copy(d.Scan0 + y * d.Stride, px, y * w, w);
            float[] lum = new float[w * h];
            for (int i = 0; i < px.Length; i++) { Color c = Color.FromArgb(px[i]); lum[i] = c.A < 128 ? 255 : (c.R * 299 + c.G * 587 + c.B * 114) / 1000f; }
            int[,] k = { { 0, 0, 0, 8, 4 }, { 2, 4, 8, 4, 2 }, { 1, 2, 4, 2, 1 } };
            for (int y = 0; y < h; y++)
                for (int x = 0; x < w; x++)
                {
                    int i = y * w + x;
                    RasterColor best = Nearest(lum[i]);
                    float err = lum[i] - (best.R * 299 + best.G * 587 + best.B * 114) / 1000f;
                    px[i] = Color.FromArgb(best.R, best.G, best.B).ToArgb();
                    // Every dithering method other than None gives the same Stucki diffusion in
                    // this stub, whereas the toolkit runs the algorithm that each method names.
                    if (Dithering == RasterDitheringMethod.None) continue;
                    for (int dy = 0; dy < 3; dy++)
                        for (int dx = -2; dx <= 2; dx++)
                            if (k[dy, dx + 2] != 0 && x + dx >= 0 && x + dx < w && y + dy < h) lum[i + dy * w + dx] += err * k[dy, dx + 2] / 42f;
                }
            for (int y = 0; y < h; y++) Marshal.Copy(px, y * w, d.Scan0 + y * d.Stride, w);
            b.UnlockBits(d);
            image.BitsPerPixel = BitsPerPixel;
            image.RaiseChanged();
        }

        private RasterColor Nearest(float lum)
        {
            RasterColor[] pal = Palette ?? new[] { new RasterColor(0, 0, 0), new RasterColor(255, 255, 255) };
            RasterColor best = pal[0];
            foreach (RasterColor c in pal)
                if (Math.Abs((c.R * 299 + c.G * 587 + c.B * 114) / 1000f - lum) < Math.Abs((best.R * 299 + best.G * 587 + best.B * 114) / 1000f - lum)) best = c;
            return best;
        }
    }
}
