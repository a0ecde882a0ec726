// Stand-in for the Leadtools imaging toolkit: RasterMemoryFlags.
namespace Leadtools
{
    [System.Flags] public enum RasterMemoryFlags { None = 0, Conventional = 1 }
}
