// Stand-in for the vendor client SDK (PELMEDEX.IceLib): TiffWriter (helper of FaxFile; the Leadtools stand-in compiles it too, for RasterCodecs).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;

namespace PELMEDEX.IceLib.UnifiedMessaging
{
    /// <summary>
    /// Writes black-and-white multi-page TIFF files (PackBits, BlackIsZero; a pixel darker than middle grey is black,
    /// or white when inverted) from 32-bit pages; System.Drawing's TIFF encoder writes no multi-page files under Mono.
    /// </summary>
    internal static class TiffWriter
    {
        public static void Write(string fileName, IList<Bitmap> pages, IList<bool> invert)
        {
            using (BinaryWriter w = new BinaryWriter(File.Create(fileName)))
            {
                w.Write((byte)'I'); w.Write((byte)'I'); w.Write((short)42);
                long nextPointer = w.BaseStream.Position; w.Write(0);
                for (int p = 0; p < pages.Count; p++)
                {
                    Bitmap b = pages[p];
                    long data = w.BaseStream.Position;
                    w.Write(PackBits(b, invert != null && invert[p]));
                    int count = (int)(w.BaseStream.Position - data);
                    if ((w.BaseStream.Position & 1) != 0) w.Write((byte)0);
                    long res = w.BaseStream.Position;
                    w.Write((int)Math.Round(b.HorizontalResolution)); w.Write(1); w.Write((int)Math.Round(b.VerticalResolution)); w.Write(1);
                    long ifd = w.BaseStream.Position;
                    w.BaseStream.Position = nextPointer; w.Write((int)ifd); w.BaseStream.Position = ifd;
                    int[,] e = { { 256, 4, b.Width }, { 257, 4, b.Height }, { 258, 3, 1 }, { 259, 3, 32773 }, { 262, 3, 1 }, { 273, 4, (int)data }, { 277, 3, 1 },
                        { 278, 4, b.Height }, { 279, 4, count }, { 282, 5, (int)res }, { 283, 5, (int)res + 8 }, { 296, 3, 2 }, { 297, 3, p | (pages.Count << 16) } };
                    w.Write((short)e.GetLength(0));
                    for (int i = 0; i < e.GetLength(0); i++)
                    {
                        w.Write((short)e[i, 0]); w.Write((short)e[i, 1]); w.Write(e[i, 0] == 297 ? 2 : 1);
                        if (e[i, 1] == 3 && e[i, 0] != 297) { w.Write((short)e[i, 2]); w.Write((short)0); } else w.Write(e[i, 2]);
                    }
                    nextPointer = w.BaseStream.Position; w.Write(0);
                }
            }
        }

        private static byte[] PackBits(Bitmap src, bool invert)
        {
            int stride = (src.Width + 7) / 8;
            MemoryStream o = new MemoryStream();
            BitmapData d = src.LockBits(new Rectangle(0, 0, src.Width, src.Height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            int[] px = new int[src.Width];
            byte[] row = new byte[stride];
            for (int y = 0; y < src.Height; y++)
            {
                Marshal.Copy(d.Scan0 + y * d.Stride, px, 0, src.Width);
                Array.Clear(row, 0, stride);
                for (int x = 0; x < src.Width; x++)
                {
                    Color c = Color.FromArgb(px[x]);
                    if ((c.A < 128 || c.R * 299 + c.G * 587 + c.B * 114 >= 128000) != invert) row[x >> 3] |= (byte)(0x80 >> (x & 7));
                }
                for (int i = 0; i < stride;)
                {
                    int run = 1;
                    while (i + run < stride && run < 128 && row[i + run] == row[i]) run++;
                    if (run > 1) { o.WriteByte((byte)(257 - run)); o.WriteByte(row[i]); i += run; continue; }
                    int lit = 1;
                    while (i + lit < stride && lit < 128 && (i + lit + 1 >= stride || row[i + lit] != row[i + lit + 1])) lit++;
                    o.WriteByte((byte)(lit - 1)); o.Write(row, i, lit); i += lit;
                }
            }
            src.UnlockBits(d);
            return o.ToArray();
        }
    }
}
