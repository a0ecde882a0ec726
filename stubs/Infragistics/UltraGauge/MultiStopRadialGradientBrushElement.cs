// Stand-in for the Infragistics controls (Infragistics.UltraGauge.Resources): a radial gradient over several colour stops.
using System.Drawing;

namespace Infragistics.UltraGauge.Resources
{
    public class MultiStopRadialGradientBrushElement : BrushElement
    {
        private readonly ColorStopCollection m_Stops = new ColorStopCollection();
        public ColorStopCollection ColorStops { get { return m_Stops; } }
        public PointF CenterPoint { get; set; }
        public PointF FocusScales { get; set; }
        public override Color PaintColor { get { return m_Stops.Count > 0 ? m_Stops[m_Stops.Count - 1].Color : Color.Gray; } }
    }
}
