// Stand-in for the Infragistics controls (Infragistics.UltraGauge.Resources): the hub of a needle.
using System.Drawing;

namespace Infragistics.UltraGauge.Resources
{
    public class RadialGaugeNeedleAnchor : GaugeElement
    {
        public double Radius { get; set; }
        public Measure RadiusMeasure { get; set; }
    }
}
