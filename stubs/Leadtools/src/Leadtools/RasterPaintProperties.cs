// Stand-in for the Leadtools imaging toolkit: RasterPaintProperties.
namespace Leadtools
{
    /// <summary>How an image is painted: display mode and raster operation (SourceCopy or NotSourceCopy, which inverts).</summary>
    public struct RasterPaintProperties
    {
        public const int SourceCopy = 0x00CC0020;
        public const int NotSourceCopy = 0x00330008;
        public static RasterPaintProperties Default { get { return new RasterPaintProperties { RasterOperation = SourceCopy, PaintDisplayMode = RasterPaintDisplayModeFlags.None }; } }
        public bool UseDpi { get; set; }
        public RasterPaintDisplayModeFlags PaintDisplayMode { get; set; }
        public int RasterOperation { get; set; }
    }
}
