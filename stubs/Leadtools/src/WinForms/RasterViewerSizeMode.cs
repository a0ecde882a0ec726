// Stand-in for the Leadtools imaging toolkit: RasterViewerSizeMode.
namespace Leadtools.WinForms
{
    public enum RasterViewerSizeMode { Normal, Fit, FitAlways, FitWidth, Stretch }
}
