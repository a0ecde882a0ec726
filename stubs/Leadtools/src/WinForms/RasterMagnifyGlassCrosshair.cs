// Stand-in for the Leadtools imaging toolkit: RasterMagnifyGlassCrosshair.
namespace Leadtools.WinForms
{
    public enum RasterMagnifyGlassCrosshair { None, Fine, InvertPen }
}
