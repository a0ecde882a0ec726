// Stand-in for the Infragistics controls (Infragistics.UltraGauge.Resources): a scale of a radial gauge: its axis, ticks, labels, bands, markers and needles between two angles.
using System.Drawing;

namespace Infragistics.UltraGauge.Resources
{
    public class RadialGaugeScale
    {
        public RadialGaugeScale() { StartAngle = 135; EndAngle = 405; }
        public System.Collections.Generic.List<NumericAxis> Axes { get; } = new System.Collections.Generic.List<NumericAxis>();
        public RadialGaugeTickmarks MajorTickmarks { get; } = new RadialGaugeTickmarks();
        public RadialGaugeTickmarks MinorTickmarks { get; } = new RadialGaugeTickmarks();
        public RadialGaugeLabels Labels { get; } = new RadialGaugeLabels();
        public System.Collections.Generic.List<RadialGaugeRange> Ranges { get; } = new System.Collections.Generic.List<RadialGaugeRange>();
        public System.Collections.Generic.List<GaugeMarker> Markers { get; } = new System.Collections.Generic.List<GaugeMarker>();
        public double StartAngle { get; set; }
        public double EndAngle { get; set; }
        public NumericAxis Axis { get { return Axes.Count > 0 ? Axes[0] : null; } }
    }
}
