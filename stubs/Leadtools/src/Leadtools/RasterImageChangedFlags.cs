// Stand-in for the Leadtools imaging toolkit: RasterImageChangedFlags.
namespace Leadtools
{
    [System.Flags] public enum RasterImageChangedFlags { None = 0, Changed = 1, Data = 2, Size = 4, AnnotationRender = 8 }
}
