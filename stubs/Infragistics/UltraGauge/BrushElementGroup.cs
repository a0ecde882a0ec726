// Stand-in for the Infragistics controls (Infragistics.UltraGauge.Resources): several fills painted on top of each other.
using System.Drawing;

namespace Infragistics.UltraGauge.Resources
{
    public class BrushElementGroup : BrushElement
    {
        private readonly BrushElementCollection m_Brushes = new BrushElementCollection();
        public BrushElementCollection BrushElements { get { return m_Brushes; } }
        public override Color PaintColor { get { return m_Brushes.PaintColor; } }
    }
}
