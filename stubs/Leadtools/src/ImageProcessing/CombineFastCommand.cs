// Stand-in for the Leadtools imaging toolkit: CombineFastCommand (copies the source onto the destination rectangle).
using System.Drawing;

namespace Leadtools.ImageProcessing
{
    public class CombineFastCommand
    {
        public RasterImage DestinationImage { get; set; }
        public Rectangle DestinationRectangle { get; set; }
        public Point SourcePoint { get; set; }
        public CombineFastCommandFlags Flags { get; set; }

        /// <summary>
        /// Flags is ignored in this stub, so the source always replaces the destination pixels,
        /// whereas the toolkit's flags can choose other ways to combine them.
        /// </summary>
        public void Run(RasterImage source)
        {
            Rectangle r = DestinationRectangle;
            using (Graphics g = Graphics.FromImage(DestinationImage.Bitmap))
            {
                g.SetClip(r);
                g.DrawImage(source.Bitmap, new Rectangle(r.X, r.Y, source.Width - SourcePoint.X, source.Height - SourcePoint.Y),
                    SourcePoint.X, SourcePoint.Y, source.Width - SourcePoint.X, source.Height - SourcePoint.Y, GraphicsUnit.Pixel);
            }
            DestinationImage.RaiseChanged();
        }
    }
}
