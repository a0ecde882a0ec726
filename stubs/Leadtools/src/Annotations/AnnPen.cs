// Stand-in for the Leadtools imaging toolkit: AnnPen.
using System.Drawing;

namespace Leadtools.Annotations
{
    public class AnnPen
    {
        public AnnPen(Color color, AnnLength width) { Color = color; Width = width; }
        public Color Color { get; set; }
        public AnnLength Width { get; set; }

        internal Pen Create(AnnUnitConverter c) { return new Pen(Color, System.Math.Max(1f, (c ?? new AnnUnitConverter()).Convert(Width.Value, Width.Unit, AnnUnit.Pixel))); }
    }
}
