// Stand-in for the Infragistics controls (Infragistics.UltraGauge.Resources): a coloured band of a scale between two values.
using System.Drawing;

namespace Infragistics.UltraGauge.Resources
{
    public class RadialGaugeRange : GaugeElement
    {
        private readonly GaugeElement m_Shadow = new GaugeElement();
        public GaugeElement Shadow { get { return m_Shadow; } }
        public object StartValue { get; set; }
        public object EndValue { get; set; }
        public double InnerExtentStart { get; set; }
        public double InnerExtentEnd { get; set; }
        public double OuterExtent { get; set; }
    }
}
