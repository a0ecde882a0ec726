// Stand-in for the Leadtools imaging toolkit: RasterImage, a multi-page image held as 32-bit System.Drawing bitmaps.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace Leadtools
{
    public class RasterImage : IRasterImage, IDisposable, ICloneable
    {
        private readonly List<Bitmap> m_Pages = new List<Bitmap>();
        private readonly Dictionary<IntPtr, Graphics> m_Dcs = new Dictionary<IntPtr, Graphics>();
        private int m_Page = 1, m_EventsDisabled;

        private RasterImage() { }

        /// <summary>An image of every frame of a System.Drawing image (each page of a TIFF).</summary>
        public RasterImage(Image image)
        {
            int frames = 1;
            try { frames = image.GetFrameCount(FrameDimension.Page); } catch (Exception) { }
            for (int i = 0; i < frames; i++)
            {
                if (frames > 1) image.SelectActiveFrame(FrameDimension.Page, i);
                m_Pages.Add(Copy(image));
            }
            if (frames > 1) image.SelectActiveFrame(FrameDimension.Page, 0);
            BitsPerPixel = Image.GetPixelFormatSize(image.PixelFormat);
            XResolution = Math.Max(1, (int)Math.Round(image.HorizontalResolution));
            YResolution = Math.Max(1, (int)Math.Round(image.VerticalResolution));
        }

        /// <summary>A new black page of the given size and depth.</summary>
        public RasterImage(RasterMemoryFlags flags, int width, int height, int bitsPerPixel, RasterByteOrder order,
            RasterViewPerspective perspective, RasterColor[] palette, byte[] userData)
        {
            // The page is always 32-bit ARGB whatever bitsPerPixel asks, and order, perspective,
            // palette and userData are ignored; the toolkit allocates the image at the requested
            // depth and layout, while this stub only records the number in BitsPerPixel.
            Bitmap b = new Bitmap(width, height, PixelFormat.Format32bppArgb);
            using (Graphics g = Graphics.FromImage(b)) g.Clear(Color.Black);
            m_Pages.Add(b);
            BitsPerPixel = bitsPerPixel;
            XResolution = YResolution = 96;
        }

        public event EventHandler<RasterImageChangedEventArgs> Changed;

        public int BitsPerPixel { get; internal set; }
        public int XResolution { get; set; }
        public int YResolution { get; set; }
        public int PageCount { get { return m_Pages.Count; } }
        public int Page
        {
            get { return m_Page; }
            set { if (value < 1 || value > m_Pages.Count) throw new RasterException("Invalid page number " + value + "."); m_Page = value; }
        }
        public int Width { get { return Bitmap.Width; } }
        public int Height { get { return Bitmap.Height; } }
        public int ImageWidth { get { return Width; } }
        public int ImageHeight { get { return Height; } }
        /// <summary>
        /// The value is fixed in this stub; the toolkit picks the GDI+ format nearest the image's
        /// own depth.
        /// </summary>
        public PixelFormat NearestGdiPlusPixelFormat { get { return PixelFormat.Format32bppArgb; } }

        /// <summary>The current page.</summary>
        internal Bitmap Bitmap
        {
            get { return m_Pages[m_Page - 1]; }
            set { Bitmap old = m_Pages[m_Page - 1]; m_Pages[m_Page - 1] = value; if (old != value) old.Dispose(); }
        }

        internal static Bitmap Copy(Image image)
        {
            Bitmap b = new Bitmap(image.Width, image.Height, PixelFormat.Format32bppArgb);
            // libgdiplus reports 0 dpi for a new bitmap (or a file without one) where GDI+ reports 96
            b.SetResolution(image.HorizontalResolution > 0 ? image.HorizontalResolution : 96, image.VerticalResolution > 0 ? image.VerticalResolution : 96);
            using (Graphics g = Graphics.FromImage(b)) g.DrawImage(image, 0, 0, image.Width, image.Height);
            return b;
        }

        public object Clone()
        {
            RasterImage c = new RasterImage { BitsPerPixel = BitsPerPixel, XResolution = XResolution, YResolution = YResolution, m_Page = m_Page };
            foreach (Bitmap b in m_Pages) c.m_Pages.Add(Copy(b));
            return c;
        }

        public Image ConvertToGdiPlusImage()
        {
            Bitmap b = Copy(Bitmap);
            b.SetResolution(XResolution, YResolution);
            return b;
        }

        /// <summary>
        /// Here the test always gives None and MakeGdiPlusCompatible does nothing, because every
        /// page is already 32-bit; the toolkit tests and converts the image's real depth and
        /// palette.
        /// </summary>
        public RasterGdiPlusIncompatibleReason TestGdiPlusCompatible(bool checkPalette) { return RasterGdiPlusIncompatibleReason.None; }
        public void MakeGdiPlusCompatible(PixelFormat format, bool useGdiPlusPalette) { }

        public RasterImageGdiPlusGraphicsContainer CreateGdiPlusGraphics()
        {
            Graphics g = Graphics.FromImage(Bitmap);
            g.PageUnit = GraphicsUnit.Pixel;
            return new RasterImageGdiPlusGraphicsContainer(g);
        }

        /// <summary>A device context that draws on the current page, until DeleteLeadDC.</summary>
        public IntPtr CreateLeadDC()
        {
            Graphics g = Graphics.FromImage(Bitmap);
            IntPtr hdc = g.GetHdc();
            m_Dcs[hdc] = g;
            return hdc;
        }

        public void DeleteLeadDC(IntPtr hdc)
        {
            Graphics g;
            if (!m_Dcs.TryGetValue(hdc, out g)) return;
            m_Dcs.Remove(hdc);
            g.ReleaseHdc(hdc);
            g.Dispose();
        }

        public void DisableEvents() { m_EventsDisabled++; }
        public void EnableEvents() { if (m_EventsDisabled > 0) m_EventsDisabled--; }

        public void OnChanged(RasterImageChangedEventArgs e)
        {
            if (m_EventsDisabled == 0 && Changed != null) Changed(this, e);
        }

        public IntPtr GetPaintPalette(Graphics g) { return IntPtr.Zero; }

        /// <summary>Paints the current page into dest, in device pixels as the toolkit paints through the device context
        /// (on a printer page too); NotSourceCopy inverts, ScaleToGray smooths when shrinking.</summary>
        public void Paint(Graphics g, Rectangle dest, RasterPaintProperties props)
        {
            InterpolationMode old = g.InterpolationMode;
            GraphicsUnit oldUnit = g.PageUnit;
            g.PageUnit = GraphicsUnit.Pixel;
            g.InterpolationMode = (props.PaintDisplayMode & RasterPaintDisplayModeFlags.ScaleToGray) != 0 ? InterpolationMode.HighQualityBicubic : InterpolationMode.NearestNeighbor;
            // The page is drawn with the plain (image, rectangle) call: Mono's PostScript printer surface misplaces
            // the source-rectangle overloads, so an inverted page is made first.
            Bitmap inverted = null;
            if (props.RasterOperation == RasterPaintProperties.NotSourceCopy)
            {
                inverted = new Bitmap(Width, Height);
                using (Graphics ig = Graphics.FromImage(inverted))
                using (ImageAttributes ia = new ImageAttributes())
                {
                    ia.SetColorMatrix(new ColorMatrix(new[] { new float[] { -1, 0, 0, 0, 0 }, new float[] { 0, -1, 0, 0, 0 }, new float[] { 0, 0, -1, 0, 0 }, new float[] { 0, 0, 0, 1, 0 }, new float[] { 1, 1, 1, 0, 1 } }));
                    ig.DrawImage(Bitmap, new Rectangle(0, 0, Width, Height), 0, 0, Width, Height, GraphicsUnit.Pixel, ia);
                }
            }
            g.DrawImage(inverted ?? Bitmap, dest);
            if (inverted != null) inverted.Dispose();
            g.InterpolationMode = old;
            g.PageUnit = oldUnit;
        }

        internal void RaiseChanged() { OnChanged(new RasterImageChangedEventArgs(RasterImageChangedFlags.Changed | RasterImageChangedFlags.Data)); }

        public void Dispose()
        {
            foreach (Bitmap b in m_Pages) b.Dispose();
            m_Pages.Clear();
        }
    }
}
