// Stand-in for the Infragistics controls (Infragistics.Win.Printing): a page of a document was printed.
using System;

namespace Infragistics.Win.Printing
{
    public class PagePrintedEventArgs : EventArgs
    {
        public PagePrintedEventArgs(PrintDocumentInfo document) { Document = document; }

        public PrintDocumentInfo Document { get; private set; }
        /// <summary>Set by the handler: print no more pages.</summary>
        public bool Cancel { get; set; }
    }
}
