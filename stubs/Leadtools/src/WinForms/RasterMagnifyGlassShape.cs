// Stand-in for the Leadtools imaging toolkit: RasterMagnifyGlassShape.
namespace Leadtools.WinForms
{
    public enum RasterMagnifyGlassShape { Rectangle, RoundRectangle, Ellipse }
}
