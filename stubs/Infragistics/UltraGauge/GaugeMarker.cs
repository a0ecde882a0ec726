// Stand-in for the Infragistics controls (Infragistics.UltraGauge.Resources): a marker at a value of a scale.
using System.Drawing;

namespace Infragistics.UltraGauge.Resources
{
    public class GaugeMarker : GaugeElement
    {
        public object Value { get; set; }
    }
}
