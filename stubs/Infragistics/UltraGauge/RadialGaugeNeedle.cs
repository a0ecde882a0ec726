// Stand-in for the Infragistics controls (Infragistics.UltraGauge.Resources): a needle pointing at Value on its scale.
using System.Drawing;

namespace Infragistics.UltraGauge.Resources
{
    public class RadialGaugeNeedle : GaugeMarker
    {
        private readonly RadialGaugeNeedleAnchor m_Anchor = new RadialGaugeNeedleAnchor();
        public RadialGaugeNeedleAnchor Anchor { get { return m_Anchor; } }
        public bool AllowDrag { get; set; }
        public object Precision { get; set; }
        public double StartWidth { get; set; }
        public double MidWidth { get; set; }
        public double MidExtent { get; set; }
        public double EndExtent { get; set; }
        public Measure WidthMeasure { get; set; }
    }
}
