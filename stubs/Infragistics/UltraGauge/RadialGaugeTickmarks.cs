// Stand-in for the Infragistics controls (Infragistics.UltraGauge.Resources): the tick marks of a scale (one each Frequency units).
using System.Drawing;

namespace Infragistics.UltraGauge.Resources
{
    public class RadialGaugeTickmarks : GaugeElement
    {
        public double Frequency { get; set; }
        public double StartExtent { get; set; }
        public double EndExtent { get; set; }
        public double StartWidth { get; set; }
        public double EndWidth { get; set; }
    }
}
