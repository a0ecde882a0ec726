// Stand-in for the Infragistics controls (Infragistics.UltraGauge.Resources): the fills of a gauge part (the first visible one is painted).
using System.Drawing;

namespace Infragistics.UltraGauge.Resources
{
    public class BrushElementCollection : System.Collections.ObjectModel.Collection<BrushElement>
    {
        /// <summary>The colour of the first fill that is not transparent, else empty.</summary>
        public Color PaintColor
        {
            get
            {
                foreach (BrushElement b in this)
                {
                    BrushElementGroup g = b as BrushElementGroup;
                    Color c = g != null ? g.BrushElements.PaintColor : b.PaintColor;
                    if (!c.IsEmpty && c.A > 0) return c;
                }
                return Color.Empty;
            }
        }
    }
}
