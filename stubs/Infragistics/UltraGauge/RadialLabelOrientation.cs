// Stand-in for the Infragistics controls (Infragistics.UltraGauge.Resources): how the labels of a radial scale are turned.
namespace Infragistics.UltraGauge.Resources
{
    public enum RadialLabelOrientation { Horizontal, Radial, Tangential }
}
