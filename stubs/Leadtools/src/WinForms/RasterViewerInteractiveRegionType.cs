// Stand-in for the Leadtools imaging toolkit: RasterViewerInteractiveRegionType.
namespace Leadtools.WinForms
{
    public enum RasterViewerInteractiveRegionType { Rectangle, Ellipse }
}
