// Stand-in for the Leadtools imaging toolkit: AnnSolidBrush.
using System.Drawing;

namespace Leadtools.Annotations
{
    public class AnnSolidBrush : AnnBrush
    {
        public AnnSolidBrush(Color color) { Color = color; }
        public Color Color { get; set; }
        internal override Brush Create() { return new SolidBrush(Color); }
    }
}
