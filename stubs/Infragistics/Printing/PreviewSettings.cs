// Stand-in for the Infragistics controls (Infragistics.Win.Printing): settings of a print preview.

namespace Infragistics.Win.Printing
{
    public class PreviewSettings
    {
        public ZoomMode ZoomMode { get; set; }
    }
}
