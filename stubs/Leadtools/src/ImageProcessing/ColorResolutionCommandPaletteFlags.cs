// Stand-in for the Leadtools imaging toolkit: ColorResolutionCommandPaletteFlags.
namespace Leadtools.ImageProcessing
{
    [System.Flags] public enum ColorResolutionCommandPaletteFlags { None = 0, Fixed = 1, Optimized = 2 }
}
