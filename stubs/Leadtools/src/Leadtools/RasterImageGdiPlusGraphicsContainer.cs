// Stand-in for the Leadtools imaging toolkit: RasterImageGdiPlusGraphicsContainer.
using System;
using System.Drawing;

namespace Leadtools
{
    /// <summary>A Graphics that draws on the current page of an image.</summary>
    public sealed class RasterImageGdiPlusGraphicsContainer : IDisposable
    {
        internal RasterImageGdiPlusGraphicsContainer(Graphics g) { Graphics = g; }
        public Graphics Graphics { get; private set; }
        public void Dispose() { Graphics.Dispose(); }
    }
}
