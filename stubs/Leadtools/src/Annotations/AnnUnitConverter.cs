// Stand-in for the Leadtools imaging toolkit: AnnUnitConverter.
namespace Leadtools.Annotations
{
    /// <summary>Converts lengths between units at a resolution (dots per inch).</summary>
    public class AnnUnitConverter
    {
        public AnnUnitConverter() : this(96, 96) { }
        public AnnUnitConverter(float dpiX, float dpiY) { DpiX = dpiX; DpiY = dpiY; }
        public float DpiX { get; set; }
        public float DpiY { get; set; }

        public float Convert(float value, AnnUnit from, AnnUnit to)
        {
            return value / PerInch(from) * PerInch(to);
        }

        private float PerInch(AnnUnit u)
        {
            switch (u)
            {
                case AnnUnit.Point: return 72f;
                case AnnUnit.Inch: return 1f;
                case AnnUnit.Millimeter: return 25.4f;
                default: return DpiY;
            }
        }
    }
}
