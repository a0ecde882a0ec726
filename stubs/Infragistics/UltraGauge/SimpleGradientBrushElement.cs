// Stand-in for the Infragistics controls (Infragistics.UltraGauge.Resources): a two-colour gradient.
using System.Drawing;

namespace Infragistics.UltraGauge.Resources
{
    public class SimpleGradientBrushElement : BrushElement
    {
        public Color StartColor { get; set; }
        public Color EndColor { get; set; }
        public Gradient GradientStyle { get; set; }
        public override Color PaintColor { get { return StartColor; } }
    }
}
