// Stand-in for the Leadtools imaging toolkit: RasterImageFormat.
namespace Leadtools
{
    public enum RasterImageFormat { Unknown, Bmp, Jpeg, Gif, Png, Tif, CcittGroup31Dim, CcittGroup32Dim, CcittGroup4 }
}
