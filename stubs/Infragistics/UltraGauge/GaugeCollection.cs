// Stand-in for the Infragistics controls (Infragistics.UltraGauge.Resources): the gauges of an UltraGauge control.

namespace Infragistics.UltraGauge.Resources
{
    public class GaugeCollection : System.Collections.ObjectModel.Collection<Gauge>
    {
    }
}
