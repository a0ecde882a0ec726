// Stand-in for the Leadtools imaging toolkit: RasterViewPerspective.
namespace Leadtools
{
    public enum RasterViewPerspective { TopLeft, BottomLeft }
}
