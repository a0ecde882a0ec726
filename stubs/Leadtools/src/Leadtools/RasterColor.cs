// Stand-in for the Leadtools imaging toolkit: RasterColor.
using System.Drawing;

namespace Leadtools
{
    public struct RasterColor
    {
        public RasterColor(int r, int g, int b) : this() { R = (byte)r; G = (byte)g; B = (byte)b; }
        public byte R { get; set; }
        public byte G { get; set; }
        public byte B { get; set; }
        public static RasterColor FromGdiPlusColor(Color c) { return new RasterColor(c.R, c.G, c.B); }
        public Color ToGdiPlusColor() { return Color.FromArgb(R, G, B); }
    }
}
