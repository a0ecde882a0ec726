// Stand-in for the Leadtools imaging toolkit: RasterSupportType.
namespace Leadtools
{
    public enum RasterSupportType { Kernel, Document, Medical, Barcodes1D, Ocr, Pdf }
}
