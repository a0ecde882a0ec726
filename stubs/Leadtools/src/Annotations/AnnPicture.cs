// Stand-in for the Leadtools imaging toolkit: AnnPicture.
using System.Drawing;

namespace Leadtools.Annotations
{
    public class AnnPicture
    {
        public AnnPicture(Image image) { Image = image; }
        public Image Image { get; set; }
    }
}
