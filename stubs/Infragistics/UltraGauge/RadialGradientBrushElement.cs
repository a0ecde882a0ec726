// Stand-in for the Infragistics controls (Infragistics.UltraGauge.Resources): a gradient from a centre colour to a surrounding one.
using System.Drawing;

namespace Infragistics.UltraGauge.Resources
{
    public class RadialGradientBrushElement : BrushElement
    {
        public Color CenterColor { get; set; }
        public Color SurroundColor { get; set; }
        public PointF CenterPoint { get; set; }
        public PointF FocusScales { get; set; }
        public override Color PaintColor { get { return CenterColor; } }
    }
}
