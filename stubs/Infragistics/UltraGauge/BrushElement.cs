// Stand-in for the Infragistics controls (Infragistics.UltraGauge.Resources): a fill of a gauge part; Color gives the colour the stand-in paints with.
using System.Drawing;

namespace Infragistics.UltraGauge.Resources
{
    public class BrushElement
    {
        public Rectangle RelativeBounds { get; set; }
        public Measure RelativeBoundsMeasure { get; set; }
        /// <summary>The main colour of the fill.</summary>
        public virtual Color PaintColor { get { return Color.Gray; } }
    }
}
