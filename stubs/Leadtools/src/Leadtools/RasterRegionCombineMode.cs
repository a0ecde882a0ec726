// Stand-in for the Leadtools imaging toolkit: RasterRegionCombineMode.
namespace Leadtools
{
    public enum RasterRegionCombineMode { Set, And, Or, Xor }
}
