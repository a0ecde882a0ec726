// Stand-in for the Infragistics controls (Infragistics.Win.Printing): when the thumbnail view box of a print preview shows.

namespace Infragistics.Win.Printing
{
    public enum ViewBoxDisplayStyle { Default, AlwaysEnabled, Never }
}
