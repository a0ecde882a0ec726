// Stand-in for the Leadtools imaging toolkit: AnnFont.
using System.Drawing;

namespace Leadtools.Annotations
{
    public class AnnFont
    {
        public AnnFont(string name, AnnLength size, FontStyle style) : this(new FontFamily(name), size, style) { }
        public AnnFont(FontFamily family, AnnLength size, FontStyle style) { FontFamily = family; Size = size; Style = style; }
        public FontFamily FontFamily { get; set; }
        public AnnLength Size { get; set; }
        public FontStyle Style { get; set; }

        /// <summary>A System.Drawing.Font of this font's size in points.</summary>
        public object Create(Graphics g, AnnUnitConverter converter)
        {
            return new Font(FontFamily, (converter ?? new AnnUnitConverter()).Convert(Size.Value, Size.Unit, AnnUnit.Point), Style, GraphicsUnit.Point);
        }

        /// <summary>The font sized in pixels of the converter's resolution, for drawing in logical (pixel) coordinates.</summary>
        internal Font CreatePixelFont(AnnUnitConverter converter)
        {
            return new Font(FontFamily, System.Math.Max(1f, (converter ?? new AnnUnitConverter()).Convert(Size.Value, Size.Unit, AnnUnit.Pixel)), Style, GraphicsUnit.Pixel);
        }
    }
}
