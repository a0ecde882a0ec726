// Stand-in for the Infragistics controls (Infragistics.Win.Printing): how a print preview fits its pages.

namespace Infragistics.Win.Printing
{
    public enum ZoomMode { Standard, WholePage, PageWidth, MarginsWidth }
}
