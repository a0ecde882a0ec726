// Stand-in for the Infragistics controls (Infragistics.Win.Printing): where a printing document is (the page it printed last, from 1).

namespace Infragistics.Win.Printing
{
    public class PrintDocumentInfo
    {
        public int PageNumber { get; set; }
    }
}
