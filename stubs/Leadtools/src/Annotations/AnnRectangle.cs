// Stand-in for the Leadtools imaging toolkit: AnnRectangle.
using System.Drawing;

namespace Leadtools.Annotations
{
    public class AnnRectangle
    {
        public AnnRectangle(float x, float y, float width, float height, AnnUnit unit) { X = x; Y = y; Width = width; Height = height; Unit = unit; }
        public AnnRectangle(float x, float y, float width, float height) : this(x, y, width, height, AnnUnit.Pixel) { }
        public float X { get; set; }
        public float Y { get; set; }
        public float Width { get; set; }
        public float Height { get; set; }
        public AnnUnit Unit { get; set; }

        public AnnRectangle ConvertTo(AnnUnitConverter converter, AnnUnit unit)
        {
            AnnUnitConverter c = converter ?? new AnnUnitConverter();
            return new AnnRectangle(c.Convert(X, Unit, unit), c.Convert(Y, Unit, unit), c.Convert(Width, Unit, unit), c.Convert(Height, Unit, unit), unit);
        }

        public RectangleF ToRectangleF() { return new RectangleF(X, Y, Width, Height); }
    }
}
