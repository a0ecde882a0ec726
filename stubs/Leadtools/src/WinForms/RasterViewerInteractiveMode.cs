// Stand-in for the Leadtools imaging toolkit: RasterViewerInteractiveMode.
namespace Leadtools.WinForms
{
    public enum RasterViewerInteractiveMode { None, MagnifyGlass, Pan, Scale, Region }
}
