// Stand-in for the Leadtools imaging toolkit: RasterViewerCenterMode.
namespace Leadtools.WinForms
{
    public enum RasterViewerCenterMode { None, Horizontal, Vertical, Both }
}
