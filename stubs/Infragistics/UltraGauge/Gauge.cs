// Stand-in for the Infragistics controls (Infragistics.UltraGauge.Resources): a gauge of an UltraGauge control.
using System.Drawing;

namespace Infragistics.UltraGauge.Resources
{
    public class Gauge
    {
    }
}
