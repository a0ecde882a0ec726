// Stand-in for the Infragistics controls (Infragistics.UltraGauge.Resources): direction of a simple gradient.
namespace Infragistics.UltraGauge.Resources
{
    public enum Gradient { Horizontal, Vertical, ForwardDiagonal, BackwardDiagonal }
}
