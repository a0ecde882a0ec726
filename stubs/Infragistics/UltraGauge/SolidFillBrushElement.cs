// Stand-in for the Infragistics controls (Infragistics.UltraGauge.Resources): a solid fill.
using System.Drawing;

namespace Infragistics.UltraGauge.Resources
{
    public class SolidFillBrushElement : BrushElement
    {
        public Color Color { get; set; }
        public override Color PaintColor { get { return Color; } }
    }
}
