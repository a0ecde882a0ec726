// Stand-in for the Leadtools imaging toolkit: FillCommand.
using System.Drawing;

namespace Leadtools.ImageProcessing
{
    public class FillCommand
    {
        public RasterColor Color { get; set; }

        public void Run(RasterImage image)
        {
            using (Graphics g = Graphics.FromImage(image.Bitmap)) g.Clear(Color.ToGdiPlusColor());
            image.RaiseChanged();
        }
    }
}
