// Stand-in for the Infragistics controls (Infragistics.UltraGauge.Resources): the range of values of a scale.
using System.Drawing;

namespace Infragistics.UltraGauge.Resources
{
    public class NumericAxis
    {
        public NumericAxis() { EndValue = 100; }
        public double StartValue { get; set; }
        public double EndValue { get; set; }
    }
}
