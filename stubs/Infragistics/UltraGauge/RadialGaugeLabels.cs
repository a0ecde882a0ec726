// Stand-in for the Infragistics controls (Infragistics.UltraGauge.Resources): the value labels of a scale (one each Frequency units).
using System.Drawing;

namespace Infragistics.UltraGauge.Resources
{
    public class RadialGaugeLabels : GaugeElement
    {
        public double Frequency { get; set; }
        public double Extent { get; set; }
        public Font Font { get; set; }
        public RadialLabelOrientation Orientation { get; set; }
        public double SpanMaximum { get; set; }
    }
}
