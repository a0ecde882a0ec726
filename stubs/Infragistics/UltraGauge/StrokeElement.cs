// Stand-in for the Infragistics controls (Infragistics.UltraGauge.Resources): the outline of a gauge part.
using System.Drawing;

namespace Infragistics.UltraGauge.Resources
{
    public class StrokeElement
    {
        private readonly BrushElementCollection m_Brushes = new BrushElementCollection();
        public BrushElementCollection BrushElements { get { return m_Brushes; } }
        public double Thickness { get; set; }
    }
}
