// Stand-in for the Infragistics controls (Infragistics.UltraGauge.Resources): a colour at a position (0 to 1) of a multi-stop gradient.
using System.Drawing;

namespace Infragistics.UltraGauge.Resources
{
    public class ColorStop
    {
        public Color Color { get; set; }
        public float Stop { get; set; }
    }
}
