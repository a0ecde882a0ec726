// Stand-in for the Leadtools imaging toolkit: RasterCodecs, loading and saving images through System.Drawing's codecs.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using PELMEDEX.IceLib.UnifiedMessaging;

namespace Leadtools.Codecs
{
    public class RasterCodecs
    {
        /// <summary>Loads every page of a bmp, jpg, gif, png or (multi-page) tif file.</summary>
        public RasterImage Load(string fileName)
        {
            try
            {
                using (FileStream fs = File.OpenRead(fileName))
                using (Image img = Image.FromStream(fs))
                    return new RasterImage(img);
            }
            catch (Exception e)
            {
                throw new RasterException("Invalid file format: " + fileName, e);
            }
        }

        /// <summary>Saves all pages (TIFF) or the current page at the given depth; 1 bit per pixel is thresholded black and white (TIFF through TiffWriter).</summary>
        public void Save(RasterImage image, string fileName, RasterImageFormat format, int bitsPerPixel)
        {
            string mime; EncoderValue? compression = null;
            switch (format)
            {
                case RasterImageFormat.Bmp: mime = "image/bmp"; break;
                case RasterImageFormat.Jpeg: mime = "image/jpeg"; break;
                case RasterImageFormat.Gif: mime = "image/gif"; break;
                case RasterImageFormat.Png: mime = "image/png"; break;
                case RasterImageFormat.Tif: mime = "image/tiff"; compression = EncoderValue.CompressionLZW; break;
                case RasterImageFormat.CcittGroup31Dim:
                case RasterImageFormat.CcittGroup32Dim: mime = "image/tiff"; compression = EncoderValue.CompressionCCITT3; break;
                case RasterImageFormat.CcittGroup4: mime = "image/tiff"; compression = EncoderValue.CompressionCCITT4; break;
                default: throw new RasterException("Invalid file format: " + format);
            }
            if (mime == "image/tiff" && bitsPerPixel == 1)
            {
                List<Bitmap> all = new List<Bitmap>();
                int cur = image.Page;
                try
                {
                    for (int p = 1; p <= image.PageCount; p++) { image.Page = p; all.Add((Bitmap)image.ConvertToGdiPlusImage()); }
                    TiffWriter.Write(fileName, all, null);
                }
                catch (Exception e) { throw new RasterException("Could not save " + fileName + ": " + e.Message, e); }
                finally { image.Page = cur; foreach (Bitmap b in all) b.Dispose(); }
                return;
            }
            ImageCodecInfo codec = ImageCodecInfo.GetImageEncoders().First(c => c.MimeType == mime);
            List<Bitmap> pages = new List<Bitmap>();
            int current = image.Page;
            try
            {
                for (int p = 1; p <= image.PageCount; p++)
                {
                    if (mime != "image/tiff" && p != current) continue;
                    image.Page = p;
                    Bitmap b = (Bitmap)image.ConvertToGdiPlusImage();
                    // Any bitsPerPixel other than 1 still saves the page's 32-bit pixels, unlike
                    // the toolkit, which writes the file at the requested depth.
                    pages.Add(bitsPerPixel == 1 ? ToBlackWhite(b) : b);
                }
                using (EncoderParameters ep = new EncoderParameters(compression.HasValue ? 2 : 1))
                {
                    ep.Param[0] = new EncoderParameter(Encoder.SaveFlag, (long)(pages.Count > 1 ? EncoderValue.MultiFrame : EncoderValue.LastFrame));
                    if (compression.HasValue) ep.Param[1] = new EncoderParameter(Encoder.Compression, (long)(bitsPerPixel == 1 ? compression.Value : EncoderValue.CompressionLZW));
                    if (mime == "image/jpeg") ep.Param[0] = new EncoderParameter(Encoder.Quality, 90L);
                    pages[0].Save(fileName, codec, ep);
                    if (pages.Count > 1)
                    {
                        ep.Param[0] = new EncoderParameter(Encoder.SaveFlag, (long)EncoderValue.FrameDimensionPage);
                        for (int i = 1; i < pages.Count; i++) pages[0].SaveAdd(pages[i], ep);
                        ep.Param[0] = new EncoderParameter(Encoder.SaveFlag, (long)EncoderValue.Flush);
                        pages[0].SaveAdd(ep);
                    }
                }
            }
            catch (Exception e) when (!(e is RasterException))
            {
                throw new RasterException("Could not save " + fileName + ": " + e.Message, e);
            }
            finally
            {
                image.Page = current;
                foreach (Bitmap b in pages) b.Dispose();
            }
        }

        /// <summary>A 1-bit copy: pixels darker than middle grey become black.</summary>
        internal static Bitmap ToBlackWhite(Bitmap src)
        {
            Bitmap dst = new Bitmap(src.Width, src.Height, PixelFormat.Format1bppIndexed);
            dst.SetResolution(src.HorizontalResolution, src.VerticalResolution);
            BitmapData sd = src.LockBits(new Rectangle(0, 0, src.Width, src.Height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            BitmapData dd = dst.LockBits(new Rectangle(0, 0, src.Width, src.Height), ImageLockMode.WriteOnly, PixelFormat.Format1bppIndexed);
            int[] row = new int[src.Width];
            byte[] bits = new byte[dd.Stride];
            for (int y = 0; y < src.Height; y++)
            {
                System.Runtime.InteropServices.Marshal.Copy(sd.Scan0 + y * sd.Stride, row, 0, src.Width);
                Array.Clear(bits, 0, bits.Length);
                for (int x = 0; x < src.Width; x++)
                {
                    Color c = Color.FromArgb(row[x]);
                    if (c.A < 128 || c.R * 299 + c.G * 587 + c.B * 114 >= 128000) bits[x >> 3] |= (byte)(0x80 >> (x & 7));
                }
                System.Runtime.InteropServices.Marshal.Copy(bits, 0, dd.Scan0 + y * dd.Stride, bits.Length);
            }
            src.UnlockBits(sd);
            dst.UnlockBits(dd);
            src.Dispose();
            return dst;
        }
    }
}
