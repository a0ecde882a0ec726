// Stand-in for the Leadtools imaging toolkit: RasterByteOrder.
namespace Leadtools
{
    public enum RasterByteOrder { Rgb, Bgr, Gray }
}
