// Stand-in for the Leadtools imaging toolkit: RasterGdiPlusIncompatibleReason.
namespace Leadtools
{
    public enum RasterGdiPlusIncompatibleReason { None, BitsPerPixel, ViewPerspective }
}
