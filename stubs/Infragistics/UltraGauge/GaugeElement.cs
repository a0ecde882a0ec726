// Stand-in for the Infragistics controls (Infragistics.UltraGauge.Resources): a gauge part with fills and an outline.
using System.Drawing;

namespace Infragistics.UltraGauge.Resources
{
    public class GaugeElement
    {
        private readonly BrushElementCollection m_Brushes = new BrushElementCollection();
        private readonly StrokeElement m_Stroke = new StrokeElement();
        public BrushElementCollection BrushElements { get { return m_Brushes; } }
        public StrokeElement StrokeElement { get { return m_Stroke; } }
    }
}
