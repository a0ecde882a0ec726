// Stand-in for the Infragistics controls (Infragistics.UltraGauge.Resources): the stops of a multi-stop gradient.

namespace Infragistics.UltraGauge.Resources
{
    public class ColorStopCollection : System.Collections.ObjectModel.Collection<ColorStop>
    {
    }
}
