/*
 * Builds every icon and the default stamp image by drawing them at run time. Each property call
 * draws afresh, so callers get a new object on every access. Make draws a 32x32 picture and then
 * writes it by hand in the ICO file layout into a MemoryStream, which the Icon constructor reads.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;

namespace PELMEDEX.ThinFax.Resources
{
	/// <summary>
	/// Icons and images of the fax programs: plain placeholders, each marked with its short name.
	/// </summary>
	public static class Misc
	{
		public static Icon MainAppIcon { get { return Make("Fx", Color.SteelBlue); } }
		public static Icon FaxStatusIcon { get { return Make("Fx", Color.SeaGreen); } }
		public static Icon MDIChildIcon { get { return Make("Pg", Color.SteelBlue); } }
		/// <summary>
		/// Color.Transparent has alpha 0 and the text is null, so Make draws nothing and the icon
		/// stays fully transparent.
		/// </summary>
		public static Icon BlankIcon { get { return Make(null, Color.Transparent); } }
		public static Icon NewFileIcon { get { return Make("N", Color.White); } }
		public static Icon OpenFileIcon { get { return Make("O", Color.Khaki); } }
		public static Icon SaveFileIcon { get { return Make("S", Color.LightBlue); } }
		public static Icon FaxIcon { get { return Make("Fx", Color.LightGreen); } }
		public static Icon PrinterIcon { get { return Make("P", Color.LightGray); } }
		public static Icon ZoomInIcon { get { return Make("+", Color.White); } }
		public static Icon ZoomOutIcon { get { return Make("-", Color.White); } }
		public static Icon RotateLeftIcon { get { return Make("<", Color.White); } }
		public static Icon RotateRightIcon { get { return Make(">", Color.White); } }
		public static Icon InvertIcon { get { return Make("I", Color.Black); } }
		public static Icon PointerIcon { get { return Make("^", Color.White); } }
		public static Icon RectangleIcon { get { return Make("[]", Color.White); } }
		public static Icon LineIcon { get { return Make("/", Color.White); } }
		public static Icon FreehandIcon { get { return Make("~", Color.White); } }
		public static Icon TextIcon { get { return Make("T", Color.White); } }
		public static Icon StampIcon { get { return Make("St", Color.MistyRose); } }
		public static Icon DatestampIcon { get { return Make("D", Color.White); } }

		/// <summary>The default stamp picture: a red-framed "APPROVED" stamp.</summary>
		public static Image AnnotationStampDefault
		{
			get
			{
				// A 200x60 picture; the 4-pixel frame is drawn at 2,2 so that it sits inside the
				// edges.
				Bitmap b = new Bitmap(200, 60);
				using (Graphics g = Graphics.FromImage(b))
				using (Pen p = new Pen(Color.Red, 4))
				using (Font f = new Font(FontFamily.GenericSansSerif, 20, FontStyle.Bold))
				{
					g.Clear(Color.White);
					g.DrawRectangle(p, 2, 2, 195, 55);
					g.DrawString("APPROVED", f, Brushes.Red, 18, 14);
				}
				return b;
			}
		}

		/// <summary>A 32x32 icon (32-bit BMP entry) with a background and up to two letters.</summary>
		private static Icon Make(string text, Color back)
		{
			using (Bitmap b = new Bitmap(32, 32))
			{
				using (Graphics g = Graphics.FromImage(b))
				{
					g.Clear(Color.Transparent);
					// A background with alpha 0 skips the filled square, leaving only the letters.
					if (back.A != 0)
					{
						g.SmoothingMode = SmoothingMode.AntiAlias;
						using (SolidBrush br = new SolidBrush(back)) g.FillRectangle(br, 2, 2, 28, 28);
						g.DrawRectangle(Pens.DimGray, 2, 2, 27, 27);
					}
					if (text != null)
						using (Font f = new Font(FontFamily.GenericSansSerif, text.Length > 1 ? 11 : 16, FontStyle.Bold, GraphicsUnit.Pixel))
						using (StringFormat sf = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
							g.DrawString(text, f, back.GetBrightness() < 0.4f ? Brushes.White : Brushes.Black, new RectangleF(0, 0, 32, 32), sf);
				}
				MemoryStream ms = new MemoryStream();
				BinaryWriter w = new BinaryWriter(ms);
				// ICO header: reserved 0, type 1 for icon, and one image.
				w.Write((short)0); w.Write((short)1); w.Write((short)1);
				// Directory entry: 32x32, no palette, one plane, 32 bits per pixel.
				w.Write((byte)32); w.Write((byte)32); w.Write((byte)0); w.Write((byte)0); w.Write((short)1); w.Write((short)32);
				// The image takes 40 + 4096 + 128 = 4264 bytes and starts at offset 22, just after
				// the 6-byte header and the 16-byte entry.
				w.Write(40 + 32 * 32 * 4 + 32 * 4); w.Write(22);
				// BITMAPINFOHEADER. The height is 64 because an icon bitmap counts the colour rows
				// and the mask rows together; the data is uncompressed, with 4224 bytes of pixels
				// and mask.
				w.Write(40); w.Write(32); w.Write(64); w.Write((short)1); w.Write((short)32); w.Write(0); w.Write(32 * 32 * 4 + 32 * 4); w.Write(0); w.Write(0); w.Write(0); w.Write(0);
				// DIB rows run bottom to top. Each ARGB int is written little-endian, which gives
				// the blue, green, red, alpha byte order the format uses.
				for (int y = 31; y >= 0; y--)
					for (int x = 0; x < 32; x++) w.Write(b.GetPixel(x, y).ToArgb());
				// An all-zero AND mask of 32 rows of 4 bytes; transparency comes from the alpha
				// channel instead.
				w.Write(new byte[32 * 4]);
				// Rewinds the stream so the Icon reads from the start.
				ms.Position = 0;
				return new Icon(ms);
			}
		}
	}
}
