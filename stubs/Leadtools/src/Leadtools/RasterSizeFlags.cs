// Stand-in for the Leadtools imaging toolkit: RasterSizeFlags.
namespace Leadtools
{
    [System.Flags] public enum RasterSizeFlags { None = 0, FavorBlack = 1, Bicubic = 2, Resample = 4 }
}
