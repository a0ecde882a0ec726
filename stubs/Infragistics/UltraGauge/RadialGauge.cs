// Stand-in for the Infragistics controls (Infragistics.UltraGauge.Resources): a round gauge: a dial, scales, and a layer over the dial.
using System.Drawing;

namespace Infragistics.UltraGauge.Resources
{
    public class RadialGauge : Gauge
    {
        public RadialGaugeDial Dial { get; } = new RadialGaugeDial();
        public GaugeElement OverDial { get; } = new GaugeElement();
        public System.Collections.Generic.List<RadialGaugeScale> Scales { get; } = new System.Collections.Generic.List<RadialGaugeScale>();
    }
}
