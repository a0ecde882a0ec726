// Stand-in for the Infragistics controls (Infragistics.Win.Printing): handler of PagePrinted.

namespace Infragistics.Win.Printing
{
    public delegate void PagePrintedEventHandler(object sender, PagePrintedEventArgs e);
}
