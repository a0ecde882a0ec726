// Stand-in for the Infragistics controls (Infragistics.UltraGauge.Resources): the face of a radial gauge.
using System.Drawing;

namespace Infragistics.UltraGauge.Resources
{
    public class RadialGaugeDial : GaugeElement
    {
        public double CornerExtent { get; set; }
        public double Expansion { get; set; }
        public double InnerExtent { get; set; }
        public double StartAngle { get; set; }
    }
}
