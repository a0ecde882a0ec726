// Stand-in for the Leadtools imaging toolkit: RasterPaintDisplayModeFlags.
namespace Leadtools
{
    [System.Flags] public enum RasterPaintDisplayModeFlags { None = 0, FavorBlack = 1, ScaleToGray = 2, Bicubic = 4 }
}
