// Stand-in for the Infragistics controls (Infragistics.Win): how colours are rendered when printing.

namespace Infragistics.Win
{
    public enum ColorRenderMode { Normal, GrayScale, Monochrome }
}
