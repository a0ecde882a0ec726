// Stand-in for the Infragistics controls (Infragistics.UltraGauge.Resources): units of relative bounds and extents.
namespace Infragistics.UltraGauge.Resources
{
    public enum Measure { Pixels, Percent }
}
