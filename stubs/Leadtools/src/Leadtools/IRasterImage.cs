// Stand-in for the Leadtools imaging toolkit: IRasterImage.
using System.Drawing;
using System.Drawing.Imaging;

namespace Leadtools
{
    public interface IRasterImage
    {
        int PageCount { get; }
        int Page { get; set; }
        PixelFormat NearestGdiPlusPixelFormat { get; }
        RasterGdiPlusIncompatibleReason TestGdiPlusCompatible(bool checkPalette);
        void MakeGdiPlusCompatible(PixelFormat format, bool useGdiPlusPalette);
        Image ConvertToGdiPlusImage();
    }
}
