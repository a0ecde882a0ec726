// Stand-in for the Leadtools imaging toolkit: RasterMagnifyGlass.
using System.Drawing;
using System.Windows.Forms;

namespace Leadtools.WinForms
{
    /// <summary>Settings of the viewer's magnifying glass (shown in the MagnifyGlass interactive mode).</summary>
    public class RasterMagnifyGlass
    {
        public Border3DStyle Border3DStyle { get; set; }
        public Color BorderColor { get; set; }
        public int BorderWidth { get; set; }
        public RasterMagnifyGlassCrosshair Crosshair { get; set; }
        public Color CrosshairColor { get; set; }
        public int CrosshairWidth { get; set; }
        public Size RoundRectangleEllipseSize { get; set; }
        public float ScaleFactor { get; set; }
        public RasterMagnifyGlassShape Shape { get; set; }
        public Size Size { get; set; }
    }
}
