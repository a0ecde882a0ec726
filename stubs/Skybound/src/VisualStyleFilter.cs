// Stand-in for the third-party Skybound.VisualStyles library: a designer component that marks controls for styled drawing.
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Skybound.VisualStyles
{
    public class VisualStyleFilter : Component
    {
        private readonly Dictionary<Control, VisualStyleEnhanced> m_Enhanced = new Dictionary<Control, VisualStyleEnhanced>();

        public VisualStyleFilter() { }
        public VisualStyleFilter(IContainer container) { container.Add(this); }

        public VisualStyleEnhanced GetVisualStyleEnhanced(Control control)
        {
            VisualStyleEnhanced v;
            return m_Enhanced.TryGetValue(control, out v) ? v : VisualStyleEnhanced.Default;
        }

        /// <summary>Windows Forms already draws these controls with the system's styles; the setting is kept.</summary>
        public void SetVisualStyleEnhanced(Control control, VisualStyleEnhanced value) { m_Enhanced[control] = value; }
    }
}
